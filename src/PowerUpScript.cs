/*
 * A collectible power-up. On first contact with the Player it sends PowerUp with its name, sends
 * its UI sprite's name to the PowerUpUI object unless isActive is set, and destroys itself. On
 * touching Ground it starts a timer that blinks it gray and then destroys it.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class PowerUpScript : MonoBehaviour
{
    public string name;
    public Sprite UiPowerUp;
    public bool isActive;
    bool firstCollision;
    GameObject PowerUI;
    //variable para sprite color
    private Color CurrentColor;
    private SpriteRenderer DestroyColor;

    // Start is called before the first frame update
    void Start()
    {
        firstCollision = false;
        PowerUI = GameObject.FindGameObjectWithTag("PowerUpUI");
        DestroyColor = GetComponentInParent<SpriteRenderer>();
        CurrentColor = DestroyColor.color;
        
    }

    // Update is called once per frame
    void Update()
    {
        
    }

    void OnCollisionEnter2D(Collision2D coll)
    {
        // Destroy takes effect at the end of the frame, so the flag stops a second contact in the
        // same frame from granting the power-up twice.
        if (!firstCollision && coll.gameObject.tag == "Player")
        {
            firstCollision=true;
            coll.gameObject.SendMessage("PowerUp", name);
            if (!isActive)
            {
                // PowersUIController.changePlaceHolder parses this name, so it must contain an '_'
                // followed by an integer index.
                PowerUI.SendMessage("changePlaceHolder", UiPowerUp.name);
            }
            Destroy(this.gameObject);
        }
        if(coll.gameObject.tag == "Ground")
        {
            // Each Ground contact starts its own timer; the first one to finish destroys the
            // object.
            StartCoroutine(DestroyByTime());
        }
    }

    IEnumerator DestroyByTime()
    {
        DestroyColor.color = CurrentColor;
        yield return new WaitForSeconds(5);
        // Total lifetime after landing is 5 s plus five blinks of 0.4 s each, i.e. 7 s.
        for (int i = 0; i < 5; i++)
        {
            DestroyColor.color = Color.gray;
            yield return new WaitForSeconds(.2f);
            DestroyColor.color = CurrentColor;
            yield return new WaitForSeconds(.2f);
        }
        Destroy(this.gameObject);
    }
}
