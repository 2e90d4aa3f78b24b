/*
 * Drives one battle portrait card. On each update it snaps to its corner and slides inward with
 * DOTween. It then fills in the icon, name, profession and HP, and colours the HP bar by the
 * remaining fraction. When HP has reached zero it slides back out a second later and deactivates.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
public class HeadManager : MonoBehaviour {

    public Image Icon;
    public Text Name;
    public Text HPText;
    public Text ProfessionName;
    public UIPlace uiplace;
    public Slider hpslider;
    public Image hpImage;
    /// <summary>
    /// Enum order must match placeposition and placedis, which are both indexed by (int)uiplace.
    /// </summary>
    public enum UIPlace
    {
        LeftUP,
        LeftDown,
        RightUP,
        RightDown,
    }
    private Vector3[] placeposition = new Vector3[]
    {
        new Vector3(-502,500,0),
        new Vector3(-502,-520,0),
        new Vector3(370,500,0),
        new Vector3(370,-520,0),
    };
    /// <summary>
    /// Slide distances: positive values move the left-side cards right, and negative values move
    /// the right-side cards left.
    /// </summary>
    private int[] placedis = new int[]
    {
        242,232,-242,-232
    };
    public void UpdateUI(PlayerInfo playerinfo)
    {        
        this.gameObject.SetActive(true);
        this.gameObject.transform.localPosition = placeposition[(int)uiplace];
        // Every update first snaps to the corner, then slides by placedis over half a second.
        this.gameObject.GetComponent<RectTransform>().DOLocalMoveX(this.gameObject.GetComponent<RectTransform>().anchoredPosition.x + placedis[(int)uiplace] ,0.5f);
        
        Icon.sprite = SanGuoManager.instance.gameresource.Head.nameSpriteDir["head_" + playerinfo.PlayerIconId];
        Name.text = playerinfo.PlayerName;
        ProfessionName.text = playerinfo.PlayerProfessionName;
        HPText.text = playerinfo.PlayerHP + "/" + playerinfo.PlayerHPMax;
        hpslider.value = playerinfo.PlayerHP * 1f / playerinfo.PlayerHPMax;
        // A fraction above 0.7 shows green, above 0.3 yellow, and anything else red; 50/100 gives
        // 0.5, which is yellow.
        if(hpslider.value > 0.7)
        {
            hpImage.color = Color.green;
        }
        else if(hpslider.value>0.3)
        {
            hpImage.color = Color.yellow;
        }
        else
        {
            hpImage.color = Color.red;
        }
        if(playerinfo.PlayerHP<=0)
        {
            // Invoke finds Hide by its name string, so renaming Hide breaks this delayed exit.
            Invoke("Hide", 1f);
        }
    }

    public void Hide()
    {
        // Slides back by the same distance and deactivates only once the tween completes.
        this.gameObject.GetComponent<RectTransform>().DOLocalMoveX(this.gameObject.GetComponent<RectTransform>().anchoredPosition.x - placedis[(int)uiplace], 0.5f).onComplete = ()=>
        {
            this.gameObject.SetActive(false);
        };
    }
}
