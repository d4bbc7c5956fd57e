// Stands in for the game server's world (its database): the accounts and their players, kept in
// memory only. A new player is built from the patch's own tables, read with the game's own row
// types: base.dat's RCreateRoleInit (level, resources, shield, open technology, troops) and
// datainfo.dat's DataInfo (the size and door side of the starting buildings). The army's jobs read
// base.dat's RParmS, lvdetail.dat's LevelData and lvinfo.dat's NpcLevelData as the client does.
using System;
using System.Collections.Generic;
using System.IO;

public partial class World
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
    /// <summary>
    /// mission.dat's missions (a byte count, then MissionData rows), by id.
    /// </summary>
    public Dictionary<byte, MissionData> Missions = new Dictionary<byte, MissionData>();

    public Dictionary<ushort, AchieveData> Achieve;
    public Dictionary<byte, TaskData> Tasks;

    RCreateRoleInit_Base _Base;
    /// <summary>base.dat's OpenTech ids and TroopSet rows (troop id, level, count).</summary>
    List<byte> _OpenTech = new List<byte>();
    List<byte[]> _TroopSet = new List<byte[]>();
    public Dictionary<byte, RParm> Parm = new Dictionary<byte, RParm>();
    public Dictionary<byte, DataInfo> DataInfoS;
    public Dictionary<byte, LevelData> LevelDataS;
    public Dictionary<byte, NpcLevelData> NpcLevelDataS;
    public Dictionary<ushort, GeneralData> GeneralDataS;
    /// <summary>sale.dat's first SaleTimeMoney row: gold for time (GlobalTable.MoneyPerSeconds).</summary>
    public SaleTimeMoney TimeMoney;
    Dictionary<ushort, ItemData> _Items;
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
        stream = new streamCutter(File.ReadAllBytes(Path.Combine(tables, "sale.dat")));
        stream.getByte();
        TimeMoney.Deserialize(stream);

        DataInfoS = Load<byte, DataInfo>(tables, "datainfo.dat", row => row.ID);
        LevelDataS = Load<byte, LevelData>(tables, "lvdetail.dat", row => row.Lv);
        NpcLevelDataS = Load<byte, NpcLevelData>(tables, "lvinfo.dat", row => row.npcID);
        GeneralDataS = Load<ushort, GeneralData>(tables, "general.dat", row => row.ID);
        _Items = Load<ushort, ItemData>(tables, "item.dat", row => row.ID);
        Achieve = Load<ushort, AchieveData>(tables, "achieve.dat", row => row.ID);
        Tasks = Load<byte, TaskData>(tables, "Tasks.dat", row => row.ID);

        stream = new streamCutter(File.ReadAllBytes(Path.Combine(tables, "mission.dat")));
        for (int n = stream.getByte(); n > 0; n--)
        {
            MissionData row = new MissionData();
            row.Deserialize(stream);
            Missions[row.ID] = row;
        }

        // No timed event is running: each slot has its id and no times.
        for (int i = 0; i < Event_Info.Length; i++)
        {
            Event_Info[i].ID = (byte)i;
            Event_Info[i].Name = string.Empty;
        }
    }

    /// <summary>
    /// The rows of a patch table, as the client reads them, by the key given.
    /// </summary>
    static Dictionary<K, T> Load<K, T>(string tables, string file, Func<T, K> key) where T : IDataDeserializer, new()
    {
        Dictionary<K, T> rows = new Dictionary<K, T>();
        streamCutter stream = new streamCutter(File.ReadAllBytes(Path.Combine(tables, file)));
        while (!stream.isEnd())
        {
            T row = new T();
            row.Deserialize(stream);
            rows[key(row)] = row;
        }
        return rows;
    }

    /// <summary>
    /// A progress count the world keeps in one of the player's temporary flags (10000 + an
    /// achievement's kind, a task's flag); 0 when the flag has no slot.
    /// </summary>
    public int Progress(Player p, ushort flag)
    {
        foreach (RDBFlagTmpType t in p.MainInfo.FlagS.FlagS_Temporary)
        {
            if (t.EvntID == flag)
                return t.EvntStatus;
        }
        return 0;
    }

    /// <summary>
    /// Counts n more on a progress flag, taking a free slot the first time.
    /// </summary>
    public void AddProgress(Player p, ushort flag, int n)
    {
        RDBFlagTmpType free = null;
        foreach (RDBFlagTmpType t in p.MainInfo.FlagS.FlagS_Temporary)
        {
            if (t.EvntID == flag)
            {
                t.EvntStatus += n;
                return;
            }
            if (free == null && t.EvntID == 0)
                free = t;
        }
        if (free != null)
        {
            free.EvntID = flag;
            free.EvntStatus = n;
        }
    }

    /// <summary>
    /// An achievement kind's progress as UI_Achievement shows it: 11 the dragon lair's level, 12 the
    /// player's level, any other the world's count on flag 10000 + kind.
    /// </summary>
    public int AchieveProgress(Player p, byte kind)
    {
        if (kind == 11)
        {
            foreach (RDBBuild b in p.MainInfo.Map.BuildS)
            {
                if (b.ID == 103)
                    return b.LV;
            }
            return 1;
        }
        if (kind == 12)
            return p.MainInfo.Lv;
        return Progress(p, (ushort)(kind + 10000));
    }

    /// <summary>
    /// Gives n of an item as GlobalFunction.AddCommItem does: food, stone and gold items add to the
    /// resource, any other to the item's count (at most 255). Returns the item's new count.
    /// </summary>
    public int AddItem(Player p, ushort id, int n)
    {
        ItemData item;
        _Items.TryGetValue(id, out item);
        switch (item.Species)
        {
            case 1:
                return p.MainInfo.Food += n;
            case 2:
                return p.MainInfo.Stone += n;
            case 3:
                return p.MainInfo.Gold += n;
            default:
                return p.MainInfo.ItemS.Quant[id] = (byte)Math.Min(255, p.MainInfo.ItemS.Quant[id] + n);
        }
    }

    /// <summary>
    /// Every player of the world (rank lists, finding an opponent).
    /// </summary>
    public List<Player> Players
    {
        get { return new List<Player>(_Players.Values); }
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

    /// <summary>A general card's general.dat row: its item.dat row's Parm2 (RDBGeneralSpace.GeneralID).</summary>
    public GeneralData GeneralOf(ushort item)
    {
        ItemData row;
        GeneralData general;
        _Items.TryGetValue(item, out row);
        GeneralDataS.TryGetValue(row.Parm2, out general);
        return general;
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
