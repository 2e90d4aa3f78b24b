/*
 * Builds a tree of profession nodes that grows one row per click. Init wires the root node and the
 * panel buttons, and Show resets the tree to the root profession held in basepro. Clicking a node
 * looks up its profession record and follows its zhaungzhi link until it reaches a record with
 * canchange == 1. It then destroys every spawned node on rows below the clicked one and has
 * CreatePrefab spawn the next row, plus one connector line. listhero and clickidx carry the tree's
 * state between clicks.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class ProfessionIntroduceManager : MonoBehaviour
{
    public GameObject[] btns;
    public GameObject[] Lines;
    public GameObject IntroducePrefab;
    public Transform PrefabPostion;
    public ProfessionIntroducePrefab FirstPro;
    /// <summary>
    /// Row of the last clicked node; CreatePrefab places the new children on row clickidx + 1.
    /// </summary>
    private int clickidx;
    /// <summary>
    /// Every spawned node, across all rows; UpdateProChange only deactivates them, and a later
    /// click destroys those deeper than the clicked row.
    /// </summary>
    List<GameObject> listhero = new List<GameObject>();
    int[] profabx = new int[2] { -85, -43 };
    /// <summary>
    /// Root profession id shown by FirstPro; btn_change flips it between 1 and 40.
    /// </summary>
    int basepro = 1;
    /// <summary>
    /// Connector line x positions: three children use posx[0], one or two children use posx[1].
    /// </summary>
    int[] posx = new int[] { -86, -44 };
    /// <summary>
    /// Connector line widths: three children use 130 (index 2), one or two children use 87 (index
    /// 1).
    /// </summary>
    int[] linelength = new int[] { 0, 87, 130, 172 };
    string[] nextproinfo = new string[] { "23;16", "29;36", "41;47", "52;58", "", "61" };

    public void Init()
    {
        // The root node shares the click handler with the spawned nodes, so it expands the tree in
        // the same way.
        EventTriggerListener.Get(FirstPro.gameObject).onClick = OnProfessionIntroduceClick;

        foreach (var item in btns)
        {
            EventTriggerListener.Get(item.gameObject).onClick = ButtonClick;
        }
    }

    void ButtonClick(GameObject go)
    {
        switch (go.name)
        {
            case "btn_close":
                {
                    this.gameObject.SetActive(false);
                    SanGuoManager.instance.loadingManager.btns[8].SetActive(true);
                    SanGuoManager.instance.loadingManager.sanGuoGameProgess.gameObject.SetActive(true);
                }
                break;
            case "btn_change":
                {
                    // Toggle the root: 1 becomes 40 and 40 becomes 1, then rebuild from the new
                    // root.
                    if (basepro == 1)
                    {
                        basepro = 40;
                    }
                    else
                    {
                        basepro = 1;
                    }
                    UpdateProChange();
                }
                break;
        }
    }

    /// <summary>
    /// Resets the view to the root alone: it reloads FirstPro for basepro and hides all spawned
    /// nodes and connector lines without removing them from listhero.
    /// </summary>
    public void UpdateProChange()
    {
        FirstPro.proid = basepro;
        FirstPro.UpdateUI(basepro);
        FirstPro.HideDown();

        foreach (var item in listhero)
        {
            item.SetActive(false);
        }
        foreach (var item in Lines)
        {
            item.SetActive(false);
        }
    }

    void OnProfessionIntroduceClick(GameObject go)
    {
        var prefab = go.GetComponent<ProfessionIntroducePrefab>();
        var profress = SanGuoManager.instance.gamedata.getprofession(prefab.proid);
        // A profession with no change and no next experience is a leaf, so clicking it does
        // nothing.
        if (profress.canchange == 0 && profress.nextexp == 0) return;
        foreach (var item in Lines)
        {
            item.SetActive(false);
        }
        clickidx = prefab.index;
        Debug.Log(profress.zhaungzhi + " " + clickidx);
        // Follows zhaungzhi as a single id for at most 9 hops and stops at the first record that
        // can change; if none is found, the last record fetched is used.
        for (int i = 0; i < 9; i++)
        {
            if (profress.canchange == 1)
                break;
            else
            {
                profress = SanGuoManager.instance.gamedata.getprofession(int.Parse(profress.zhaungzhi));
            }
        }
        // The record reached by the walk can itself be a leaf, so the check is repeated.
        if (profress.canchange == 0 && profress.nextexp == 0)
            return;
        // Destroys the nodes deeper than the clicked row.
        for (int i = listhero.Count - 1; i >= 0; i--)
        {

            var prefabitem = listhero[i].GetComponent<ProfessionIntroducePrefab>();
            // The list is walked backwards so that RemoveAt does not shift entries that have not
            // been checked yet.
            if (prefabitem.index > clickidx)
            {
                listhero.RemoveAt(i);
                Destroy(prefabitem.gameObject);
            }
        }
        string[] pros;
        // Several next professions are separated by semicolons: "5;7" gives {"5","7"}, which is
        // two children.
        if (profress.zhaungzhi.Contains(";"))
        {
            pros = profress.zhaungzhi.Split(';');

        }
        else
        {
            pros = new string[] { profress.zhaungzhi };
        }

        CreatePrefab(go, pros, clickidx);
    }

    /// <summary>
    /// Spawns one child per id on row idx + 1, 110 units lower per row and 85 units apart. Three
    /// children sit at x 0, 85 and 170, two at 42 and 127, and one lines up with the clicked node;
    /// any other count keeps the default position. Each child gets the same click handler, so it
    /// can expand further.
    /// </summary>
    public void CreatePrefab(GameObject go, string[] pros, int idx)
    {
        for (int i = 0; i < pros.Length; i++)
        {
            var a = GameObject.Instantiate(IntroducePrefab, PrefabPostion);
            if (pros.Length == 3)
            {
                a.transform.localPosition = new Vector3(i * 85, idx * -110, 0);
            }
            else if (pros.Length == 2)
            {
                a.transform.localPosition = new Vector3(i * 85 + 42, idx * -110, 0);
            }
            else if (pros.Length == 1)
            {
                a.transform.localPosition = new Vector3(go.transform.localPosition.x, idx * -110, 0);
            }

            var prefab = a.GetComponent<ProfessionIntroducePrefab>();
            prefab.index = idx + 1;
            prefab.proid = int.Parse(pros[i]);
            prefab.UpdateUI(prefab.proid);
            EventTriggerListener.Get(prefab.gameObject).onClick = OnProfessionIntroduceClick;
            listhero.Add(a);
        }


        // Lines is indexed by the clicked row, so it needs at least idx + 1 entries; the line
        // keeps its own y and z.
        if (pros.Length == 3)
        {
            Lines[idx].transform.localPosition = new Vector3(posx[0], Lines[idx].transform.localPosition.y, Lines[idx].transform.localPosition.z);
            Lines[idx].GetComponent<RectTransform>().sizeDelta = new Vector2(linelength[2], 16);
        }
        else if (pros.Length == 2)
        {
            Lines[idx].transform.localPosition = new Vector3(posx[1], Lines[idx].transform.localPosition.y, Lines[idx].transform.localPosition.z);
            Lines[idx].GetComponent<RectTransform>().sizeDelta = new Vector2(linelength[1], 16);
        }
        else if (pros.Length == 1)
        {
            Lines[idx].transform.localPosition = new Vector3(posx[1], Lines[idx].transform.localPosition.y, Lines[idx].transform.localPosition.z);
            Lines[idx].GetComponent<RectTransform>().sizeDelta = new Vector2(linelength[1], 16);
        }
        Lines[idx].SetActive(true);
    }

    /// <summary>
    /// Opening the panel always starts from the collapsed root.
    /// </summary>
    public void Show()
    {
        this.gameObject.SetActive(true);
        UpdateProChange();
    }

    public void Hide()
    {
        this.gameObject.SetActive(false);
    }
}
