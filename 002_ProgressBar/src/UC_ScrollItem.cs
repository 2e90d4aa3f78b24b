/*
 * Per-item component for UC_ScrollVertical: holds the index that component assigns and shows or
 * hides the item's GameObject.
 */
using UnityEngine;

/// <summary>
/// 此脚本附加在由 UC_ScrollVertical 组件管理的子物体上
/// </summary>
public class UC_ScrollItem : MonoBehaviour
{

    private int index;


    public void Init()
    {
    }

    public void SetIndex(int _index)
    {
        index = _index;
    }

    public int GetIndex()
    {
        return index;
    }


    public void Show()
    {
        gameObject.SetActive(true);
    }

    public void Hide()
    {
        gameObject.SetActive(false);
    }
}
