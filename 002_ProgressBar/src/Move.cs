/*
 * Lets the user drag this object with the left mouse button, keeping the grab offset so it does
 * not jump to the cursor.
 */
using UnityEngine;
using System.Collections;

public class Move : MonoBehaviour
{


    // Use this for initialization
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {
    }

    /// <summary>
    /// Unity runs OnMouseDown as a coroutine when it returns IEnumerator. The object's own screen
    /// depth keeps it at the same camera distance while it follows the cursor.
    /// </summary>
    IEnumerator OnMouseDown()
    {
        Vector3 ScreenSpace = Camera.main.WorldToScreenPoint(transform.position);
        Vector3 offset = transform.position - Camera.main.ScreenToWorldPoint(new Vector3(Input.mousePosition.x, Input.mousePosition.y, ScreenSpace.z));
        Debug.Log("down");
        while (Input.GetMouseButton(0))
        {
            Vector3 curScreenSpace = new Vector3(Input.mousePosition.x, Input.mousePosition.y, ScreenSpace.z);
            Vector3 CurPosition = Camera.main.ScreenToWorldPoint(curScreenSpace) + offset;
            transform.position = CurPosition;
            yield return new WaitForFixedUpdate();
        }
    }
}
