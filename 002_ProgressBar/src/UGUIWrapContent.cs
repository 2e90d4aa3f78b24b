using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Shows amount items with a fixed pool of rows made from item under this object: the rows wrap
/// around as the content scrolls, and updateChildrenCallback draws a row each time it takes a new
/// index.
/// </summary>
public class UGUIWrapContent : MonoBehaviour
{
    public delegate void UpdateChildrenCallbackDelegate(int index, Transform trans);
    public UpdateChildrenCallbackDelegate updateChildrenCallback;

    public GameObject item;
    public int poolSize = 8;
    public float cellHeight = 40;

    private List<Transform> children = new List<Transform>();
    private int[] shown = new int[0];
    private int amount;

    public void SetAmount(int count)
    {
        amount = count;
        item.SetActive(false);
        while (children.Count < Mathf.Min(poolSize, amount))
        {
            Transform child = Instantiate(item, transform).transform;
            child.name = children.Count.ToString();
            children.Add(child);
        }
        shown = new int[children.Count];
        for (int i = 0; i < shown.Length; i++)
        {
            shown[i] = -1;
        }
    }

    private void Update()
    {
        if (updateChildrenCallback == null || children.Count == 0)
        {
            return;
        }
        // The first row in view follows how far the content has scrolled up.
        int first = Mathf.Clamp((int)(((RectTransform)transform).anchoredPosition.y / cellHeight), 0, Mathf.Max(0, amount - children.Count));
        for (int index = first; index < first + children.Count; index++)
        {
            int slot = index % children.Count;
            Transform child = children[slot];
            child.gameObject.SetActive(index < amount);
            if (index < amount && shown[slot] != index)
            {
                shown[slot] = index;
                child.localPosition = new Vector3(0, -index * cellHeight, 0);
                updateChildrenCallback(index, child);
            }
        }
    }
}
