/*
 * Flips a boolean every 0.15 seconds, starting immediately, through InvokeRepeating.
 */
using UnityEngine;

public class BowMove : MonoBehaviour
{

    public GameObject bow;
    bool change;
    // Use this for initialization
    void Start()
    {
        InvokeRepeating("Change", 0, 0.15f);
    }


    void Change()
    {
        change = !change;
    }
}
