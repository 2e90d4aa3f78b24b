/*
 * Shows an ad reward through the shared result panel. Init readies the PlayerGameResultManager,
 * ShowAdReward opens its panel as a Win with 0 and then adds the reward item, and a background
 * click hides this manager.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class ADManager : ManagerBase
{
    public GameObject bg;

    public Text slivertext;
    public Text goldtext;

    public PlayerGameResultManager playerGameResultManager;

    public void Init()
    {
        playerGameResultManager.Init();
    }
	public void ShowAdReward()
    {
        playerGameResultManager.ShowResultPlane(PlayerGameResultManager.Wintype.Win, 0);
        playerGameResultManager.ShowAdRewardItem();
    }

	/// <summary>
	/// Ignores which object was clicked and always hides through the Hide inherited from
	/// ManagerBase.
	/// </summary>
	public void BGClick(GameObject go)
	{
		Hide();
	}
}
