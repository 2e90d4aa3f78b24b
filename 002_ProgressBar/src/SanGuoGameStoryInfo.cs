/*
 * Plays the story of the current map as entries keyed by integer index. Each entry is either a
 * line typed out by a TypeWriter or a character stand that fades. Finish is the single step: it
 * shows entry storyindex and then increments it. The writer's finishdelege re-enters it, or, for
 * stands, a delayed Invoke does. Maps with an id below 200 use the story layout and others use the
 * ending layout with an end_ picture. When an index has no entry the panel hides; at map 20 it
 * calls loadingManager.Restart and sets mapid to 0, and otherwise it calls GameStart.
 */
using UnityEngine;
using System;
using UnityEngine.UI;
using LitJson;
using System.Collections.Generic;
using DG.Tweening;
using static SanGuoStruct;

public class SanGuoGameStoryInfo : MonoBehaviour
{

    public Image StoryBG;
    public Image PlayerIcon1;
    public Image PlayerIcon2;
    public Image Player;

    public Image EndingBG;
    public TypeWriter EndingWriter;

    public TypeWriter StoryWriter;

    public Text StorrInfoText;

    public GameObject ship_btn;

    /// <summary>
    /// Passed on to GameStart when the story ends.
    /// </summary>
    private bool restart;
    private Dictionary<int, StoryBaseInfo> liststoryinfo;
    /// <summary>
    /// Index of the entry that Finish shows next.
    /// </summary>
    private int storyindex = 999;

    /// <summary>
    /// Seconds elapsed in the stand fade.
    /// </summary>
    private float time = 0f;

    public void Init()
    {
        EventTriggerListener.Get(ship_btn.gameObject).onClick = OnButtonClick;
    }

    private void OnButtonClick(GameObject go)
    {
        // Finish ends the story at once, unless the map's data holds an entry keyed 999.
        storyindex = 999;
        // Stops the typing and the stand's pending Finish, so the stage starts once.
        StoryWriter.ReloadText();
        EndingWriter.ReloadText();
        CancelInvoke();
        Finish();
    }

    public void ShowStory(bool restart = false)
    {
        this.restart = restart;

        int map = SanGuoManager.instance.mapid;
        Show();
        HidePlayerIcon();
        StoryBG.gameObject.SetActive(true);
        StoryWriter.gameObject.SetActive(true);

        CancelInvoke("HidePlayerStand");

        liststoryinfo = SanGuoManager.instance.gamedata.getStoryBaseinfo(map);

        // Each story starts its search from 999 again, whatever index the last one ended on.
        storyindex = 999;
        // Takes the first key below 999 in dictionary order and stops, which is not a search for
        // the minimum. Finish then steps by 1, so a gap in the keys ends the story there.
        foreach (int key in liststoryinfo.Keys)
        {
            if (key < storyindex)
            {
                storyindex = key;
                break;
            }
        }
        Finish();
    }

    public void Finish()
    {
        Player.gameObject.SetActive(false);
        StoryBG.gameObject.SetActive(true);
        StoryWriter.gameObject.SetActive(true);

        CancelInvoke("HidePlayerStand");

        if (liststoryinfo.ContainsKey(storyindex))
        {
            StoryBaseInfo info = liststoryinfo[storyindex];
            if (SanGuoManager.instance.mapid < 200)
            {
                StoryWriter.ReloadText();
                // talker 0 is narration with no name or portrait. A talker above 0 is a
                // character's line with its name in front. A negative talker makes info a stand
                // number instead of text.
                if (info.talker >= 0)
                {
                    PlayerBaseInfo playerinfo = SanGuoManager.instance.gamedata.getPlayerBaseInfo(info.talker);
                    StoryWriter.mText.text = info.talker > 0 ? playerinfo.name + ":" + info.info : info.info;
                    if (info.talker == 0)
                    {
                        HidePlayerIcon();
                    }
                    else
                    {
                        ShowPlayerIcon(playerinfo.iconid);
                    }
                    // The writer calls Finish when typing completes, which advances to the next
                    // entry.
                    StoryWriter.finishdelege = Finish;
                    StoryWriter.OnStart();
                }
                else
                {
                    Debug.Log(info.info);
                    HidePlayerIcon();
                    // info is parsed as the npc_stand_ sprite number; ShowPlayerStand then
                    // schedules the fade and the next Finish.
                    int stand = int.Parse(info.info);
                    Player.sprite = SanGuoManager.instance.gameresource.Idle.nameSpriteDir["npc_stand_" + stand];
                    Player.SetNativeSize();
                    StoryWriter.gameObject.SetActive(false);
                    StoryBG.gameObject.SetActive(false);
                    ShowPlayerStand(0);
                }
            }
            else
            {
                StoryBG.gameObject.SetActive(false);
                EndingBG.gameObject.SetActive(true);
                StoryWriter.gameObject.SetActive(false);
                EndingWriter.gameObject.SetActive(true);
                Player.gameObject.SetActive(true);

                EndingWriter.ReloadText();

                // The picture is keyed by the entry index itself; for example, entry 3 uses end_3.
                Player.sprite = SanGuoManager.instance.gameresource.Idle.nameSpriteDir["end_" + storyindex];
                Player.SetNativeSize();

                if (info.talker >= 0)
                {
                    PlayerBaseInfo playerinfo = SanGuoManager.instance.gamedata.getPlayerBaseInfo(info.talker);
                    EndingWriter.mText.text = info.talker > 0 ? playerinfo.name + ":" + info.info : info.info;
                    if (info.talker == 0)
                    {
                        HidePlayerIcon();
                    }
                    else
                    {
                        ShowPlayerIcon(playerinfo.iconid);
                    }
                    EndingWriter.finishdelege = Finish;
                    EndingWriter.OnStart();
                }
            }
        }
        else
        {
            // 关闭自己
            Hide();
            //开启新的一关
            if (SanGuoManager.instance.mapid == 20)
            {
                SanGuoManager.instance.Panels[0].SetActive(true);
                SanGuoManager.instance.Panels[1].SetActive(false);
                SanGuoManager.instance.loadingManager.Restart();
                SanGuoManager.instance.mapid = 0;
            }
            else
            {
                SanGuoManager.instance.loadingManager.GameStart(restart);
            }
        }
        // This also runs after the story ends; a later ShowStory starts again from 999.
        storyindex++;
    }

    public void ShowPlayerIcon(int playericonid)
    {
        // The new portrait goes to the side opposite the visible one. If neither is visible,
        // Range(0, 2) returns 0 or 1 to pick a side.
        if (PlayerIcon1.gameObject.activeSelf)
        {
            HidePlayerIcon();
            PlayerIcon2.sprite = SanGuoManager.instance.gameresource.Head.nameSpriteDir["head_" + playericonid];
            PlayerIcon2.gameObject.SetActive(true);
        }
        else if (PlayerIcon2.gameObject.activeSelf)
        {
            HidePlayerIcon();
            PlayerIcon1.sprite = SanGuoManager.instance.gameresource.Head.nameSpriteDir["head_" + playericonid];
            PlayerIcon1.gameObject.SetActive(true);
        }
        if (!PlayerIcon1.gameObject.activeSelf && !PlayerIcon2.gameObject.activeSelf)
        {
            int index = UnityEngine.Random.Range(0, 2);
            if (index == 0)
            {
                PlayerIcon2.sprite = SanGuoManager.instance.gameresource.Head.nameSpriteDir["head_" + playericonid];
                PlayerIcon2.gameObject.SetActive(true);
            }
            else
            {
                PlayerIcon1.sprite = SanGuoManager.instance.gameresource.Head.nameSpriteDir["head_" + playericonid];
                PlayerIcon1.gameObject.SetActive(true);
            }
        }
    }

    public void ShowPlayerStand(int playericonid)
    {
        // The stand is shown fully opaque; 0.5 s later HideStand begins.
        Player.gameObject.SetActive(true);
        Player.color = Color.white;
        Invoke("HideStand", 0.5f);
        time = 0f;
    }

    /// <summary>
    /// Fade ticks run every 0.1 s, and Finish runs 0.5 s later, cancelling the fade and
    /// deactivating Player while it is about half faded.
    /// </summary>
    public void HideStand()
    {
        InvokeRepeating("HidePlayerStand", 0f, 0.1f);
        Invoke("Finish", 0.5f);
    }

    private void ShowPlayerStand()
    {

    }

    private void HidePlayerStand()
    {
        Color c = Player.color;
        // Alpha falls by 0.1 per tick and would reach 0 after 10 ticks; Lerp clamps t above 1.
        float t = time / 1f;
        c.a = Mathf.Lerp(1, 0, t);
        Player.color = c;
        time += 0.1f;

    }

    public void HidePlayerIcon()
    {
        PlayerIcon1.gameObject.SetActive(false);
        PlayerIcon2.gameObject.SetActive(false);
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
