/*
 * Holds the player's silver and gold plus two boost expiry times, all persisted through
 * SanGuoManager prefs. The Add and Consume methods change a balance and save it at once. GetSilver
 * and GetGold are rolls whose success chance grows with every miss and resets on a hit. While
 * MoneyTime lies in the future, each miss raises the chance twice as fast.
 */
using UnityEngine;

public class PlayerMoneyManager : MonoBehaviour
{    
    [HideInInspector]
    public int Silver;
    [HideInInspector]
    public int Gold;
    /// <summary>
    /// Expiry in seconds, compared against Util.GetTimeStampSecond; it is 0 when the stored string
    /// is empty.
    /// </summary>
    [HideInInspector]
    public long MoneyTime;
    [HideInInspector]
    public long EXPTime;
    /// <summary>
    /// Current hit thresholds for the rolls; they start at the base values and return to them after
    /// each hit.
    /// </summary>
    private int _silvervalue;
    private int _goldvalue;
    int BaseSilver = 20;
    int BaseGold = 4;
    int addBaseSilver = 20;
    int addBaseGold = 4;
    int getSilver = 4;
    int getGold = 1;

    public void Init()
    {
        Silver = SanGuoManager.instance.PlayerPrefsGetInt("Silver");
        Gold = SanGuoManager.instance.PlayerPrefsGetInt("Gold");
        // The times are longs stored as strings, and LongParse turns an empty string into 0.
        MoneyTime = LongParse(SanGuoManager.instance.PlayerPrefsGetString("MoneyTime"));
        EXPTime = LongParse(SanGuoManager.instance.PlayerPrefsGetString("EXPTime"));
        _silvervalue = BaseSilver;
        _goldvalue = BaseGold;
    }

    public long LongParse(string content)
    {
        if (content != string.Empty)
        {
            return long.Parse(content);
        }
        else
        {
            return 0;
        }
    }

    /// <summary>
    /// Rolls 10000 times, adding winnings to the balances in memory. It then passes each running
    /// total to AddSilver or AddGold, which add that total once more before saving.
    /// </summary>
    public void Test()
    {
        for(int i = 0;i<10000;i++)
        {
            Silver += GetSilver();
            Gold += GetGold();
        }
        Debug.Log("end " + Silver + " " + Gold);        
        AddSilver(Silver);
        AddGold(Gold);
    }

    public void AddSilver(int addnum)
    {
        Silver += addnum;
        SanGuoManager.instance.PlayerPrefsSetInt("Silver", Silver);
    }
    public void AddGold(int addnum)
    {
        Gold += addnum;
        SanGuoManager.instance.PlayerPrefsSetInt("Gold", Gold);
    }
    public void AddMoneyTime(int addnum)
    {
        // An expired or unset time restarts from now, while an active one is extended; addnum 30
        // from an expired state gives now + 1800 seconds.
        if (MoneyTime < Util.GetTimeStampSecond())
        {
            MoneyTime = Util.GetTimeStampSecond() + addnum * 60;
        }
        else
        {
            MoneyTime += addnum * 60;
        }
        SanGuoManager.instance.PlayerPrefsSetString("MoneyTime", MoneyTime + string.Empty);
    }

    public void AddEXPTime(int addnum)
    {
        if (EXPTime < Util.GetTimeStampSecond())
        {
            EXPTime = Util.GetTimeStampSecond() + addnum * 60;
        }
        else
        {
            EXPTime += addnum * 60;
        }
        SanGuoManager.instance.PlayerPrefsSetString("EXPTime", EXPTime + string.Empty);
    }

    /// <summary>
    /// 获取银两
    /// </summary>
    /// <returns></returns>
    public int GetSilver()
    {
        // Range(0, 100) yields 0 to 99, and a hit needs ran <= threshold, so the first roll hits
        // on 21 of 100 values. Each miss adds 20, or 40 while boosted, so after four plain misses
        // the threshold reaches 100 and a hit is certain.
        int ran = Random.Range(0, 100);
        if (ran <= _silvervalue)
        {
            _silvervalue = BaseSilver;
            return getSilver;
        }
        else
        {
            if(MoneyTime > Util.GetTimeStampSecond())
            {
                _silvervalue += addBaseSilver * 2;
            }
            else
            {
                _silvervalue += addBaseSilver;
            }
        }
        return 0;
    }
    /// <summary>
    /// 获取元宝
    /// </summary>
    /// <returns></returns>
    public int GetGold()
    {
        // Same scheme as GetSilver, starting from threshold 4 (5 of 100 values) and rising by 4
        // per miss, or by 8 while MoneyTime is active.
        int ran = Random.Range(0, 100);
        if (ran <= _goldvalue)
        {
            _goldvalue = BaseGold;
            return getGold;
        }
        else
        {
            if (MoneyTime > Util.GetTimeStampSecond())
            {
                _goldvalue += addBaseGold * 2;
            }
            else
            {
                _goldvalue += addBaseGold;
            }
        }
        return 0;
    }

    public bool ConsumeSliver(int count)
    {
        // Deducts only when the balance covers count; otherwise nothing changes and false is
        // returned.
        if(Silver >= count)
        {
            AddSilver(-count);
            return true;
        }
        return false;
    }

    public bool ConsumeGold(int count)
    {
        if (Gold >= count)
        {
            AddGold(-count);
            return true;
        }
        return false;
    }

}
