/*
 * Runs the leaderboard panel. Init wires the buttons and shows the stored quick name, and
 * confirming a new name saves it and starts the manager's rank update coroutine. Refresh posts the
 * quick name to the rank server and hands the reply to AnsysJson. AnsysJson parses the reply into
 * RankItem values and passes them to CreateList, which fills pooled rows through
 * RankListInfo.UpdateUI.
 */
using LitJson;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Networking;
using UnityEngine.UI;

public class RankListManager : ManageBase
{
    public GameObject[] Btns;
    public Text Name;
    public InputField nameinput;
    public GameObject Rankitem;
    public Transform Position;
    public RectTransform Content;
    /// <summary>
    /// Local position of the first row; each later row sits 100 units lower.
    /// </summary>
    public Vector3 MapStartPos;
    /// <summary>
    /// Row pool reused by CreateList; it only grows, and surplus rows are hidden.
    /// </summary>
    public List<GameObject> listitemlist = new List<GameObject>();

    public void Init()
    {
        foreach (var item in Btns)
        {
            EventTriggerListener.Get(item.gameObject).onClick = onClick;
        }
        Name.text = SanGuoManager.instance.GetQuickName();
    }

    void onClick(GameObject go)
    {
        Debug.Log(go.name);
        switch (go.name)
        {
            case "change_btn":
                {
                    // This only opens the input field; the name is stored on confirm_btn.
                    nameinput.gameObject.SetActive(true);
                }
                break;
            case "confirm_btn":
                {
                    Name.text = nameinput.text;
                    SanGuoManager.instance.SetQuickName(Name.text);
                    nameinput.gameObject.SetActive(false);
                    StartCoroutine(SanGuoManager.instance.UpdateRankList());
                }
                break;
            case "close_btn":
                {
                    Hide();

                }
                break;
            case "refresh_btn":
                {
                    StartCoroutine(GetRankList());
                }
                break;
        }
    }
    IEnumerator GetRankList()
    {
        Debug.Log("GetRankList");
        // The host comes from dataNet.loginIP, so refresh needs a login host to be set first.
        string url = "http://" + SanGuoManager.instance.dataNet.loginIP + ":20090/ranklist/houtai/qwdqwdqwdqw";
        WWWForm form = new WWWForm();
        form.AddField("accountid", SanGuoManager.instance.GetQuickName());
        using WWW getData = new WWW(url, form);
        // Waits for the request to finish; on error it only logs, and the shown list stays as it
        // was.
        yield return getData;
        if (getData.error != null)
        {
            Debug.Log(getData.ToString());
        }
        else
        {
            Debug.Log(getData.text);
            AnsysJson(getData.text);
        }
    }

    void AnsysJson(string content)
    {
        List<RankItem> listRankitem = new List<RankItem>();
        // The reply needs "result" and "list", and "list" holds JSON text that is parsed a second
        // time to reach the PlayerRankInfolist array. "result" is parsed to an int but only
        // logged.
        var json = JsonMapper.ToObject(content);
        int result = int.Parse(json["result"].ToString());
        Debug.Log(json["result"]);
        Debug.Log(json["list"]);
        var json2 = JsonMapper.ToObject(json["list"].ToString());
        Debug.Log(json2["PlayerRankInfolist"].ToJson());
        json2 = JsonMapper.ToObject(json2["PlayerRankInfolist"].ToJson());
        foreach (JsonData item in (IEnumerable)json2)
        {

            Debug.Log(item["name"] + " " + item["point"]);

            RankItem rankitem = new RankItem();
            // Each entry needs numeric "rank" and "point" fields; int.Parse throws on anything
            // else and stops the coroutine.
            rankitem.rank = int.Parse(item["rank"].ToString());
            rankitem.name = item["name"].ToString();
            rankitem.point = int.Parse(item["point"].ToString());
            listRankitem.Add(rankitem);
        }
        CreateList(listRankitem);
    }
    public struct RankItem
    {
        public int rank;
        public string name;
        public int point;
    }
    /// <summary>
    /// Reuses pooled row objects in order and instantiates only when the pool is short. Rows beyond
    /// listitem.Count are hidden.
    /// </summary>
    public void CreateList(List<RankItem> listitem)
    {
        for (int i = 0; i < listitem.Count; i++)
        {
            var item = listitem[i];
            GameObject go;
            if (i < listitemlist.Count)
            {
                go = listitemlist[i];
            }
            else
            {
                go = GameObject.Instantiate(Rankitem, Position);
                listitemlist.Add(go);
            }
            // The scroll height is 100 per row, with a minimum of 800: 5 rows give 800 and 12 rows
            // give 1200.
            Content.sizeDelta = new Vector2(Content.rect.width, Mathf.Max(800, (listitem.Count) * 100));
            int curpage = i;
            int indexid = i;
            go.SetActive(true);
            // Row i goes to y = MapStartPos.y − 100·i, so row 3 sits 300 below the start.
            go.transform.localPosition = new Vector3(MapStartPos.x, MapStartPos.y - (indexid) * 100, 0);
            var ritem = go.GetComponent<RankListInfo>();
            ritem.UpdateUI(item);
        }
        for (int i = listitem.Count; i < listitemlist.Count; i++)
        {
            listitemlist[i].SetActive(false);
        }
    }

}
