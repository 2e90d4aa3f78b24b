/*
 * Sets the time scale to zero, then moves the child Image to the world origin in one second and
 * fades its material, logging when each tween ends.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class UIMain : UIBehaviour
{
    void Start()
    {
        Time.timeScale = 0f;
        var m_sceneInfo = transform.Find("Image").GetComponent<Image>();


        // SetUpdate(true) runs this tween on unscaled time, so it plays while the time scale is
        // zero.
        var moveTween = m_sceneInfo.rectTransform.DOMove(Vector3.zero, 1f).SetUpdate(true).SetEase(Ease.Unset);
        moveTween.onComplete = () =>
        {
            Debug.Log("移动完毕事件");
        };

        var fadeTween = m_sceneInfo.material.DOFade(0f, 1f);  //作用是淡出
        fadeTween.onComplete = () =>
        {
            Debug.Log("褪色完毕事件");
        };

    }

    private void OnDrag(GameObject go)
    {
        Debug.Log(go.name);
    }

}
