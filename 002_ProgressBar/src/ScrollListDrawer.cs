/*
 * Feeds a UGUIWrapContent grid a total count of 100 and a callback that writes each drawn child's
 * index into its "Text" child. An on-screen button raises the count by one and passes the new
 * total to the grid.
 */
using UnityEngine;
using UnityEngine.UI;

public class ScrollListDrawer : MonoBehaviour
{
    //核心部分，脚本
    UGUIWrapContent infinityGridLayoutGroup;
    int amount = 100;

    //初始时，捞出脚本
    private void Start()
    {
        infinityGridLayoutGroup = transform.GetComponent<UGUIWrapContent>();
        infinityGridLayoutGroup.SetAmount(amount);                                          //第一步，设置total总数
        // The grid calls this with a data index and a child transform. OnDraw then finds the
        // child's "Text" object and shows that index.
        infinityGridLayoutGroup.updateChildrenCallback = UpdateChildrenCallback;            //第二步，update先跨界回调
    }

    private void OnGUI()
    {
        if (GUILayout.Button("Add one item"))
        {
            infinityGridLayoutGroup.SetAmount(amount += 1);
        }
    }

    void UpdateChildrenCallback(int index, Transform trans)
    {
        OnDraw(index, trans);
    }

    void OnDraw(int index, Transform trans)
    {
        Text txt = trans.Find("Text").GetComponent<Text>();
        txt.text = index.ToString();
    }
}
