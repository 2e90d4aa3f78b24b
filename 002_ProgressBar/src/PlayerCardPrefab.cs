/*
 * Shows one player's seat: name, head icon, card count, status marks, selection highlight and a
 * countdown ring. ShowScale enlarges the seat and calls SetDeductTime, which drains
 * OutPlane.fillAmount from 1 to 0 in time × scetime steps through InvokeRepeating. HideScale or
 * the last step ends the countdown. Init must run once to start the endless pulse on BoomPlane.
 * The finish flag set by UpdateUI blocks selection.
 */
using UnityEngine;
using DG.Tweening;
using UnityEngine.UI;

public class PlayerCardPrefab : MonoBehaviour
{
    public Text Name;
    public Image Icon;
    [HideInInspector]
    public int _cardidx;
    public Text CardNum;
    public GameObject CardNumPlane;
    public GameObject IconPlane;
    public GameObject ScalePlane;
    public GameObject SelectPlane;
    public GameObject BoomPlane;
    public GameObject OutTip;
    public Image OutPlane;
    [HideInInspector]
    public bool select;
    [HideInInspector]
    public bool finish;
    private int count;
    private int max;

    [HideInInspector]
    public int time = 20;

    [HideInInspector]
    public int scetime = 10;
    [HideInInspector]
    private float reptime = 0.01f;
    [HideInInspector]
    private float runvalue = 0.01f;
    public void UpdateUI(VALBEZA.PlayerCardInfo playercardinfo)
    {
        Name.text = playercardinfo.name;
        IconPlane.gameObject.SetActive(false);
        OutTip.gameObject.SetActive(false);
        CardNumPlane.gameObject.SetActive(false);
        Icon.color = Color.white;
        if (playercardinfo.icon != 0)
        {
            IconPlane.gameObject.SetActive(true);
            Icon.sprite = SanGuoManager.instance.gameresource.Head.nameSpriteDir["head_" + playercardinfo.icon];
        }
        if (playercardinfo.cardnum != 0)
        {
            CardNum.text = playercardinfo.cardnum + "";
            CardNumPlane.gameObject.SetActive(true);
        }
        // A non-zero online value shows the out tip and hides the icon, even if one was just set.
        if (playercardinfo.online != 0)
        {
            OutTip.gameObject.SetActive(true);
            IconPlane.gameObject.SetActive(false);
        }
        // A finished player is greyed out, loses the boom mark, and ShowSelect can no longer
        // select them.
        if(playercardinfo.finish != 0)
        {
            Icon.color = Color.gray;
            ShowBoomScale(false);
            finish = true;
        }
        else
        {
            finish = false;
        }
        _cardidx = playercardinfo.idx;
    }
    public void ShowBoomScale(bool boom)
    {
        Debug.Log("ShowBoomScale " + boom);
        if (boom)
        {
            BoomPlane.SetActive(true);
            
        }
        else
        {
            BoomPlane.SetActive(false);
        }

    }

    public void Init()
    {
        // Starts at 3× and yoyos to 4× every 0.25 s forever, ignoring Time.timeScale.
        BoomPlane.transform.localScale = Vector3.one * 3.0f;
        var st = BoomPlane.transform.DOScale(Vector3.one * 4.0f, 0.25f);
        st.SetUpdate(true);
        st.SetEase(Ease.Linear);
        st.SetLoops(-1, LoopType.Yoyo);
    }
    /// <summary>
    /// 卡牌倒数计时
    /// </summary>
    /// <param name="time"></param>
    public void ShowScale(int time, bool boom = false)
    {
        ScalePlane.transform.localScale = Vector3.one * 1.5f;
        SetDeductTime(time);
        ShowBoomScale(boom);
    }

    public void HideScale()
    {
        ScalePlane.transform.localScale = Vector3.one;
        OutPlane.fillAmount = 0;
        CancelInvoke();
        BoomPlane.SetActive(false);
    }

    void SetDeductTime(int time)
    {
        // Stopping any running countdown first keeps two Deduct loops from draining the ring at
        // once.
        CancelInvoke();
        count = 0;
        OutPlane.fillAmount = 1;
        // For time 5 and scetime 10: max is 50 steps, reptime 0.1 s and runvalue 0.02, so the ring
        // empties over 5 s; the step interval always works out to 1 / scetime.
        max = time * scetime;
        reptime = time * 1.0f / max;
        runvalue = 1.0f / max;
        InvokeRepeating("Deduct", 0, reptime);
    }

    void Deduct()
    {
        OutPlane.fillAmount -= runvalue;
        count++;
        // After max steps the countdown stops and both planes return to normal scale.
        if (count >= max)
        {
            CancelInvoke();
            BoomPlane.transform.localScale = Vector3.one * 1.0f;
            ScalePlane.transform.localScale = Vector3.one;
            
        }
    }

    public void ShowSelect(bool show)
    {
        if (finish)
        {
            show = false;
        }
        SelectPlane.SetActive(show);
        select = show;
    }
}
