// Stands in for the game server's world (its database): the accounts and their players, kept in
// memory only, and the guilds. A new player is built from the patch's own tables, read with the
// game's own row types: base.dat's RCreateRoleInit (level, resources, shield) and datainfo.dat's
// DataInfo (the size and door side of the starting buildings); base.dat's parameters (RParmS) give
// the costs the client reads with GetParm.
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
    /// A guild as the client reads it (RNet_GuildInfo: members, applications, skills, story) and its
    /// message board, newest last. Guild ids start past 1000: the client takes a GuildID below 1000
    /// for no guild.
    /// </summary>
    public class Guild
    {
        public RNet_GuildInfo Info;
        public List<RNet_GuildMessage> Messages = new List<RNet_GuildMessage>();
    }
    public Dictionary<int, Guild> Guilds = new Dictionary<int, Guild>();
    public int NextGuildID = 1001;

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

    RCreateRoleInit _CreateRoleInit;
    Dictionary<byte, RParm> _ParmS = new Dictionary<byte, RParm>();
    Dictionary<byte, DataInfo> _DataInfo = new Dictionary<byte, DataInfo>();
    Dictionary<string, Player> _Accounts = new Dictionary<string, Player>();
    Dictionary<int, Player> _Players = new Dictionary<int, Player>();
    /// <summary>
    /// The client takes a guild member or applicant id below 10000 for an empty slot.
    /// </summary>
    public const int FirstID = 10001;
    int _NextID = FirstID;

    public World(string tables)
    {
        _CreateRoleInit = new RCreateRoleInit();
        streamCutter baseStream = new streamCutter(File.ReadAllBytes(Path.Combine(tables, "base.dat")));
        _CreateRoleInit.Deserialize(baseStream);
        new RPvpDefault().Deserialize(baseStream);
        RParmS parmS = new RParmS();
        parmS.Deserialize(baseStream);
        foreach (RParm parm in parmS.Parm)
            _ParmS[parm.No] = parm;

        streamCutter stream = new streamCutter(File.ReadAllBytes(Path.Combine(tables, "datainfo.dat")));
        while (!stream.isEnd())
        {
            DataInfo row = new DataInfo();
            row.Deserialize(stream);
            _DataInfo[row.ID] = row;
        }

        // No timed event is running: each slot has its id and no times.
        for (int i = 0; i < Event_Info.Length; i++)
        {
            Event_Info[i].ID = (byte)i;
            Event_Info[i].Name = string.Empty;
        }
    }

    /// <summary>
    /// A row of base.dat's parameters, as GlobalTable.GetParm gives it.
    /// </summary>
    public RParm GetParm(byte no)
    {
        RParm parm;
        _ParmS.TryGetValue(no, out parm);
        return parm;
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
