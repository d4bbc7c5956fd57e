// Stands in for the game server's store, payment and daily gift replies: resource packs bought with
// gems (priced from sale.dat and lvdetail.dat as OnlineStore prices them), the gems re-sent after a
// paid purchase, the gacha (drop.dat's pool), the daily gift and the mailbox's login chest from
// gift.dat, once a day, the 30-day login reward, the monthly pass (bought, and its daily reward), and
// the inventory's fragments combined and equipment merged (item.dat, merge.dat).
// It also stands in for the payment service the cash flows post a purchase to (HTTP on
// 127.0.0.1:6062, AbstractCashFlow's test address): a purchase is credited only when the billing
// stand-in signed it (GoogleIAB.Sign with the game's public key), its order hash is the game's, and
// its order wasn't credited before.
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using LanmeLor.Memory;

public partial class GameServer
{
    /// <summary>
    /// The castle's level (building 101), as PlayerData.CastleLv reads it; 1 without a castle.
    /// </summary>
    static byte CastleLv(RNet_MainInfo m)
    {
        foreach (RDBBuild b in m.Map.BuildS)
        {
            if (b.ID == 101)
                return b.LV;
        }
        return 1;
    }

    /// <summary>
    /// The gem price and the amount of resource pack 5..10 (food 10%, 50%, full; ore the same), as
    /// OnlineStore.GetPriceByID and GetQuantityByID work them out; false for any other product.
    /// </summary>
    bool ResourcePack(RNet_MainInfo m, byte id, out int price, out int quantity, out bool food)
    {
        byte lv = CastleLv(m);
        SaleResourceData sale = _World.SaleResources[lv];
        LevelData level = _World.Levels[lv];
        food = id <= 7;
        int max = food ? level.foodmax : level.stonemax;
        int now = food ? m.Food : m.Stone;
        int[] prices = { sale.Food10, sale.Food50, sale.FoodFull, sale.Metal10, sale.Metal50, sale.MetalFull };
        decimal[] parts = { 0.1m, 0.5m, 1m };
        price = quantity = 0;
        if (id < 5 || id > 10)
            return false;
        quantity = (int)(parts[(id - 5) % 3] * max);
        if (id == 7 || id == 10)
        {
            // GlobalFunction.ResourcePercentageToRuby: the full price for the missing percentage.
            float needPercent = max == 0 ? 0f : (max - now) / (float)max * 100;
            price = Math.Max(prices[id - 5] * (int)Math.Ceiling(needPercent) / 100, 1);
        }
        else
            price = Math.Max(prices[id - 5] / 100, 1);
        return true;
    }

    /// <summary>
    /// A store purchase with gems (SendMsg_012_001: RNet_OnlineShop) -> RcvMsg_012_001: 0, the
    /// RNet_OnlineShopResult, no troops, no items, no coupons, an empty temporary flag and the
    /// glory battle and treasure lists. A resource pack adds its amount; a builder (kind 3,
    /// products 21..23) sets its flag 66..68, the next one GlobalFunction.GetCanBuildSData offers;
    /// a shield (kind 8, product 11, UI_OnlineStore.RefreshColdDownTime's first cooldown) adds its
    /// item's Parm4 hours of shield and starts the product's cooldown (hours); a training slot (kind 3,
    /// products 24 to 30, UI_Troop's locked slots, 26 the second page) sets its flag 69 to 75; the Hall of Glory's
    /// reset (kind 18, product 14) clears the day's challenges (temporary flag 20001) and its paid
    /// refresh (product 45) draws new challengers, which the lists carry. 2 for any other
    /// product, a shield still cooling down, or a price or amount that isn't the table's, 1 for
    /// too few gems.
    /// </summary>
    void Rcv_012_001(Connection c, ByteArrayBuffer msg)
    {
        RNet_OnlineShop req = new RNet_OnlineShop();
        req.Deserialize(msg);
        Log(c, string.Format("in  (12,1) buy product {0} x{1} for {2} gems{3}", req.Item_id, req.quantity, req.price, PlayerText(c)));
        RNet_MainInfo m = c.Player.MainInfo;
        ByteArrayBuffer reply = new ByteArrayBuffer();
        int price = 0, quantity = 0;
        bool food = false;
        SaleProductData product;
        bool builder = _World.SaleProducts.TryGetValue(req.Item_id, out product) && product.Kind == 3 && req.Item_id >= 21 && req.Item_id <= 23
            && !m.FlagS.GetFlag_Infinity(66 + req.Item_id - 21) && (req.Item_id == 21 || m.FlagS.GetFlag_Infinity(65 + req.Item_id - 21));
        bool shield = req.Item_id == 11 && product.Kind == 8 && m.ShieldInfo.CooldownTime1 < DateTime.Now;
        bool slot = req.Item_id >= 24 && req.Item_id <= 30 && product.Kind == 3 && !m.FlagS.GetFlag_Infinity(45 + req.Item_id);
        bool glory = (req.Item_id == 14 || req.Item_id == 45) && product.Kind == 18;
        if (builder || shield || slot || glory)
        {
            price = product.Ruby;
            quantity = 1;
        }
        if ((!builder && !shield && !slot && !glory && !ResourcePack(m, req.Item_id, out price, out quantity, out food)) || price != req.price || quantity != req.quantity)
        {
            reply.WriteByte(2);
            Send(c, 12, 1, reply, string.Format("result 2, product {0} is no resource pack at {1} gems for {2}", req.Item_id, req.price, req.quantity));
            return;
        }
        if (m.Gold < price)
        {
            reply.WriteByte(1);
            Send(c, 12, 1, reply, string.Format("result 1, {0} gems, the pack costs {1}", m.Gold, price));
            return;
        }
        LevelData level = _World.Levels[CastleLv(m)];
        m.Gold -= price;
        if (builder)
            m.FlagS.SetFlag_Infinity(66 + req.Item_id - 21, true);
        else if (slot)
            m.FlagS.SetFlag_Infinity(45 + req.Item_id, true);
        else if (shield)
        {
            DateTime now = DateTime.Now;
            m.ShieldTime = (m.ShieldTime > now ? m.ShieldTime : now).AddHours(_World.Items[product.ItemID].Parm4);
            m.ShieldInfo.CooldownTime1 = now.AddHours(product.Cooldown);
        }
        else if (req.Item_id == 14)
            _World.AddProgress(c.Player, 20001, -_World.Progress(c.Player, 20001));
        else if (glory)
        {
            Array.Clear(m.GloryBattleID.ID);
            ChooseChallengers(c.Player);
        }
        else if (food)
            m.Food = Math.Min(m.Food + quantity, level.foodmax);
        else
            m.Stone = Math.Min(m.Stone + quantity, level.stonemax);
        c.Player.MainInfo = m;

        RNet_OnlineShopResult r = new RNet_OnlineShopResult();
        r.Item_id = req.Item_id;
        r.Gold = m.Gold;
        r.ShieldTime = EngineTools.CSharpToDelphiTime(m.ShieldTime);
        r.ShieldInfo = m.ShieldInfo;
        r.Food = m.Food;
        r.Stone = m.Stone;
        reply.WriteByte(0);
        r.Serialize(reply);
        reply.WriteInt(0);
        reply.WriteInt(0);
        reply.WriteInt(0);
        reply.WriteUShort(0);
        reply.WriteInt(0);
        WriteChallengers(reply, c.Player);
        Send(c, 12, 1, reply, string.Format("result 0, gems {0} food {1} ore {2} shield until {3}", m.Gold, m.Food, m.Stone, m.ShieldTime));
    }

    /// <summary>
    /// The gacha's pool: drop.dat's row 1701, one entry drawn a time by its Rate; a general card
    /// (item.dat species 17) is a general for the bag, any other entry one of that item.
    /// </summary>
    const ushort GachaDrop = 1701;

    /// <summary>
    /// A gacha draw (SendMsg_016_001: the draws, 1 or 10, and how it is paid: 4 the free draw, 1
    /// a ticket (item slot 16), 2 one draw and 3 ten draws for parameter 246's N1 or N2 gems, as
    /// UI_OnlineStore.Gacha chooses) -> RcvMsg_016_001: 0, the count shown, the generals drawn
    /// (RDBGeneralSpace, added to the bag's first free slots as the client adds them), the items
    /// drawn (one each), the tickets, the gems and the next free draw (a day after this one).
    /// 1 when the free draw isn't due, or too few tickets or gems, or the bag has no room.
    /// </summary>
    void Rcv_016_001(Connection c, ByteArrayBuffer msg)
    {
        byte times = msg.ReadByte();
        byte kind = msg.ReadByte();
        Log(c, string.Format("in  (16,1) gacha x{0}, paid with {1}{2}", times, kind, PlayerText(c)));
        ref RNet_MainInfo m = ref c.Player.MainInfo;
        RParm cost = _World.Parm(246);
        int draws = kind == 3 ? 10 : 1, gems = kind == 2 ? cost.N1 : kind == 3 ? cost.N2 : 0;
        RDropItemData pool;
        bool paid = kind == 4 ? m.FreeDrawTime <= DateTime.Now : kind == 1 ? m.ItemS.Quant[16] > 0 : (kind == 2 || kind == 3) && m.Gold >= gems;
        int free = 0;
        for (int i = 1; i < m.GeneralBag.GeneralS.Length; i++)
            free += m.GeneralBag.GeneralS[i].HasGeneral ? 0 : 1;
        if (!paid || free < draws || !_World.DropItems.TryGetValue(GachaDrop, out pool))
        {
            Fail(c, 16, 1, string.Format("paid with {0}: free draw at {1}, {2} tickets, {3} gems, {4} free bag slots", kind, m.FreeDrawTime, m.ItemS.Quant[16], m.Gold, free));
            return;
        }
        if (kind == 4)
            m.FreeDrawTime = DateTime.Now.AddDays(1);
        else if (kind == 1)
            m.ItemS.Quant[16]--;
        m.Gold -= gems;
        List<RDBGeneralSpace> generals = new List<RDBGeneralSpace>();
        List<ushort> items = new List<ushort>();
        int total = 0;
        foreach (RDropItemInfo info in pool.DropItemInfo)
            total += info.ContentID == 0 ? 0 : info.Rate;
        for (int d = 0; d < draws; d++)
        {
            int roll = Random.Shared.Next(total);
            RDropItemInfo drawn = Array.Find(pool.DropItemInfo, info => info.ContentID != 0 && (roll -= info.Rate) < 0);
            if (_World.Items[drawn.ContentID].Species == 17)
                generals.Add(m.GeneralBag.GeneralS[m.GeneralBag.AddGeneral(drawn.ContentID)]);
            else
            {
                SetItemCount(ref m, drawn.ContentID, Math.Min(ItemCount(m, drawn.ContentID) + 1, 255));
                items.Add(drawn.ContentID);
            }
        }
        ByteArrayBuffer reply = new ByteArrayBuffer();
        reply.WriteByte(0);
        reply.WriteInt(generals.Count + items.Count);
        reply.WriteByte((byte)generals.Count);
        foreach (RDBGeneralSpace g in generals)
            g.Serialize(reply);
        reply.WriteByte((byte)items.Count);
        foreach (ushort id in items)
            reply.WriteUShort(id);
        reply.WriteByte(m.ItemS.Quant[16]);
        reply.WriteInt(m.Gold);
        reply.WriteDateTime(m.FreeDrawTime);
        Send(c, 16, 1, reply, string.Format("result 0, generals {0}, items {1}, gems {2}", string.Join(" ", generals.ConvertAll(g => g.ID)), string.Join(" ", items), m.Gold));
    }

    /// <summary>
    /// The daily gift (SendMsg_004_009, nothing to read) -> RcvMsg_004_009: 0, the next gift's
    /// time (tomorrow), the day's count (temporary flag 20033) and the RNet_StruggleReward of
    /// gift.dat's next day (food and ore as a percentage of the castle level's caps, its gems and
    /// item, a general card to the bag). 1 before the next gift's time, 2 past parameter 251's N2
    /// gifts a day.
    /// </summary>
    void Rcv_004_009(Connection c, ByteArrayBuffer msg)
    {
        Log(c, "in  (4,9) daily gift" + PlayerText(c));
        RNet_MainInfo m = c.Player.MainInfo;
        ByteArrayBuffer reply = new ByteArrayBuffer();
        RDBFlagTmpType count;
        m.FlagS.GetFlag_Temporary(m.FlagS.FindFlagT_Idx(20033), out count, false);
        DateTime now = DateTime.Now;
        if (now < m.DailyGiftTime)
        {
            reply.WriteByte(1);
            Send(c, 4, 9, reply, "result 1, the next gift comes at " + m.DailyGiftTime);
            return;
        }
        if (count.EvntStatus >= _World.Parm(251).N2)
        {
            reply.WriteByte(2);
            Send(c, 4, 9, reply, string.Format("result 2, {0} gifts today", count.EvntStatus));
            return;
        }
        GiftData gift = _World.Gifts[c.Player.GiftDays % _World.Gifts.Count];
        LevelData level = _World.Levels[CastleLv(m)];
        c.Player.GiftDays++;
        count.EvntID = 20033;
        count.EvntStatus++;
        m.FlagS.SetFlag_Temporary(count);
        m.DailyGiftTime = now.Date.AddDays(1);
        m.Food = Math.Min(m.Food + (int)(gift.Food / 100.0f * level.foodmax), level.foodmax);
        m.Stone = Math.Min(m.Stone + (int)(gift.Stone / 100.0f * level.stonemax), level.stonemax);
        m.Gold += gift.Money;
        RNet_StruggleReward reward = new RNet_StruggleReward();
        reward.Food = m.Food;
        reward.Stone = m.Stone;
        reward.Money = m.Gold;
        reward.TreasureS = new RNet_Reward_Treasure[0];
        if (gift.ItemID != 0)
        {
            if (_World.Items[gift.ItemID].Species == 17)
                m.GeneralBag.AddGeneral(gift.ItemID);
            else
                m.ItemS.Quant[gift.ItemID] = (byte)Math.Min(m.ItemS.Quant[gift.ItemID] + gift.ItemAmount, 255);
            reward.TreasureS = new[] { new RNet_Reward_Treasure { ChestKind = 4, Kind = 1, ID = gift.ItemID, Num = gift.ItemAmount } };
        }
        c.Player.MainInfo = m;
        reply.WriteByte(0);
        reply.WriteDateTime(m.DailyGiftTime);
        reply.WriteUShort(count.EvntID);
        reply.WriteInt(count.EvntStatus);
        reward.Serialize(reply);
        Send(c, 4, 9, reply, string.Format("result 0, day {0}: food {1} ore {2} gems {3} item {4} x{5}", gift.Day, m.Food, m.Stone, m.Gold, gift.ItemID, gift.ItemAmount));
    }

    /// <summary>
    /// The payment service's port (AbstractCashFlow.GOOGLE_CASHFLOW_URL_TEST).
    /// </summary>
    const int PaymentPort = 6062;

    void StartPayment()
    {
        TcpListener listener = new TcpListener(IPAddress.Loopback, PaymentPort);
        listener.Start();
        new Thread(() =>
        {
            while (true)
            {
                TcpClient client = listener.AcceptTcpClient();
                new Thread(() => ServePayment(client)) { IsBackground = true }.Start();
            }
        }) { IsBackground = true }.Start();
    }

    /// <summary>
    /// One POST of AbstractCashFlow.CashFlowWebService (a Google order: uid, serverno, flow,
    /// signature with '+' as '_', message = the purchase data, hash); the answer is CashFlow's code.
    /// </summary>
    void ServePayment(TcpClient client)
    {
        using (client)
        {
            try
            {
                NetworkStream stream = client.GetStream();
                StreamReader reader = new StreamReader(stream, Encoding.UTF8);
                string request = reader.ReadLine();
                int length = 0;
                string line;
                while (!string.IsNullOrEmpty(line = reader.ReadLine()))
                {
                    if (line.StartsWith("Content-Length:", StringComparison.OrdinalIgnoreCase))
                        length = int.Parse(line.Substring(15).Trim());
                }
                char[] body = new char[length];
                int read = 0;
                while (read < length)
                    read += reader.Read(body, read, length - read);
                Dictionary<string, string> order = new Dictionary<string, string>();
                foreach (string pair in new string(body, 0, read).Split('&'))
                {
                    int eq = pair.IndexOf('=');
                    if (eq > 0)
                        order[pair.Substring(0, eq)] = pair.Substring(eq + 1);
                }
                string result;
                lock (_World)
                    result = VerifyPurchase(order);
                byte[] text = Encoding.UTF8.GetBytes(result);
                byte[] head = Encoding.ASCII.GetBytes(string.Format("HTTP/1.1 200 OK\r\nContent-Type: text/plain\r\nContent-Length: {0}\r\nConnection: close\r\n\r\n", text.Length));
                stream.Write(head, 0, head.Length);
                stream.Write(text, 0, text.Length);
            }
            catch (Exception e)
            {
                Console.WriteLine("[payment] error " + e.Message);
            }
        }
    }

    /// <summary>
    /// "1" for a purchase the billing stand-in didn't sign or an order hash that isn't the game's,
    /// "2" for an order credited before, "4" for an unknown account or product, else the product's
    /// gems are credited, pushed to the player online (1,102), a monthly pass started, and "0".
    /// </summary>
    string VerifyPurchase(Dictionary<string, string> order)
    {
        string uid, serverno, flow, signature, message, hash;
        order.TryGetValue("uid", out uid);
        order.TryGetValue("serverno", out serverno);
        order.TryGetValue("flow", out flow);
        order.TryGetValue("signature", out signature);
        order.TryGetValue("message", out message);
        order.TryGetValue("hash", out hash);
        signature = (signature ?? string.Empty).Replace("_", "+");
        Dictionary<string, object> purchase = message == null ? null : Newtonsoft.Json.JsonConvert.DeserializeObject<Dictionary<string, object>>(message);
        if (purchase == null || signature != GoogleIAB.Sign(GLOBALCONST.GOOGLE_PUBLIC_KEY, message)
            || hash != (uid + serverno + flow + signature + GLOBALCONST.CASHFLOW_GAME_ID).ToMD5().ToLower())
        {
            Console.WriteLine("[payment] account '{0}': the purchase isn't the billing stand-in's or the hash isn't the game's: 1", uid);
            return "1";
        }
        string orderId = purchase["orderId"].ToString();
        string productId = purchase["productId"].ToString();
        if (_World.PaidOrders.Contains(orderId))
        {
            Console.WriteLine("[payment] order {0} was credited before: 2", orderId);
            return "2";
        }
        World.Player p = _World.FindByAccount(uid);
        foreach (SaleProductData product in _World.SaleProducts.Values)
        {
            if (p == null || (product.Kind != 1 && product.Kind != 17) || GlobalFunction.GetRealProductID(product.ProductID) != productId)
                continue;
            _World.PaidOrders.Add(orderId);
            RNet_MainInfo m = p.MainInfo;
            m.Gold += product.Ruby;
            p.MainInfo = m;
            p.PaidGems += product.Ruby;
            Console.WriteLine("[payment] order {0} {1}: player {2} +{3} gems, now {4}: 0", orderId, productId, p.ID, product.Ruby, m.Gold);
            // RcvMsg_001_102: the gems the world changed outside a request, to the player online.
            ByteArrayBuffer gems = new ByteArrayBuffer();
            gems.WriteInt(m.Gold);
            if (p.Push != null)
                p.Push(1, 102, gems);
            if (product.Kind == 17)
                MonthlyPassBought(p);
            return "0";
        }
        Console.WriteLine("[payment] order {0}: no account '{1}' or no product '{2}': 4", orderId, uid, productId);
        return "4";
    }

    /// <summary>
    /// A monthly pass bought (sale.dat kind 17): its flag 91, paid now, due 30 days on (from the
    /// running pass's due date), announced to the player online with RcvMsg_000_003 kind 1 (the
    /// flag, on, the pay and due dates).
    /// </summary>
    void MonthlyPassBought(World.Player p)
    {
        DateTime now = DateTime.Now;
        p.MainInfo.FlagS.SetFlag_Infinity(91, true);
        p.MainInfo.MonthlyPass_PayDate = now;
        p.MainInfo.MonthlyPass_DueDate = (p.MainInfo.MonthlyPass_DueDate > now ? p.MainInfo.MonthlyPass_DueDate : now).AddDays(30);
        Console.WriteLine("[payment] player {0}: monthly pass due {1}", p.ID, p.MainInfo.MonthlyPass_DueDate);
        ByteArrayBuffer push = new ByteArrayBuffer();
        push.WriteByte(1);
        push.WriteInt(91);
        push.WriteByte(1);
        push.WriteDouble(EngineTools.CSharpToDelphiTime(p.MainInfo.MonthlyPass_PayDate));
        push.WriteDouble(EngineTools.CSharpToDelphiTime(p.MainInfo.MonthlyPass_DueDate));
        if (p.Push != null)
            p.Push(0, 3, push);
    }

    /// <summary>
    /// UI_PaidGift's drop (its DROPID) and the item whose (1,103) push carries a whole reward
    /// (Parm1 2): the gift of a player's first top-up.
    /// </summary>
    const ushort PaidGiftDrop = 1512;
    const ushort PaidGiftItem = 50;

    /// <summary>
    /// The gems after a purchase the payment service answered (SendMsg_001_080, nothing to read)
    /// -> RcvMsg_001_080: 0 and the player's gems. After the first top-up the paid gift follows
    /// once: the (0,3) push of kind 2 sets flag 410 (UI_Main hides its paid prize) and the (1,103)
    /// push gives drop 1512's items (World.AddItem: a general card to the bag).
    /// </summary>
    void Rcv_001_080(Connection c, ByteArrayBuffer msg)
    {
        Log(c, "in  (1,80) gems after a payment" + PlayerText(c));
        RNet_MainInfo m = c.Player.MainInfo;
        ByteArrayBuffer reply = new ByteArrayBuffer();
        reply.WriteByte(0);
        reply.WriteInt(m.Gold);
        Send(c, 1, 80, reply, "result 0, gems " + m.Gold);
        if (c.Player.PaidGems == 0 || m.FlagS.GetFlag_Infinity(410))
            return;

        m.FlagS.SetFlag_Infinity(410, true);
        ByteArrayBuffer push = new ByteArrayBuffer();
        push.WriteByte(2);
        push.WriteInt(410);
        push.WriteByte(1);
        Send(c, 0, 3, push, "paid gift flag 410 set");

        List<RNet_Reward_Treasure> items = new List<RNet_Reward_Treasure>();
        foreach (RDropItemInfo info in _World.DropItems[PaidGiftDrop].DropItemInfo)
        {
            if (info.ContentID == 0)
                continue;
            _World.AddItem(c.Player, info.ContentID, info.Value);
            items.Add(new RNet_Reward_Treasure { ChestKind = 4, Kind = 1, ID = info.ContentID, Num = info.Value });
        }
        RNet_StruggleReward reward = new RNet_StruggleReward { Food = m.Food, Stone = m.Stone, Money = m.Gold, TreasureS = items.ToArray() };
        push = new ByteArrayBuffer();
        push.WriteUShort(PaidGiftItem);
        push.WriteUShort(1);
        reward.Serialize(push);
        Send(c, 1, 103, push, string.Format("paid gift, {0} items of drop {1}", items.Count, PaidGiftDrop));
    }

    /// <summary>
    /// The payment service's answer reported (SendMsg_001_040: the code, the product and its gems).
    /// The client registers no handler for (1,40), so it is only logged.
    /// </summary>
    void Rcv_001_040(Connection c, ByteArrayBuffer msg)
    {
        int code = msg.ReadInt();
        int product = msg.ReadInt();
        int gems = msg.ReadInt();
        Log(c, string.Format("in  (1,40) payment answer {0} for product {1} ({2} gems){3}: kept, the client reads no reply", code, product, gems, PlayerText(c)));
    }

    /// <summary>
    /// How many of an item the player holds, as GlobalFunction.GetItemNums counts them: equipment
    /// (species 12, items 701..1000) in the equipment bag, fragments (species 14, items 200..299)
    /// in ItemS2, food and ore themselves, any other item in ItemS.
    /// </summary>
    int ItemCount(RNet_MainInfo m, ushort id)
    {
        ItemData item;
        _World.Items.TryGetValue(id, out item);
        switch (item.Species)
        {
            case 12: return id >= 701 && id <= 1000 ? m.Equipment.ItemAy[id - 701].Quant : 0;
            case 14: return m.ItemS2.Quant[id - 200 + 1];
            case 1: return m.Food;
            case 2: return m.Stone;
            default: return m.ItemS.Quant[id];
        }
    }

    /// <summary>
    /// Sets an item's count as GlobalFunction.SetupItemNums does; equipment gained the first time
    /// also sets its flag 1100 + slot, as rEquipmentInfo.AddEquipment does.
    /// </summary>
    void SetItemCount(ref RNet_MainInfo m, ushort id, int n)
    {
        switch (_World.Items[id].Species)
        {
            case 12:
                m.Equipment.ItemAy[id - 701].Quant = (byte)n;
                m.FlagS.SetFlag_Infinity(1100 + id - 701, true);
                break;
            case 14: m.ItemS2.Quant[id - 200 + 1] = (byte)n; break;
            case 1: m.Food = n; break;
            case 2: m.Stone = n; break;
            default: m.ItemS.Quant[id] = (byte)n; break;
        }
    }

    /// <summary>
    /// A merge (SendMsg_020_002: work type 0 from UI_Merge or 1 from the inventory's summon tab,
    /// merge.dat's row, 1 paying its ore or 2 paying the missing ore in gems) -> RcvMsg_020_002: 0,
    /// the work type, the equipment made, the ore item (20002) and the ore left, the gems, and the
    /// temporary flag 20032 (equipment gained). The row's base item and stuffs are taken, its
    /// StuffID7 ore cost (GlobalFunction.CalcResCost; UI_Merge reads 20002/20006 as ore) paid, and
    /// one ItemID added. 1 for an unknown row or too few items, ore or gems.
    /// </summary>
    void Rcv_020_002(Connection c, ByteArrayBuffer msg)
    {
        byte work = msg.ReadByte();
        ushort idx = msg.ReadUShort();
        byte kind = msg.ReadByte();
        Log(c, string.Format("in  (20,2) merge row {0}, work {1}, paying with {2}{3}", idx, work, kind, PlayerText(c)));
        RNet_MainInfo m = c.Player.MainInfo;
        ByteArrayBuffer reply = new ByteArrayBuffer();
        MergeData row;
        if (!_World.Merges.TryGetValue(idx, out row) || row.ItemID < 701 || row.ItemID > 1000)
        {
            reply.WriteByte(1);
            Send(c, 20, 2, reply, "result 1, no merge row " + idx + " making equipment");
            return;
        }
        ushort[] ids = { row.BaseItemID, row.StuffID1, row.StuffID2, row.StuffID3, row.StuffID4, row.StuffID5, row.StuffID6 };
        int[] counts = { 1, row.StuffCount1, row.StuffCount2, row.StuffCount3, row.StuffCount4, row.StuffCount5, row.StuffCount6 };
        LevelData level = _World.Levels[CastleLv(m)];
        int ore = row.StuffID7 == 20006 ? (int)(level.stonemax * (row.StuffCount7 / 100f)) : row.StuffID7 == 20002 ? row.StuffCount7 : 0;
        int gems = 0;
        if (kind == 2)
            gems = MissingStoneGold(m, ore);
        for (int i = 0; i < ids.Length; i++)
        {
            if (ids[i] != 0 && ItemCount(m, ids[i]) < counts[i])
            {
                reply.WriteByte(1);
                Send(c, 20, 2, reply, string.Format("result 1, {0} of item {1}, the row needs {2}", ItemCount(m, ids[i]), ids[i], counts[i]));
                return;
            }
        }
        if ((kind != 2 && ore > m.Stone) || m.Gold < gems)
        {
            reply.WriteByte(1);
            Send(c, 20, 2, reply, string.Format("result 1, ore {0} gems {1}, the merge costs ore {2} or gems {3}", m.Stone, m.Gold, ore, gems));
            return;
        }
        for (int i = 0; i < ids.Length; i++)
        {
            if (ids[i] != 0)
                SetItemCount(ref m, ids[i], ItemCount(m, ids[i]) - counts[i]);
        }
        m.Stone = Math.Max(m.Stone - ore, 0);
        m.Gold -= gems;
        SetItemCount(ref m, row.ItemID, ItemCount(m, row.ItemID) + 1);
        c.Player.MainInfo = m;
        _World.AddProgress(c.Player, 20032, 1);
        reply.WriteByte(0);
        reply.WriteByte(work);
        reply.WriteUShort(row.ItemID);
        reply.WriteUShort(20002);
        reply.WriteInt(m.Stone);
        reply.WriteInt(m.Gold);
        reply.WriteUShort(20032);
        reply.WriteInt(_World.Progress(c.Player, 20032));
        Send(c, 20, 2, reply, string.Format("result 0, equipment {0} made (now {1}), ore {2} gems {3}", row.ItemID, ItemCount(m, row.ItemID), m.Stone, m.Gold));
    }

    /// <summary>
    /// Fragments combined (SendMsg_020_003: the fragment) -> RcvMsg_020_003: 0, the fragment and
    /// its count left, the item its Parm1 names and that item's count: parameter 233's N1
    /// fragments (UI_PlayerInventory.ComposeBtn_OnClick's need) make one. 1 for no fragment
    /// (species 14) or too few of it.
    /// </summary>
    void Rcv_020_003(Connection c, ByteArrayBuffer msg)
    {
        ushort id = msg.ReadUShort();
        Log(c, string.Format("in  (20,3) combine fragment {0}{1}", id, PlayerText(c)));
        RNet_MainInfo m = c.Player.MainInfo;
        ByteArrayBuffer reply = new ByteArrayBuffer();
        ItemData fragment;
        int need = _World.Parm(233).N1;
        if (!_World.Items.TryGetValue(id, out fragment) || fragment.Species != 14 || ItemCount(m, id) < need || !_World.Items.ContainsKey(fragment.Parm1))
        {
            reply.WriteByte(1);
            Send(c, 20, 3, reply, string.Format("result 1, {0} of fragment {1}, {2} make one", fragment.Species == 14 ? ItemCount(m, id) : 0, id, need));
            return;
        }
        SetItemCount(ref m, id, ItemCount(m, id) - need);
        SetItemCount(ref m, fragment.Parm1, ItemCount(m, fragment.Parm1) + 1);
        c.Player.MainInfo = m;
        reply.WriteByte(0);
        reply.WriteUShort(id);
        reply.WriteByte((byte)ItemCount(m, id));
        reply.WriteUShort(fragment.Parm1);
        reply.WriteByte((byte)ItemCount(m, fragment.Parm1));
        Send(c, 20, 3, reply, string.Format("result 0, {0} fragments {1} left, item {2} now {3}", need, ItemCount(m, id), fragment.Parm1, ItemCount(m, fragment.Parm1)));
    }

    /// <summary>
    /// The 30-day login reward (SendMsg_004_010, nothing to read) -> RcvMsg_004_010: 0, the
    /// temporary flag 10048 (rewards claimed) and the RNet_StruggleReward of the next milestone's
    /// drop: parameters 238..240 give each two milestones (N1/N3 the login days, flag 10047, and
    /// N2/N4 the drop), claimed in order, as UI_MailBox.Refresh_30DayLoginInfo draws them. With
    /// nothing to claim (all six taken, or too few days) the reward's treasure count is 0xFF, its
    /// 255 blank treasures and kind following as RNet_StruggleReward.Deserialize reads them.
    /// </summary>
    void Rcv_004_010(Connection c, ByteArrayBuffer msg)
    {
        Log(c, "in  (4,10) 30-day login reward" + PlayerText(c));
        World.Player p = c.Player;
        int days = _World.Progress(p, 10047), given = _World.Progress(p, 10048);
        List<int> milestones = new List<int>();
        foreach (byte no in new byte[] { 238, 239, 240 })
            milestones.AddRange(new[] { _World.Parm(no).N1, _World.Parm(no).N2, _World.Parm(no).N3, _World.Parm(no).N4 });
        ByteArrayBuffer reply = new ByteArrayBuffer();
        RDropItemData drop = new RDropItemData();
        if (given >= 6 || days < milestones[given * 2] || !_World.DropItems.TryGetValue((ushort)milestones[given * 2 + 1], out drop))
        {
            reply.WriteByte(0);
            reply.WriteUShort(10048);
            reply.WriteInt(given);
            reply.WriteInt(p.MainInfo.Food);
            reply.WriteInt(p.MainInfo.Stone);
            reply.WriteInt(p.MainInfo.Gold);
            reply.WriteByte(0xFF);
            for (int i = 0; i < 0xFF; i++)
                new RNet_Reward_Treasure().Serialize(reply);
            reply.WriteByte(0);
            Send(c, 4, 10, reply, string.Format("result 0, nothing to claim: {0} days, {1} rewards taken", days, given));
            return;
        }
        RNet_MainInfo m = p.MainInfo;
        List<RNet_Reward_Treasure> items = new List<RNet_Reward_Treasure>();
        foreach (RDropItemInfo info in drop.DropItemInfo)
        {
            if (info.ContentID == 0)
                continue;
            SetItemCount(ref m, info.ContentID, ItemCount(m, info.ContentID) + info.Value);
            items.Add(new RNet_Reward_Treasure { ChestKind = 4, Kind = 1, ID = info.ContentID, Num = info.Value });
        }
        p.MainInfo = m;
        _World.AddProgress(p, 10048, 1);
        reply.WriteByte(0);
        reply.WriteUShort(10048);
        reply.WriteInt(given + 1);
        new RNet_StruggleReward { Food = m.Food, Stone = m.Stone, Money = m.Gold, TreasureS = items.ToArray() }.Serialize(reply);
        Send(c, 4, 10, reply, string.Format("result 0, reward {0} at {1} days: drop {2}, {3} items", given + 1, days, drop.ID, items.Count));
    }

    /// <summary>
    /// The monthly pass's reward of the day (SendMsg_004_020, nothing to read; UI_MailBox's pass
    /// cell) -> RcvMsg_004_020: 0 and parameter 220's two rewards (N1 x N2, N3 x N4), each an item
    /// 1..254 or 20001..20003 food, ore or gems, given as the handler adds them; flag 532 (claimed
    /// today, cleared by the next day's login) is set. 1 without a pass (flag 91) running, or
    /// when today's is claimed.
    /// </summary>
    void Rcv_004_020(Connection c, ByteArrayBuffer msg)
    {
        Log(c, "in  (4,20) monthly pass reward" + PlayerText(c));
        ref RNet_MainInfo m = ref c.Player.MainInfo;
        if (!m.FlagS.GetFlag_Infinity(91) || m.MonthlyPass_DueDate < DateTime.Now || m.FlagS.GetFlag_Infinity(532))
        {
            Fail(c, 4, 20, "no pass running, or today's reward is claimed");
            return;
        }
        RParm parm = _World.Parm(220);
        int[] ids = { parm.N1, parm.N3 }, counts = { parm.N2, parm.N4 };
        for (int i = 0; i < 2; i++)
        {
            if (ids[i] > 0 && ids[i] < 255)
                m.ItemS.Quant[ids[i]] = (byte)Math.Min(m.ItemS.Quant[ids[i]] + counts[i], 255);
            m.Food += ids[i] == 20001 ? counts[i] : 0;
            m.Stone += ids[i] == 20002 ? counts[i] : 0;
            m.Gold += ids[i] == 20003 ? counts[i] : 0;
        }
        m.FlagS.SetFlag_Infinity(532, true);
        ByteArrayBuffer reply = new ByteArrayBuffer();
        reply.WriteByte(0);
        reply.WriteInt(parm.N1);
        reply.WriteInt(parm.N2);
        reply.WriteInt(parm.N3);
        reply.WriteInt(parm.N4);
        Send(c, 4, 20, reply, string.Format("result 0, item {0} x{1}, item {2} x{3}", parm.N1, parm.N2, parm.N3, parm.N4));
    }

    /// <summary>
    /// The mailbox gift tab's login chest (SendMsg_004_003, nothing to read) -> RcvMsg_004_003: 0
    /// and the RNet_OnlineReward: gift.dat's row for the chest's day (the day after RewardDate),
    /// food and ore as a percentage of the castle level's caps added to the stock, its gems, the
    /// item's new count, and the chest's day, mark and claim day as RDBOnlineReward.GetReward
    /// leaves them (a claimed day moves on after 4:00 of another day, day 7 back to day 1). A
    /// food, ore or gem item is added to the stock and sent as no item, because the handler sets
    /// an item's count from one byte; a general card goes to the bag and is sent with its number,
    /// which the handler adds (AddCommItem). 1 when today's chest is taken.
    /// </summary>
    void Rcv_004_003(Connection c, ByteArrayBuffer msg)
    {
        Log(c, "in  (4,3) login chest" + PlayerText(c));
        RNet_MainInfo m = c.Player.MainInfo;
        ByteArrayBuffer reply = new ByteArrayBuffer();
        DateTime now = DateTime.Now;
        int day = m.OnlineReward.RewardDate, mark = m.OnlineReward.Mark;
        bool taken = (mark >> day & 1) != 0;
        ByteArrayBuffer state = new ByteArrayBuffer();
        m.OnlineReward.Serialize(state);
        state.ReadUShort();
        if (taken && state.ReadUShort() != now.DayOfYear && now.Hour >= 4)
        {
            mark = day == 6 ? 0 : mark;
            day = day == 6 ? 0 : day + 1;
            taken = false;
        }
        GiftData gift = _World.Gifts.Find(g => g.Day == day + 1);
        if (taken || gift.Day == 0)
        {
            reply.WriteByte(1);
            Send(c, 4, 3, reply, string.Format("result 1, day {0}'s chest is taken", day + 1));
            return;
        }
        LevelData level = _World.Levels[CastleLv(m)];
        m.Food += (int)(gift.Food / 100.0f * level.foodmax);
        m.Stone += (int)(gift.Stone / 100.0f * level.stonemax);
        m.Gold += gift.Money;
        state = new ByteArrayBuffer();
        state.WriteByte((byte)day);
        state.WriteByte((byte)(mark | 1 << day));
        state.WriteUShort((ushort)now.DayOfYear);
        m.OnlineReward = new RDBOnlineReward();
        m.OnlineReward.Deserialize(state);
        c.Player.MainInfo = m;
        RNet_OnlineReward r = new RNet_OnlineReward();
        if (gift.ItemID != 0)
        {
            ItemData item = _World.Items[gift.ItemID];
            if (item.Species >= 1 && item.Species <= 3)
                _World.AddItem(c.Player, gift.ItemID, gift.ItemAmount);
            else if (item.Species == 17)
            {
                _World.AddItem(c.Player, gift.ItemID, gift.ItemAmount);
                r.ItemID = gift.ItemID;
                r.ItemNum = gift.ItemAmount;
            }
            else
            {
                SetItemCount(ref m, gift.ItemID, ItemCount(m, gift.ItemID) + gift.ItemAmount);
                c.Player.MainInfo = m;
                r.ItemID = gift.ItemID;
                r.ItemNum = (byte)ItemCount(m, gift.ItemID);
            }
        }
        m = c.Player.MainInfo;
        r.Food = m.Food;
        r.Stone = m.Stone;
        r.Gold = m.Gold;
        r.OnlineReward = m.OnlineReward;
        reply.WriteByte(0);
        r.Serialize(reply);
        Send(c, 4, 3, reply, string.Format("result 0, day {0}: food {1} ore {2} gems {3} item {4} x{5}", day + 1, m.Food, m.Stone, m.Gold, gift.ItemID, gift.ItemAmount));
    }

    /// <summary>
    /// Equipment worn or taken off (SendMsg_020_001: a count, then each piece's troop, 0 for none,
    /// and its item id) -> RcvMsg_020_001: 0 and the same list, each piece's wearer as the world
    /// keeps it. 1 for a piece the player doesn't hold or a troop past 60.
    /// </summary>
    void Rcv_020_001(Connection c, ByteArrayBuffer msg)
    {
        byte count = msg.ReadByte();
        byte[] troops = new byte[count];
        ushort[] ids = new ushort[count];
        for (int i = 0; i < count; i++)
        {
            troops[i] = msg.ReadByte();
            ids[i] = msg.ReadUShort();
        }
        Log(c, string.Format("in  (20,1) {0} pieces worn{1}", count, PlayerText(c)));
        RNet_MainInfo m = c.Player.MainInfo;
        ByteArrayBuffer reply = new ByteArrayBuffer();
        for (int i = 0; i < count; i++)
        {
            if (ids[i] < 701 || ids[i] > 1000 || m.Equipment.ItemAy[ids[i] - 701].Quant == 0 || troops[i] > 60)
            {
                reply.WriteByte(1);
                Send(c, 20, 1, reply, string.Format("result 1, piece {0} isn't held or troop {1} is none", ids[i], troops[i]));
                return;
            }
        }
        reply.WriteByte(0);
        reply.WriteByte(count);
        for (int i = 0; i < count; i++)
        {
            m.Equipment.ItemAy[ids[i] - 701].WhoEquip = troops[i];
            reply.WriteByte(troops[i]);
            reply.WriteUShort(ids[i]);
        }
        Send(c, 20, 1, reply, string.Format("result 0, {0}", string.Join(", ", Array.ConvertAll(ids, id => id + " on troop " + m.Equipment.ItemAy[id - 701].WhoEquip))));
    }
}
