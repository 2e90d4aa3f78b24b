using UnityEngine;
using DG.Tweening;

/// <summary>
/// Turns once, then plays movement tweens through movepostion, turning again after each pass,
/// until the move count stops the chain.
/// </summary>
public class MoveTest : MonoBehaviour
{
    public Vector3[] movepostion;
    public Vector3 moveRotate;
    int timeadd;
	// Use this for initialization
	void Start ()
    {
        GameStructs.Map map = new GameStructs.Map();
        Move2(1);
    }

    public GameObject camerakl;


    // Update is called once per frame
    void Update ()
    {
    }

    /// <summary>
    /// Steps timeadd through 0..4 and moves there, so movepostion needs at least five entries.
    /// </summary>
    void GotoStart()
    {
        timeadd += 1;
        timeadd = timeadd % 5;
        Move(timeadd);
    }

    int type = 0;

    private void OnGUI()
    {
    }
    /// <summary>
    /// Each call counts in type; after 30 moves the chain stops and logs instead of tweening.
    /// </summary>
    public void Move(int pos)
    {
        type++;
        if(type > 30)
        {
            Debug.Log("Player Stand");
            return;
        }
        Tweener tw = transform.DOLocalMove(movepostion[pos], 0.25f);
        // SetUpdate(true) makes the tween ignore Time.timeScale, so it still runs while the game
        // is paused.
        tw.SetUpdate(true);
        tw.SetLoops(0);
        tw.SetEase(Ease.OutQuad);
        tw.onComplete = () =>
        {
            // Reaching index 4 hands over to the rotation instead of looping positions.
            if(pos != 4)
                GotoStart();
            else
            {
                Move2(pos);
            }
        };
    }
    public void Move2(int pos)
    {
        if (type > 30)
        {
            Debug.Log("Player Stand");
            return;
        }
        CancelInvoke("Move");
        Tweener tw = transform.DOLocalAxisRotate(moveRotate, 1f);
        tw.SetUpdate(true);
        // One turn, so this onComplete fires and GotoStart moves on through movepostion.
        tw.SetLoops(0);
        tw.SetEase(Ease.Unset);
        tw.onComplete = () =>
        {
            GotoStart();
        };
    }
}
