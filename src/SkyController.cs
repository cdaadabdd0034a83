using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class SkyController : MonoBehaviour
{
    public GameObject block;
    public float seconds;

    // Start is called before the first frame update
    void Start()
    {
        StartCoroutine(dropBlocks());
    }

    IEnumerator dropBlocks()
    {
        // seconds is read again before every block, so changeSeconds counts from the next wait on.
        while (true)
        {
            yield return new WaitForSeconds(seconds);
            Instantiate(block, transform.position, Quaternion.identity);
        }
    }

    // Sent by PlayerController: index 0 is 0 to take the time in index 1 off and 1 to add it back.
    public void changeSeconds(object[] values)
    {
        if ((int)values[0] == 0)
        {
            seconds -= (float)values[1];
        }
        else
        {
            seconds += (float)values[1];
        }
    }
}
