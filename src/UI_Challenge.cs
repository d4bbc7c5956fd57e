/*
 * Drives the challenge dialog in which the player picks a careful or a brave attack, each with its
 * own item cost and reward icon. Awake links child components by name and then Init fills texts,
 * icons and click handlers; each Open resets type to 0 and refreshes the cost labels. The field
 * from is never written in this class, so while it keeps its 255 default both attack clicks return
 * at once. An attack click checks troop count and item stock, stores type 1 or 2, and sends from,
 * type and targetID through SendMsg_003_012 when from is 0 or 1.
 */
using UnityEngine;

public class UI_Challenge : UIBase
{
    /// <summary>
    /// 255 in from means no source is set, and the attack handlers refuse to act on it. type is
    /// overwritten on every Open and attack click, so its 255 start value only holds before the
    /// first Open.
    /// </summary>
    public byte from = 255;
    public byte type = 255;
    public int targetID = int.MaxValue;

    public UIPanel Pnl_BG;
    public UISprite SSprite_BBG;//最底層的底色
    public UIButtonDelegate SSprite_BBG_Delegate;
    public UISprite SSprite_BG;//控制界面的底色

    public UIPanel Pnl_Brave;//大膽進攻界面
    public UIButton Btn_Brave;
    public UIButtonScale Btn_Brave_Scale;
    public UIButtonOffset Btn_Brave_Offset;
    public UIButtonSound Btn_Brave_Sound;
    public UIButtonDelegate Btn_Brave_Delegate;
    public UILabel Lbl_Btn_Brave_Title;
    public UILabel Lbl_Btn_Brave_Info;
    public UILabel Lbl_Brave_Cost_Num;//大膽進攻花費的代幣
    public UISprite SSprite_Brave_Cost;//大膽進攻消耗的物品圖示
    public UISprite SSprite_Brave_Reward;//大膽進攻獎勵的物品圖示
    public UIButtonDelegate SSprite_BigBtn_BG_Delegate;
    public UISlicedSprite SSprite_Btn_Info_BG;
    public UISlicedSprite SSprite_Btn_BG;
    public UIButtonDelegate SSprite_Btn_BG_Delegate;
    public UISlicedSprite SSprite_Brave_Reward_BG;

    public UIPanel Pnl_Careful;//謹慎進攻界面
    public UIButton Btn_Careful;
    public UIButtonScale Btn_Careful_Scale;
    public UIButtonOffset Btn_Careful_Offset;
    public UIButtonSound Btn_Careful_Sound;
    public UIButtonDelegate Btn_Careful_Delegate;
    public UILabel Lbl_Btn_Careful_Title;
    public UILabel Lbl_Btn_Careful_Info;
    public UIPanel Pnl_Careful_Control;//[未開放] 遇見強者的控制界面
    public UILabel Lbl_Careful_Cost_Num;//謹慎進攻花費的代幣
    public UISprite SSprite_Careful_Cost;//謹慎進攻消耗的物品圖示
    public UISprite SSprite_Careful_Reward;//謹慎進攻獎勵的物品圖示
    public UISlicedSprite SSprite_Careful_Reward_BG;

    public UIPanel Pnl_Info;
    public UIButton Btn_Back;
    public UIButtonScale Btn_Back_Scale;
    public UIButtonOffset Btn_Back_Offset;
    public UIButtonSound Btn_Back_Sound;
    public UIButtonDelegate Btn_Back_Delegate;
    public UISprite Btn_Sprite_Back;
    public UILabel Lbl_Title;
    public UILabel Lbl_Info;
    public UISprite Sprite_InfoIcon;
    public UISprite SSprite_Title_Line;
    public UISprite SSprite_Other_Reward_BG01;
    public UISprite SSprite_Other_Reward_BG02;

    /// <summary>
    /// Read by OnRewardViewClick: item1GetID for the button tagged 0, item2GetID for any other tag.
    /// </summary>
    public ushort item1GetID;
    public ushort item2GetID;
    public ushort finalGetID;

    #region "StartComponentLinks"
    /// <summary>
    /// Binds fields by scanning every MonoBehaviour under this object, inactive ones included, and
    /// switching on the owning game object's name. Names that carry several components use type
    /// tests to route each one; SSprite_Brave_Reward, SSprite_Careful_Reward and SSprite_BigBtn_BG
    /// also test the type, so other components there are skipped. The remaining names use a bare
    /// `as` cast, so a later component of another type under the same name would overwrite the
    /// field with null.
    /// </summary>
    void StartComponentLinks()
    {
        UnityEngine.MonoBehaviour[] Coms = gameObject.GetComponentsInChildren<UnityEngine.MonoBehaviour>(true);
        for (int i = 0; i < Coms.Length; ++i)
        {
            string name = Coms[i].gameObject.name;
            switch (name)
            {
                #region "Pnl_BG"
                case "Pnl_BG":
                    Pnl_BG = Coms[i] as UIPanel;
                    continue;
                #endregion
                #region "SSprite_BBG"
                case "SSprite_BBG":
                    // SSprite_BBG holds both the backdrop sprite and the delegate that Init wires
                    // to closing the dialog.
                    if (Coms[i] is UISprite)
                    {
                        SSprite_BBG = Coms[i] as UISprite;
                        continue;
                    }
                    if (Coms[i] is UIButtonDelegate)
                    {
                        SSprite_BBG_Delegate = Coms[i] as UIButtonDelegate;
                        continue;
                    }
                    continue;
                #endregion
                #region "SSprite_BG"
                case "SSprite_BG":
                    SSprite_BG = Coms[i] as UISprite;
                    continue;
                #endregion
                #region "Pnl_Brave"
                case "Pnl_Brave":
                    Pnl_Brave = Coms[i] as UIPanel;
                    continue;
                #endregion
                #region "Btn_Brave"
                case "Btn_Brave":
                    if (Coms[i] is UIButton)
                    {
                        Btn_Brave = Coms[i] as UIButton;
                        continue;
                    }
                    if (Coms[i] is UIButtonScale)
                    {
                        Btn_Brave_Scale = Coms[i] as UIButtonScale;
                        continue;
                    }
                    if (Coms[i] is UIButtonOffset)
                    {
                        Btn_Brave_Offset = Coms[i] as UIButtonOffset;
                        continue;
                    }
                    if (Coms[i] is UIButtonSound)
                    {
                        Btn_Brave_Sound = Coms[i] as UIButtonSound;
                        continue;
                    }
                    if (Coms[i] is UIButtonDelegate)
                    {
                        Btn_Brave_Delegate = Coms[i] as UIButtonDelegate;
                        continue;
                    }
                    continue;
                #endregion
                #region "Lbl_Btn_Brave_Title"
                case "Lbl_Btn_Brave_Title":
                    Lbl_Btn_Brave_Title = Coms[i] as UILabel;
                    continue;
                #endregion
                #region "Lbl_Btn_Brave_Info"
                case "Lbl_Btn_Brave_Info":
                    Lbl_Btn_Brave_Info = Coms[i] as UILabel;
                    continue;
                #endregion
                #region "Lbl_Brave_Cost_Num"
                case "Lbl_Brave_Cost_Num":
                    Lbl_Brave_Cost_Num = Coms[i] as UILabel;
                    continue;
                #endregion
                #region "SSprite_Brave_Cost"
                case "SSprite_Brave_Cost":
                    SSprite_Brave_Cost = Coms[i] as UISprite;
                    continue;
                #endregion
                #region "SSprite_Brave_Reward"
                case "SSprite_Brave_Reward":
                    if (Coms[i] is UISprite)
                    {
                        SSprite_Brave_Reward = Coms[i] as UISprite;
                        continue;
                    }
                    continue;
                #endregion
                #region "SSprite_BigBtn_BG"
                case "SSprite_BigBtn_BG":
                    if (Coms[i] is UIButtonDelegate)
                    {
                        SSprite_BigBtn_BG_Delegate = Coms[i] as UIButtonDelegate;
                        continue;
                    }
                    continue;
                #endregion
                #region "SSprite_Btn_Info_BG"
                case "SSprite_Btn_Info_BG":
                    SSprite_Btn_Info_BG = Coms[i] as UISlicedSprite;
                    continue;
                #endregion
                #region "SSprite_Btn_BG"
                // SSprite_Btn_BG holds both the sprite and the delegate that Init wires to the
                // careful attack.
                case "SSprite_Btn_BG":
                    if (Coms[i] is UISlicedSprite)
                    {
                        SSprite_Btn_BG = Coms[i] as UISlicedSprite;
                        continue;
                    }
                    if (Coms[i] is UIButtonDelegate)
                    {
                        SSprite_Btn_BG_Delegate = Coms[i] as UIButtonDelegate;
                        continue;
                    }
                    continue;
                #endregion
                #region "SSprite_Brave_Reward_BG"
                case "SSprite_Brave_Reward_BG":
                    SSprite_Brave_Reward_BG = Coms[i] as UISlicedSprite;
                    continue;
                #endregion
                #region "Btn_Careful"
                case "Btn_Careful":
                    if (Coms[i] is UIButton)
                    {
                        Btn_Careful = Coms[i] as UIButton;
                        continue;
                    }
                    if (Coms[i] is UIButtonScale)
                    {
                        Btn_Careful_Scale = Coms[i] as UIButtonScale;
                        continue;
                    }
                    if (Coms[i] is UIButtonOffset)
                    {
                        Btn_Careful_Offset = Coms[i] as UIButtonOffset;
                        continue;
                    }
                    if (Coms[i] is UIButtonSound)
                    {
                        Btn_Careful_Sound = Coms[i] as UIButtonSound;
                        continue;
                    }
                    if (Coms[i] is UIButtonDelegate)
                    {
                        Btn_Careful_Delegate = Coms[i] as UIButtonDelegate;
                        continue;
                    }
                    continue;
                #endregion
                #region "Lbl_Btn_Careful_Title"
                case "Lbl_Btn_Careful_Title":
                    Lbl_Btn_Careful_Title = Coms[i] as UILabel;
                    continue;
                #endregion
                #region "Lbl_Btn_Careful_Info"
                case "Lbl_Btn_Careful_Info":
                    Lbl_Btn_Careful_Info = Coms[i] as UILabel;
                    continue;
                #endregion
                #region "Pnl_Careful_Control"
                case "Pnl_Careful_Control":
                    Pnl_Careful_Control = Coms[i] as UIPanel;
                    continue;
                #endregion
                #region "Lbl_Careful_Cost_Num"
                case "Lbl_Careful_Cost_Num":
                    Lbl_Careful_Cost_Num = Coms[i] as UILabel;
                    continue;
                #endregion
                #region "SSprite_Careful_Cost"
                case "SSprite_Careful_Cost":
                    SSprite_Careful_Cost = Coms[i] as UISprite;
                    continue;
                #endregion
                #region "SSprite_Careful_Reward"
                case "SSprite_Careful_Reward":
                    if (Coms[i] is UISprite)
                    {
                        SSprite_Careful_Reward = Coms[i] as UISprite;
                        continue;
                    }
                    continue;
                #endregion
                #region "SSprite_Careful_Reward_BG"
                case "SSprite_Careful_Reward_BG":
                    SSprite_Careful_Reward_BG = Coms[i] as UISlicedSprite;
                    continue;
                #endregion
                #region "Pnl_Info"
                case "Pnl_Info":
                    Pnl_Info = Coms[i] as UIPanel;
                    continue;
                #endregion
                #region "Btn_Back"
                case "Btn_Back":
                    if (Coms[i] is UIButton)
                    {
                        Btn_Back = Coms[i] as UIButton;
                        continue;
                    }
                    if (Coms[i] is UIButtonScale)
                    {
                        Btn_Back_Scale = Coms[i] as UIButtonScale;
                        continue;
                    }
                    if (Coms[i] is UIButtonOffset)
                    {
                        Btn_Back_Offset = Coms[i] as UIButtonOffset;
                        continue;
                    }
                    if (Coms[i] is UIButtonSound)
                    {
                        Btn_Back_Sound = Coms[i] as UIButtonSound;
                        continue;
                    }
                    if (Coms[i] is UIButtonDelegate)
                    {
                        Btn_Back_Delegate = Coms[i] as UIButtonDelegate;
                        continue;
                    }
                    continue;
                #endregion
                #region "Btn_Sprite_Back"
                case "Btn_Sprite_Back":
                    Btn_Sprite_Back = Coms[i] as UISprite;
                    continue;
                #endregion
                #region "Lbl_Title"
                case "Lbl_Title":
                    Lbl_Title = Coms[i] as UILabel;
                    continue;
                #endregion
                #region "Lbl_Info"
                case "Lbl_Info":
                    Lbl_Info = Coms[i] as UILabel;
                    continue;
                #endregion
                #region "Sprite_InfoIcon"
                case "Sprite_InfoIcon":
                    Sprite_InfoIcon = Coms[i] as UISprite;
                    continue;
                #endregion
                #region "SSprite_Title_Line"
                case "SSprite_Title_Line":
                    SSprite_Title_Line = Coms[i] as UISprite;
                    continue;
                #endregion
                #region "SSprite_Other_Reward_BG01"
                case "SSprite_Other_Reward_BG01":
                    SSprite_Other_Reward_BG01 = Coms[i] as UISprite;
                    continue;
                #endregion
                #region "SSprite_Other_Reward_BG02"
                case "SSprite_Other_Reward_BG02":
                    SSprite_Other_Reward_BG02 = Coms[i] as UISprite;
                    continue;
                #endregion
            }
        }
    }
    #endregion

    public void Awake()
    {
        // Init must follow linking, since it dereferences the linked fields.
        StartComponentLinks(); Init();
    }

    public void Init()
    {
        // Any exception, for example from a field left unlinked, is logged against this object and
        // every setup step after the failing one is skipped, so later handlers may stay unwired.
        try
        {
            GlobalFunction.SetSprite(Sprite_InfoIcon, "P036",string.Empty);

            int index1;
            int index2;

            // Parameter rows 35 and 36 give the item IDs for the careful and brave reward icons,
            // in that order, as SetRewardIcon uses its first argument for the careful side.
            index1 = Main.TableManager.GetParm(35).N1;
            index2 = Main.TableManager.GetParm(36).N1;
            SetRewardIcon(GlobalFunction.Int_To_Ushort(index1), GlobalFunction.Int_To_Ushort(index2));
            // The cost labels depend on current item stock, which is why Refresh repeats this call
            // on each Open.
            SetCostItemInfo();

            Lbl_Title.text = "挑戰";
            Lbl_Info.text = "您的選擇將影響勝利後額外所獲得的獎勵。\n此外，對手的強弱也會影響獎勵的品質。";
            Lbl_Btn_Careful_Info.text = "如果你獲勝...";
            Lbl_Btn_Careful_Title.text = "謹慎進攻";
            Lbl_Btn_Brave_Info.text = "如果你獲勝...";
            Lbl_Btn_Brave_Title.text = "大膽進攻";

            // Tag tells OnRewardViewClick which side was pressed: 0 selects item1GetID, 1 selects
            // item2GetID. This small button only previews the reward; the careful attack itself is
            // wired to the background sprite SSprite_Btn_BG.
            Btn_Careful_Delegate.Tag = 0;
            // Assigning with = replaces any earlier handler, so a second Init call does not stack
            // subscriptions.
            Btn_Careful_Delegate.OnClick_Event = OnRewardViewClick;
            SSprite_Btn_BG_Delegate.OnClick_Event = OnCarefulClick;

            Btn_Brave_Delegate.Tag = 1;
            Btn_Brave_Delegate.OnClick_Event = OnRewardViewClick;
            // The brave attack fires from the large background SSprite_BigBtn_BG, mirroring the
            // careful side.
            SSprite_BigBtn_BG_Delegate.OnClick_Event = OnBraveClick;

            Btn_Back_Delegate.OnClick_Event = OnCloseClick;
            // Both the back button and a tap on the bottom backdrop close the dialog.
            SSprite_BBG_Delegate.OnClick_Event = OnCloseClick;
        }
        catch (System.Exception e)
        {
            Debug.LogException(e, this);
        }
    }

    public override void Open()
    {
        base.Open();
        // type goes back to 0 so a value left by an earlier attack click does not carry into this
        // opening.
        type = 0;

        // Refresh re-reads the stock so the cost labels match items gained or spent since the last
        // opening.
        Refresh();
    }

    public override void Open(UIButtonPlayAnimation AniPlayer)
    {
        // Same reset and refresh as the parameterless Open, done after base.Open has handled
        // AniPlayer.
        base.Open(AniPlayer);
        type = 0;

        Refresh();
    }

    public void OnCloseClick(object sender, object e)
    {

        Close();
    }

    /// <summary>
    /// 謹慎進攻
    /// </summary>
    /// <param name="sender"></param>
    /// <param name="e"></param>
    public void OnCarefulClick(object sender, object e)
    {
        // With no source set, nothing is checked or sent.
        if (from == byte.MaxValue) return;

        if (Main.SaveData.TroopS.Quant.TotalQuant <= 5)//如果身上的軍隊數量低於6 就不可以出城
        {
            GlobalFunction.MessageBox(CONSTSTRING.UI_MB_UNTITLED, "請生產訓練更多部隊", Main.MainSceneManager.ShowTroop);
            return;
        }

        // Row 37 holds both costs: N1 is the careful item ID and N2 its required count. The check
        // below refuses when stock is under N2 or is zero; with N2 = 3, holding 2 is refused, and
        // with N2 = 0 holding none is still refused.
        RParm careful = Main.TableManager.GetParm(37);

        //當背包中所屬的數量小於或等於0顯示不足
        if (Main.SaveData.ItemS.Quant[careful.N1] < careful.N2 || Main.SaveData.ItemS.Quant[careful.N1] <= 0)
        {
            //顯示旗幟不足
            GlobalFunction.MessageBox(CONSTSTRING.UI_MB_UNTITLED,"旗幟道具不夠",null);
            return;
        }

        // type 1 marks the careful choice. It is stored before the switch, so it stays 1 even when
        // from is some value other than 0 or 1 and nothing is sent.
        type = 1;
        // Only from values 0 and 1 send, and both cases send the same message with the same
        // arguments.
        switch (from)
        {
            case 0:
                Main.NetManage.SendMsg_003_012(from, type, targetID);
                break;
            case 1:
                Main.NetManage.SendMsg_003_012(from, type, targetID);
                break;
        }
    }

    /// <summary>
    /// 大膽進攻
    /// </summary>
    /// <param name="sender"></param>
    /// <param name="e"></param>
    public void OnBraveClick(object sender, object e)
    {
        if (from == byte.MaxValue) return;

        if (Main.SaveData.TroopS.Quant.TotalQuant <= 5)//如果身上的軍隊數量低於6 就不可以出城
        {
            GlobalFunction.MessageBox(CONSTSTRING.UI_MB_UNTITLED , "請生產訓練更多部隊", Main.MainSceneManager.ShowTroop);
            return;
        }

        // Same row 37 as the careful side, but brave reads its item ID from N3 and its required
        // count from N4.
        RParm careful = Main.TableManager.GetParm(37);

        //當背包中所屬的數量小於或等於0顯示不足
        if (Main.SaveData.ItemS.Quant[careful.N3] < careful.N4 || Main.SaveData.ItemS.Quant[careful.N3] <= 0)
        {
            //顯示旗幟不足
            GlobalFunction.MessageBox(CONSTSTRING.UI_MB_UNTITLED, "旗幟道具不夠", null);
            return;
        }

        // type 2 marks the brave choice.
        type = 2;
        switch (from)
        {
            case 0:
                Main.NetManage.SendMsg_003_012(from, type, targetID);
                break;
            case 1:
                Main.NetManage.SendMsg_003_012(from, type, targetID);
                break;
        }
    }

    public void OnRewardViewClick(object sender, object e)
    {
        // The lines below dereference UIOnlineStore, so when it is null UI 13 is shown and closed
        // at once, relying on that to leave UIOnlineStore assigned.
        if (Main.UIManager.UIOnlineStore == null)
        {
            Main.UIManager.ShowGameUI(13, true, false);
            Main.UIManager.CloseGameUI(13);
        }

        // The direct cast throws InvalidCastException if the sender is not a UIButtonDelegate;
        // both buttons that Init wires to this handler are delegates.
        UIButtonDelegate button = (UIButtonDelegate)sender;

        // Any Tag other than 0 falls through to item2GetID.
        if (button.Tag == 0)//左邊
        {
            Main.UIManager.UIOnlineStore.CurSelectProduct.ItemID = item1GetID;
        }
        else//右邊
        {
            Main.UIManager.UIOnlineStore.CurSelectProduct.ItemID = item2GetID;
        }

        // UI 37 is shown only after CurSelectProduct.ItemID has been set.
        Main.UIManager.ShowGameUI(37, false, false);
    }

    public void SetRewardIcon(ushort item1ID, ushort item2ID)
    {

        // Each icon name comes from the item table, and MakePixelPerfect then resizes the sprite
        // to its native size so icons of different sizes are not stretched.
        GlobalFunction.SetSprite(SSprite_Careful_Reward, Main.TableManager.GetItemData(item1ID).IconName);
        SSprite_Careful_Reward.MakePixelPerfect();
        GlobalFunction.SetSprite(SSprite_Brave_Reward, Main.TableManager.GetItemData(item2ID).IconName);
        SSprite_Brave_Reward.MakePixelPerfect();

        // The frame depends only on the brave item2ID. 1020 uses colour index 1; 1021 and 1043 use
        // index 0; both branches show BG02 and the equipment frame. Any other ID uses index 0,
        // hides BG02 and switches to the debris frame. For example, item2ID 1043 gives index 0
        // with BG02 visible.
        if (item2ID == 1020)//藍裝
        {
            SSprite_Other_Reward_BG01.color = GLOBALCONST.EQI_BG_COLOR[1];
            SSprite_Other_Reward_BG02.gameObject.SetActive(true);

            GlobalFunction.SetSprite(SSprite_Other_Reward_BG01, GLOBALCONST.EQUIPMENT_BG);
        }
        else if (item2ID == 1021 || item2ID == 1043)//紫裝
        {
            SSprite_Other_Reward_BG01.color = GLOBALCONST.EQI_BG_COLOR[0];
            SSprite_Other_Reward_BG02.gameObject.SetActive(true);

            GlobalFunction.SetSprite(SSprite_Other_Reward_BG01, GLOBALCONST.EQUIPMENT_BG);
        }
        else
        {
            SSprite_Other_Reward_BG01.color = GLOBALCONST.EQI_BG_COLOR[0];
            SSprite_Other_Reward_BG02.gameObject.SetActive(false);

            GlobalFunction.SetSprite(SSprite_Other_Reward_BG01, GLOBALCONST.EQUIPMENT_DEBRIS_BG);
        }
    }

    public void SetCostItemInfo()
    {
        // Row 37 feeds both sides: N1 and N2 drive the careful cost label, and N3 and N4 drive the
        // brave one.
        RParm inf = Main.TableManager.GetParm(37);

        int nums;
        string careful;

        //查表取得道具圖片編號
        ItemData data = Main.TableManager.GetItemData(GlobalFunction.Int_To_Ushort(inf.N1));
        GlobalFunction.SetSprite(SSprite_Careful_Cost, data.IconName);

        // The label shows held over required, so 3 held of 5 required reads "3/5". The number in
        // the text comes from GetItemNums, while the colour test below reads SaveData.ItemS.Quant
        // directly.
        nums = GlobalFunction.GetItemNums((ushort)inf.N1);
        Lbl_Careful_Cost_Num.text = nums.ToString() + "/" + inf.N2.ToString();

        // Red only when stock is strictly below the requirement, so 5 of 5 is white. This matches
        // the careful click test, except that the click also refuses zero stock.
        if (Main.SaveData.ItemS.Quant[inf.N1] < inf.N2)
            Lbl_Careful_Cost_Num.color = Color.red;
        else
            Lbl_Careful_Cost_Num.color = Color.white;


        //查表取得道具圖片編號
        careful = Main.TableManager.GetItemData(GlobalFunction.Int_To_Ushort(inf.N3)).IconName;
        GlobalFunction.SetSprite(SSprite_Brave_Cost, careful);

        // The brave side repeats the same steps with N3 as the item ID and N4 as the requirement.
        nums = GlobalFunction.GetItemNums((ushort)inf.N3);
        Lbl_Brave_Cost_Num.text = nums.ToString() + "/" + inf.N4.ToString();

        if (Main.SaveData.ItemS.Quant[inf.N3] < inf.N4)
            Lbl_Brave_Cost_Num.color = Color.red;
        else
            Lbl_Brave_Cost_Num.color = Color.white;
    }

    public void Refresh()
    {
        // Only the cost labels are refreshed; reward icons and texts set in Init stay as they
        // were.
        SetCostItemInfo();
    }
}
