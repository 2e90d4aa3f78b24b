/*
 * Draws one stage button on the progress map. UpdateUI handles normal stages (index 0–18, ids
 * 1–19) and UpdateExtraUI handles extra stages (index below 110, labelled id minus 100). Both
 * clear all images, hide the button when it is out of range, and read the stage's saved progress
 * by id. They then show either the locked icon or the unlocked icon with a difficulty badge.
 */
using UnityEngine;
using UnityEngine.UI;

public class ProgressPrefab : MonoBehaviour
{
    /// <summary>
    /// Slots used: [0] locked, [1] unlocked, [2] hard badge, [3] medium badge.
    /// </summary>
    public GameObject[] images;
    public Text idtext;
    public int id;
    /// <summary>
    /// Final lock state, kept so that other code can read it after the update.
    /// </summary>
    public bool locktype;
    public enum DifficultyType
    {
        Normal,
        Medium,
        Hard
    }



    public void UpdateUI(int index,bool locked)
    {
        foreach (var item in images)
        {
            item.SetActive(false);
        }
        // Index 19 and above, which is id 20 and above, has no normal stage, so the button is
        // hidden.
        if (index > 18)
        {
            Hide();
            return;
        }
        else
        {
            Show();
        }
        // The lock state is decided here from saved progress, whatever the caller passed in.
        locked = true;
        id = index + 1;
        var progressresult = SanGuoManager.instance.loadingManager.sanGuoGameProgess.GetDifficultyType(id);

        DifficultyType difficultyType = DifficultyType.Normal;
        // A nonzero gameid means progress was saved for this stage; hardtype casts as 0 Normal, 1
        // Medium, 2 Hard.
        if (progressresult.gameid != 0)
        {
            locked = false;
            difficultyType = (DifficultyType)progressresult.hardtype;

        }
        locktype = locked;
        idtext.text = id + "";
        if (locked)
        {
            images[0].SetActive(true);
        }
        else
        {
            images[1].SetActive(true);
            switch (difficultyType)
            {
                case DifficultyType.Normal:
                    break;
                case DifficultyType.Medium:
                    images[3].SetActive(true);
                    break;
                default:
                    // Here any hardtype of 2 or more shows the hard badge, while UpdateExtraUI
                    // shows it only for exactly 2.
                    if (difficultyType >= DifficultyType.Hard)
                        images[2].SetActive(true);
                    break;

            }
        }
    }



    public void UpdateExtraUI(int index, bool locked)
    {
        foreach (var item in images)
        {
            item.SetActive(false);
        }
        if (index >= 110)
        {
            Hide();
            return;
        }
        else
        {
            Show();
        }
        locked = true;
        id = index + 1;
        var progressresult = SanGuoManager.instance.loadingManager.sanGuoGameProgess.GetDifficultyType(id);

        DifficultyType difficultyType = DifficultyType.Normal;
        // As with a normal stage, an extra stage counts as unlocked once it has saved progress;
        // the first one, 101, is open from the start as stage 1 is.
        if (progressresult.gameid != 0 || id == 101)
        {
            locked = false;
            difficultyType = (DifficultyType)progressresult.hardtype;

        }
        locktype = locked;
        // Extra stages are numbered from 101 but labelled from 1, so id 101 shows "1".
        idtext.text = (id - 100) + "";
        if (locked)
        {
            images[0].SetActive(true);
        }
        else
        {
            images[1].SetActive(true);
            switch (difficultyType)
            {
                case DifficultyType.Normal:
                    break;
                case DifficultyType.Medium:
                    images[3].SetActive(true);
                    break;
                case DifficultyType.Hard:
                    images[2].SetActive(true);
                    break;
                default:
                    break;

            }
        }
    }

    public void Show()
    {
        this.gameObject.SetActive(true);
    }
    public void Hide()
    {
        this.gameObject.SetActive(false);
    }
}
