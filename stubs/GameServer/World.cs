// Stands in for the game server's world (its database): the accounts and their players, kept in
// memory only. A new player is built from the patch's own tables, read with the game's own row
// types: base.dat's RCreateRoleInit (level, resources, shield) and datainfo.dat's DataInfo (the size
// and door side of the starting buildings).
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

    /// <summary>
    /// PvP: the raid each attacker is on (by attacker id: the opponent's id and what was offered), the
    /// battles' replays by serial, lvdetail.dat's rows (the raid's food cost) by level and sale.dat's
    /// products (product 31: a new look in the rank list) by id, and the retrieve tier each player drew.
    /// </summary>
    public Dictionary<int, KeyValuePair<int, RNet_Pvpinfo>> Raids = new Dictionary<int, KeyValuePair<int, RNet_Pvpinfo>>();
    public Dictionary<long, RDBReplay> Replays = new Dictionary<long, RDBReplay>();
    public Dictionary<byte, LevelData> Levels;
    public Dictionary<byte, SaleProductData> SaleProducts = new Dictionary<byte, SaleProductData>();
    public Dictionary<int, byte> RetrieveTiers = new Dictionary<int, byte>();

    RCreateRoleInit _CreateRoleInit;
    RParmS _ParmS = new RParmS();
    Dictionary<byte, DataInfo> _DataInfo;
    Dictionary<ushort, ItemData> _Items;
    Dictionary<string, Player> _Accounts = new Dictionary<string, Player>();
    Dictionary<int, Player> _Players = new Dictionary<int, Player>();
    int _NextID = 1;

    public World(string tables)
    {
        _CreateRoleInit = new RCreateRoleInit();
        streamCutter stream = new streamCutter(File.ReadAllBytes(Path.Combine(tables, "base.dat")));
        _CreateRoleInit.Deserialize(stream);
        new RPvpDefault().Deserialize(stream);
        _ParmS.Deserialize(stream);
        Levels = Load<byte, LevelData>(tables, "lvdetail.dat", row => row.Lv);
        // sale.dat: a byte count of SaleTimeMoney rows, then a byte count of SaleProductData rows.
        stream = new streamCutter(File.ReadAllBytes(Path.Combine(tables, "sale.dat")));
        for (int n = stream.getByte(); n > 0; n--)
            new SaleTimeMoney().Deserialize(stream);
        for (int n = stream.getByte(); n > 0; n--)
        {
            SaleProductData row = new SaleProductData();
            row.Deserialize(stream);
            SaleProducts[row.ID] = row;
        }

        _DataInfo = Load<byte, DataInfo>(tables, "datainfo.dat", row => row.ID);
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
    /// base.dat's parameter row with this number (the first), as GlobalTable.GetParm gives it.
    /// </summary>
    public RParm Parm(byte no)
    {
        return Array.Find(_ParmS.Parm, r => r.No == no);
    }

    /// <summary>
    /// Every player of the world (rank lists, finding an opponent).
    /// </summary>
    public List<Player> Players
    {
        get { return new List<Player>(_Players.Values); }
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

        // RCreateRoleInit's OpenTech and TroopSet lists keep their fields private, so only Base is
        // read here; the troop caps stay as a new RDBTroopS has them (the client clamps the attack cap).
        DateTime now = DateTime.Now;
        RCreateRoleInit_Base init = _CreateRoleInit.Base;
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
            DataInfo info = _DataInfo[b.ID];
            if (info.BuildPos == 0)
                m.Map.RoadS[b.X, b.Y] = 1;
            else
                for (int y = 0; y < info.BuildSize; y++)
                    m.Map.RoadS[b.X + info.BuildSize, b.Y + y] = 1;
        }
        p.MainInfo = m;

        _Players[p.ID] = p;
        _Accounts[p.Account] = p;
        return p;
    }
}
