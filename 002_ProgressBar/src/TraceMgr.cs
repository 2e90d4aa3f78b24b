/*
 * Shows the latest log lines in a stack of on-screen Text rows that a button toggles. Init hooks
 * up the button, and SetData builds as many rows as fit the canvas height. Log also writes to the
 * Unity console.
 */
using System.Collections.Generic;
using UnityEngine.UI;
using UnityEngine;

public class TraceMgr : MonoBehaviour
{
    public GameObject textPrefab;
    public Button traceBtn;
    public Transform traceLayer;

    private List<Text> textList = new List<Text>();
    private bool isShow;

    public void Init()
    {
        traceBtn.onClick.AddListener(TraceBtnClick);
        isShow = false;
    }

    /// <summary>
    /// 开关
    /// </summary>
    private void TraceBtnClick()
    {
        if (isShow)
        {
            Close();
        }
        else
        {
            Open();
        }
    }

    /// <summary>
    /// Row count is the canvas height divided by the prefab font size in integer division: a height
    /// of 800 and a font size of 20 give 40 rows. Rows stack downward from y 0, one font size
    /// apart, each 3 units taller than the font. Calling this again adds more rows.
    /// </summary>
    public void SetData(int _canvasHeight)
    {
        int textNum = _canvasHeight / textPrefab.GetComponent<Text>().fontSize;
        float textSize = textPrefab.GetComponent<Text>().fontSize;
        float allTextHeight = 0;
        for (int i = 0; i < textNum; i++)
        {
            GameObject go = Instantiate(textPrefab, traceLayer);
            go.transform.localScale = Vector3.one;
            go.transform.localPosition = new Vector3(0, allTextHeight, 0);
            Text text = go.GetComponent<Text>();
            text.text = string.Empty;
            text.rectTransform.sizeDelta = new Vector2(text.rectTransform.rect.width, textSize + 3);
            textList.Add(text);
            allTextHeight -= textSize;
            go.SetActive(isShow);
        }
    }

    public void Clear()
    {
        for (int i = 0; i < textList.Count; i++)
        {
            textList[i].text = string.Empty;
        }
    }

    public void Run(float _time)
    {
    }

    /// <summary>
    /// Every message reaches Debug.Log, but only non-null ones are shown. Each row takes its lower
    /// neighbour's text, so row 0 holds the oldest line and the last row the newest.
    /// </summary>
    public void Log(object _trace)
    {
        Debug.Log(_trace);
        if (_trace != null)
        {
            for (int i = 0; i < textList.Count; i++)
            {
                if (i < textList.Count - 1)
                {
                    textList[i].text = textList[i + 1].text;
                }
                else
                {
                    textList[i].text = _trace.ToString();
                }
            }
        }
    }

    public void Open()
    {
        isShow = true;
        for (int i = 0; i < textList.Count; i++)
        {
            textList[i].gameObject.SetActive(isShow);
        }
    }

    public void Close()
    {
        isShow = false;
        for (int i = 0; i < textList.Count; i++)
        {
            textList[i].gameObject.SetActive(isShow);
        }
    }

    public bool IsShow()
    {
        return isShow;
    }
}
