// Stands in for the game server's store, payment and daily gift replies: resource packs bought with
// gems (priced from sale.dat and lvdetail.dat as OnlineStore prices them), the gems re-sent after a
// paid purchase, and the daily gift from gift.dat, once a day.
using System;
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
    /// glory battle and treasure lists. 2 for a product that isn't a resource pack or a price or
    /// amount that isn't the table's, 1 for too few gems.
    /// </summary>
    void Rcv_012_001(Connection c, ByteArrayBuffer msg)
    {
        RNet_OnlineShop req = new RNet_OnlineShop();
        req.Deserialize(msg);
        Log(c, string.Format("in  (12,1) buy product {0} x{1} for {2} gems{3}", req.Item_id, req.quantity, req.price, PlayerText(c)));
        RNet_MainInfo m = c.Player.MainInfo;
        ByteArrayBuffer reply = new ByteArrayBuffer();
        int price, quantity;
        bool food;
        if (!ResourcePack(m, req.Item_id, out price, out quantity, out food) || price != req.price || quantity != req.quantity)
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
        if (food)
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
        Send(c, 12, 1, reply, string.Format("result 0, gems {0} food {1} ore {2}", m.Gold, m.Food, m.Stone));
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
        if (count.EvntStatus >= _World.Parms[251].N2)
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
}
