// Stands in for the game server's world (its database): the accounts and their players, kept in
// memory only. A new player is built from the patch's own tables, read with the game's own row
// types: base.dat's RCreateRoleInit (level, resources, shield, open technology, troops) and
// datainfo.dat's DataInfo (the size and door side of the starting buildings). The army's jobs read
// base.dat's RParmS, lvdetail.dat's LevelData and lvinfo.dat's NpcLevelData as the client does.
using System;
using System.Collections.Generic;
using System.IO;

public class World
{
    public class Player
    {
        public int ID;
        public string Account;
        public string Token;
        public int Serial;
        public string DeviceToken;
        public RNet_Account Info;
        public RNet_MainInfo MainInfo;
    }

    /// <summary>
    /// The starting city (RCreateRoleInit has no building list): castle, dragon lair, farm, gold
    /// mine and small camp, as (ID, X, Y) on the 24 x 24 grid, Dir 0.
    /// </summary>
    static readonly byte[,] StartBuildS =
    {
        { 101, 10, 10 },
        { 103, 15, 10 },
        { 105, 6, 6 },
        { 104, 16, 6 },
        { 110, 6, 12 },
    };

    public rDbToGS_SwitchInfo SwitchInfo = new rDbToGS_SwitchInfo();
    public rDb_EventControl_Info[] Event_Info = new rDb_EventControl_Info[26];
    public rDB_Announcement_Data Announcement_Info = new rDB_Announcement_Data() { AnnouncementData = new rDB_Announcement_Info[0] };
    public rDB_Announcement_Data Rolling_Announcement_Info = new rDB_Announcement_Data() { AnnouncementData = new rDB_Announcement_Info[0] };

    RCreateRoleInit_Base _Base;
    /// <summary>base.dat's OpenTech ids and TroopSet rows (troop id, level, count).</summary>
    List<byte> _OpenTech = new List<byte>();
    List<byte[]> _TroopSet = new List<byte[]>();
    public Dictionary<byte, RParm> Parm = new Dictionary<byte, RParm>();
    public Dictionary<byte, DataInfo> DataInfoS = new Dictionary<byte, DataInfo>();
    public Dictionary<byte, LevelData> LevelDataS = new Dictionary<byte, LevelData>();
    public Dictionary<byte, NpcLevelData> NpcLevelDataS = new Dictionary<byte, NpcLevelData>();
    /// <summary>sale.dat's first SaleTimeMoney row: gold for time (GlobalTable.MoneyPerSeconds).</summary>
    public SaleTimeMoney TimeMoney;
    Dictionary<string, Player> _Accounts = new Dictionary<string, Player>();
    Dictionary<int, Player> _Players = new Dictionary<int, Player>();
    int _NextID = 1;

    public World(string tables)
    {
        // RCreateRoleInit keeps its lists' fields private: after its Base they are read by the
        // table's layout (No, TechID; No, TroopId, TroopLv, TroopQuant); RPvpDefault and RParmS follow.
        streamCutter stream = new streamCutter(File.ReadAllBytes(Path.Combine(tables, "base.dat")));
        _Base.Deserialize(stream);
        for (int n = stream.getByte(); n > 0; n--)
        {
            stream.getByte();
            _OpenTech.Add(stream.getByte());
        }
        for (int n = stream.getByte(); n > 0; n--)
        {
            stream.getByte();
            _TroopSet.Add(new byte[] { stream.getByte(), stream.getByte(), stream.getByte() });
        }
        new RPvpDefault().Deserialize(stream);
        RParmS parms = new RParmS();
        parms.Deserialize(stream);
        foreach (RParm parm in parms.Parm)
            Parm.TryAdd(parm.No, parm);

        foreach (DataInfo row in Rows<DataInfo>(tables, "datainfo.dat"))
            DataInfoS[row.ID] = row;
        foreach (LevelData row in Rows<LevelData>(tables, "lvdetail.dat"))
            LevelDataS[row.Lv] = row;
        foreach (NpcLevelData row in Rows<NpcLevelData>(tables, "lvinfo.dat"))
            NpcLevelDataS[row.npcID] = row;
        stream = new streamCutter(File.ReadAllBytes(Path.Combine(tables, "sale.dat")));
        stream.getByte();
        TimeMoney.Deserialize(stream);

        // No timed event is running: each slot has its id and no times.
        for (int i = 0; i < Event_Info.Length; i++)
        {
            Event_Info[i].ID = (byte)i;
            Event_Info[i].Name = string.Empty;
        }
    }

    /// <summary>A table's rows back to back until its end, as GlobalTable reads one.</summary>
    static IEnumerable<T> Rows<T>(string tables, string name) where T : IDataDeserializer, new()
    {
        streamCutter stream = new streamCutter(File.ReadAllBytes(Path.Combine(tables, name)));
        while (!stream.isEnd())
        {
            T row = new T();
            row.Deserialize(stream);
            yield return row;
        }
    }

    /// <summary>
    /// The camp's room: Parm 3's N1, plus sarmystore of each ArmyType 14 and farmystore of each
    /// ArmyType 15 building at its level (UI_Main.Count_MaxTroopCamp).
    /// </summary>
    public int CampMax(RNet_MainInfo m)
    {
        int max = Parm[3].N1;
        foreach (RDBBuild b in m.Map.BuildS)
        {
            DataInfo info;
            LevelData lv;
            if (b.ID == 0 || !DataInfoS.TryGetValue(b.ID, out info) || !LevelDataS.TryGetValue((byte)b.LV, out lv))
                continue;
            if (info.ArmyType == 14)
                max += lv.sarmystore;
            else if (info.ArmyType == 15)
                max += lv.farmystore;
        }
        return max;
    }

    public Player FindByID(int id)
    {
        Player p;
        _Players.TryGetValue(id, out p);
        return p;
    }

    public Player FindByToken(string token)
    {
        foreach (Player p in _Players.Values)
        {
            if (p.Token == token)
                return p;
        }
        return null;
    }

    public Player FindByName(string name)
    {
        foreach (Player p in _Players.Values)
        {
            if (p.Info.GameName == name)
                return p;
        }
        return null;
    }

    /// <summary>
    /// The stored player of the account (a role-id login names the player id); an account the world
    /// doesn't know, or none, gets a new player.
    /// </summary>
    public Player Login(RNet_AccountLogin req)
    {
        Player p = null;
        int id;
        if (req.Kind == (byte)eLoginType.LoginType_RoleID && int.TryParse(req.Account, out id))
            p = FindByID(id);
        else if (!string.IsNullOrEmpty(req.Account))
            _Accounts.TryGetValue(req.Account, out p);
        if (p == null)
            p = NewPlayer(req.Kind == (byte)eLoginType.LoginType_RoleID ? string.Empty : req.Account, req.FBName);
        return p;
    }

    Player NewPlayer(string account, string fbName)
    {
        Player p = new Player();
        p.ID = _NextID++;
        p.Account = string.IsNullOrEmpty(account) ? "guest" + p.ID : account;

        p.Info = new RNet_Account();
        p.Info.GameName = "Player" + p.ID;
        p.Info.FBName = fbName ?? string.Empty;
        p.Info.TwitterName = string.Empty;

        DateTime now = DateTime.Now;
        RCreateRoleInit_Base init = _Base;
        RNet_MainInfo m = new RNet_MainInfo();
        m.Init();
        m.Lv = (ushort)init.LV;
        m.Food = init.Food;
        m.Stone = init.Stone;
        m.Gold = init.Gold;
        m.PointS = init.Point;
        m.Explore_Lucky = (byte)init.Explore_Lucky;
        m.ShieldTime = now.AddHours(init.Shield);
        m.TokenTime = now;
        m.RoleCreateTime = now;
        // Serialize writes every equipment slot and the 30-char attacker name of the last attack.
        for (int i = 0; i < m.Equipment.ItemAy.Length; i++)
            m.Equipment.ItemAy[i] = new rUnitEquipment();
        m.LastAtkRP.AtkerName = new char[30];
        m.Map.MapSeed = p.ID;
        for (int i = 0; i < StartBuildS.GetLength(0); i++)
        {
            RDBBuild b = m.Map.BuildS[i];
            b.ID = StartBuildS[i, 0];
            b.Serial = i + 1;
            b.LV = 1;
            b.X = StartBuildS[i, 1];
            b.Y = StartBuildS[i, 2];
            b.Dir = 0;
            b.GetResTime = now;
            // The roads GlobalFunction.CheckCityIsLegal asks for: BuildPos 0 stands on a road at
            // (X, Y); any other faces Dir 0, the column right of it.
            DataInfo info = DataInfoS[b.ID];
            if (info.BuildPos == 0)
                m.Map.RoadS[b.X, b.Y] = 1;
            else
                for (int y = 0; y < info.BuildSize; y++)
                    m.Map.RoadS[b.X + info.BuildSize, b.Y + y] = 1;
        }
        // base.dat's open technology and troops; the camp holds Parm 3's N1 plus what the gold mines
        // (ArmyType 14) and farms (15) store at their level, as UI_Main counts it. The attack cap
        // stays as a new RDBTroopS has it (its setter clamps by the client's table; the client does).
        foreach (byte tech in _OpenTech)
            m.Tech_Tree.SetOpen(tech, true);
        for (int i = 0; i < m.TroopS.Quant.Length; i++)
            m.TroopS.Quant[i] = 0;
        foreach (byte[] troop in _TroopSet)
        {
            m.Tech_Tree.TroopSLv[troop[0]] = troop[1];
            m.TroopS.Quant[troop[0]] = troop[2];
        }
        m.TroopS.Max_TroopCamp = CampMax(m);
        p.MainInfo = m;

        _Players[p.ID] = p;
        _Accounts[p.Account] = p;
        return p;
    }
}
