/*
 * Keeps a capped list of fighter ids and shows them in a fixed array of slot objects. When the
 * move is started, the slots, then the player, slide one after another to a target. The debug
 * OnGUI buttons add or remove a random id and refresh the slots, or start MoveTo repeating every
 * half second. MoveTo uses the shared index to take one slot per call, from the last filled slot
 * back to the first. Once every listed fighter has gone, it resets index, stops the repeat and
 * hands over to PlayerMoveTo, which moves the player and hides it when the tween finishes.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using DG.Tweening;
using static GameStructs;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class FindMapManager : MonoBehaviour
{
    public GameObject fighterPrefab;

    public GameObject[] fight;
    public Transform Target;
    public GameObject Player;
    /// <summary>
    /// UpdateList fills fight[i] for every list entry, so fight must hold at least this many slots.
    /// </summary>
    public int FighterCount = 3;
    public Transform PlayerPosition;
    private int index;
    public GameObject MapPanel;
    public GameObject FightPanel;
    public Slider PlayerInfo;
    public Text PlayerAtk;
    public Text PlayerHP;
    public Image MapIcon;
    public Slider MapInfo;
    public Text MapAtk;
    public Text MapHP;
    public List<int> Fighterlist=new List<int>();

    public void FightListAdd(int fightid)
    {
        // Adds past the cap are dropped silently; the same id may be added more than once.
        if (Fighterlist.Count < FighterCount)
        {
            Fighterlist.Add(fightid);
        }
    }

    public void InitPlayers()
    {
        foreach (GameObject go in fight)
        {
            go.SetActive(false);
        }
    }

    private void OnGUI()
    {
        if (GUI.Button(new Rect(140, 40, 100, 40), "AddFight"))
        {
            // Integer Random.Range excludes its upper bound, so ids run from 10 to 16.
            FightListAdd(UnityEngine.Random.Range(10, 17));
            UpdateList();
        }
        if (GUI.Button(new Rect(140,80,100,40), "MoveTo"))
        {
            InvokeRepeating("MoveTo", 0, 0.5f);
        }
        if (GUI.Button(new Rect(40, 40, 100, 40), "MoveBack"))
        {
        }

        if (GUI.Button(new Rect(40, 80, 100, 40), "RemoveFight"))
        {
            FightListRemove(UnityEngine.Random.Range(10, 17));
            UpdateList();
        }
    }

    public void FightListRemove(int fightid)
    {
        if (Fighterlist.Contains(fightid))
        {
            // Remove takes out only the first matching entry, so a duplicated id stays listed once
            // more.
            Fighterlist.Remove(fightid);
        }
    }

    private void PlayerMoveTo()
    {
        // SetUpdate(true) makes the one-second linear tween ignore Time.timeScale.
        Tweener tween = Player.transform.DOLocalMove(Target.localPosition, 1f).SetUpdate(true).SetLoops(0)
            .SetEase(Ease.Linear);
        tween.onComplete = () =>
        {
            Player.SetActive(false);
            // CancelInvoke with no argument stops every pending Invoke on this component.
            CancelInvoke();
        };
    }
    private void MoveTo()
    {
        // With three ids, the calls at index 0, 1 and 2 move fight[2], fight[1] and fight[0]; the
        // fourth call sees index equal to 3 and starts the player's move.
        if (fight.Length==0||index== Fighterlist.Count)
        {
            index = 0;
            CancelInvoke();
            // The method is found by name, so renaming PlayerMoveTo breaks this call.
            Invoke("PlayerMoveTo",0);
        }
        else
        {
            GameObject go = fight[Fighterlist.Count - 1 - index];
            Tweener tween = go.transform.DOLocalMove(Target.localPosition, 1f).SetUpdate(true).SetLoops(0)
                .SetEase(Ease.Linear);
            tween.onComplete = () =>
            {
                go.SetActive(false);
            };
            index++;
        }
    }

    public void UpdateList()
    {
        // Hiding every slot first keeps slots from removed entries from staying visible.
        InitPlayers();
        for (int i = 0; i < Fighterlist.Count; i++)
        {
            // Each slot needs a PlayerMove component; slots are filled in list order from index 0.
            PlayerMove player = fight[i].GetComponent<PlayerMove>();
            player.playername = Fighterlist[i];
            player.UpdatePlayerImage();
            fight[i].SetActive(true);
        }
    }
}
