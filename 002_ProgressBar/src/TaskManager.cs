/*
 * Grants rank entries for elapsed real time. On start, it compares the saved rankLastTime with the
 * current Unix time in seconds. Once more than 300 seconds have passed, AddRank grants one
 * shuffled entry per full 300 seconds and saves the advanced timestamp back to the game data.
 */
using UnityEngine;
using System;
using DG.Tweening;
using System.Linq;
using UnityEngine.UI;

public class TaskManager : MonoBehaviour
{

	[HideInInspector]
	public long lasttime ;
	// Use this for initialization
	void Start ()
	{
		lasttime = GameManager.instance.gamedata.rankLastTime;
		
		long newtime = GetTimeStamp ();
		Debug.Log (newtime-lasttime);
		if (newtime - lasttime > 60*5) {
			AddRank (newtime - lasttime);
		}
	}
	public static long GetTimeStamp(bool bflag = true)
    {
        TimeSpan ts = DateTime.UtcNow - new DateTime(1970, 1, 1, 0, 0, 0, 0);
        long ret;
        if (bflag)
            ret = Convert.ToInt64(ts.TotalSeconds);
        else
            ret = Convert.ToInt64(ts.TotalMilliseconds);
        return ret;
    }
	public void RefreshRank(){
		
	}
	//time时间差值
	public void AddRank(long time){
		// Example: 700 s elapsed gives 2 entries and advances lasttime by 600, so the leftover 100
		// s count toward the next one. At most 3 can be granted, the length of the shuffled list.
		int rankCount = (int)time /(60*5);
		int[] rankArray = getRankList ();
		
		rankCount = Mathf.Min(rankArray.Length,rankCount);
		this.lasttime += 60 * 5*rankCount;

		for (int i = 0; i < rankCount; ++i) {
			Debug.Log ("add rank : " + rankArray[i]);
		}
		GameManager.instance.gamedata.rankLastTime = this.lasttime;
		GameManager.instance.gamedata.UpdatePlayerInfo ();
	}

	public int[] getRankList(){
		int[] rankArray = { 1, 2, 3,};
		for (int i = rankArray.Length - 1; i > 0; i--)
		{
			int rr = UnityEngine.Random.Range(0, i + 1);
			int temp = rankArray[i];
			rankArray[i] = rankArray[rr];
			rankArray[rr] = temp;
		}
		return rankArray;
	}
	public void FinishRank(int itemid){
		
	}
}
