using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
/// <summary>
/// Called with a list item's transform and the data index it should display.
/// </summary>
public delegate void UpdateListItem(Transform item,int index);//委托事件

/// <summary>
/// A list that makes one row per item from m_item under m_content, m_itemHeight apart, and fills
/// each row through the UpdateListItem callback with its data index.
/// </summary>
public class UIComUnList : MonoBehaviour
{
    public GameObject m_item;
    public Transform m_content;
    public float m_itemHeight = 40;
    private List<Transform> m_rows = new List<Transform>();

    public void Init(int count, UpdateListItem updateItem)
    {
        foreach (Transform row in m_rows)
        {
            Destroy(row.gameObject);
        }
        m_rows.Clear();
        m_item.SetActive(false);
        for (int i = 0; i < count; i++)
        {
            Transform row = Instantiate(m_item, m_content).transform;
            row.name = i.ToString();
            row.localPosition = new Vector3(0, -i * m_itemHeight, 0);
            row.gameObject.SetActive(true);
            m_rows.Add(row);
            updateItem(row, i);
        }
    }
}
