/*
 * Awake sets the static instance first, then loads the save file, the CSV data and the rank list,
 * in that order.
 */
using UnityEngine;
using UnityEngine.UI;
public class GameManager : MonoBehaviour
{
    public TableManager tableManager;
    public static GameManager instance;
    public GameDataManager gamedata;
    public DayTaskManager daytask;
    private void Awake()
    {
        instance = this;
        gamedata.init();
        daytask.LoadCSV();
        daytask.GetRankList();
    }
    void Update()
    {
    }
}
