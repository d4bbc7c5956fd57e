using System;

using System.Collections.Generic;

using UnityEngine;


public static partial class GlobalFunction
{
    /// <summary>
    /// 取得KR的product id
    /// return string.empty习ticket沒有檢查價格對應 
    /// </summary>
    /// <param name="index">index = 0 習50, index = 1 習200, index = 2 習500, index = 3 習1000, index = 4 習5000, index = 5 習10000</param>
    /// <returns></returns>
    public static string GetKRProductID(ushort index)
    {
        switch (GLOBALCONST.STORE_PLATFORM)
        {
            case StoreKind.NSTORE_ONLY:
                return GLOBALCONST.N_STORE_PRODUCT_IDS[index];
            case StoreKind.TSTORE_ONLY:
                return GLOBALCONST.T_STORE_PRODUCT_IDS[index];
            case StoreKind.APPLE_ONLY:
                return GlobalFunction.GetRealProductID(GLOBALCONST.APPLE_PRODUCT_IDS[index]);
            case StoreKind.GOOGLE_ONLY:
                return GlobalFunction.GetRealProductID(GLOBALCONST.GOOGLE_PRODUCT_IDS[index]);
            case StoreKind.ALL_STORE_EXCEPT_KOREAN:
                return GlobalFunction.GetRealProductID(GLOBALCONST.GOOGLE_PRODUCT_IDS[index]);
            case StoreKind.FACEBOOK_ONLY:
                return GLOBALCONST.FB_STORE_PRODUCT_IDS[index];
            default:
                Debug.Log("[GetKRProductID] unknown STORE_PLATFORM");
                return string.Empty;
        }
    }
    /// <summary>
    /// 類IAP設定 - 台版
    /// </summary>
    public static void SetCashFlow2()
    {
        // Google Market ******************************************
        List<String> cashlist = new List<String>();
        foreach (KeyValuePair<byte, SaleProductData> item in Main.TableManager.SaleProductDataTable)
        {
            if (item.Value.Kind != (byte)PayType.IAP && item.Value.Kind != (byte)PayType.NormalProduct)
                continue;
            cashlist.Add(GlobalFunction.GetRealProductID(item.Value.ProductID));
        }
        CashFlowManage.Mobile_Init(cashlist, GLOBALCONST.GOOGLE_PUBLIC_KEY);
        cashlist.Clear();
        foreach (String sid in GLOBALCONST.T_STORE_PRODUCT_IDS)
        {
            if (sid == String.Empty)
                continue;
            cashlist.Add(sid);
        }
        CashFlowManage.TStore_Init(cashlist, GLOBALCONST.T_STORE_APPID, GLOBALCONST.CASHFLOW_INTERNAL_TESTING);
        cashlist.Clear();
        foreach (String sid in GLOBALCONST.N_STORE_PRODUCT_IDS)
        {
            if (sid == String.Empty)
                continue;
            cashlist.Add(sid);
        }
        CashFlowManage.Naver_Init(cashlist, GLOBALCONST.N_STORE_APPCODE, GLOBALCONST.N_STORE_IAPKEY, GLOBALCONST.N_STORE_PUBLIC_KEY);
    }
    /// <summary>
    /// 類IAP設定 - 韓版
    /// </summary>
    public static void SetCashFlow()
    {
        // Google Market ******************************************
        List<String> cashlist = new List<String>();
        foreach (KeyValuePair<byte, SaleProductData> item in Main.TableManager.SaleProductDataTable)
        {
            if (item.Value.Kind != (byte)PayType.IAP && item.Value.Kind != (byte)PayType.NormalProduct)
                continue;
            cashlist.Add(GlobalFunction.GetRealProductID(item.Value.ProductID));
        }
        CashFlowManage.Mobile_LoginAndInit(cashlist, Main.SystemFile.Account, GlobalFunction.DBID.ToInt(), GlobalFunction.GSID.ToInt(), GLOBALCONST.CASHFLOW_GAME_ID, GLOBALCONST.CASHFLOW_INTERNAL_TESTING, GLOBALCONST.GOOGLE_PUBLIC_KEY);
        cashlist.Clear();
        foreach (String sid in GLOBALCONST.T_STORE_PRODUCT_IDS)
        {
            if (sid == String.Empty)
                continue;
            cashlist.Add(sid);
        }
        CashFlowManage.TStore_LoginAndInit(cashlist, Main.SystemFile.Account, GlobalFunction.DBID.ToInt(), GlobalFunction.GSID.ToInt(), GLOBALCONST.CASHFLOW_GAME_ID_KR, GLOBALCONST.CASHFLOW_INTERNAL_TESTING, GLOBALCONST.T_STORE_APPID);
        foreach (String sid in GLOBALCONST.N_STORE_PRODUCT_IDS)
        {
            if (sid == String.Empty)
                continue;
            cashlist.Add(sid);
        }
        CashFlowManage.Naver_LoginAndInit(cashlist, GlobalFunction.DBID.ToInt(), GlobalFunction.GSID.ToInt(), Main.SystemFile.Account, GLOBALCONST.CASHFLOW_GAME_ID_KR, GLOBALCONST.CASHFLOW_INTERNAL_TESTING, GLOBALCONST.N_STORE_APPCODE, GLOBALCONST.N_STORE_IAPKEY, GLOBALCONST.N_STORE_PUBLIC_KEY);
        
        CashFlowManage.LinkMobileEvent(WebServiceResult, null);
        CashFlowManage.LinkTStoreEvent(WebServiceResult, null);
        CashFlowManage.LinkNaverEvent(WebServiceResult, null);
        CashFlowManage.LinkFacebookEvent(WebServiceResult, null);
        // PuPu purchase result event handle
        CashFlowManage.LinkPrivoZoGameEvent(PuPuAPI_Purcahse);

        {
            byte Real_User = 1;  // 0:FB User,1:Account User
            if (Main.SystemFile.Account.LastIndexOf("@fb") != -1)
                Real_User = 2; // 0:FB User,1:Account User, 2: Virtual User
            String userid = Main.SystemFile.Account.ToString().Replace("@fb", String.Empty);
            CashFlowManage.MyCard_LoginAndInit(GLOBALCONST.BILLING_MODE, GLOBALCONST.MYCARD_SECURITYKEY,
                GLOBALCONST.MYCARD_GAME_ID.ToInt(), GLOBALCONST.MONEY_NO.ToInt(), GlobalFunction.DBID.ToInt(), GlobalFunction.DBName, GlobalFunction.GSID.ToInt(), Real_User,
                userid, Main.SaveData.PlayerName, GLOBALCONST.isTestServer);
        }
        
    }




    public static byte GetMarket()
    {
#if NATIONAL01
        return (byte)Market.StoreSerialID.GP_TW;
#elif NATIONAL02
		return (byte)Market.StoreSerialID.GP_HK;
#elif NATIONAL03
		return (byte)Market.StoreSerialID.GP_Korea;
#elif NATIONAL05
        return (byte)Market.StoreSerialID.GP_Malay;
#elif NATIONAL06
        return (byte)Market.StoreSerialID.GP_Indon;
#endif
    }


    public static int GetMaxBuildPlunderBonus(RDBBuild aBuild)
    {
        int Final = 0;

        if (aBuild.ID > 0)
        {

            DataInfo DI = Main.TableManager.GetDataInfo(aBuild.ID);
            switch (DI.ArmyType)
            {
                // Build
                case (byte)BuilType.TOWER: Final += Main.TableManager.GetLevelData(10).towergold; break;
                case (byte)BuilType.SMALLCAMP: Final += Main.TableManager.GetLevelData(10).smallgold; break;
                case (byte)BuilType.MIDCAMP: Final += Main.TableManager.GetLevelData(10).midgold; break;
                case (byte)BuilType.BIGCAMP: Final += Main.TableManager.GetLevelData(10).biggold; break;
                default:
                    return Final;
            }
        }

        return Final;
    }
    public static int GetBuildPlunderBonus(RDBBuild aBuild, bool bNextLv = false)
    {
        int Final = 0;
        byte level = aBuild.LV;
        if (bNextLv)
        {
            level = (byte)Mathf.Min(10, level + 1);
        }

        if (aBuild.ID > 0)
        {

            DataInfo DI = Main.TableManager.GetDataInfo(aBuild.ID);
            switch (DI.ArmyType)
            {
                // Build
                case (byte)BuilType.TOWER: Final += Main.TableManager.GetLevelData(level).towergold; break;
                case (byte)BuilType.SMALLCAMP: Final += Main.TableManager.GetLevelData(level).smallgold; break;
                case (byte)BuilType.MIDCAMP: Final += Main.TableManager.GetLevelData(level).midgold; break;
                case (byte)BuilType.BIGCAMP: Final += Main.TableManager.GetLevelData(level).biggold; break;
                default:
                    return Final;
            }
        }

        return Final;
    }

    public static int GetAllBuildPlunderBonus()
    {
        int Final = 0;

		for (int i = 0; i < Main.SaveData.Map.BuildS.Length; i++)
		{
			Final += GetBuildPlunderBonus(Main.SaveData.Map.BuildS[i]);
		}
		return Final;
    }


    public static void Play_UIMain_Animation(byte index)
    {
        try
        {
            switch (index)
            {
                case 1: Main.UIManager.UIMain.Lbl_Open_Food_AniPlayer.Play(true); break;  // 積分
                case 2: Main.UIManager.UIMain.Lbl_Open_Stone_AniPlayer.Play(true); break; // 石頭(?)
                case 3: Main.UIManager.UIMain.Lbl_Open_Money_AniPlayer.Play(true); break; ;// 金錢
                case 4: Main.UIManager.UIMain.Lbl_Open_TroopAtk_AniPlayer.Play(true); break; ;// 攻擊兵營
                case 5: Main.UIManager.UIMain.Lbl_Open_TroopCamp_AniPlayer.Play(true); break; ;// 防禦兵營
                default: Debug.LogWarning("Animation無法播放:無此索引"); break;
            }
        }
        catch (Exception ex)
        {
            Debug.LogError(ex);
        }
    }

    public static Vector3 Get_UIMain_Position(byte index)
    {
        try
        {
            switch (index)
            {
                case 1: return Main.UIManager.UIMain.Lbl_Open_Food.transform.position;
                case 2: return Main.UIManager.UIMain.Lbl_Open_Stone.transform.position;
                case 3: return Main.UIManager.UIMain.Lbl_Open_Money.transform.position;
                case 4: return Main.UIManager.UIMain.Lbl_Open_TroopAtk.transform.position;
                case 5: return Main.UIManager.UIMain.Lbl_Open_TroopCamp.transform.position;
                default: 
                    Debug.LogWarning("Position無法取得:無此索引");
                    return Vector3.zero;
            }
        }
        catch (Exception ex)
        {
            Debug.LogError(ex);
            return Vector3.zero;
        }
    }
    public static bool CheckShowLight_BuildLvUp(BuildEditUnit beu)
    {
        RDBBuild build = Main.SaveData.Map.BuildS[beu.ServerIndex];
        DataInfo di = Main.TableManager.GetDataInfo(build.ID);

        if (di.ID == 0)
            return false;

        BattleData bdNew = new BattleData();
        GlobalFunction.GetBuildBattleData(build.ID, build.LV, 0, ref bdNew);
        LevelData ldNew = Main.TableManager.GetLevelData(build.LV);

        byte prevLevel = GlobalFunction.Int_To_Byte(build.LV - 1);
        BattleData bdPrev = new BattleData();
        GlobalFunction.GetBuildBattleData(build.ID, prevLevel, 0, ref bdPrev);
        LevelData ldPrev = Main.TableManager.GetLevelData(prevLevel);

        DataInfo info = beu.TableData;

        switch (info.ArmyType)
        {
            case (byte)ArmyType.SMALL_CAMP:
                if (ldNew.smallcamp > ldPrev.smallcamp)
                {
                    return true;
                }
                break;
            case (byte)ArmyType.MIDDLE_CAMP:
                if (ldNew.midcamp > ldPrev.midcamp)
                {
                    return true;
                }
                break;
            case (byte)ArmyType.BIG_CAMP:
                if (ldNew.bigcamp > ldPrev.bigcamp)
                {
                    return true;
                }
                break;
            case (byte)ArmyType.FOOD_WAREHOUSE:
                if (ldNew.farmystore > ldPrev.farmystore)
                {
                    return true;
                }
                break;
            case (byte)ArmyType.STONE_WAREHOUSE:
                if (ldNew.sarmystore > ldPrev.sarmystore)
                {
                    return true;
                }
                break;
        }
        return false;
    }
    /// <summary>
    /// <para> index = 1 Food </para>
    /// <para> index = 2 Stone </para>
    /// <para> index = 3 Money </para>
    /// <para> index = 4 TroopAtk </para>
    /// <para> index = 5 TroopCamp </para>
    /// </summary>
    /// <param name="bu"></param>
    /// <param name="on_AtTarget"></param>
    public static bool SetShowLight(BuildEditUnit bu, System.Action on_AtTarget)
    {
        if (Main.SaveData.DrogenLv >= 2 && Main.GameStatus == EGameStatus.Build)
        {
            int iIndex = Main.SaveData.FlagS.FindFlagT_Idx((ushort)EVENT_ID.PersonalFinance);
            RDBFlagTmpType FlagT = new RDBFlagTmpType();

            if (!Main.SaveData.FlagS.GetFlag_Temporary(iIndex, out FlagT, false))
            {
                FlagT.EvntID = Int_To_Ushort((ushort)EVENT_ID.PersonalFinance);
                FlagT.EvntStatus = 0;
            }

            if (FlagT.EvntStatus < 3)
            {
                FlagT.EvntStatus++;
                Main.SaveData.FlagS.SetFlag_Temporary(FlagT);

                Main.RenderManager.ShowLightObject((ushort)CreateParticleType.Coin, 1, GlobalFunction.Get_UIMain_Position((byte)EMainUIUpdate_Method.Gold), bu.Position,
                () =>
                {
                    GlobalFunction.Play_UIMain_Animation((byte)EMainUIUpdate_Method.Gold);
                    Main.BuildingManager.Plus_Gold += 1;
                    ReFreshMainUI(false);
                });
            }
        }
        DataInfo Info = bu.TableData;
        switch (Info.ArmyType)
        {
            case (byte)ArmyType.BIG_CAMP:
            case (byte)ArmyType.MIDDLE_CAMP:
            case (byte)ArmyType.SMALL_CAMP:
            
            Main.RenderManager.ShowLightObject((ushort)CreateParticleType.Coin, 1, GlobalFunction.Get_UIMain_Position((byte)EMainUIUpdate_Method.TroopAtk), bu.Position,
                () =>
                {
                    Play_UIMain_Animation((byte)EMainUIUpdate_Method.TroopAtk);
                    ReFreshMainUI(false);
					if (on_AtTarget != null)
						on_AtTarget();
                });
                return true;
            case (byte)ArmyType.FOOD_WAREHOUSE:
            case (byte)ArmyType.STONE_WAREHOUSE:
				
                Main.RenderManager.ShowLightObject((ushort)CreateParticleType.Coin, 1, GlobalFunction.Get_UIMain_Position((byte)EMainUIUpdate_Method.TroopCamp), bu.Position,
                () =>
                {
                    Play_UIMain_Animation((byte)EMainUIUpdate_Method.TroopCamp);
                    ReFreshMainUI(false);
					if (on_AtTarget != null)
						on_AtTarget();
                });
                return true;
        }

        return false;
    }



    /// <summary>
    /// 檢查公告UI是否可顯示
    /// </summary>
    /// <returns></returns>
    public static bool IsGetBulletin()
    {
        if (!Main.DownloadManage.bulletin.Equals(String.Empty) && !Main.DownloadManage.bulletin.Equals("emty builletin"))
            return true;
        return false;
    }

    public static void SetEqiStarAndBG(ushort EqiItemID, bool bEnough, UISprite itemStar1, UISprite itemStar2, UISprite itemStar3, UISprite itemIcon, UISprite itemIconBG, UILabel itemNums)
    {
        ItemData IData = Main.TableManager.GetItemData(EqiItemID);


        if (itemNums != null)
        {
            if (!bEnough)
            {
                itemNums.color = GLOBALCONST.EQINUMS_NON_ENOUGH_COLOR;
            }
            else
            {
                itemNums.color = Color.white;
            }
        }

        if (itemIcon != null)
        {
            GlobalFunction.SetSprite(itemIcon, IData.IconName);

            if (!bEnough)
            {
                itemIcon.color = GLOBALCONST.EQI_NON_ENOUGH_COLOR;
            }
            else
            {
                itemIcon.color = Color.white;
            }
        }

        if (itemStar1 != null && itemStar2 != null && itemStar3 != null)
        {

            SetSprite(itemStar1, GLOBALCONST.EQUIPMENT_STAR);
            SetSprite(itemStar2, GLOBALCONST.EQUIPMENT_STAR);
            SetSprite(itemStar3, GLOBALCONST.EQUIPMENT_STAR);

            itemStar1.depth = 6;
            itemStar2.depth = 7;
            itemStar3.depth = 8;
            switch (IData.Parm1 % 3)
            {
                case 1:
                    SetActiveCarefully(itemStar1.gameObject, true);
                    SetActiveCarefully(itemStar2.gameObject, false);
                    SetActiveCarefully(itemStar3.gameObject, false);
                    if (bEnough)
                    {
                        itemStar1.color = Color.white;
                    }
                    else
                    {
                        itemStar1.color = GLOBALCONST.EQI_NON_ENOUGH_COLOR;
                    }
                    break;
                case 2:

                    SetActiveCarefully(itemStar1.gameObject, true);
                    SetActiveCarefully(itemStar2.gameObject, true);
                    SetActiveCarefully(itemStar3.gameObject, false);
                    if (bEnough)
                    {
                        itemStar1.color = Color.white;
                        itemStar2.color = Color.white;
                    }
                    else
                    {
                        itemStar1.color = GLOBALCONST.EQI_NON_ENOUGH_COLOR;
                        itemStar2.color = GLOBALCONST.EQI_NON_ENOUGH_COLOR;
                    }
                    break;
                case 0:
                    SetActiveCarefully(itemStar1.gameObject, true);
                    SetActiveCarefully(itemStar2.gameObject, true);
                    SetActiveCarefully(itemStar3.gameObject, true);
                    if (bEnough)
                    {
                        itemStar1.color = Color.white;
                        itemStar2.color = Color.white;
                        itemStar3.color = Color.white;
                    }
                    else
                    {
                        itemStar1.color = GLOBALCONST.EQI_NON_ENOUGH_COLOR;
                        itemStar2.color = GLOBALCONST.EQI_NON_ENOUGH_COLOR;
                        itemStar3.color = GLOBALCONST.EQI_NON_ENOUGH_COLOR;
                    }
                    break;
            }
        }

        if (itemIconBG != null)
        {
            GlobalFunction.SetSprite(itemIconBG, GLOBALCONST.EQUIPMENT_BG);
            switch (IData.Parm1)
            {
                case 1:
                case 2:
                case 3:
                    if (bEnough)
                    {
                        itemIconBG.color = GLOBALCONST.EQI_BG_COLOR[0];
                    }
                    else
                    {
                        itemIconBG.color = GLOBALCONST.EQI_NON_ENOUGH_BG_COLOR[0];
                    }
                    break;
                case 4:
                case 5:
                case 6:
                    if (bEnough)
                    {
                        itemIconBG.color = GLOBALCONST.EQI_BG_COLOR[1];
                    }
                    else
                    {
                        itemIconBG.color = GLOBALCONST.EQI_NON_ENOUGH_BG_COLOR[1];
                    }
                    break;
                case 7:
                case 8:
                case 9:
                    if (bEnough)
                    {
                        itemIconBG.color = GLOBALCONST.EQI_BG_COLOR[2];
                    }
                    else
                    {
                        itemIconBG.color = GLOBALCONST.EQI_NON_ENOUGH_BG_COLOR[2];
                    }
                    break;
                case 10:
                case 11:
                case 12:
                    if (bEnough)
                    {
                        itemIconBG.color = GLOBALCONST.EQI_BG_COLOR[3];
                    }
                    else
                    {
                        itemIconBG.color = GLOBALCONST.EQI_NON_ENOUGH_BG_COLOR[3];
                    }
                    break;
                case 13:
                case 14:
                case 15:
                    if (bEnough)
                    {
                        itemIconBG.color = GLOBALCONST.EQI_BG_COLOR[4];
                    }
                    else
                    {
                        itemIconBG.color = GLOBALCONST.EQI_NON_ENOUGH_BG_COLOR[4];
                    }
                    break;
                default:
                    itemIconBG.color = GLOBALCONST.EQI_BG_COLOR[6];
                    break;
            }
        }
    }

    public static void SetEqiStarAndBG(ushort EquiItemID, UISprite itemStar1, UISprite itemStar2, UISprite itemStar3, UISprite itemIcon, UISprite itemIconBG)
    {
        //tabIndex: 1:武將碎片(700-1000), 2:石頭, 3:金錢, 4:訓練中士兵(5000-6000),  1000-5000:裝備, 6:武將(20001-30000), 8:兵種(31001-31100), 9:金幣銅幣(41001-41200), Other:道具(100-700-間隔的分段設定)
        if (EquiItemID < 701)
        {
            SetActiveCarefully(itemIcon.cachedGameObject, false);
            SetActiveCarefully(itemStar1.cachedGameObject, false);
            SetActiveCarefully(itemStar2.cachedGameObject, false);
            SetActiveCarefully(itemStar3.cachedGameObject, false);

            itemIconBG.color = GLOBALCONST.EQI_BG_COLOR[6];
            SetActiveCarefully(itemIconBG.cachedGameObject, true);
            return;
        }
        if (EquiItemID > 1000)
        {
            SetActiveCarefully(itemIcon.cachedGameObject, false);
            SetActiveCarefully(itemStar1.cachedGameObject, false);
            SetActiveCarefully(itemStar2.cachedGameObject, false);
            SetActiveCarefully(itemStar3.cachedGameObject, false);

            itemIconBG.color = GLOBALCONST.EQI_BG_COLOR[6];
            SetActiveCarefully(itemIconBG.cachedGameObject, true);
            return;
        }
        ItemData IData = Main.TableManager.GetItemData(EquiItemID);

        if (itemIcon != null)
        {
            GlobalFunction.SetSprite(itemIcon, IData.IconName);
            itemIcon.color = Color.white;
            SetActiveCarefully(itemIcon.cachedGameObject, true);
        }

        if (itemStar1 != null && itemStar2 != null && itemStar3 != null)
        {

            SetSprite(itemStar1, GLOBALCONST.EQUIPMENT_STAR);
            SetSprite(itemStar2, GLOBALCONST.EQUIPMENT_STAR);
            SetSprite(itemStar3, GLOBALCONST.EQUIPMENT_STAR);

            itemStar2.depth = itemStar1.depth + 1;
            itemStar3.depth = itemStar2.depth + 1;
            switch (IData.Parm1 % 3)
            {
                case 1:
                    SetActiveCarefully(itemStar1.gameObject, true);
                    SetActiveCarefully(itemStar2.gameObject, false);
                    SetActiveCarefully(itemStar3.gameObject, false);
                    itemStar1.color = Color.white;
                    break;
                case 2:
                    SetActiveCarefully(itemStar1.gameObject, true);
                    SetActiveCarefully(itemStar2.gameObject, true);
                    SetActiveCarefully(itemStar3.gameObject, false);
                    itemStar1.color = Color.white;
                    itemStar2.color = Color.white;
                    break;
                case 0:
                    SetActiveCarefully(itemStar1.gameObject, true);
                    SetActiveCarefully(itemStar2.gameObject, true);
                    SetActiveCarefully(itemStar3.gameObject, true);
                    itemStar1.color = Color.white;
                    itemStar2.color = Color.white;
                    itemStar3.color = Color.white;
                    break;
            }
        }

        if (itemIconBG != null)
        {
            GlobalFunction.SetSprite(itemIconBG, GLOBALCONST.EQUIPMENT_BG);
            switch (IData.Parm1)
            {
                case 1:
                case 2:
                case 3:
                    itemIconBG.color = GLOBALCONST.EQI_BG_COLOR[0];
                    break;
                case 4:
                case 5:
                case 6:
                    itemIconBG.color = GLOBALCONST.EQI_BG_COLOR[1];
                    break;
                case 7:
                case 8:
                case 9:
                    itemIconBG.color = GLOBALCONST.EQI_BG_COLOR[2];
                    break;
                case 10:
                case 11:
                case 12:
                    itemIconBG.color = GLOBALCONST.EQI_BG_COLOR[3];
                    break;
                case 13:
                case 14:
                case 15:
                    itemIconBG.color = GLOBALCONST.EQI_BG_COLOR[4];
                    break;
                default:
                    itemIconBG.color = GLOBALCONST.EQI_BG_COLOR[6];
                    break;
            }
            SetActiveCarefully(itemIconBG.cachedGameObject, true);
        }
    }
    public static void SetItemAndBG(ushort EquiItemID, UISprite itemStar1, UISprite itemStar2, UISprite itemStar3, UISprite itemIcon, UISprite itemIconBG)
    {
        SetActiveCarefully(itemStar1.cachedGameObject, false);
        SetActiveCarefully(itemStar2.cachedGameObject, false);
        SetActiveCarefully(itemStar3.cachedGameObject, false);

        itemIconBG.color = GLOBALCONST.EQI_BG_COLOR[6];
        SetActiveCarefully(itemIconBG.cachedGameObject, true);

        ItemData IData = Main.TableManager.GetItemData(EquiItemID);

        if (itemIcon != null)
        {
            GlobalFunction.SetSprite(itemIcon, IData.IconName);
            itemIcon.color = Color.white;
            SetActiveCarefully(itemIcon.cachedGameObject, true);
        }
    }

    public static void SetQMarkECAndBG(ushort EquiItemID, UISprite itemIconBG, UILabel itemQMark)
    {
        //tabIndex: 1:武將碎片(700-1000), 2:石頭, 3:金錢, 4:訓練中士兵(5000-6000),  1000-5000:裝備, 6:武將(20001-30000), 8:兵種(31001-31100), 9:金幣銅幣(41001-41200), Other:道具(100-700-間隔的分段設定)
        if (EquiItemID < 701)
        {
            itemQMark.effectColor = GLOBALCONST.NON_EQI_BG_COLOR[5];
            SetActiveCarefully(itemQMark.cachedGameObject, true);
            itemIconBG.color = GLOBALCONST.NON_EQI_BG_COLOR[6];
            SetActiveCarefully(itemIconBG.cachedGameObject, true);
            return;
        }

        if (EquiItemID > 1000)
        {
            itemQMark.effectColor = GLOBALCONST.NON_EQI_BG_COLOR[5];
            SetActiveCarefully(itemQMark.cachedGameObject, true);
            itemIconBG.color = GLOBALCONST.NON_EQI_BG_COLOR[6];
            SetActiveCarefully(itemIconBG.cachedGameObject, true);
            return;
        }

        ItemData IData = Main.TableManager.GetItemData(EquiItemID);

        if (itemIconBG != null)
        {
            GlobalFunction.SetSprite(itemIconBG, GLOBALCONST.EQUIPMENT_BG);
            switch (IData.Parm1)
            {
                case 1:
                case 2:
                case 3:
                    itemQMark.effectColor = GLOBALCONST.NON_EQI_QMARK_COLOR[0];
                    itemIconBG.color = GLOBALCONST.NON_EQI_BG_COLOR[0];
                    break;
                case 4:
                case 5:
                case 6:
                    itemQMark.effectColor = GLOBALCONST.NON_EQI_QMARK_COLOR[1];
                    itemIconBG.color = GLOBALCONST.NON_EQI_BG_COLOR[1];
                    break;
                case 7:
                case 8:
                case 9:
                    itemQMark.effectColor = GLOBALCONST.NON_EQI_QMARK_COLOR[2];
                    itemIconBG.color = GLOBALCONST.NON_EQI_BG_COLOR[2];
                    break;
                case 10:
                case 11:
                case 12:
                    itemQMark.effectColor = GLOBALCONST.NON_EQI_QMARK_COLOR[3];
                    itemIconBG.color = GLOBALCONST.NON_EQI_BG_COLOR[3];
                    break;
                case 13:
                case 14:
                case 15:
                    itemQMark.effectColor = GLOBALCONST.NON_EQI_QMARK_COLOR[4];
                    itemIconBG.color = GLOBALCONST.NON_EQI_BG_COLOR[4];
                    break;
                default:
                    itemQMark.effectColor = GLOBALCONST.NON_EQI_QMARK_COLOR[6];
                    itemIconBG.color = GLOBALCONST.NON_EQI_BG_COLOR[6];
                    break;
            }
            SetActiveCarefully(itemQMark.cachedGameObject, true);
            SetActiveCarefully(itemIconBG.cachedGameObject, true);
        }
    }


    /// <summary>
    /// 格式化字符串
    /// </summary>
    /// <param name="vStr">編輯器格書的字符串</param>
    /// <returns></returns>
    public static string FormatString(string vStr)
    {
        string fmtStr = string.Empty;
        var strArr = vStr.Split('|');
        if ((strArr.Length % 2) == 0)
            return "原始資料格式錯誤 - 1";

        for (int i = 0; i < strArr.Length; i++)
        {
            if ((i % 2) != 1)
                fmtStr += strArr[i];
            else
            {
                var subStrArr = strArr[i].Split('/');
                if (subStrArr.Length < 2)
                    return "原始資料格式錯誤 - 2";
                ushort effectID;
                if (!ushort.TryParse(subStrArr[0], out effectID))
                    return "原始資料格式錯誤 - 3";

                float num = 0;
                var effectData = Main.TableManager.GetEffectData(effectID);
                switch (subStrArr[1])
                {
                    case "v":
                        num = effectData.Set4;
                        break;
                    case "t":
                        num = ((float)effectData.Set5 / 10);
                        break;
                    default:
                        return "原始資料格式錯誤 - 4";
                }
                if (subStrArr.Length == 3)
                {
                    int level;
                    if (!int.TryParse(subStrArr[2], out level))
                        return "原始資料格式錯誤 - 5";
                    num *= level;
                }
                if (num.ToString().IndexOf(".") == -1)
                    fmtStr += num.ToString("00");
                else
                    fmtStr += num.ToString("00.00");
            }
        }
        return fmtStr;
    }

    public static int GetItemNums(ushort ItemID)
    {
        int iItemNums = 0;

        ItemData tItem = Main.TableManager.GetItemData(ItemID);
        switch (tItem.Species)
        {
            case (byte)ItemType.Equip:
                iItemNums = Main.SaveData.Equipment.GetEquipNumsByID(tItem.ID);
                break;
            case (byte)ItemType.Item2:
                iItemNums = Main.SaveData.ItemS2.Quant[tItem.ID - 200 + 1];
                break;
            case (byte)ItemType.Food:
                iItemNums = Main.SaveData.Food;
                break;
            case (byte)ItemType.Stone:
                iItemNums = Main.SaveData.Stone;
                break;
            case (byte)ItemType.Gold:
                iItemNums = Main.SaveData.Gold;
                break;
            case (byte)ItemType.Soilder:
                int t = tItem.ID;
                if (t > 500)
                    t -= 500;
                iItemNums = Main.SaveData.TroopS.Quant[t];
                break;
            case (byte)ItemType.General:
                for (int i = 0; i < Main.SaveData.GeneralBag.GeneralS.Length; i++)
                {
                    if (Main.SaveData.GeneralBag.GeneralS[i].ID == ItemID)
                    {
                        iItemNums++;
                    }
                }
                break;
            case (byte)ItemType.Coin:
                if (tItem.Parm3 == (byte)CoinType.Copper)
                {
                    iItemNums = Main.SaveData.CoinBag.CoinS[tItem.Parm2].CopperCoin;
                }
                else
                {
                    iItemNums = Main.SaveData.CoinBag.CoinS[tItem.Parm2].SilverCoin;
                }
                break;
            default:
                iItemNums = Main.SaveData.ItemS.Quant[tItem.ID];
                break;
        }
        return iItemNums;
    }
}
