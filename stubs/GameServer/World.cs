// Stands in for the game server's world (its database): the accounts and their players, kept in
// memory only, and the guilds. A new player is built from the patch's own tables, read with the
// game's own row types: base.dat's RCreateRoleInit (level, resources, shield, open technology, troops)
// and datainfo.dat's DataInfo (the size and door side of the starting buildings). The jobs read the
// other tables the client reads (parameters, levels, items, sale, drop ...).
using System;
using System.Collections.Generic;
using System.IO;
using LanmeLor.Memory;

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
        /// <summary>
        /// Store: how many daily gifts the player has claimed (the next one is gift.dat's day
        /// GiftDays % rows + 1).
        /// </summary>
        public int GiftDays;
        /// <summary>
        /// Store: the gems the payment service has credited to the player.
        /// </summary>
        public int PaidGems;
        /// <summary>
        /// Store: the last day whose login was counted in the 30-day login flag 10047 (and that
        /// cleared the day's claims and counts, as the monthly pass's flag 532).
        /// </summary>
        public DateTime LoginDay;
        // Mail (the mailbox itself is MainInfo.Mail): the server mails with items, and the online
        // connection's push (set at login) for 000_004.
        public List<RNet_SqlMailMessage> SqlMails = new List<RNet_SqlMailMessage>();
        public Action<byte, byte, ByteArrayBuffer> Push;
        // Social jobs: the coupon codes used.
        public HashSet<string> UsedCoupons = new HashSet<string>();
        /// <summary>Troops of the battle going on that already left the camp (007_010), by troop id.</summary>
        public Dictionary<byte, int> TroopsSent = new Dictionary<byte, int>();
        /// <summary>Explore: the day the explore's day counts are of (GameServer.ExploreToday).</summary>
        public DateTime ExploreDay;
        // Events: the Trojan rival of the fight running, the wins in a row, the fights' records.
        public int TrojanTarget;
        public byte TrojanStreak;
        public List<RTrojan_BattleHistoryInfo> TrojanHistory = new List<RTrojan_BattleHistoryInfo>();
        // The Hall of Glory challenger attacked, until the battle's result.
        public int GloryTarget;
        /// <summary>Mail: the hours of the research helper's work already credited (GameServer.HelperWorks).</summary>
        public int HelperHours;
    }

    /// <summary>
    /// A chat line the world keeps (UI_Chat.ChatKind, the world channel it was said in, the speaker).
    /// </summary>
    public class ChatLine
    {
        public byte Kind;
        public ushort CCN;
        public int GuildID;
        public int RoleID;
        public string Name;
        public string Text;
        public byte BGColor;
        public DateTime Time;
    }

    /// <summary>
    /// A guild as the client reads it (RNet_GuildInfo: members, applications, skills, story) and its
    /// message board, newest last. Guild ids start at 10000: the client takes a GuildID below 1000
    /// for no guild, and offers leaving, handing over and disbanding from 10000 (UI_GuildInfo.RefreshResourceBar).
    /// </summary>
    public class Guild
    {
        public RNet_GuildInfo Info;
        public List<RNet_GuildMessage> Messages = new List<RNet_GuildMessage>();
        /// <summary>The guild story's battle records, oldest first, and each member's stage being fought.</summary>
        public List<RNet_GuildStoryReplaySerial> StoryRecords = new List<RNet_GuildStoryReplaySerial>();
        public Dictionary<int, RNet_Pvpinfo> StoryFights = new Dictionary<int, RNet_Pvpinfo>();
    }
    public Dictionary<int, Guild> Guilds = new Dictionary<int, Guild>();
    public int NextGuildID = 10000;
    /// <summary>guildmap.dat's guild story stages, by id.</summary>
    public Dictionary<byte, GuildMapData> GuildMaps = new Dictionary<byte, GuildMapData>();
    /// <summary>skills.dat's guild skills (their levels' experience), by id.</summary>
    public Dictionary<ushort, GuildSkillData> GuildSkills;

    /// <summary>
    /// The starting city (RCreateRoleInit has no building list): castle, dragon lair, farm, gold
    /// mine, small camp and the power podium (113, ArmyType 33: the dragon's post, where a raid
    /// ends), as (ID, X, Y, Dir) on the 24 x 24 grid, laid out as build mode's GlobalFunction.CheckCityIsLegal
    /// takes it within the lair's level 2 roads (lvdetail.dat: 40): the buildings that stand on road
    /// (BuildPos 0: castle, lair, camp, podium) on road under their whole area, joined to the start
    /// (11, 0) by the gate road (11, 0..5), which the farm and mine face (Dir 3, their left side).
    /// The tutorial's build steps point at the road at (10, 2) and a tower at (9, 3): that stays free.
    /// </summary>
    static readonly byte[,] StartBuildS =
    {
        { 101, 10, 6, 4 },
        { 103, 14, 8, 4 },
        { 105, 12, 3, 3 },
        { 104, 12, 1, 3 },
        { 110, 8, 8, 4 },
        { 113, 11, 5, 4 },
    };

    public rDbToGS_SwitchInfo SwitchInfo = new rDbToGS_SwitchInfo();
    public rDb_EventControl_Info[] Event_Info = new rDb_EventControl_Info[26];
    public rDB_Announcement_Data Announcement_Info = new rDB_Announcement_Data() { AnnouncementData = new rDB_Announcement_Info[0] };
    public rDB_Announcement_Data Rolling_Announcement_Info = new rDB_Announcement_Data() { AnnouncementData = new rDB_Announcement_Info[0] };
    /// <summary>
    /// Social jobs: raised by whoever changes the announcements, so the server pushes them; the chat
    /// lines kept; the folder of the tables (beside which stubs/GameServer/Coupons.txt is found).
    /// </summary>
    public int AnnouncementSerial;
    public List<ChatLine> ChatLines = new List<ChatLine>();
    public string Tables;
    /// <summary>
    /// mission.dat's missions (a byte count, then MissionData rows), by id.
    /// </summary>
    public Dictionary<byte, MissionData> Missions = new Dictionary<byte, MissionData>();

    public Dictionary<ushort, AchieveData> Achieve;
    public Dictionary<byte, TaskData> Tasks;
    public Dictionary<byte, HeroData> Heroes;
    public Dictionary<ushort, TrojanShopData> TrojanShop;
    /// <summary>Events: the Trojan horse's rank list (player ids, first place first).</summary>
    public List<int> TrojanRanks = new List<int>();
    /// <summary>Events: the Trojan rank list's rewards (trojanaward.dat) and when they are paid next.</summary>
    public Dictionary<ushort, TrojanAwardData> TrojanAward;
    public Dictionary<ushort, AwardData> Awards;
    public Dictionary<byte, ActivityData> Activities;
    public DateTime TrojanReset = DateTime.Today.AddDays(1);
    /// <summary>Events: the Hall of Glory's rows (gloriousbattle.dat, as the client keys them).</summary>
    public Dictionary<byte, GloriousBattleData> Glory;

    /// <summary>
    /// Store, payment, daily gift, merge (GameServer.Store.cs): sale.dat, lvdetail.dat, gift.dat, drop.dat's
    /// contents, item.dat, base.dat's parameters, the store orders already credited, merge.dat.
    /// </summary>
    public Dictionary<byte, SaleProductData> SaleProducts = new Dictionary<byte, SaleProductData>();
    public Dictionary<byte, SaleResourceData> SaleResources = new Dictionary<byte, SaleResourceData>();
    public Dictionary<byte, LevelData> Levels = new Dictionary<byte, LevelData>();
    public List<GiftData> Gifts = new List<GiftData>();
    public Dictionary<ushort, RDropItemData> DropItems = new Dictionary<ushort, RDropItemData>();
    public Dictionary<ushort, ItemData> Items;
    Dictionary<byte, RParm> _Parms = new Dictionary<byte, RParm>();
    public HashSet<string> PaidOrders = new HashSet<string>();
    public Dictionary<ushort, MergeData> Merges;
    /// <summary>PvP: pvpmap.dat's item rows (the area map's boss prize by map level), by id.</summary>
    public Dictionary<byte, PVPMapItemData> PVPMapItems = new Dictionary<byte, PVPMapItemData>();

    /// <summary>
    /// PvP: the raid each attacker is on (by attacker id: the opponent's id and what was offered), the
    /// battles' replays by serial, the retrieve tier each player drew and the attack of each challenge
    /// under way (1 careful, 2 bold: the reward its win gives).
    /// </summary>
    public Dictionary<int, KeyValuePair<int, RNet_Pvpinfo>> Raids = new Dictionary<int, KeyValuePair<int, RNet_Pvpinfo>>();
    public Dictionary<long, RDBReplay> Replays = new Dictionary<long, RDBReplay>();
    public Dictionary<int, byte> RetrieveTiers = new Dictionary<int, byte>();
    public Dictionary<int, byte> Challenges = new Dictionary<int, byte>();

    RCreateRoleInit_Base _Base;
    /// <summary>base.dat's OpenTech ids and TroopSet rows (troop id, level, count).</summary>
    List<byte> _OpenTech = new List<byte>();
    List<byte[]> _TroopSet = new List<byte[]>();
    public Dictionary<byte, DataInfo> DataInfoS;
    public DataInfo GetDataInfo(byte id) { DataInfo d; DataInfoS.TryGetValue(id, out d); return d; }
    // Building levels (lvinfo.dat) and sale.dat's first time-to-gold row (GlobalTable.MoneyPerSeconds).
    public Dictionary<byte, NpcLevelData> NpcLevels;
    public SaleTimeMoney TimeMoney;
    public Dictionary<ushort, GeneralData> GeneralDataS;
    // Army: GeneralEXP.dat, the exp of each general level by class.
    public Dictionary<byte, GeneralExpData> GeneralExps;
    Dictionary<string, Player> _Accounts = new Dictionary<string, Player>();
    Dictionary<int, Player> _Players = new Dictionary<int, Player>();
    /// <summary>
    /// The client takes a guild member or applicant id below 10000 for an empty slot.
    /// </summary>
    public const int FirstID = 10001;
    int _NextID = FirstID;
    int _NextMailSerial = 1;

    public World(string tables)
    {
        Tables = tables;
        // RCreateRoleInit keeps its lists' fields private: after its Base they are read by the
        // table's layout (No, TechID; No, TroopId, TroopLv, TroopQuant); RPvpDefault and RParmS follow.
        streamCutter baseStream = new streamCutter(File.ReadAllBytes(Path.Combine(tables, "base.dat")));
        _Base.Deserialize(baseStream);
        for (int n = baseStream.getByte(); n > 0; n--)
        {
            baseStream.getByte();
            _OpenTech.Add(baseStream.getByte());
        }
        for (int n = baseStream.getByte(); n > 0; n--)
        {
            baseStream.getByte();
            _TroopSet.Add(new byte[] { baseStream.getByte(), baseStream.getByte(), baseStream.getByte() });
        }
        new RPvpDefault().Deserialize(baseStream);
        RParmS parms = new RParmS();
        parms.Deserialize(baseStream);
        foreach (RParm parm in parms.Parm)
            _Parms.TryAdd(parm.No, parm);
        // The game's RDBTroopS clamps the troops sent by the client's parameter 1 (Main.TableManager): it reads these.
        Dictionary<byte, RParm> clientParms = (Dictionary<byte, RParm>)typeof(GlobalTable)
            .GetField("_ParmSIndex", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).GetValue(GlobalTable.Inst);
        foreach (KeyValuePair<byte, RParm> parm in _Parms)
            clientParms.TryAdd(parm.Key, parm.Value);
        streamCutter sale = new streamCutter(File.ReadAllBytes(Path.Combine(tables, "sale.dat")));
        ReadRows<SaleTimeMoney>(sale, sale.getByte(), row => { if (TimeMoney.UnitTime == 0) TimeMoney = row; });
        ReadRows<SaleProductData>(sale, sale.getByte(), row => SaleProducts[row.ID] = row);
        ReadRows<SaleResourceData>(sale, -1, row => SaleResources[row.CastleLv] = row);
        ReadRows<LevelData>(new streamCutter(File.ReadAllBytes(Path.Combine(tables, "lvdetail.dat"))), -1, row => Levels[row.Lv] = row);
        ReadRows<GiftData>(new streamCutter(File.ReadAllBytes(Path.Combine(tables, "gift.dat"))), -1, Gifts.Add);
        streamCutter drop = new streamCutter(File.ReadAllBytes(Path.Combine(tables, "drop.dat")));
        ReadRows<RDropData>(drop, drop.getByte(), row => { });
        ReadRows<RDropItemData>(drop, -1, row => DropItems[row.ID] = row);
        streamCutter pvpmap = new streamCutter(File.ReadAllBytes(Path.Combine(tables, "pvpmap.dat")));
        ReadRows<PVPMapItemData>(pvpmap, pvpmap.getByte(), row => PVPMapItems[row.ID] = row);

        DataInfoS = Load<byte, DataInfo>(tables, "datainfo.dat", row => row.ID);
        GeneralDataS = Load<ushort, GeneralData>(tables, "general.dat", row => row.ID);
        GeneralExps = Load<byte, GeneralExpData>(tables, "GeneralEXP.dat", row => row.ID);
        Items = Load<ushort, ItemData>(tables, "item.dat", row => row.ID);
        Achieve = Load<ushort, AchieveData>(tables, "achieve.dat", row => row.ID);
        Tasks = Load<byte, TaskData>(tables, "Tasks.dat", row => row.ID);
        Heroes = Load<byte, HeroData>(tables, "hero.dat", row => row.ID);
        TrojanShop = Load<ushort, TrojanShopData>(tables, "trojanshop.dat", row => row.ID);
        TrojanAward = Load<ushort, TrojanAwardData>(tables, "trojanaward.dat", row => row.ID);
        Awards = Load<ushort, AwardData>(tables, "Award.dat", row => row.ID);
        Activities = Load<byte, ActivityData>(tables, "activities.dat", row => row.ID);
        Glory = Load<byte, GloriousBattleData>(tables, "gloriousbattle.dat", row => row.id);
        Merges = Load<ushort, MergeData>(tables, "merge.dat", row => row.ID);

        streamCutter stream = new streamCutter(File.ReadAllBytes(Path.Combine(tables, "mission.dat")));
        ReadRows<MissionData>(stream, stream.getByte(), row => Missions[row.ID] = row);

        NpcLevels = Load<byte, NpcLevelData>(tables, "lvinfo.dat", row => row.npcID);
        streamCutter guildmap = new streamCutter(File.ReadAllBytes(Path.Combine(tables, "guildmap.dat")));
        ReadRows<GuildMapData>(guildmap, guildmap.getByte(), row => GuildMaps[row.ID] = row);
        GuildSkills = Load<ushort, GuildSkillData>(tables, "skills.dat", row => row.ID);

        // Each event slot has its id; GameServer.StartEvents fills the times of the events that run.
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
        ReadRows<T>(new streamCutter(File.ReadAllBytes(Path.Combine(tables, file))), -1, row => rows[key(row)] = row);
        return rows;
    }

    /// <summary>
    /// base.dat's parameter row No, as GlobalTable.GetParm gives it (the first row of that No).
    /// </summary>
    public RParm Parm(byte no)
    {
        RParm row;
        _Parms.TryGetValue(no, out row);
        return row;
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
            return GameServer.DragonLv(p.MainInfo);
        if (kind == 12)
            return p.MainInfo.Lv;
        return Progress(p, (ushort)(kind + 10000));
    }

    /// <summary>
    /// Gives n of an item as GlobalFunction.AddCommItem does: food, stone and gold items add to the
    /// resource, a general card one general to the bag's first free slot (its slot, 0 with the bag
    /// full), any other to the item's count (at most 255). Returns the item's new count.
    /// </summary>
    public int AddItem(Player p, ushort id, int n)
    {
        ItemData item;
        Items.TryGetValue(id, out item);
        switch (item.Species)
        {
            case 1:
                return p.MainInfo.Food += n;
            case 2:
                return p.MainInfo.Stone += n;
            case 3:
                return p.MainInfo.Gold += n;
            case 17:
                return p.MainInfo.GeneralBag.AddGeneral(id);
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
    /// Reads count rows of a table (all that are left when count is negative), as GlobalTable does.
    /// </summary>
    static void ReadRows<T>(streamCutter stream, int count, Action<T> add) where T : IDataDeserializer, new()
    {
        for (int i = 0; count < 0 ? !stream.isEnd() : i < count; i++)
        {
            T row = new T();
            row.Deserialize(stream);
            add(row);
        }
    }

    public Player FindByAccount(string account)
    {
        Player p;
        _Accounts.TryGetValue(account, out p);
        return p;
    }

    /// <summary>
    /// The camp's room: Parm 3's N1, plus sarmystore of each ArmyType 14 and farmystore of each
    /// ArmyType 15 building at its level (UI_Main.Count_MaxTroopCamp).
    /// </summary>
    public int CampMax(RNet_MainInfo m)
    {
        return Parm(3).N1 + BuildingSum(m, (info, lv) => info.ArmyType == 14 ? lv.sarmystore : info.ArmyType == 15 ? lv.farmystore : 0);
    }

    /// <summary>
    /// The troops a player may send: Parm 1's N1, plus smallcamp, midcamp and bigcamp of each ArmyType 21, 22 and
    /// 23 building at its level; RDBTroopS's setter keeps it to Parm 1's N2 (UI_Main.Count_MaxTroopAttack).
    /// </summary>
    public int TroopAttackMax(RNet_MainInfo m)
    {
        return Parm(1).N1 + BuildingSum(m, (info, lv) => info.ArmyType == 21 ? lv.smallcamp : info.ArmyType == 22 ? lv.midcamp : info.ArmyType == 23 ? lv.bigcamp : 0);
    }

    /// <summary>What each building of the city gives at its level (its datainfo.dat and lvdetail.dat rows), summed.</summary>
    int BuildingSum(RNet_MainInfo m, Func<DataInfo, LevelData, int> value)
    {
        int sum = 0;
        foreach (RDBBuild b in m.Map.BuildS)
        {
            DataInfo info;
            LevelData lv;
            if (b.ID != 0 && DataInfoS.TryGetValue(b.ID, out info) && Levels.TryGetValue((byte)b.LV, out lv))
                sum += value(info, lv);
        }
        return sum;
    }

    /// <summary>A general card's general.dat row: its item.dat row's Parm2 (RDBGeneralSpace.GeneralID).</summary>
    public GeneralData GeneralOf(ushort item)
    {
        ItemData row;
        GeneralData general;
        Items.TryGetValue(item, out row);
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

    Player FindByCode(string code)
    {
        foreach (Player p in _Players.Values)
        {
            if (p.MainInfo.Mail.Alliance.InvitationCode == code)
                return p;
        }
        return null;
    }

    public Player FindByFBName(string name)
    {
        foreach (Player p in _Players.Values)
        {
            if (!string.IsNullOrEmpty(name) && p.Info.FBName == name)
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
        Guild guild;
        int slot = Guilds.TryGetValue(p.MainInfo.GuildID, out guild) ? Array.FindIndex(guild.Info.Base.Member, m => m.ID == p.ID) : -1;
        if (p.LoginDay != DateTime.Today)
        {
            p.LoginDay = DateTime.Today;
            AddProgress(p, 10047, 1);
            p.MainInfo.FlagS.SetFlag_Infinity(532, false);
            // The day's counts come back: the rank gift (533), the daily gifts (20033), the glory
            // challenges (20001) and the guild story's attempts and resets.
            p.MainInfo.FlagS.SetFlag_Infinity(533, false);
            AddProgress(p, 20033, -Progress(p, 20033));
            AddProgress(p, 20001, -Progress(p, 20001));
            if (slot >= 0)
                guild.Info.Base.Member[slot].StoryChallengeLimit = guild.Info.Base.Member[slot].ResetTimes = 0;
        }
        // The guild's member list shows his last login (Shell_Member: offline after 60 minutes).
        if (slot >= 0)
            guild.Info.ExtendMember[slot].LoginTime = DateTime.Now;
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
        // The dragon's skill starts at level 1: GlobalFunction.GetDragonSkillID counts effect.dat rows
        // from Parm 67's N3 at level 1 (level 0 names no skill to cast).
        m.DragonSkillLv = 1;
        m.ShieldTime = now.AddHours(init.Shield);
        // The war screen's area map: pvpmap.dat's entry 1 at map level 1, its boss in style 1 (the style rows start at 1).
        m.Struggle.ID = 1;
        m.Struggle.MapLevel = 1;
        m.DragonStyle = 1;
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
            b.GetResTime = now;
            b.Dir = StartBuildS[i, 3];
            DataInfo info = DataInfoS[b.ID];
            for (int x = 0; info.BuildPos == 0 && x < info.BuildSize; x++)
                for (int y = 0; y < info.BuildSize; y++)
                    m.Map.RoadS[b.X + x, b.Y + y] = 1;
        }
        // base.dat's open technology and troops; the camp holds Parm 3's N1 plus what the gold mines
        // (ArmyType 14) and farms (15) store at their level, as UI_Main counts it; the troops sent are
        // counted at each main city data (002_002).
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
        // The chest type in force, which the client stamps on a raid's boss treasures (UI_MessageBox shows no slot of type 0):
        // the blue chest (picture 224) that the area map shows on the boss fort (UI_MissionDetail.StruggleTreasureMap).
        m.LimitChest.ChestType = (byte)RCOST_CHEST_TYPES.RCCT_HERO_BLUE_CHEST;
        // The gate road, and the road the tutorial's build step (BeginerManage STEP_22) points at and extends.
        for (int y = 0; y < 6; y++)
            m.Map.RoadS[11, y] = 1;
        m.Map.RoadS[10, 2] = 1;
        // The switch code (UI_Option's "Code:", checked by 001_032): 8 letters and digits no other
        // player has, none read for another (0/O, 1/I/L); RDBAlliance keeps up to 10 chars.
        do
            m.Mail.Alliance.InvitationCode = System.Security.Cryptography.RandomNumberGenerator.GetString("ABCDEFGHJKMNPQRSTUVWXYZ23456789", 8);
        while (FindByCode(m.Mail.Alliance.InvitationCode) != null);
        p.MainInfo = m;

        _Players[p.ID] = p;
        _Accounts[p.Account] = p;
        return p;
    }

    /// <summary>
    /// A mail to a player, kept in the player's mailbox, with 000_004 (new mail) pushed to the
    /// player when online. <paramref name="raid"/>: a raid on the player, kept in RevengeRecord (the
    /// defender's list). <paramref name="text"/>: a message of at most 40 chars ("@$#" + 5-digit
    /// mail.dat id + ushort-counted arguments for a template); with a <paramref name="sender"/> it
    /// is instead a server mail's content, with up to three items to claim (ID, count, ID, count ...).
    /// Returns the mail's serial.
    /// </summary>
    public int SendMail(Player to, string text, RDBBattleRecord raid = null, string sender = null, params int[] items)
    {
        int serial = _NextMailSerial++;
        if (raid != null)
        {
            raid.IsNew = true;
            to.MainInfo.Mail.AddRevengeRecord(raid);
        }
        if (text != null && sender == null)
        {
            RDBMessage[] texts = to.MainInfo.Mail.MessageS.MailText;
            int slot = 0;
            for (int i = 1; i < texts.Length; i++)
                if (texts[i].SerialNo < texts[slot].SerialNo)
                    slot = i;
            texts[slot] = new RDBMessage() { SerialNo = serial, Text = text };
            to.MainInfo.Mail.MessageS.SerialNo = serial;
        }
        if (sender != null)
        {
            RNet_SqlMailMessage m = new RNet_SqlMailMessage();
            m.SerialNo = serial;
            m.SenderName = sender;
            m.ReceiverName = to.Info.GameName;
            m.RoleID = to.ID;
            m.MailTitle = text ?? string.Empty;
            m.MailContent = text ?? string.Empty;
            for (int i = 0; i + 1 < items.Length && i / 2 < m.Items.Length; i += 2)
                m.Items[i / 2] = new RNet_SqlMailMessage.Iteminfo { ID = items[i], Nums = items[i + 1] };
            DateTime now = DateTime.Now;
            m.ActiveTime = now.AddMinutes(-1);
            m.DisableTime = now.AddDays(7);
            m.ReceiveTime = now;
            m.RecTime = now;
            to.SqlMails.Add(m);
        }
        // 000_004 has the client fetch its mailbox; a server mail is fetched after 001_104 (a
        // refresh of no flags and no items).
        ByteArrayBuffer refresh = new ByteArrayBuffer();
        refresh.WriteByte(0);
        refresh.WriteByte(0);
        if (to.Push != null && sender == null)
            to.Push(0, 4, new ByteArrayBuffer());
        else if (to.Push != null)
            to.Push(1, 104, refresh);
        return serial;
    }
}
