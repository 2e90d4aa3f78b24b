/*
 * Shows one rank-list row: UpdateUI writes an item's rank, name and point into three Texts,
 * leaving Icon untouched.
 */
using UnityEngine;
using UnityEngine.UI;

public class RankListInfo : MonoBehaviour
{
    public Image Icon;
    public Text ranktext;
    public Text nametext;
    public Text pointtext;

    public void UpdateUI(RankListManager.RankItem item)
    {
        ranktext.text = item.rank + "";
        nametext.text = item.name + "";
        pointtext.text = item.point + "";
    }
}
