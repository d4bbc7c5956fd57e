// Stands in for the game server's store, payment and daily gift replies: resource packs bought with
// gems (priced from sale.dat and lvdetail.dat as OnlineStore prices them), the gems re-sent after a
// paid purchase, and the daily gift from gift.dat, once a day. It also stands in for the payment
// service the cash flows post a purchase to (HTTP on 127.0.0.1:6062, AbstractCashFlow's test
// address): a purchase is credited only when the billing stand-in signed it (GoogleIAB.Sign with
// the game's public key), its order hash is the game's, and its order wasn't credited before.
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
    /// item's Parm4 hours of shield and starts the product's cooldown (hours). 2 for any other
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
        if (builder || shield)
        {
            price = product.Ruby;
            quantity = 1;
        }
        if ((!builder && !shield && !ResourcePack(m, req.Item_id, out price, out quantity, out food)) || price != req.price || quantity != req.quantity)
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
        else if (shield)
        {
            DateTime now = DateTime.Now;
            m.ShieldTime = (m.ShieldTime > now ? m.ShieldTime : now).AddHours(_World.Items[product.ItemID].Parm4);
            m.ShieldInfo.CooldownTime1 = now.AddHours(product.Cooldown);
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
        new RNet_GloryBattleS { Info = new RNet_GloryBattle[5] }.Serialize(reply);
        new RNet_GloryTreasureS { Ary_GloryRewardID = new ushort[5] }.Serialize(reply);
        Send(c, 12, 1, reply, string.Format("result 0, gems {0} food {1} ore {2} shield until {3}", m.Gold, m.Food, m.Stone, m.ShieldTime));
    }

    /// <summary>
    /// The daily gift (SendMsg_004_009, nothing to read) -> RcvMsg_004_009: 0, the next gift's
    /// time (tomorrow), the day's count (temporary flag 20033) and the RNet_StruggleReward of
    /// gift.dat's next day (food and ore as a percentage of the castle level's caps, its gems and
    /// item). 1 before the next gift's time, 2 past parameter 251's N2 gifts a day.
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
    /// gems are credited and "0".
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
            if (p == null || product.Kind != 1 || GlobalFunction.GetRealProductID(product.ProductID) != productId)
                continue;
            _World.PaidOrders.Add(orderId);
            RNet_MainInfo m = p.MainInfo;
            m.Gold += product.Ruby;
            p.MainInfo = m;
            p.PaidGems += product.Ruby;
            Console.WriteLine("[payment] order {0} {1}: player {2} +{3} gems, now {4}: 0", orderId, productId, p.ID, product.Ruby, m.Gold);
            return "0";
        }
        Console.WriteLine("[payment] order {0}: no account '{1}' or no product '{2}': 4", orderId, uid, productId);
        return "4";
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
    /// push gives drop 1512's items.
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
            m.ItemS.Quant[info.ContentID] = (byte)Math.Min(m.ItemS.Quant[info.ContentID] + info.Value, 255);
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
}
