/*
 * Bridges a SanGuoStruct.PlayerInfo record and a set of inspector-facing enum fields. Setting
 * playerinfo stores the record, and Refresh casts its numeric ProfessionID, Type and InfoId into
 * the enums. Reading playerinfo writes the enums back into the stored record, choosing the
 * profession field by probase, and returns a new PlayerInfo built from the stored fields.
 */
using UnityEngine;
using System;
using static SanGuoStruct;

public class MapPlayerInfo : MonoBehaviour {
    public ProfessionBase probase = ProfessionBase.勇士1;
    public ProfessionGONG gong;
    public ProfessionQI qi;
    public ProfessionWen wen;
    public ProfessionYongshi yong = ProfessionYongshi.勇士1;
    public PlayerType type;
    public PlayerName name = PlayerName.士兵;


    public SanGuoStruct.PlayerInfo _playerinfo;

    public void Refresh()
    {
        // The same id is cast into every profession enum, so whichever family probase selects
        // later already holds it.
        int id = _playerinfo.ProfessionID;
        qi = (ProfessionQI)id;
        probase = (ProfessionBase)id;
        gong = (ProfessionGONG)id;
        wen = (ProfessionWen)id;
        yong = (ProfessionYongshi)id;
        type = (PlayerType)_playerinfo.Type;
        name = (PlayerName)_playerinfo.InfoId;
    }

    public SanGuoStruct.PlayerInfo playerinfo
    {
        get
        {
            // Only probase picks the source. 战士1 writes probase itself, and the other four listed
            // values each use their own enum field. Any other probase value leaves ProfessionID as
            // it was. With the defaults, probase 勇士1 takes the id from yong.
            if(probase == ProfessionBase.战士1)
            {
                _playerinfo.ProfessionID = (int)probase;
            }
            else if (probase == ProfessionBase.弓兵1)
            {
                _playerinfo.ProfessionID = (int)gong;
            }
            else if (probase == ProfessionBase.勇士1)
            {
                _playerinfo.ProfessionID = (int)yong;
            }
            else if (probase == ProfessionBase.文官1)
            {
                _playerinfo.ProfessionID = (int)wen;
            }
            else if (probase == ProfessionBase.骑兵1)
            {
                _playerinfo.ProfessionID = (int)qi;
            }
            _playerinfo.Type = (int)type;
            _playerinfo.InfoId = (int)name;
            return new SanGuoStruct.PlayerInfo
            {
                Postion = _playerinfo.Postion,
                ProfessionID = _playerinfo.ProfessionID,
                Type = _playerinfo.Type,
                InfoId = _playerinfo.InfoId,
                X = _playerinfo.X,
                Y = _playerinfo.Y,
                exp = _playerinfo.exp,
                hp = _playerinfo.hp,
                mp = _playerinfo.mp,
                mode = _playerinfo.mode,
                master = _playerinfo.master,
                equiplist = _playerinfo.equiplist,
            };
        }
        set
        {
            _playerinfo = value;
            Refresh();
        }
    }
}
