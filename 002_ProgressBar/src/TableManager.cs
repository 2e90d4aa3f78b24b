using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Holds table rect references assigned in the Inspector. It has no behaviour of its own.
/// </summary>
public class TableManager : MonoBehaviour
{
    public RectTransform[] tables;
    // Use this for initialization
    void Start()
    {
     
    }

    // Update is called once per frame
    void Update()
    {

    }

}
