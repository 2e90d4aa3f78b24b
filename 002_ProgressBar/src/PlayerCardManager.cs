/*
 * Fills a hero card: UpdateUI shows the card, tints the name, outline and name background from
 * GameConfig.colorlist by quality, loads the "head_" sprite for the icon id, hides the level when
 * it is 0 or less, and lays out stars.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class PlayerCardManager : ManagerBase
{
	public Image playericon;
	public Text playername;
	public Text playerlevel;
	public Image namebg;
	public GameObject[] Starts; 
	public Image bg;
	public Image bgout;
	public int heroid;
	public float dutationtime = 1f;
	public float flashdutationtime = 1f;
	private void ChangeColor()
	{
	}
	public void UpdateUI(SanGuoStruct.PlayerBaseInfo info)
	{
		Show ();
		heroid = info.id;
		SanGuoStruct.ProfessionInfo professioninfo = SanGuoManager.instance.gamedata.getprofession (info.ProfessionID);
		playername.text =info.name;
		playername.color = GameConfig.colorlist [info.quality];
		bgout.color = GameConfig.colorlist [info.quality];
		namebg.color = GameConfig.colorlist [info.quality];
		playericon.sprite = SanGuoManager.instance.gameresource.Head.nameSpriteDir["head_"+info.iconid] as Sprite;
		if(info.level<=0)
		{
			playerlevel.gameObject.SetActive(false);
		}
		else
		{
			playerlevel.gameObject.SetActive(true);
			playerlevel.text = string.Format("LV:{0}",info.level); 
		}
		UpdatePlayerStar (info.star);
	}
	public void UpdatePlayerStar(int count)
	{
		for(int a=0;a<Starts.Length;a++)
		{
			Starts[a].SetActive(false);
		}
		for(int a=0;a<count;a++)
		{
			Starts[a].SetActive(true);
			// Stars are centred on x = 0 with 14 units between them: count 3 gives x = -14, 0 and
			// 14. A count above Starts.Length throws.
			Starts[a].transform.localPosition = new Vector3(7-7*count+a*14,-71f,0);
		}
	}
	public void UpdatePlayerType()
	{

	}
}
