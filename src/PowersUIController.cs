/*
 * Shows collected power-ups in a row of UI slots. placeholders and timeBars are paired by index.
 * Start empties every slot and hides its bar. changePlaceHolder takes the sprite index from a
 * name, puts that sprite in the first free slot, and starts a countdown that shrinks the slot's
 * bar over 10 seconds and then empties the slot again.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class PowersUIController : MonoBehaviour
{
    public Image[] placeholders;
    public Image[] timeBars;
    public Sprite[] sprites;
    public Sprite placeholderImage;
    

    // Start is called before the first frame update
    void Start()
    {
        for (int x = 0; x < placeholders.Length; x++)
        {
            placeholders[x].sprite = placeholderImage;
            timeBars[x].enabled = false;
        }
    }

    // Update is called once per frame
    void Update()
    {
        
    }

    public void changePlaceHolder(string name)
    {
        bool placed = false;
        string[] nameParts = name.Split('_');
        // Example: "Icon_4" gives nameParts[1] = "4", so sprites[4] is shown. Text before the
        // first '_' and after a second '_' is ignored.
        int i = int.Parse(nameParts[1]);
        Debug.Log("Name: " + name);
        Time.timeScale = 1;

        for (int y=0; y< placeholders.Length; y++)
        {
            // placed limits this to the first matching slot; if no slot matches, nothing is shown.
            if (placeholders[y].sprite.name == "PowerUpsUI_11"  && !placed)
            {
                placeholders[y].sprite = sprites[i];
                StartCoroutine(powerUPCountDown(y));
                placed = true;
            }
        }
    }

    IEnumerator powerUPCountDown(int position)
    {
        timeBars[position].enabled = true;
        for (int i = 0; i < 10; i++)
        {
            yield return new WaitForSeconds(1);
            // The bar's height drops by 10 each second; starting from 100, it reaches 0 after the
            // ten steps.
            timeBars[position].transform.GetComponent<RectTransform>().sizeDelta = new Vector2(timeBars[position].transform.GetComponent<RectTransform>().sizeDelta.x, timeBars[position].transform.GetComponent<RectTransform>().sizeDelta.y - 10);
        }
        // The height is reset to 100 so the slot's next countdown starts from a full bar.
        timeBars[position].transform.GetComponent<RectTransform>().sizeDelta = new Vector2(timeBars[position].transform.GetComponent<RectTransform>().sizeDelta.x, 100);
        placeholders[position].sprite = placeholderImage;
        timeBars[position].enabled = false;
    }
}
