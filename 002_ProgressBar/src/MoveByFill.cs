/*
 * On-screen buttons start DOTween moves of a weapon image, a looping light and an endless
 * rotation. Each frame, the weapon's fill amount is set from how far it sits below its starting
 * position.
 */
using DG.Tweening;
using DG.Tweening.Core;
using UnityEngine;
using UnityEngine.UI;

public class MoveByFill : MonoBehaviour
{

    public Image weapon;
    public Image weaponlight;

    public Image magicBg;
    Vector3 origin;
    float height;
    // Use this for initialization
    void Start()
    {
        origin = weapon.transform.localPosition;
        // Scaled on-screen height, captured once, so later scale changes are not reflected.
        height = weapon.GetComponent<RectTransform>().sizeDelta.y * weapon.transform.localScale.y;
    }

    // Update is called once per frame
    void Update()
    {
        // Example: height 200 and a drop of 50 give a fill of 0.75. Image.fillAmount clamps to
        // 0..1, so a rise above the start shows as full.
        weapon.fillAmount = 1 - (origin.y - weapon.transform.localPosition.y) / height;
    }

    public void WeaponLight()
    {
        // SetUpdate(true) makes the tween ignore Time.timeScale, and SetLoops(-1) repeats it
        // without end.
        Tweener tweener = weaponlight.transform.DOLocalMove(new Vector3(20, -20), 1f).SetUpdate(true).SetLoops(-1).SetEase(Ease.Unset);
    }

    public void WeaponShow()
    {
        Tweener tweener = weapon.transform.DOLocalMove(new Vector3(0, -110), 1f).SetUpdate(true).SetLoops(0).SetEase(Ease.Unset);

    }
    public void WeaponHide()
    {
        Tweener tweener = weapon.transform.DOLocalMove(new Vector3(0, -212), 1f).SetUpdate(true).SetLoops(0).SetEase(Ease.Unset);

    }

    void OnGUI()
    {
        if (GUI.Button(new Rect(140, 40, 100, 40), "WeaponShow"))
        {
            WeaponShow();
        }

        if (GUI.Button(new Rect(140, 80, 100, 40), "WeaponHide"))
        {
            WeaponHide();
        }

        if (GUI.Button(new Rect(40, 40, 100, 40), "WeaponLight"))
        {
            WeaponLight();
        }


        if (GUI.Button(new Rect(40, 80, 100, 40), "MagicRotate"))
        {
            MagicRotate();
        }
    }

    void MagicRotate()
    {
        // Each click starts another endless 360° spin on the same transform.
        Tweener tweener = magicBg.transform.DOLocalAxisRotate(new Vector3(0, 0, 360), 1f).SetUpdate(true).SetLoops(-1).SetEase(Ease.Unset);
        tweener.onComplete = delegate ()
        {
        };
    }

}
