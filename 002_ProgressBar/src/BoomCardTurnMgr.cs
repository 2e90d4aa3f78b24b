/*
 * Shows the direction-of-play dial: one of two arrow images plus an endless spin of TurnOnPlane
 * driven by a DOTween tweener. TurnOnShow picks the direction, and Show hides both images, shows
 * one and kills the previous tween so only one spin runs.
 */
using UnityEngine;
using DG.Tweening;

public class BoomCardTurnMgr : MonoBehaviour
{
    public GameObject[] TurnOn;   //逆时针和顺时针的提示图
    public GameObject TurnOnPlane; //转盘中所有组件的容器
    Tweener tweener;


    private int idx = 1;
    private Vector3 value = Vector3.zero;

    public void Init()
    {
        HideAll();
    }

    void OnButtonClick(GameObject go)
    {
        TurnOnShow(idx);
    }

    public void HideAll() //隐藏所有展示图
    {
        TurnOn[0].SetActive(false);
        TurnOn[1].SetActive(false);
    }

    /// <summary>
    /// 0 selects clockwise with TurnOn[1]; any other value counterclockwise with TurnOn[0].
    /// </summary>
    public void TurnOnShow(int turnon) //展示指定索引值的图片
    {
        gameObject.SetActive(true);
        if (turnon == 0)
        {
            TurnRight();
        }
        else
        {
            TurnLeft();
        }
    }

    private void Show(int idx) //设置指定索引值的进度图展示
    {
        HideAll();
        TurnOn[idx].SetActive(true);
        if (tweener != null)
        {
            tweener.Kill();
        }
    }

    public void TurnLeft() //逆时针
    {
        Show(0);
        // The target is a full turn past the current z angle; each loop lasts 5 seconds at linear
        // speed, restarts forever, and SetUpdate(true) keeps it running when Time.timeScale is 0.
        value.Set(0, 0, TurnOnPlane.transform.rotation.eulerAngles.z + 360);
        tweener = TurnOnPlane.transform.DOLocalRotate(value, 5);
        tweener.SetUpdate(true);
        tweener.SetEase(Ease.Linear);
        tweener.SetLoops(-1, LoopType.Restart);
    }

    public void TurnRight() //顺时针
    {
        Show(1);
        value.Set(0, 0, TurnOnPlane.transform.rotation.eulerAngles.z - 360);
        tweener = TurnOnPlane.transform.DOLocalRotate(value, 5);
        tweener.SetUpdate(true);
        tweener.SetEase(Ease.Linear);
        tweener.SetLoops(-1, LoopType.Restart);
    }

    public void Close()
    {
        gameObject.SetActive(false);
    }



}
