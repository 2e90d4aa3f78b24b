using UnityEngine;
using UnityEngine.UI;
/// <summary>
/// Called with a list item's transform and the data index it should display.
/// </summary>
public delegate void UpdateListItem(Transform item,int index);//委托事件
