/*
 * Fills the data list with 1000 zero-padded five-digit strings (00000 to 00999) and hands the
 * count to a UIComUnList. The callback writes each row's label and adds a click handler that logs
 * the row's name.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class UIFirst : MonoBehaviour {

  public UIComUnList m_list;
  public List<string> m_listdata = new List<string>();
  // Use this for initialization
  void Start () {
	for (int i = 0; i < 1000; i++)
    {
       m_listdata.Add(i.ToString("D5")); 
    }
	m_list.Init(m_listdata.Count, UpdateItem);
  }
	
	// Update is called once per frame
	void Update () {
	
	}
	private void UpdateItem(Transform item,int index)
	{
		item.Find("Text").GetComponent<Text>().text = " Item： "+item.name+" 数据："+m_listdata[index];
		item.GetComponent<Button>().onClick.AddListener( ()=>{
            ButtonClick(item.gameObject);
        });
	}
    public void ButtonClick(GameObject go)
    {
        Debug.Log(go.name);
    }
}
