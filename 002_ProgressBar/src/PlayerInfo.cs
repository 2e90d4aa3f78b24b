/*
 * Holds one battle unit on the map grid: its stats come from the profession and base-info tables
 * in SanGuoManager's gamedata, plus equipment bonuses. Incoming hits go through DEF for normal
 * attacks or SkillEffect for skills, and both keep HP at or above 0. PlayerAutoMove runs an AI
 * turn: it rests at low HP, casts the skill with the highest estimated damage, attacks through
 * PlayerNextStep, or moves. Attacks and skills register Finish, AtkFinish or RestFinish as the
 * finish callback on the skill or fight manager. Those callbacks lead to Delay, which handles
 * profession change and ends the turn, or they remove a dead unit. The PlayerActionState setter
 * drives the state label and uses the frezon counter to drop one assignment after a freeze.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;
using System;

public class PlayerInfo : MonoBehaviour
{
    /// <summary>
    /// Key for playermanager.GetPlayerInfo in UpadateEquip, which reads this unit's saved equipment
    /// list through it.
    /// </summary>
    public int UUID;
    /// <summary>
    /// Passed to PlayerQuit and DamageListRemove when the unit leaves the board.
    /// </summary>
    public int KeyID;
    /// <summary>
    /// UpdateProInfo reads this for the base-info lookup (name and icon), so it must be assigned
    /// before that call, as UpdateUI does. Finish and AtkFinish also compare it with 2.
    /// </summary>
    public int PlayerId;
    public int PlayerIconId;
    public int PlayerSelectIconId;
    public string PlayerName;
    public int PlayerATK;
    public int PlayerDEF;
    /// <summary>
    /// DEF and SkillEffect keep PlayerHP at or above 0. SkillEffect, Rest, PlayerRecover and
    /// Strengthen also cap it at this value.
    /// </summary>
    public int PlayerHPMax;
    public int PlayerHP;
    public int PlayerMPMax;
    public int PlayerMP;
    public int PlayerEXP;
    /// <summary>
    /// Delay only checks for a profession change when this is nonzero and PlayerEXP has reached it.
    /// </summary>
    public int PlayerNextEXP;
    /// <summary>
    /// Passed unchanged to SanGuoManager.AutoMove by SelectMove.
    /// </summary>
    public int PlayerMoveMode;

    /// <summary>
    /// Overwritten with the profession range by UpdateProInfo and UpdateProInfoValue. Strengthen
    /// and InitEquip then add the move bonus on top, with no cap.
    /// </summary>
    public int PlayerAction = 2;
    /// <summary>
    /// Reset to 1 by both profession updates and passed as the range to SearchEnemy,
    /// SearchSkillEnemy and AutoMove.
    /// </summary>
    public int PlayerAtkAction = 1;
    /// <summary>
    /// Records the id passed in by the last DEF or SkillEffect call. PlayerNextStep passes the
    /// attacker's PlayerId.
    /// </summary>
    public int AtkPlayerId;
    /// <summary>
    /// Both skill values are summed from equipment by UpdateEnemyEquip and UpadateEquip.
    /// PlayerSkillDef softens incoming harmful skills in SkillEffect.
    /// </summary>
    public int PlayerSkillAtk;
    public int PlayerSkillDef;

    /// <summary>
    /// Skill ids as a single integer or a semicolon-separated list: "3;7" yields ids 3 and 7.
    /// CheckSkill treats "0" or an empty string as having no skills.
    /// </summary>
    public string skills;
    public int PlayerProfession;
    public string PlayerProfessionName;

    /// <summary>
    /// Last skill chosen by SelectSkill or cast by UseSkill.
    /// </summary>
    int selectSkillid = 0;


    public SanGuoStruct.Profession prefession;

    public Image PlayerIcon;
    public Text PlayerStateText;
    public Text PlayerHpText;
    public SanGuoStruct.PlayerType PlayerMoveType;
    public SanGuoStruct.PlayerGroup PlayerGroupType;
    /// <summary>
    /// Starts as Wait; read and written through PlayerActionState.
    /// </summary>
    SanGuoStruct.PlayerState _playerstate = SanGuoStruct.PlayerState.Wait;
    /// <summary>
    /// Filled by GetDistance from the manager.
    /// </summary>
    public int PlayerDistance;
    /// <summary>
    /// Set only on the manual-choice path of PlayerNextStep, when several targets are in range.
    /// </summary>
    public bool PlayerMoved = false;
    //冻结状态
    int frezon = 0;
    public void GetDistance()
    {
        PlayerDistance = SanGuoManager.instance.GetDistance(this);
    }

    public void ATK()
    {

    }

    /// <summary>
    /// Applies a normal attack. The base is ceil((damage - PlayerDEF) / 2) + 20, then endless-mode
    /// scaling, then a floor of 1 before subtracting from HP. Example: damage 100 against DEF 40
    /// gives ceil(30) + 20 = 50. The final value is returned so PlayerNextStep can pass it to the
    /// fight display.
    /// </summary>
    public int DEF(int damage, int atkplayerid)
    {
        AtkPlayerId = atkplayerid;
        int gdamage = Mathf.CeilToInt((damage-PlayerDEF) * 1.0f/2);
        gdamage += 20;

        // In endless mode any non-enemy target (Player or Friend) takes extra damage of
        // hard[hardtype] percent: at 30, a hit of 50 becomes ceil(50 * 1.3) = 65.
        if (SanGuoManager.instance.gameType == SanGuoManager.GameType.EndLess&&PlayerMoveType!= SanGuoStruct.PlayerType.Enemy)
        {
            int hardlevel = SanGuoManager.instance.hard[SanGuoManager.instance.hardtype];
            gdamage = Mathf.CeilToInt(gdamage * (100.0f + hardlevel * 1.0f) / 100);
        }

        // Player units in endless mode have the damage reduced by deflevel/(deflevel+20). At
        // deflevel 20 this halves it, and at deflevel 0 it stays whole.
        if (SanGuoManager.instance.gameType == SanGuoManager.GameType.EndLess && PlayerMoveType == SanGuoStruct.PlayerType.Player)
        {
            float reduceper = (SanGuoManager.instance.sanguoOptionManager.deflevel*1.0f) / (SanGuoManager.instance.sanguoOptionManager.deflevel+20);
            gdamage = Mathf.CeilToInt(gdamage * (1 - reduceper));
        }
        else if (SanGuoManager.instance.gameType == SanGuoManager.GameType.EndLess && PlayerMoveType == SanGuoStruct.PlayerType.Enemy)
        {
            // Enemy targets in endless mode take more as deflevel rises. At deflevel 5 the factor
            // is 1.25, so 40 becomes 50.
            float reduceper = SanGuoManager.instance.sanguoOptionManager.deflevel * 1.0f / 20;
            gdamage = Mathf.CeilToInt(gdamage * (1+reduceper));
        }

        
        // Guarantees every normal hit removes at least 1 HP, however large the reductions.
        gdamage = Mathf.Max(gdamage,1);
        PlayerHP -= gdamage > 0 ? gdamage : 1;
        PlayerHP = Mathf.Max(PlayerHP, 0);
        return gdamage;
    }
    /// <summary>
    /// Stats are first reset to the profession base, so repeated calls do not stack bonuses. The HP
    /// ratio is taken before that reset. The caps are ATK 600, DEF 400 and HP max 800.
    /// </summary>
    public void Strengthen(SanGuoStruct.StrengthenInfo strengthenInfo)
    {

        float per = 0;
        // The fraction carries current HP over to the new maximum. At 300 of 600 the ratio is 0.5;
        // if the max becomes 800, HP becomes 400.
        per = PlayerHP * 1.0f / PlayerHPMax;
        UpdateProInfoValue((int)PlayerMoveType, PlayerProfession);
        PlayerHPMax += strengthenInfo.hp;
        PlayerATK += strengthenInfo.atk;
        PlayerDEF += strengthenInfo.def;
        // Move bonus is added uncapped, unlike the three stats below.
        PlayerAction += strengthenInfo.move;
        PlayerATK = Mathf.Min(600, PlayerATK);
        PlayerDEF = Mathf.Min(400, PlayerDEF);
        PlayerHPMax = Mathf.Min(800, PlayerHPMax);
        PlayerHP = Mathf.CeilToInt(PlayerHPMax * per);
        PlayerHP = Mathf.Min(PlayerHP, PlayerHPMax);
    }

    /// <summary>
    /// Each atk point adds 5 ATK and each def point adds 2 DEF, so (3, 2) adds 15 and 4. There is
    /// no reset to base and no cap, so repeated calls accumulate.
    /// </summary>
    public void PlayerStrengthenLevelUp(int atk, int def)
    {
        PlayerATK += 5 * atk;
        PlayerDEF += 2 * def;
        PlayerHP = Mathf.Min(PlayerHP, PlayerHPMax);
    }

    /// <summary>
    /// Resets stats to the profession base, then adds the equipment bonuses, and rescales HP
    /// against the new maximum.
    /// </summary>
    public void InitEquip(SanGuoStruct.StrengthenInfo strengthenInfo)
    {
        UpdateProInfoValue((int)PlayerMoveType, PlayerProfession);
       
        float per = 0;
        // The ratio is taken after the reset above, so it compares current HP with the
        // profession's base max, not with the previous max. With 200 HP against a base of 400, HP
        // ends at half of the boosted max.
        per = PlayerHP * 1.0f / PlayerHPMax;
        PlayerATK += strengthenInfo.atk;
        PlayerDEF += strengthenInfo.def;
        PlayerAction += strengthenInfo.move;
        PlayerHPMax += strengthenInfo.hp;
        PlayerHP += Mathf.CeilToInt(PlayerHPMax * (strengthenInfo.recover * 0.01f));
        PlayerHP = Mathf.CeilToInt(PlayerHPMax * per);
        PlayerHP = Mathf.Min(PlayerHP, PlayerHPMax);

    }

    /// <summary>
    /// Applies a skill result to this unit. Negative damage harms, zero or positive heals, and
    /// exactly -1 also tries to freeze. In endless mode the value is scaled first. Harm then has
    /// PlayerSkillDef subtracted and the caster's skillatk added, yet always removes at least 1 HP.
    /// HP finishes within 0..PlayerHPMax.
    /// </summary>
    public void SkillEffect(int damage, int atkplayerid,int skillatk=0)
    {
        AtkPlayerId = atkplayerid;
        if (damage == -1)
        {
            // Goes through the property setter, so the freeze is dropped if frezon is still
            // positive from an earlier freeze.
            PlayerActionState = SanGuoStruct.PlayerState.Frozen;
        }

        if (SanGuoManager.instance.gameType == SanGuoManager.GameType.EndLess)
        {
            if (damage < 0)
            {
                if (PlayerMoveType != SanGuoStruct.PlayerType.Enemy)
                {
                    // Non-enemy units in endless mode have harm reduced by DEF/(100+DEF). At DEF 100
                    // this halves it.
                    int def = PlayerDEF;
                    float reduceper = (float)def / (100 + def);
                    damage = Mathf.CeilToInt(damage * (1 - reduceper));
                }
                else if (PlayerMoveType == SanGuoStruct.PlayerType.Enemy)
                {
                    // Enemy targets take more harm as atklevel rises. At atklevel 10 the factor is
                    // 1.3, so -20 becomes -26.
                    int atk = SanGuoManager.instance.sanguoOptionManager.atklevel*3;
                    damage = Mathf.CeilToInt(damage * (atk*1.0f+100.0f)/100);
                }
            }
            else
            {
                // Healing in endless mode grows with deflevel. At deflevel 5 the factor is 1.15,
                // so a heal of 20 becomes 23.
                int def = SanGuoManager.instance.sanguoOptionManager.deflevel*3;
                damage = Mathf.CeilToInt(damage * (def * 1.0f + 100.0f) / 100);
            }
           
        }

        if (damage < 0)
        {
            // PlayerSkillDef moves harm toward zero and skillatk pushes it further negative. For
            // example, -30 with skill def 10 and skillatk 4 gives -24. Min with -1 keeps at least
            // 1 point of harm even when skill def exceeds it.
            damage += PlayerSkillDef;
            damage -= skillatk;
            damage = Mathf.Min(damage,-1);
        }
        PlayerHP += damage;
        PlayerHP = Mathf.Min(PlayerHP, PlayerHPMax);
        PlayerHP = Mathf.Max(PlayerHP, 0);
    }

    /// <summary>
    /// The getter reports Frozen as End, so callers see a frozen unit as having already acted.
    /// </summary>
    public SanGuoStruct.PlayerState PlayerActionState
    {
        get
        {
            if(this._playerstate== SanGuoStruct.PlayerState.End|| _playerstate == SanGuoStruct.PlayerState.Frozen)
            {
                return SanGuoStruct.PlayerState.End;
            }
            return _playerstate;
        }
        set
        {
            // Setting Frozen sets frezon to 1, so the next assignment is swallowed and only resets
            // the counter. Example: Frozen applies, a following End is ignored, then Wait takes
            // effect.
            if(frezon>0)
            {
                frezon--;
                return;
            }
            _playerstate = value;
            // Enemy labels get a fixed RGB tint; all others are white.
            if (this.PlayerMoveType == SanGuoStruct.PlayerType.Enemy)
            {
                PlayerStateText.color = new Color(255/255.0f,119/255.0f,51/255.0f);
            }
            else
            {
                PlayerStateText.color = Color.white;
            }
            
            // Each state writes its own label letter. Wait hides the label and the other listed
            // states show it; any other value leaves the label untouched.
            switch (this._playerstate)
            {
                case SanGuoStruct.PlayerState.End:
                    PlayerStateText.gameObject.SetActive(true);
                    if(this.PlayerMoveType == SanGuoStruct.PlayerType.Friend)
                    {
                        PlayerStateText.text = "N";
                    }
                    else
                    {
                        PlayerStateText.text = "E";
                    }
                   
                    break;
                case SanGuoStruct.PlayerState.Wait:
                    PlayerStateText.gameObject.SetActive(false);
                    PlayerStateText.text = "W";
                    break;
                case SanGuoStruct.PlayerState.Npc:
                    PlayerStateText.gameObject.SetActive(true);
                    PlayerStateText.text = "N";
                    break;
                case SanGuoStruct.PlayerState.Frozen:
                    PlayerStateText.gameObject.SetActive(true);
                    PlayerStateText.text = "F";
                    frezon = 1;
                    break;
            }
        }
    }

    /// <summary>
    /// Grid coordinates. PostionX and PostionY wrap them without checks and are what searches,
    /// skills and damage estimates read.
    /// </summary>
    public int postionx;
    public int postiony;
    public int PostionX
    {
        get
        {
            return postionx;
        }
        set
        {
            postionx = value;
        }
    }

    public int PostionY
    {
        get
        {
            return postiony;
        }
        set
        {
            postiony = value;
        }
    }


    /// <summary>
    /// Requires the parent transform to carry a FloorManager; that cell is told to drop its unit.
    /// </summary>
    public void RemovePlayer()
    {
        transform.parent.GetComponent<FloorManager>().RemovePlayerInfo();
    }

    /// <summary>
    /// Loads a unit from saved data. PlayerId and UUID are assigned before UpdateProInfo because it
    /// reads PlayerId for base info and calls UpadateEquip, which looks up UUID. Non-Player types
    /// also add the equipment from the passed list.
    /// </summary>
    public void UpdateUI(SanGuoStruct.PlayerInfo playerinfo)
    {
        
        this.PlayerEXP = playerinfo.exp;
        PlayerId = playerinfo.InfoId;
        
        PlayerMoveMode = playerinfo.mode;
        this.UUID = playerinfo.uuid;
        UpdateProInfo(playerinfo.Type, playerinfo.ProfessionID);
        if(playerinfo.Type!=(int)SanGuoStruct.PlayerType.Player)
        {
            UpdateEnemyEquip(playerinfo.equiplist);
        }
        
    }

    /// <summary>
    /// Adds each item's bonuses on top of the current stats, so calling it twice doubles them. HP
    /// and HPMax both rise by the item hp. A null list leaves the stats unchanged.
    /// </summary>
    public void UpdateEnemyEquip(SanGuoStruct.PlayerEquipInfo[] equiplist)
    {
        if(equiplist==null)
        {
            return;
        }
        for (int i = 0; i < equiplist.Length; i++)
        {
            SanGuoStruct.EquipItemInfo equipiteminfo = SanGuoManager.instance.gamedata.getEquipItemInfo(equiplist[i].equipid);
            this.PlayerHP += equipiteminfo.hp;
            this.PlayerHPMax += equipiteminfo.hp;
            this.PlayerATK += equipiteminfo.atk;
            this.PlayerDEF += equipiteminfo.def;
            this.PlayerSkillAtk += equipiteminfo.skillatk;
            this.PlayerSkillDef += equipiteminfo.skilldef;
        }
    }

    /// <summary>
    /// Makes the same additions as UpdateEnemyEquip, but reads the list from playermanager's record
    /// for this UUID. UpdateProInfo calls it right after resetting base stats, so the bonuses land
    /// on fresh values.
    /// </summary>
    public void UpadateEquip()
    {
        //更新装备属性
        SanGuoStruct.PlayerInfo myinfo = SanGuoManager.instance.playermanager.GetPlayerInfo(UUID);
        if (myinfo.equiplist == null)
        {
            return;
        }
        for (int i = 0; i < myinfo.equiplist.Length; i++)
        {
            SanGuoStruct.EquipItemInfo equipiteminfo = SanGuoManager.instance.gamedata.getEquipItemInfo(myinfo.equiplist[i].equipid);
            this.PlayerHP += equipiteminfo.hp;
            this.PlayerHPMax += equipiteminfo.hp;
            this.PlayerATK += equipiteminfo.atk;
            this.PlayerDEF += equipiteminfo.def;
            this.PlayerSkillAtk += equipiteminfo.skillatk;
            this.PlayerSkillDef += equipiteminfo.skilldef;
        }
    }

    /// <summary>
    /// Resets the unit to a profession. Type 1 becomes Enemy with an "enemy_" sprite; types 0 and 2
    /// become Player and Friend with "player_" sprites. A sprite is swapped only when its key
    /// exists, and other Type values keep the old PlayerMoveType. HP is refilled to full, stats,
    /// MP, range and skills come from the profession, and enemies gain hard[hardtype] DEF before
    /// equipment is reapplied.
    /// </summary>
    public void UpdateProInfo(int Type, int ProfessionID)
    {
        SanGuoStruct.ProfessionInfo professioninfo = SanGuoManager.instance.gamedata.getprofession(ProfessionID);
        SanGuoStruct.PlayerBaseInfo playerbaseinfo = SanGuoManager.instance.gamedata.getPlayerBaseInfo(PlayerId);
        PlayerName = playerbaseinfo.name;
        PlayerIconId = playerbaseinfo.iconid;
        PlayerSelectIconId = professioninfo.selecticon;
        if (Type == 1)
        {
            string name = "enemy_" + professioninfo.mapicon;
            if (SanGuoManager.instance.gameresource.Player.nameSpriteDir.ContainsKey(name))
            {
                this.PlayerIcon.sprite = SanGuoManager.instance.gameresource.Player.nameSpriteDir[name];
            }
            this.PlayerMoveType = SanGuoStruct.PlayerType.Enemy;
        }
        else if (Type == 0)
        {
            string name = "player_" + professioninfo.mapicon;
            if (SanGuoManager.instance.gameresource.Player.nameSpriteDir.ContainsKey(name))
            {
                this.PlayerIcon.sprite = SanGuoManager.instance.gameresource.Player.nameSpriteDir[name];
            }
            this.PlayerMoveType = SanGuoStruct.PlayerType.Player;
        }
        else if (Type == 2)
        {
            string name = "player_" + professioninfo.mapicon;
            if (SanGuoManager.instance.gameresource.Player.nameSpriteDir.ContainsKey(name))
            {
                this.PlayerIcon.sprite = SanGuoManager.instance.gameresource.Player.nameSpriteDir[name];
            }
            this.PlayerMoveType = SanGuoStruct.PlayerType.Friend;
        }
        this.PlayerHP = professioninfo.hp;
        this.PlayerATK = professioninfo.atk;
        this.PlayerDEF = professioninfo.def;
        if(this.PlayerMoveType== SanGuoStruct.PlayerType.Enemy)
        {
            this.PlayerDEF += SanGuoManager.instance.hard[SanGuoManager.instance.hardtype];
        }
        this.PlayerNextEXP = professioninfo.nextexp;
        this.PlayerAction = professioninfo.range;
        this.PlayerAtkAction = 1;
        this.PlayerHPMax = professioninfo.hp;
        PlayerMP = professioninfo.mp;
        PlayerMPMax = professioninfo.mp;
        PlayerProfession = ProfessionID;
        this.PlayerProfessionName = professioninfo.name;
        this.skills = professioninfo.skill;
        UpadateEquip();
    }

    /// <summary>
    /// Resets only combat stats and maxima to the profession. Current HP and MP, name, icon, type
    /// and skills are left alone. Strengthen and InitEquip use it to clear earlier bonuses before
    /// adding new ones; the enemy DEF bonus follows PlayerMoveType.
    /// </summary>
    public void UpdateProInfoValue(int Type, int ProfessionID)
    {
        SanGuoStruct.ProfessionInfo professioninfo = SanGuoManager.instance.gamedata.getprofession(ProfessionID);
        SanGuoStruct.PlayerBaseInfo playerbaseinfo = SanGuoManager.instance.gamedata.getPlayerBaseInfo(PlayerId);
       
        this.PlayerATK = professioninfo.atk;
        this.PlayerDEF = professioninfo.def;
        if (this.PlayerMoveType == SanGuoStruct.PlayerType.Enemy)
        {
            this.PlayerDEF += SanGuoManager.instance.hard[SanGuoManager.instance.hardtype];
        }
        this.PlayerAction = professioninfo.range;
        this.PlayerAtkAction = 1;
        this.PlayerHPMax = professioninfo.hp;
        PlayerMPMax = professioninfo.mp;

    }

    public void CheckSlills()
    {
        Debug.Log("skills "+skills);
    }

    /// <summary>
    /// Returns false for an empty string or "0". A null skills value passes here, and GetSkillids
    /// then returns an empty list for it.
    /// </summary>
    bool CheckSkill()
    {
       
        if(skills==string.Empty|| skills == "0")
        {
            return false;

        }
        return true;
    }


    /// <summary>
    /// True when missing HP is at least 60% of max, that is, HP at or below 40%. With max 500 and
    /// HP 200, missing is 300, which is not under 300, so the result is true.
    /// </summary>
    public bool CheckHp(int recover)
    {
        if(PlayerHPMax-PlayerHP<PlayerHPMax*0.6f)
        {
            return false;
        }
        return true;
    }

    /// <summary>
    /// One cast candidate: a skill id, a target cell, its estimated damage, and the target's
    /// position in that skill's search result.
    /// </summary>
    public struct SkillSortInfo
    {
        public int skillid;
        public int damage;
        public int index;
        public FloorManager enemy;
    }

    /// <summary>
    /// Entry point for an AI turn. A dead unit quits. A non-Player unit under 25% HP rests.
    /// Otherwise a unit with skills scores every skill and target pair and casts the best one.
    /// Failing that, it attacks through PlayerNextStep, or with nothing in range shows a move path
    /// and defers SelectMove.
    /// </summary>
    public void PlayerAutoMove()
    {
        if(this.PlayerHP<=0)
        {
            SanGuoManager.instance.PlayerQuit(this.KeyID,PlayerMoveType);
        }
        else
        {
            // Player units never rest here. An enemy at 24 of 100 HP rests instead of acting.
            if (this.PlayerHP * 1.0f / PlayerHPMax < 0.25&&PlayerMoveType!= SanGuoStruct.PlayerType.Player)
            {
                Rest();
            }
            else
            {
                if(this.PlayerActionState== SanGuoStruct.PlayerState.Frozen)
                {
                    this.PlayerActionState = SanGuoStruct.PlayerState.End;
                }
                else
                {
                    if (CheckSkill())
                    {
                        List<int> skillList = GetSkillids();
                        if (skillList != null && skillList.Count > 0)
                        {
                            List<SkillSortInfo> skillsortInfo = new List<SkillSortInfo>();
                            // Casting earns 10 EXP while EXPTime lies in the future, else 5. This
                            // is added before it is known whether any target exists.
                            if (SanGuoManager.instance.playerMoneyManager.EXPTime > Util.GetTimeStampSecond())
                            {
                                PlayerEXP += 10;
                            }
                            else
                            {
                                PlayerEXP += 5;
                            }
                            for (int i = 0; i < skillList.Count; i++)
                            {
                                // Each cell this skill can reach from the current position becomes
                                // one candidate.
                                List<FloorManager> fm = SanGuoManager.instance.SearchSkillEnemy(PostionX, PostionY, PlayerAtkAction, PlayerMoveType, skillList[i]);
                                if (fm != null && fm.Count > 0)
                                {
                                    for (int j = 0; j < fm.Count; j++)
                                    {
                                        SkillSortInfo skillinfo = new SkillSortInfo();
                                        // The estimate is computed from the target's position,
                                        // range and type for the given skill id.
                                        skillinfo.damage = SanGuoManager.instance.SearchSkillEnemyDamage(fm[j].playerinfo.PostionX, fm[j].playerinfo.PostionY, fm[j].playerinfo.PlayerAtkAction, fm[j].playerinfo.PlayerMoveType,  skillList[i]);
                                        skillinfo.skillid = skillList[i];
                                        skillinfo.index = j;
                                        skillinfo.enemy = fm[j];
                                        skillsortInfo.Add(skillinfo);
                                    }
                                }
                            }
                            // Sorts descending by damage, so index 0 is the best. List.Sort is
                            // unstable, so equal damages have no fixed order.
                            skillsortInfo.Sort(delegate (SkillSortInfo x, SkillSortInfo y)
                            {
                                return y.damage.CompareTo(x.damage);
                            });
                            
                            if(skillsortInfo.Count>0)
                            {
                                // Starts the cast on the best target, marks the turn as used, and
                                // registers AtkFinish as the skill manager's finish callback.
                                SanGuoManager.instance.skillmanager.UseSkill(skillsortInfo[0].enemy.playerinfo.PostionX, skillsortInfo[0].enemy.playerinfo.PostionY, skillsortInfo[0].skillid, this);                           
                                PlayerActionState = SanGuoStruct.PlayerState.End;                                    
                                SanGuoManager.instance.skillmanager.finishdelege = new SkillManager.Finish(AtkFinish);
                                //显示仇恨
                                SanGuoManager.instance.DamageListAdd(skillsortInfo[0].enemy.playerinfo);
                            }
                            else
                            {
                                // No skill found a target, so this falls back to the same
                                // attack-or-move choice as the branches below.
                                List<FloorManager> fm = SanGuoManager.instance.SearchEnemy(PostionX, PostionY, PlayerAtkAction, PlayerMoveType);
                                if (fm == null || fm.Count <= 0)
                                {
                                    SanGuoManager.instance.CheckClear();
                                    SanGuoManager.instance.SelectPlayerinfo = this;
                                    SanGuoManager.instance.LookMovePath(1);
                                    // A zero-delay Invoke defers SelectMove instead of calling it
                                    // at once, after LookMovePath has run.
                                    Invoke("SelectMove", 0);
                                }
                                else
                                {
                                    SanGuoManager.instance.CheckClear();
                                    PlayerNextStep(0);
                                }
                            }
                        }
                        else
                        {
                            List<FloorManager> fm = SanGuoManager.instance.SearchEnemy(PostionX, PostionY, PlayerAtkAction, PlayerMoveType);
                            if (fm == null || fm.Count <= 0)
                            {
                                SanGuoManager.instance.CheckClear();
                                SanGuoManager.instance.SelectPlayerinfo = this;
                                SanGuoManager.instance.LookMovePath(1);
                                Invoke("SelectMove", 0);
                            }
                            else
                            {
                                SanGuoManager.instance.CheckClear();
                                PlayerNextStep(0);
                            }
                        }
                    }
                    else
                    {
                        List<FloorManager> fm = SanGuoManager.instance.SearchEnemy(PostionX, PostionY, PlayerAtkAction, PlayerMoveType);
                        if(fm==null||fm.Count<=0)
                        {
                            SanGuoManager.instance.CheckClear();
                            SanGuoManager.instance.SelectPlayerinfo = this;
                            SanGuoManager.instance.LookMovePath(1);
                            Invoke("SelectMove", 0);
                        }
                        else
                        {
                            SanGuoManager.instance.CheckClear();
                            PlayerNextStep(0);
                        }
                        
                    }
                }
            }
        }
    }

    /// <summary>
    /// Parses skills into ids: "3;7" gives [3, 7] and "5" gives [5]. int.Parse throws on any
    /// non-numeric piece, including an empty piece left by a trailing ';'. "0" is not filtered
    /// here; PlayerAutoMove checks CheckSkill first.
    /// </summary>
    public List<int> GetSkillids()
    {
        List<int> skillList = new List<int>();
        if (skills == string.Empty||skills==null)
        {
            return skillList;
        }
        else
        {
            if (skills.Contains(";"))
            {
                string[] skilllist = skills.Split(';');
                for (int i = 0; i < skilllist.Length; i++)
                {
                    skillList.Add(int.Parse(skilllist[i]));
                }
            }
            else
            {
                int skillid = int.Parse(skills);
                skillList.Add(skillid);
            }
        }
        return skillList;
    }

    /// <summary>
    /// Hands range, side and move mode to the manager's automatic movement.
    /// </summary>
    void SelectMove()
    {
        SanGuoManager.instance.AutoMove(PlayerAtkAction, PlayerMoveType,this.PlayerMoveMode);
    }

    /// <summary>
    /// Attacks a unit in range. With none in range, type 0 schedules Delay after 0.1 s to end the
    /// turn, and other types open tip type 2. It attacks directly when there is one target, or
    /// several with auto on or a non-Player unit. Otherwise it marks the candidate cells for a
    /// manual choice.
    /// </summary>
    public void PlayerNextStep(int type=0)
    {
        List<FloorManager> fm = SanGuoManager.instance.SearchEnemy(PostionX, PostionY, PlayerAtkAction, PlayerMoveType);
        SanGuoManager.instance.CheckClear();

        if (fm== null||fm.Count<=0)
        {
            if (type == 0)
            {
                Invoke("Delay", 0.1f);
            }
            else
            {
                SanGuoManager.instance.tipmanager.SetType(2);
                SanGuoManager.instance.tipmanager.OpenTip();
            }

        }
        else
        {
            if (fm.Count==1)
            {
                FloorManager floormanager = fm[0];
                // A normal attack earns 6 EXP during EXPTime, else 3.
                if (SanGuoManager.instance.playerMoneyManager.EXPTime > Util.GetTimeStampSecond())
                {
                    PlayerEXP += 6;
                }
                else
                {
                    PlayerEXP += 3;
                }
                // Damage is applied to the target before any animation plays. The finish callback
                // later decides by HP what happens next.
                int damage = fm[0].playerinfo.DEF(PlayerATK,this.PlayerId);
                PlayerActionState = SanGuoStruct.PlayerState.End;
                // Refreshes the head panel for the target's side.
                if (floormanager.playerinfo.PlayerMoveType == SanGuoStruct.PlayerType.Enemy)
                {
                    SanGuoManager.instance.enemyhead.UpdateUI(floormanager.playerinfo);
                }
                else
                {
                    SanGuoManager.instance.playerhead.UpdateUI(floormanager.playerinfo);
                }
                // With fight off, skill 66 plays on the target cell. With fight on, the fight
                // manager gets both professions and the damage already dealt.
                if (SanGuoGameSettingInfo.fight == false)
                {
                    SanGuoManager.instance.skillmanager.UseSkill(fm[0].playerinfo.PostionX, fm[0].playerinfo.PostionY, 66, this);
                    SanGuoManager.instance.skillmanager.finishdelege = new SkillManager.Finish(AtkFinish);

                }
                else
                {
                    SanGuoManager.instance.fightManager.UpdateFight(this.PlayerProfession, floormanager.playerinfo.PlayerProfession, this.PlayerMoveType, damage);
                    SanGuoManager.instance.fightManager.finishdelege = new SanGuoFigntManager.Finish(AtkFinish);
                }

                SanGuoManager.instance.DamageListAdd(fm[0].playerinfo);
            }
            else if(fm.Count>1)
            {
                if(SanGuoGameSettingInfo.auto==true||PlayerMoveType!= SanGuoStruct.PlayerType.Player)
                {
                    // Sorts by ascending current HP, so the target with the least HP is hit.
                    fm.Sort(delegate
                    (FloorManager x, FloorManager y)
                    {
                        return x.playerinfo.PlayerHP.CompareTo(y.playerinfo.PlayerHP);
                    });

                    if (SanGuoManager.instance.playerMoneyManager.EXPTime > Util.GetTimeStampSecond())
                    {
                        PlayerEXP += 6;
                    }
                    else
                    {
                        PlayerEXP += 3;
                    }

                    FloorManager floormanager = fm[0];
                    int damage = fm[0].playerinfo.DEF(PlayerATK, this.PlayerId);
                    PlayerActionState = SanGuoStruct.PlayerState.End;
                    if (floormanager.playerinfo.PlayerMoveType == SanGuoStruct.PlayerType.Enemy)
                    {
                        SanGuoManager.instance.enemyhead.UpdateUI(floormanager.playerinfo);
                    }
                    else
                    {
                        SanGuoManager.instance.playerhead.UpdateUI(floormanager.playerinfo);
                    }

                    if(SanGuoGameSettingInfo.fight == false)
                    {
                        SanGuoManager.instance.skillmanager.UseSkill(fm[0].playerinfo.PostionX, fm[0].playerinfo.PostionY, 66, this);
                        SanGuoManager.instance.skillmanager.finishdelege = new SkillManager.Finish(Finish);
                    }
                    else
                    {
                        SanGuoManager.instance.fightManager.UpdateFight(this.PlayerProfession, floormanager.playerinfo.PlayerProfession, this.PlayerMoveType, damage);
                        SanGuoManager.instance.fightManager.finishdelege = new SanGuoFigntManager.Finish(AtkFinish);
                        // Set only on this path; Finish and AtkFinish clear it.
                        SanGuoManager.instance.locked = true;
                    }

                    SanGuoManager.instance.DamageListAdd(fm[0].playerinfo);
                }
                else
                {
                    //多个选择
                    for (int i = 0; i < fm.Count; i++)
                    {
                        // Calls FloorManager's own GetType(int) method, which takes an argument
                        // and so is not object.GetType.
                        fm[i].GetType(2);
                    }
                    PlayerMoved = true;
                }
            }
        }
    }

    /// <summary>
    /// Ends a unit's turn. During the player turn, a Player unit with enough EXP changes
    /// profession. If canchange is 1, the chooser opens and the method returns, leaving SelectPro
    /// to finish the turn. Otherwise the unit moves straight to the profession id parsed from
    /// zhaungzhi. Player units then sync to playermanager before the state becomes End.
    /// </summary>
    void Delay()
    {
        if (SanGuoManager.instance.GameTurnType == SanGuoManager.TurnState.Player&&PlayerMoveType==SanGuoStruct.PlayerType.Player)
        {
            SanGuoStruct.ProfessionInfo professioninfo = SanGuoManager.instance.gamedata.getprofession(PlayerProfession);
            // A PlayerNextEXP of 0 never triggers a change.
            if (PlayerNextEXP != 0 && PlayerEXP >= PlayerNextEXP)
            {
                if (professioninfo.canchange == 1)
                {
                    SanGuoManager.instance.gamepro.SetPos(professioninfo.zhaungzhi,SelectPro,PlayerName);
                    return;
                }
                else
                {
                    // UpdateProInfo refills HP and reapplies equipment. Int32.Parse throws unless
                    // zhaungzhi holds a single integer.
                    UpdateProInfo((int)PlayerMoveType, Int32.Parse(professioninfo.zhaungzhi));
                }
            }
        }
        if(PlayerMoveType== SanGuoStruct.PlayerType.Player)
        {
            SanGuoManager.instance.playermanager.UpdatePlayerListInfo(this);
        }
        PlayerActionState = SanGuoStruct.PlayerState.End;
        SanGuoManager.instance.HideTurnBG();

    }

    /// <summary>
    /// Callback from the profession chooser. It repeats the steps Delay skipped by returning early:
    /// profession update, End state, hiding the turn background and syncing Player units.
    /// </summary>
    public void SelectPro(int _proid)
    {
        Debug.Log("select " + _proid);
        UpdateProInfo((int)PlayerMoveType,_proid);
        PlayerActionState = SanGuoStruct.PlayerState.End;
        SanGuoManager.instance.HideTurnBG();
        if (PlayerMoveType == SanGuoStruct.PlayerType.Player)
        {
            SanGuoManager.instance.playermanager.UpdatePlayerListInfo(this);
        }
    }

    /// <summary>
    /// Heals 12% of max rounded up, e.g. ceil(500 * 0.12) = 60, capped at max. It ends the turn and
    /// plays skill 65 with RestFinish as the callback.
    /// </summary>
    public void Rest()
    {
        PlayerActionState = SanGuoStruct.PlayerState.End;
        PlayerHP += Mathf.CeilToInt(PlayerHPMax * 0.12f);
        PlayerHP = Mathf.Min(PlayerHP, PlayerHPMax);
        SanGuoManager.instance.skillmanager.finishdelege = new SkillManager.Finish(RestFinish);
        SanGuoManager.instance.skillmanager.UseSkill(this.PostionX,this.PostionY,65,this);
        SanGuoManager.instance.playerhead.UpdateUI(this);
    }

    /// <summary>
    /// Applies the same heal as Rest without ending the turn or playing an effect, then goes
    /// straight to RestFinish to show the new HP.
    /// </summary>
    public void PlayerRecover()
    {
        PlayerHP += Mathf.CeilToInt(PlayerHPMax * 0.12f);
        PlayerHP = Mathf.Min(PlayerHP, PlayerHPMax);
        RestFinish();
    }

    /// <summary>
    /// Removes the unit from its cell and the damage list, and plays skill 64 with Finish as the
    /// callback. The unit in SelectPlayerinfo gains 12 EXP during EXPTime, else 6. Enemies add
    /// option points by mapid: 2 up to 7, 3 up to 15, 4 up to 19, none above.
    /// </summary>
    public void Death()
    {
        RemovePlayer();
        SanGuoManager.instance.DamageListRemove(KeyID);
        SanGuoManager.instance.skillmanager.finishdelege = new SkillManager.Finish(Finish);
        SanGuoManager.instance.skillmanager.UseSkill(this.PostionX, this.PostionY, 64,this);
        // The EXP goes to whichever unit SelectPlayerinfo references at this moment.
        if (SanGuoManager.instance.SelectPlayerinfo != null)
        {
            if (SanGuoManager.instance.playerMoneyManager.EXPTime > Util.GetTimeStampSecond())
            {
                SanGuoManager.instance.SelectPlayerinfo.PlayerEXP += 12;
            }
            else
            {
                SanGuoManager.instance.SelectPlayerinfo.PlayerEXP += 6;
            }
        }  
        if(PlayerMoveType== SanGuoStruct.PlayerType.Enemy)
        {
            if(SanGuoManager.instance.mapid<=7)
            {
                SanGuoManager.instance.sanguoOptionManager.AddPoint(2);
            }
            else if(SanGuoManager.instance.mapid<=15)
            {
                SanGuoManager.instance.sanguoOptionManager.AddPoint(3);
            }
            else if (SanGuoManager.instance.mapid <= 19)
            {
                SanGuoManager.instance.sanguoOptionManager.AddPoint(4);
            }

        }
            
    }

    //战斗结束-杀死
    public void Finish()
    {
        // Does nothing once the manager's finish flag is set. A surviving unit ends its turn
        // through Delay after 0.2 s. A dead unit leaves the board, and for enemies the GetSilver
        // and GetGold amounts are added and shown when their sum is positive. Units other than
        // PlayerId 2 get an exit tip. For PlayerId 2 the tip opens only when that sum is positive;
        // otherwise the turn background is hidden.
        if (SanGuoManager.instance.finish)
        {
            return;
        }
        SanGuoManager.instance.locked = false;
        if(PlayerHP>0)
        {
            Invoke("Delay", 0.2f);
        }
        else
        {
            SanGuoManager.instance.DamageListRemove(KeyID);

            SanGuoManager.instance.PlayerQuit(this.KeyID, PlayerMoveType);

            int addsilver = SanGuoManager.instance.playerMoneyManager.GetSilver();
            int addgold = SanGuoManager.instance.playerMoneyManager.GetGold();
            if (PlayerMoveType == SanGuoStruct.PlayerType.Enemy)
            {
                SanGuoManager.instance.playerMoneyManager.AddSilver(addsilver);
                SanGuoManager.instance.playerMoneyManager.AddGold(addgold);
                
                if(addsilver+addgold>0)
                {
                    SanGuoManager.instance.tipmanager.SetAddMoney(addsilver, addgold);
                }
            }
            if (PlayerId!=2)
            {
                SanGuoManager.instance.tipmanager.SetExit(this.PlayerName);
                SanGuoManager.instance.tipmanager.OpenTip();
            }
            else
            {
                if(addsilver+addgold>0)
                {
                    SanGuoManager.instance.tipmanager.OpenTip();
                }
                else
                {
                    SanGuoManager.instance.HideTurnBG();
                }
                
            }


        }

    }

    //只战斗动画结束的处理
    public void AtkFinish()
    {
        // Follows Finish without the finish-flag check and without any money. A dead PlayerId 2
        // unit just hides the turn background.
        SanGuoManager.instance.locked = false;
        if(PlayerHP>0)
        {
            Invoke("Delay", 0.2f);
        }
        else
        {
            SanGuoManager.instance.DamageListRemove(KeyID);
            SanGuoManager.instance.PlayerQuit(this.KeyID, PlayerMoveType);
            if (PlayerId != 2)
            {
                SanGuoManager.instance.tipmanager.SetExit(this.PlayerName);
                SanGuoManager.instance.tipmanager.OpenTip();
            }
            else
            {
                SanGuoManager.instance.HideTurnBG();
            }
        }
           
        
    }

    public void RestFinish()
    {
        //更新血量
        ShowHpText();
    }

    /// <summary>
    /// Shows current HP for 0.5 s, then HideHpText continues the flow. Negative HP is set to 0
    /// first.
    /// </summary>
    public void ShowHpText()
    {

        if (PlayerHP <= 0)
        {
            PlayerHP = 0;
        }
        PlayerHpText.text = PlayerHP + string.Empty;
        PlayerHpText.gameObject.SetActive(true);
        Invoke("HideHpText", 0.5f);
    }

    public void HideHpText()
    {
        // With gamesetting.rest set, the manager's PlayerRest continues. Otherwise the unit leaves
        // the damage list, and then either the next damage check runs or, at 0 HP, Death runs.
        if (SanGuoManager.instance.gamesetting.rest)
        {
            SanGuoManager.instance.PlayerRest();
            PlayerHpText.gameObject.SetActive(false);
        }
        else
        {
            SanGuoManager.instance.DamageListRemove(KeyID);
            if (PlayerHP > 0)
            {
                PlayerHpText.gameObject.SetActive(false);
                SanGuoManager.instance.CheckDamage();
            }
            else
            {
                Death();
            }
           
        }
    }

    public void ShowInfo()
    {
        SanGuoManager.instance.gamesetting.UpDataUI(this);
        SanGuoManager.instance.gamesetting.SelectShow();
    }

    /// <summary>
    /// Picks the skill at index and shows its reach with dismax. An index past the end, or an id
    /// whose lookup returns a different id, is ignored. A single id ignores index entirely, and "0"
    /// returns at once.
    /// </summary>
    public void SelectSkill(int index)
    {
        if(skills=="0")
        {
            return;
        }
        if (skills.Contains(";"))
        {
            string[] skillarray = skills.Split(';');
            if (skillarray.Length>index)
            {
                int skillid = int.Parse(skillarray[index]);
                SanGuoStruct.Skill skill = SanGuoManager.instance.gamedata.getskill(skillid);
                if (skill.id == skillid)
                {
                    SanGuoManager.instance.LookSkillPath(skill.dismax, skillid);
                    selectSkillid = skillid;
                }
            }
        }
        else
        {
            int skillid = int.Parse(skills);
            SanGuoStruct.Skill skill = SanGuoManager.instance.gamedata.getskill(skillid);
            if (skill.id == skillid)
            {
                SanGuoManager.instance.LookSkillPath(skill.dismax, skillid);
                selectSkillid = skillid;
            }
        }
    }

    /// <summary>
    /// Player-issued cast on a target. EXP is added first, even if the target is then rejected.
    /// Damage of -1 or above (heal or freeze) may not target an enemy and opens tip 0. Lower,
    /// harmful damage must target an enemy, else tip 1 opens. A valid cast registers Finish and
    /// starts the skill.
    /// </summary>
    public void UseSkill(int skillid, PlayerInfo target)
    {
        SanGuoStruct.Skill skill = SanGuoManager.instance.gamedata.getskill(skillid);
        if (skillid != skill.id)
        {
            UnityEngine.Debug.Log("skillid not ");
            return;
        }
        if (SanGuoManager.instance.playerMoneyManager.EXPTime > Util.GetTimeStampSecond())
        {
            PlayerEXP += 10;
        }
        else
        {
            PlayerEXP += 5;
        }
        if (skill.damage >= -1)
        {
            if (target.PlayerMoveType == SanGuoStruct.PlayerType.Enemy)
            {
                SanGuoManager.instance.tipmanager.SetType(0);
                SanGuoManager.instance.tipmanager.OpenTip();
                Debug.Log("保护我的敌人");
                return;
            }
        }
        else
        {
            if (target.PlayerMoveType != SanGuoStruct.PlayerType.Enemy)
            {

                SanGuoManager.instance.tipmanager.SetType(1);
                SanGuoManager.instance.tipmanager.OpenTip();

                Debug.Log("痛击我的队友");
                return;
            }
        }
        selectSkillid = skillid;
        SanGuoManager.instance.skillmanager.finishdelege = new SkillManager.Finish(Finish);
        SanGuoManager.instance.skillmanager.UseSkill(target.PostionX,target.PostionY, skillid,this);
    }

    /// <summary>
    /// Collects the name of each id in skills whose lookup returns the same id. "0" gives an empty
    /// list, and int.Parse throws on non-numeric pieces.
    /// </summary>
    public List<string> GetSkillNameList()
    {
        List<string> skillnamelist = new List<string>();
        if (skills == "0")
        {
            return skillnamelist;
        }
        if (skills.Contains(";"))
        {
            string[] skillarray = skills.Split(';');
          
            for (int i = 0; i < skillarray.Length; i++)
            {
                int skillid = int.Parse(skillarray[i]);
                SanGuoStruct.Skill skill = SanGuoManager.instance.gamedata.getskill(skillid);
                if (skill.id == skillid)
                {
                    skillnamelist.Add(skill.name);
                }
            }
        }
        else
        {
            int skillid = int.Parse(skills);
            SanGuoStruct.Skill skill = SanGuoManager.instance.gamedata.getskill(skillid);
            if (skill.id == skillid)
            {
                skillnamelist.Add(skill.name);
            }
        }
        return skillnamelist;
    }
}
