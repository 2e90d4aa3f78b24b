/*
 * Recycles a fixed set of item RectTransforms to display a longer vertical list. Init measures the
 * items, tags each with a UC_ScrollItem index and hides those past showCount. Update compares the
 * content position with contentCurrentPos. Each time the content moves one pitch (item height plus
 * space), Update moves the top item below the bottom one, or the reverse, resizes the content,
 * shifts the minIndex/maxIndex window and rewrites the moved item's text from listinfo. SortList
 * must run before the top or bottom item is taken.
 */
using System.Collections.Generic;
using System;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;


public class UC_ScrollVertical : MonoBehaviour
{
    public delegate bool IsCanScroll(int _index);
    public delegate void ScrollFun(RectTransform _item, int _minIndex, int _maxIndex);

    /// <summary>
    /// Taken from the first item in Init and used as the pitch for every item; 0 means not yet
    /// measured.
    /// </summary>
    private float itemHeight = 0;
    /// <summary>
    /// Content height read in Init before hidden items shrink it; Reset starts again from this
    /// value.
    /// </summary>
    private float contentHeight;
    private List<RectTransform> itemList;
    private int showCount;
    /// <summary>
    /// Baseline that Update compares content y against; it moves one pitch each time an item is
    /// recycled.
    /// </summary>
    private Vector3 contentCurrentPos;
    private Vector3 contentStartPos;
    private Vector3 itemStartPos;
    private float space;


    private int minIndex = 0;
    private int maxIndex = 0;
    public RectTransform content;

    public RectTransform[] itemArray;

    public IsCanScroll isCanPrevious;
    public IsCanScroll isCanNext;

    public ScrollFun previous;
    public ScrollFun next;
    bool loop = false;

    //列表数量据
    List<int> listinfo = new List<int>();
    //注册列表数据
    public int showcount;
    /// <summary>
    /// listinfo has to be filled before Init, since Init reads it for each item's text.
    /// </summary>
    private void Start()
    {
        for(int i = 1; i < 11; i++)
        {
            listinfo.Add(i);
        }

        Init(showcount, 0);
    }

    /// <summary>
    /// 初始化Content 与Item
    /// </summary>
    /// <param name="_showCount">一次性显示的Item数量</param>
    /// <param name="_space">Items 之间的间隔</param>
    public void Init(int _showCount,float _space)
    {
        showCount = _showCount;
        space = _space;
        minIndex = 0;
        maxIndex = 0;
        //计算数据
        Vector3 pos = content.localPosition;

        contentCurrentPos = new Vector3(pos.x, pos.y, pos.z);
        contentStartPos = new Vector3(pos.x, pos.y, pos.z);
        contentHeight = content.rect.height;
        itemList = new List<RectTransform>();

        if (itemArray != null)
        {
            // Every entry except the content itself is treated as an item and needs a child named
            // "Text" with a Text component.
            for (int i = 0; i < itemArray.Length; i++)
            {
                if (itemArray[i] != content)
                {
                    if (itemHeight == 0)
                    {
                        itemHeight = itemArray[i].rect.height;
                    }
                    itemList.Add(itemArray[i]);

                    itemArray[i].Find("Text").GetComponent<Text>().text = " Item： " + itemArray[i].name + " 数据：" + (listinfo[i % listinfo.Count]);

                    UC_ScrollItem item = itemArray[i].gameObject.AddComponent<UC_ScrollItem>();
                    item.SetIndex(i);
                    item.Show();
                    // Example: 6 items with showCount 4 hide items 4 and 5 and shrink the content
                    // by two pitches; maxIndex still ends at 5 because hidden items are counted.
                    if (i >= showCount)
                    {
                        item.Hide();
                        content.sizeDelta = new Vector2(content.rect.width, content.rect.height - itemHeight - space);
                    }
                    if (item.GetIndex() < minIndex)
                    {
                        minIndex = item.GetIndex();
                    }
                    else if (item.GetIndex() > maxIndex)
                    {
                        maxIndex = item.GetIndex();
                    }
                }
            }

            SortList();

            // After sorting, index 0 is the topmost item, and its position is kept for Reset; at
            // least one item is needed here.
            Vector3 firstItemPos = itemList[0].localPosition;

            itemStartPos = new Vector3(firstItemPos.x, firstItemPos.y, firstItemPos.z);
        }
    }



    private void Update()
    {
        // Recycling runs only when showCount is at least the number of items.
        if (itemList != null && content != null && showCount > 0 && showCount >= itemList.Count)
        {

            //向下滚动
            if (content.localPosition.y >= contentCurrentPos.y + itemHeight + space)
            {
                //向上滚动 超过显示区域时，重用Item，将数据变更 然后重性摆放，防止item堆积在一起
                bool isHaveNext = true;
                // The built-in check replaces any delegate assigned from outside each time this
                // branch runs, as Next does for next below.
                isCanNext = isCanNext2;
                if (isCanNext != null)
                {
                    // isCanNext2 allows a move only while maxIndex is below listinfo.Count - 1, so
                    // with 10 entries it stops once maxIndex reaches 9.
                    isHaveNext = isCanNext(maxIndex);
                }
                if (itemList != null && isHaveNext)
                {
                    Debug.Log("Start " + content.sizeDelta.x + " " + content.sizeDelta.y + " " + content.rect.width);
                    SortList();

                    // With itemHeight 100, space 0 and a baseline of 0, reaching y 100 places the
                    // top item one pitch below the bottom one, grows the content by 100 and raises
                    // the baseline to 100; one item moves per frame.
                    Vector3 pos = itemList[itemList.Count - 1].localPosition;
                    pos.y -= itemList[itemList.Count - 1].rect.height + space;
                    itemList[0].localPosition = pos;
                    content.sizeDelta = new Vector2(content.rect.width, content.rect.height + itemHeight + space);
                    next = Next;
                    if (next != null)
                    {
                        minIndex++;
                        maxIndex++;
                        next(itemList[0], minIndex, maxIndex);
                    }

                    contentCurrentPos.y += itemHeight + space;
                    Debug.Log("End " + content.sizeDelta.x + " " + content.sizeDelta.y + " " + content.rect.width);
                }
            }

            //向上滚动
            if (content.localPosition.y < contentCurrentPos.y && contentCurrentPos.y > 0)
            {
                // Moving back needs the baseline above 0 and minIndex above 0; the bottom item
                // goes above the top one and the content shrinks by one pitch.
                bool isHavePre = true;
                isCanPrevious = isCanPrevious2;
                if (isCanPrevious != null)
                {
                    isHavePre = isCanPrevious(minIndex);
                }
                if (itemList != null && isHavePre)
                {

                    Debug.Log("Start " + content.sizeDelta.x + " " + content.sizeDelta.y + " " + content.rect.width);
                    SortList();

                    Vector3 pos = itemList[0].localPosition;
                    pos.y += itemList[0].rect.height + space;
                    itemList[itemList.Count - 1].localPosition = pos;
                    content.sizeDelta = new Vector2(content.rect.width, content.rect.height - itemHeight - space);

                    previous = Previous;
                    if (previous != null)
                    {
                        minIndex--;
                        maxIndex--;
                        previous(itemList[itemList.Count - 1], minIndex, maxIndex);
                    }

                    contentCurrentPos.y -= itemHeight + space;
                    Debug.Log("End " + content.sizeDelta.x + " " + content.sizeDelta.y + " " + content.rect.width);
                }
            }
        }
    }



    /// <summary>
    /// 重置初始化
    /// </summary>
    /// <param name="_showCount"></param>
    /// <param name="_space"></param>
    public void Reset(int _showCount, float _space)
    {
        // Sorting first keeps the current top-to-bottom order when items are laid out again from
        // itemStartPos.
        SortList();

        content.localPosition = contentStartPos;
        contentCurrentPos = new Vector3(contentStartPos.x, contentStartPos.y, contentStartPos.z); ;

        showCount = _showCount;
        space = _space;
        minIndex = 0;
        maxIndex = 0;

        // Removes one pitch per hidden item from the Init height, matching Init's sizing; item
        // text is not rewritten.
        float totalHeight = contentHeight;

        //设置item 位置
        float y = itemStartPos.y;
        for (int i = 0; i < itemList.Count; i++)
        {
            Vector3 pos = new Vector3(itemStartPos.x, y, itemStartPos.z);
            itemList[i].localPosition = pos;
            y -= itemHeight + space;
            UC_ScrollItem item = itemList[i].GetComponent<UC_ScrollItem>();
            if (item != null)
            {
                item.SetIndex(i);
                item.Show();
            }
            if (i >= showCount)
            {
                item.Hide();
                totalHeight -= itemHeight + space;
            }
            if (item.GetIndex() < minIndex)
            {
                minIndex = item.GetIndex();
            }
            else if (item.GetIndex() > maxIndex)
            {
                maxIndex = item.GetIndex();
            }
        }

        content.sizeDelta = new Vector2(content.rect.width, totalHeight);
    }

    void Next(RectTransform _item, int index, int maxIndex)
    {
        // Fills the item moved to the bottom with the entry at maxIndex, wrapping with the modulo.
        _item.Find("Text").GetComponent<Text>().text = " Item： " + _item.name + " 数据：" + (listinfo[maxIndex % listinfo.Count]);
    }

    void Previous(RectTransform _item, int minindex, int maxIndex)
    {
        // Fills the item moved to the top with the entry at minindex.
        _item.Find("Text").GetComponent<Text>().text = " Item： " + _item.name + " 数据：" + (listinfo[minindex % listinfo.Count]);
    }

    bool isCanNext2(int index)
    {
        if (index < listinfo.Count-1)
        {
            return true;
        }
        return false;
    }

    bool isCanPrevious2(int index)
    {
        if (index > 0)
        {
            return true;
        }
        return false;
    }

    /// <summary>
    /// 设置新的额最大值
    /// </summary>
    public void ResetMaxIndex(int _maxIndex)
    {
        // Example: changing maxIndex from 12 to 9 gives dis 3. With a pitch of 100, the content
        // and baseline move down 300, every item moves up 300 and is reindexed 3 lower, and the
        // content shrinks by 300. A larger new maximum makes dis negative and reverses all of
        // this.
        int dis = maxIndex - _maxIndex;
        

        maxIndex = _maxIndex;
        minIndex -= dis;

        //重置Content中心点
        Vector3 contentPos = content.localPosition;
        contentPos.y -= dis*(itemHeight + space);

        content.localPosition = contentPos;

        contentCurrentPos.y -= dis* (itemHeight + space);

        //重置每个Item的Index 索引
        SortList();

        for (int i = 0; i < itemList.Count; i++)
        {
            UC_ScrollItem us = itemList[i].GetComponent<UC_ScrollItem>();
            int newIndex = us.GetIndex() - dis;
            us.SetIndex(newIndex);

            Vector3 pos = itemList[i].localPosition;
            pos.y += dis* (itemHeight + space);
            itemList[i].localPosition = pos;
        }

        content.sizeDelta = new Vector2(content.rect.width, content.rect.height - (itemHeight + space) * dis);
    }

    private void SortList()
    {
        if (itemList != null)
        {
            // Descending y, so index 0 is the topmost item and the last is the bottom one.
            itemList.Sort(
                delegate (RectTransform _t0, RectTransform _t1)
                {
                    float y0 = _t0.localPosition.y;
                    float y1 = _t1.localPosition.y;

                    return y1.CompareTo(y0);
                }
                );
        }
    }

    /// <summary>
    /// 获得子物体
    /// </summary>
    /// <returns></returns>
    public List<RectTransform> GetItemList()
    {
        // Returns the live list sorted top to bottom, not a copy.
        SortList();

        return itemList;
    }

    /// <summary>
    /// 获得子物体数量
    /// </summary>
    /// <returns></returns>
    public int GetItemListCount()
    {
        // itemList is null until Init runs.
        return itemList.Count;
    }

    /// <summary>
    /// 当前最大索引值
    /// </summary>
    public int GetMaxIndex()
    {
        return maxIndex;
    }

    public int GetShowCount()
    {
        return showCount;
    }
}
