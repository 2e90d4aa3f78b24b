/*
 * Runs an automatic fight between four fighters and map 1. Start sets the map's attack and hp,
 * taking hp from the saved hprecord when it is positive, then creates the fighters and repeats
 * FightStep every 0.1 seconds. Each step picks, at random, finding an item, attacking the map with
 * the summed attack, or having the first fighter take the map's attack. Once either side's hp is 0
 * or less, FightEnd stops the repeats, logs the result and saves the map's remaining hp.
 */
using System.Collections.Generic;
using static GameStructs;
using UnityEngine;

public class FightManager : MonoBehaviour
{
    public List<Fighter> fithers;
    private int fighterHp;
    private int fighterAtk;
    private Map map = new Map();

    private void Start()
    {
        int count = 4;
        map.id = 1;
        map.atk = 80;
        map.hp = 9000;
        if (GameManager.instance.gamedata.listmap.ContainsKey(map.id))
        {
            int hp = GameManager.instance.gamedata.listmap[map.id].hprecord;
            if (hp > 0)
            {
                map.hp = hp;
            }
        }
        fithers = new List<Fighter>();
        for (int i = 0; i < count; i++)
        {
            Fighter fhiter = new Fighter();
            fhiter.hp = 800;
            fhiter.atk = 51;
            fighterHp += fhiter.hp;
            fithers.Add(fhiter);
        }
        FightStart();
    }
    public void FightStart()
    {
        // InvokeRepeating looks the method up by name, so renaming FightStep stops the fight from
        // running without any error at compile time.
        InvokeRepeating("FightStep", 0.0f, 0.1f);
    }

    private void UpdateAtk()
    {
        fighterAtk = 0;
        foreach(Fighter fighter in fithers)
        {
            fighterAtk += fighter.atk;
        }
    }

    private void UpdateHP()
    {
        fighterHp = 0;
        foreach (Fighter fighter in fithers)
        {
            fighterHp += fighter.hp;
        }
    }

    public void FightStep()
    {
        if (map.hp <= 0 || fighterHp <= 0)
        {
            FightEnd();
            return;
        }
        // Random.Range(0, 3) returns 0, 1 or 2, each equally likely.
        int randnum = Random.Range(0, 3);
        if (randnum == 0)//发现物品
        {
            FindItem(map.id);
        }
        else if (randnum == 1)//攻击
        {
            FighterAttack();
        }
        else if (randnum == 2)//防御
        {
            FighterDefend();
        }
    }

    public void FighterAttack()
    {
        //计算伙伴的属性
        UpdateAtk();
        // map.hp can go below 0 here. fighterHp is not touched by an attack.
        map.hp -= fighterAtk;
        Debug.Log("Attack map.hp - " + fighterAtk);
        Debug.Log("Attack map.hp: " + map.hp + "  fighterHp:" + fighterHp);
    }
    public void FighterDefend()
    {
        int hurt = map.atk;
        if (fithers != null && fithers.Count > 0)
        {
            Fighter fighter = fithers[0];
            // Only the first fighter takes damage. With 800 hp and a map attack of 80, nine hits
            // leave it at 80, and the tenth removes it, since 80 is not greater than 80.
            if (fighter.hp > hurt)
            {
                fighter.hp -= hurt;
                Debug.Log("Defend fighterHp- " + hurt);
                fithers[0] = fighter;
            }
            else
            {
                Debug.Log("Defend fighterHp- " + fighter.hp);
                fithers.RemoveAt(0);
            }
        }
        UpdateHP();
        Debug.Log("FighterDefend map.hp: " + map.hp + "  fighterHp:" + fighterHp);
    }
    public void FightEnd()
    {
        //结算结果
        CancelInvoke();
        // Any hp left on the map counts as a loss, including when every fighter has been removed.
        if (map.hp > 0)
        {
            Debug.Log("lose");
        }
        else
        {
            Debug.Log("win");
        }
        GameManager.instance.gamedata.UpdateMapInfo(map.id, map.hp);
    }

    public void FindItem(int id)//发现物品
    {
        // Each map owns eight consecutive ids: map 1 yields ids 1 to 8 and map 2 yields 9 to 16.
        int treasureid = (id - 1) * 8 + Random.Range(0, 8) + 1;
        GameManager.instance.gamedata.AddItem(treasureid, 1, 0, true);
        Debug.Log("find " + id);
    }

}
