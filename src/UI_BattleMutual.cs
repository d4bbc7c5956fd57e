/*
 * Drives the battle overlay panel. Awake first finds child widgets by node name, then Init fills
 * in sprites and text, wires button callbacks and hides the counter chart and the quick-buy panel.
 * Open and Close layer visibility rules on top of UIBase. In replays the panel stays hidden until
 * the loading bar reports that it has finished. During battle, the click handlers toggle the
 * dragon-skill buttons, open and close the counter chart, and run a one-time troop purchase.
 * PlayBuffInfo fills a row of skill icons for a general and slides them in with a tween. The
 * quick-buy panel's visibility is tied to the Tag on the battle timer's S02 button: Open reads it
 * and UIShopCloseClick clears it.
 */
using UnityEngine;
using System;

public class UI_BattleMutual : UIBase
{
    public const int STYLE_VIEW = 0;
    public const int STYLE_BATTLE = 1;
    public const int STYLE_REPLAY = 2;

    public UISprite Sprite_ToBuild;
    public UISprite Sprite_ToSword;
    public UISprite Sprite_ToSpear;
    public UISprite Sprite_ToKnights;

    public UISprite Sprite_Build;
    public UISprite Sprite_SwordsMan;
    public UISprite Sprite_Bombers;
    public UISprite Sprite_Sappers;
    public UISprite Sprite_SpearMan;
    public UISprite Sprite_Knights;

    public UI_BattleMutual() : base()
    {
    }

    /// <summary>
    /// Slots are filled in reverse node order by StartComponentLinks: index 0 comes from node
    /// "Sprite_Icon_4" and index 4 from "Sprite_Icon_0". PlayBuffInfo puts the innate skill in slot
    /// 0 and up to four learned skills in slots 1 to 4.
    /// </summary>
    public UISprite[] Sprite_IconS = new UISprite[5];
    /// <summary>
    /// Arrows pair with Sprite_IconS by index and use the same reversed node mapping; PlayBuffInfo
    /// shows or hides each arrow together with its icon.
    /// </summary>
    public UISprite[] Sprite_ArrowS = new UISprite[5];
    public UIPanel Obj_BuffInfo;
    public TweenPosition Offset_BuffS;
    public TweenPosition Offset_Flower;

    /// <summary>
    /// Init applies these as the panel's local X and Y; Z is left unchanged.
    /// </summary>
    const float DefaultPosX = -66.0f;
    const float DefaultPosY = -46.0f;
    

    private static int _NowStyle = STYLE_BATTLE;

    //龍珠技能按鈕
    public UIButton Btn_DragonCoin;
    public UIButtonScale Btn_DragonCoin_Scale;
    public UIButtonOffset Btn_DragonCoin_Offset;
    public UIButtonSound Btn_DragonCoin_Sound;
    public UIButtonDelegate Btn_DragonCoin_Delegate;
    //龍珠圖示
    public UISlicedSprite SSprite_Btn_Coin_BG;
    public UISlicedSprite SSprite_Btn_Name_Up;
    public UISlicedSprite SSprite_Btn_Name_Down;
    public UISlicedSprite SSprite_Btn_Photo;
    public UISlicedSprite SSprite_Btn_Start_1;

    //龍珠使用中按鈕
    public UIButton Btn_DragonCoin_Used;
    public UIButtonScale Btn_DragonCoin_Used_Scale;
    public UIButtonOffset Btn_DragonCoin_Used_Offset;
    public UIButtonSound Btn_DragonCoin_Used_Sound;
    public UIButtonDelegate Btn_DragonCoin_Used_Delegate;

    //龍珠使用中圖示
    public UISprite Sprite_DragonCoin_Used;

    //Button 相剋圖畫面
    public UIButtonDelegate Btn_Allelopathy_Delegate;
    //Button 關閉相剋圖畫面
    public UIButtonDelegate BIG_BBG_Delegate;
    //相剋圖畫面
    public GameObject AllelopathyBIG;
    //相剋圖-Button文字
    public UILabel Btn_Allelopathy_Label_word;
    //相剋圖-Title
    public UILabel BIG_Label_title;
    //相剋圖-文字
    public UILabel BIG_Label_word;

    public UISprite BIG_Sprite_SwordsMan;
    public UISprite BIG_Sprite_Knights;
    public UISprite BIG_Sprite_SpearMan;


    public UISprite BIG_Sprite_SwordsMantype;
    public UISprite BIG_Sprite_Knightstype;
    public UISprite BIG_Sprite_SpearMantype;

    public UISprite BIG_Sprite_ToSword;
    public UISprite BIG_Sprite_ToKnights;
    public UISprite BIG_Sprite_ToSpear;

    public UISprite BIG_Sprite_Sappers;
    public UISprite BIG_Sprite_Bombers;
    public UISprite BIG_Sprite_Build01;
    public UISprite BIG_Sprite_Build02;
    public UISprite BIG_Sprite_Build03;



    public UISprite BIG_Sprite_ToBuild01;
    public UISprite BIG_Sprite_ToBuild02;
    public UISprite BIG_Sprite_ToBuild03;

    public UISprite BIG_Sprite_Sapperstype;
    public UISprite BIG_Sprite_Bomberstype;
    public UISprite BIG_Sprite_Buildtype01;
    public UISprite BIG_Sprite_Buildtype02;
    public UISprite BIG_Sprite_Buildtype03;

    //快速購買UIShopUI.prefab
    private GameObject UIShop;

    //Title
    public UILabel SHOP_Label_title;

    //Button 
    public UIButtonDelegate SHOP_BBGDelegate;

    //Word酬領
    public UILabel SHOP_Label_aa;

    //Word 6鸚
    public UILabel SHOP_Label_bb;

    //Button 6鸚
    public UIButtonDelegate SHOP_Sprite_bbDelegate;

    #region Initialization

    /// <summary>
    /// StartComponentLinks must run before Init, because Init dereferences nearly every field those
    /// links fill.
    /// </summary>
    public void Awake()
    {        
		StartComponentLinks();
        Init();
	}

	/// <summary>
	/// 走訪子節點的 Component 建立引用, 保證返回引用正確
	/// </summary>
	private void StartComponentLinks()
	{
		// Passing true also returns components on inactive children, so widgets hidden in the
		// prefab are still linked.
		MonoBehaviour[] components = this.gameObject.GetComponentsInChildren<MonoBehaviour>(true);
		for(int i = 0; i < components.Length; i++)
		{
			string nodeName = components[i].gameObject.name;
			// Matching goes by GameObject name, so a name used on two nodes leaves the field
			// pointing at whichever node is visited last. Cases without an is-test cast every
			// MonoBehaviour on that node in turn, so the last component visited there decides the
			// stored value.
			switch (nodeName)
			{
				case "Btn_DragonCoin":
					{
						// A button node carries several components; the type chain sends each one
						// to its own field and ignores any other component types.
						if (components[i] is UIButton)
						{
							Btn_DragonCoin = components[i] as UIButton;
						}
						else if (components[i] is UIButtonScale)
						{
							Btn_DragonCoin_Scale = components[i] as UIButtonScale;
						}
						else if (components[i] is UIButtonOffset)
						{
							Btn_DragonCoin_Offset = components[i] as UIButtonOffset;
						}
						else if (components[i] is UIButtonSound)
						{
							Btn_DragonCoin_Sound = components[i] as UIButtonSound;
						}
						else if (components[i] is UIButtonDelegate)
						{
							Btn_DragonCoin_Delegate = components[i] as UIButtonDelegate;
						}
						break;
					}
				case "SSprite_Btn_Coin_BG":
					{
						SSprite_Btn_Coin_BG = components[i] as UISlicedSprite;
						break;
					}
				case "SSprite_Btn_Name_Up":
					{
						SSprite_Btn_Name_Up = components[i] as UISlicedSprite;
						break;
					}
				case "SSprite_Btn_Name_Down":
					{
						SSprite_Btn_Name_Down = components[i] as UISlicedSprite;
						break;
					}
				case "SSprite_Btn_Photo":
					{
						SSprite_Btn_Photo = components[i] as UISlicedSprite;
						break;
					}
				case "SSprite_Btn_Start_1":
					{
						SSprite_Btn_Start_1 = components[i] as UISlicedSprite;
						break;
					}
				case "Btn_DragonCoin_Used":
					{
						if (components[i] is UIButton)
						{
							Btn_DragonCoin_Used = components[i] as UIButton;
						}
						else if (components[i] is UIButtonScale)
						{
							Btn_DragonCoin_Used_Scale = components[i] as UIButtonScale;
						}
						else if (components[i] is UIButtonOffset)
						{
							Btn_DragonCoin_Used_Offset = components[i] as UIButtonOffset;
						}
						else if (components[i] is UIButtonSound)
						{
							Btn_DragonCoin_Used_Sound = components[i] as UIButtonSound;
						}
						else if (components[i] is UIButtonDelegate)
						{
							Btn_DragonCoin_Used_Delegate = components[i] as UIButtonDelegate;
						}
						break;
					}
				case "Sprite_DragonCoin_Used":
					{
						Sprite_DragonCoin_Used = components[i] as UISprite;
						break;
					}
				case "Btn_Allelopathy":
					{
						if(components[i] is UIButtonDelegate)
						{
                            Btn_Allelopathy_Delegate = components[i] as UIButtonDelegate;
						}
						break;
					}
				case "BIG_BBG":
					{
                        if (components[i] is UIButtonDelegate)
                        {
                            BIG_BBG_Delegate = components[i] as UIButtonDelegate;
                        }
                        break;
					}
				case "Btn_Allelopathy_Label_word":
					{
                        Btn_Allelopathy_Label_word = components[i] as UILabel;
						break;
					}
				case "BIG_Label_title":
					{
                        BIG_Label_title = components[i] as UILabel;
						break;
					}
				case "BIG_Label_word":
					{
                        BIG_Label_word = components[i] as UILabel;
						break;
					}
				case "BIG_Sprite_SwordsMan":
					{
                        BIG_Sprite_SwordsMan = components[i] as UISprite;
						break;
					}
				case "BIG_Sprite_Knights":
					{
                        BIG_Sprite_Knights = components[i] as UISprite;
						break;
					}
				case "BIG_Sprite_SpearMan":
					{
                        BIG_Sprite_SpearMan = components[i] as UISprite;
						break;
					}
				case "BIG_Sprite_SwordsMantype":
					{
                        BIG_Sprite_SwordsMantype = components[i] as UISprite;
						break;
					}
				case "BIG_Sprite_Knightstype":
					{
                        BIG_Sprite_Knightstype = components[i] as UISprite;
						break;
					}
				case "BIG_Sprite_SpearMantype":
					{
                        BIG_Sprite_SpearMantype = components[i] as UISprite;
						break;
					}
				case "BIG_Sprite_ToSword":
					{
                        BIG_Sprite_ToSword = components[i] as UISprite;
						break;
					}
				case "BIG_Sprite_ToKnights":
					{
                        BIG_Sprite_ToKnights = components[i] as UISprite;
						break;
					}
				case "BIG_Sprite_ToSpear":
					{
                        BIG_Sprite_ToSpear = components[i] as UISprite;
						break;
					}
				case "BIG_Sprite_Sappers":
					{
                        BIG_Sprite_Sappers = components[i] as UISprite;
						break;
					}
				case "BIG_Sprite_Bombers":
					{
                        BIG_Sprite_Bombers = components[i] as UISprite;
						break;
					}
				case "BIG_Sprite_Build01":
					{
                        BIG_Sprite_Build01 = components[i] as UISprite;
						break;
					}
				case "BIG_Sprite_Build02":
					{
                        BIG_Sprite_Build02 = components[i] as UISprite;
						break;
					}
				case "BIG_Sprite_Build03":
					{
                        BIG_Sprite_Build03 = components[i] as UISprite;
						break;
					}
				case "BIG_Sprite_ToBuild01":
					{
                        BIG_Sprite_ToBuild01 = components[i] as UISprite;
						break;
					}
				case "BIG_Sprite_ToBuild02":
					{
                        BIG_Sprite_ToBuild02 = components[i] as UISprite;
						break;
					}
				case "BIG_Sprite_ToBuild03":
					{
                        BIG_Sprite_ToBuild03 = components[i] as UISprite;
						break;
					}
				case "BIG_Sprite_Sapperstype":
					{
                        BIG_Sprite_Sapperstype = components[i] as UISprite;
						break;
					}
				case "BIG_Sprite_Bomberstype":
					{
                        BIG_Sprite_Bomberstype = components[i] as UISprite;
						break;
					}
				case "BIG_Sprite_Buildtype01":
					{
                        BIG_Sprite_Buildtype01 = components[i] as UISprite;
						break;
					}
				case "BIG_Sprite_Buildtype02":
					{
                        BIG_Sprite_Buildtype02 = components[i] as UISprite;
						break;
					}
				case "BIG_Sprite_Buildtype03":
					{
                        BIG_Sprite_Buildtype03 = components[i] as UISprite;
						break;
					}

                case "SHOP_Label_title":
					{
                        SHOP_Label_title = components[i] as UILabel;
						break;
					}
                case "SHOP_BBG":
					{
                        if(components[i] is UIButtonDelegate)
						{
                            SHOP_BBGDelegate = components[i] as UIButtonDelegate;
						}
						break;
					}
                case "SHOP_Label_aa":
					{
                        SHOP_Label_aa = components[i] as UILabel;
						break;
					}
                case "SHOP_Label_bb":
					{
                        SHOP_Label_bb = components[i] as UILabel;
						break;
					}
                case "SHOP_Sprite_bb":
					{
						if(components[i] is UIButtonDelegate)
						{
                            SHOP_Sprite_bbDelegate = components[i] as UIButtonDelegate;
						}
						break;
					}
				// Icons and arrows are stored in reverse: the node suffix 4 goes to array slot 0,
				// down to suffix 0 in slot 4.
				case "Sprite_Icon_4":
					{
						if (components[i] is UISprite)
						{
							Sprite_IconS[0] = components[i] as UISprite;
						}
						break;
					}
				case "Sprite_Icon_3":
					{
						if (components[i] is UISprite)
						{
							Sprite_IconS[1] = components[i] as UISprite;
						}
						break;
					}
				case "Sprite_Icon_2":
					{
						if (components[i] is UISprite)
						{
							Sprite_IconS[2] = components[i] as UISprite;
						}
						break;
					}
				case "Sprite_Icon_1":
					{
						if (components[i] is UISprite)
						{
							Sprite_IconS[3] = components[i] as UISprite;
						}
						break;
					}
				case "Sprite_Icon_0":
					{
						if (components[i] is UISprite)
						{
							Sprite_IconS[4] = components[i] as UISprite;
						}
						break;
					}
				case "Sprite_Arrow_4":
					{
						if (components[i] is UISprite)
						{
							Sprite_ArrowS[0] = components[i] as UISprite;
						}
						break;
					}
				case "Sprite_Arrow_3":
					{
						if (components[i] is UISprite)
						{
							Sprite_ArrowS[1] = components[i] as UISprite;
						}
						break;
					}
				case "Sprite_Arrow_2":
					{
						if (components[i] is UISprite)
						{
							Sprite_ArrowS[2] = components[i] as UISprite;
						}
						break;
					}
				case "Sprite_Arrow_1":
					{
						if (components[i] is UISprite)
						{
							Sprite_ArrowS[3] = components[i] as UISprite;
						}
						break;
					}
				case "Sprite_Arrow_0":
					{
						if (components[i] is UISprite)
						{
							Sprite_ArrowS[4] = components[i] as UISprite;
						}
						break;
					}
				case "Offset_BuffS":
					{
						if (components[i] is TweenPosition)
						{
							Offset_BuffS = components[i] as TweenPosition;
						}
						break;
					}
				case "Offset_Flower":
					{
						if (components[i] is TweenPosition)
						{
							Offset_Flower = components[i] as TweenPosition;
						}
						break;
					}
				case "Obj_BuffInfo":
					{
						if (components[i] is UIPanel)
						{
							Obj_BuffInfo = components[i] as UIPanel;
						}
						break;
					}
			}
		}

        //相剋圖-Obj
        AllelopathyBIG = BIG_Label_title.transform.parent.gameObject;

        // 取得快速購買節點物件
        UIShop = SHOP_Label_title.transform.parent.gameObject;
	}

    /// <summary>
    /// Runs once from Awake and gives every linked widget its starting state. Every field it
    /// touches must already be linked, or it throws.
    /// </summary>
    public void Init()
    {
        // Keeps the current Z so that only the on-screen X and Y are reset to the defaults, (-66,
        // -46).
        transform.localPosition = new Vector3(DefaultPosX, DefaultPosY, transform.localPosition.z);

        //相剋圖畫面-文字
        Btn_Allelopathy_Label_word.text = "相剋圖";

        BIG_Label_title.text = "相剋圖";
        BIG_Label_word.text = "戰鬥時要注意相剋問題，只要好好利用兵種相剋就可以輕鬆的打贏敵人喔！ ";

        // The sprite names here and below are asset keys passed straight to
        // GlobalFunction.SetSprite, together with an empty second argument.
        GlobalFunction.SetSprite(Sprite_Build, "PR008", "");

        GlobalFunction.SetSprite(Sprite_Sappers, "PR006", "");
        GlobalFunction.SetSprite(Sprite_Bombers, "PR007", "");



        GlobalFunction.SetSprite(BIG_Sprite_SwordsMan, "P001", "");
        GlobalFunction.SetSprite(BIG_Sprite_SwordsMantype, "PR001", "");

        GlobalFunction.SetSprite(BIG_Sprite_Knights, "P011", "");
        GlobalFunction.SetSprite(BIG_Sprite_Knightstype, "PR003", "");

        GlobalFunction.SetSprite(BIG_Sprite_SpearMan, "P006", "");
        GlobalFunction.SetSprite(BIG_Sprite_SpearMantype, "PR002", "");

        GlobalFunction.SetSprite(BIG_Sprite_Sappers, "P026", "");
        GlobalFunction.SetSprite(BIG_Sprite_Sapperstype, "PR006", "");

        GlobalFunction.SetSprite(BIG_Sprite_Bombers, "P031", "");
        GlobalFunction.SetSprite(BIG_Sprite_Bomberstype, "PR007", "");


        GlobalFunction.SetSprite(BIG_Sprite_Build01, "P113", "");
        GlobalFunction.SetSprite(BIG_Sprite_Buildtype01, "PR010", "");

        GlobalFunction.SetSprite(BIG_Sprite_Build02, "P110", "");
        GlobalFunction.SetSprite(BIG_Sprite_Buildtype02, "PR011", "");

        GlobalFunction.SetSprite(BIG_Sprite_Build03, "P114", "");
        GlobalFunction.SetSprite(BIG_Sprite_Buildtype03, "PR012", "");



        // All six arrow widgets between the units in the chart share one sprite.
        GlobalFunction.SetSprite(BIG_Sprite_ToSword, "ICON_035", "");
        GlobalFunction.SetSprite(BIG_Sprite_ToKnights, "ICON_035", "");
        GlobalFunction.SetSprite(BIG_Sprite_ToSpear, "ICON_035", "");

        GlobalFunction.SetSprite(BIG_Sprite_ToBuild01, "ICON_035", "");
        GlobalFunction.SetSprite(BIG_Sprite_ToBuild02, "ICON_035", "");
        GlobalFunction.SetSprite(BIG_Sprite_ToBuild03, "ICON_035", "");

        //抓相剋圖畫面的delegate回傳值
        Btn_Allelopathy_Delegate.OnClick_Event = AllelopathyButtonClick;
        // The close handler hooks OnPress_Event, unlike the other buttons here, which all hook
        // OnClick_Event.
        BIG_BBG_Delegate.OnPress_Event = CloseBigAllelopathy;

        // The chart starts hidden; AllelopathyButtonClick shows it and CloseBigAllelopathy hides
        // it again.
        AllelopathyBIG.SetActive(false);

        GlobalFunction.SetSprite(Sprite_DragonCoin_Used, "COIN_01", "");
        GlobalFunction.SetSprite(SSprite_Btn_Photo, "Alexander", "");


        // Init leaves the coin button visible and the used button hidden, but both Open overloads
        // hide Btn_DragonCoin again right away.
        Btn_DragonCoin.gameObject.SetActive(true);
        Btn_DragonCoin_Used.gameObject.SetActive(false);

        // Both dragon buttons share one handler; Click reads DragonSkillStatus to decide which way
        // to toggle.
        Btn_DragonCoin_Delegate.OnClick_Event = Click;
        Btn_DragonCoin_Used_Delegate.OnClick_Event = Click;

        GlobalFunction.SetActiveCarefully(UIShop, false);

        SHOP_Label_title.text = "購買暫時提升出兵值";
        // Both values come from parameter row 69. N2 is shown with a leading plus sign. N1 is the
        // amount that UIShopBtnClick checks against Main.SaveData.Gold, so label bb shows the
        // price the click checks.
        SHOP_Label_aa.text = "+" + Main.TableManager.GetParm(69).N2.ToString();
        SHOP_Label_bb.text = Main.TableManager.GetParm(69).N1.ToString();

        // A click on the panel background closes the shop; the inner button attempts the purchase.
        SHOP_BBGDelegate.OnClick_Event = UIShopCloseClick;
        SHOP_Sprite_bbDelegate.OnClick_Event = UIShopBtnClick;
    }

    #endregion

    #region 按鈕


    public override void Close()
    {
        base.Close();
    }
    /// <summary>
    /// During ReStartGame the panel closes at once through the plain Close, and the given animation
    /// player is not passed on.
    /// </summary>
    public override void Close(UIButtonPlayAnimation AniPlayer)
    {
        if (Main.GameStatus == EGameStatus.ReStartGame)
        {
            base.Close();
        }
        else
        {
            base.Close(AniPlayer);
        }
    }
    /// <summary>
    /// Resets per-open state on top of base.Open: the coin button and the chart are hidden, and the
    /// chart button is hidden when BeginerAmbushReplay is 1. In replays it defers showing the panel
    /// until loading is done. The quick-buy panel shows only while the battle timer's S02 button
    /// Tag is 1.
    /// </summary>
    public override void Open()
    {
        base.Open();

        Btn_DragonCoin.gameObject.SetActive(false);
        GlobalFunction.SetActiveCarefully(AllelopathyBIG, false);

        if (Main.FightDataManager.BeginerAmbushReplay == 1)
        {
            GlobalFunction.SetActiveCarefully(Btn_Allelopathy_Delegate.gameObject, false);
        }
        else 
        {
            GlobalFunction.SetActiveCarefully(Btn_Allelopathy_Delegate.gameObject, true);
        }
        if (Main.FightDataManager.BattleKind == FightDataManage.Kind.Replay)
        {
            ShowMutialAfterLoading();
        }
        // Reads the flag that UIShopCloseClick sets back to 0, so the shop reappears only if that
        // Tag is 1 again at the time of the next Open.
        GlobalFunction.SetActiveCarefully(UIShop, Main.UIManager.UIBattleTime.S02_UIButtonDelegate.Tag == 1);
    }
    /// <summary>
    /// Does the same as Open() but also passes the animation player to the base. It does not touch
    /// the quick-buy panel, which keeps whatever visibility it already had.
    /// </summary>
    public override void Open(UIButtonPlayAnimation AniPlayer)
    {
        base.Open(AniPlayer);

        Btn_DragonCoin.gameObject.SetActive(false);
        GlobalFunction.SetActiveCarefully(AllelopathyBIG, false);

        if (Main.FightDataManager.BeginerAmbushReplay == 1)
        {
            GlobalFunction.SetActiveCarefully(Btn_Allelopathy_Delegate.gameObject, false);
        }
        else
        {
            GlobalFunction.SetActiveCarefully(Btn_Allelopathy_Delegate.gameObject, true);
        }

        if (Main.FightDataManager.BattleKind == FightDataManage.Kind.Replay)
        {
            ShowMutialAfterLoading();
        }
    }

    /// <summary>
    /// Hides the panel first, then asks the loading UI for a callback when loading ends. If
    /// registration is refused and IsLoadingFinish is already true, the panel is shown straight
    /// away. If registration is refused and loading is still running, the panel stays inactive
    /// here.
    /// </summary>
    private void ShowMutialAfterLoading()
    {
        // Deactivating runs after base.Open, so the panel is kept hidden even though the base has
        // just opened it.
        gameObject.SetActive(false);
        if (!Main.UIManager.UILoading.RegisterLoadingEvent(ShowMutialRightNow))   // 監聽進度條Loading完成
        {
            if (Main.UIManager.UILoading.IsLoadingFinish)         // 未監聽成功,檢查是否已走完Loading
                ShowMutialRightNow();                            // 進度條Loading已完成立即打開
        }
    }

    /// <summary>
    /// Callback for the loading UI; it only reactivates the panel that ShowMutialAfterLoading
    /// deactivated.
    /// </summary>
    private void ShowMutialRightNow()
    {
        gameObject.SetActive(true);
    }

    public void SetDragonCoinShow(bool Type)
    {
    }
    public void SetDragonCoinUsed(bool Type)
    {
    }

    /// <summary>
    /// 龍施展技能按鈕(金蛋)
    /// </summary>
    /// <param name="Sender"></param>
    /// <param name="e"></param>
    private void Click(object Sender, object e)
    {
        /// 非戰鬥狀態不執行按鈕點擊係數
        if (Main.FightDataManager.ManageStatus != FightDataManage.status.Battle)
            return;

        // Any sender that isn't a UIButtonDelegate is ignored; the cast result is only checked,
        // not used further.
        if (Sender == null)
            return;   

        UIButtonDelegate Button = Sender as UIButtonDelegate;
        if (Button == null)
            return;

        // A status of 0 switches to the "used" button and calls UseDragonSkillWithoutCoin with
        // 1006. Any other status switches back and calls it with 5000. The button swap happens
        // here at once, before FightDataManager can change DragonSkillStatus.
        if (Main.FightDataManager.DragonSkillStatus == 0)
        {
            Btn_DragonCoin.gameObject.SetActive(false);
            Btn_DragonCoin_Used.gameObject.SetActive(true);
            Main.FightDataManager.UseDragonSkillWithoutCoin(1006);
        }
        else
        {
            Btn_DragonCoin.gameObject.SetActive(true);
            Btn_DragonCoin_Used.gameObject.SetActive(false);
            Main.FightDataManager.UseDragonSkillWithoutCoin(5000);
        }
    }

    /// <summary>
    /// 快速購買UIShopUI.prefab按鈕(6鸚)
    /// </summary>
    /// <param name="Sender"></param>
    /// <param name="e"></param>
	public void UIShopBtnClick(object Sender, object e)
	{
        /// 非戰鬥狀態不執行按鈕點擊係數
        if (Main.FightDataManager.ManageStatus != FightDataManage.status.Battle)
            return;

        // Like the other handlers, it needs battle status and a UIButtonDelegate sender; the
        // sender's own Tag then guards against a second purchase.
        if (Sender == null)
            return;

        UIButtonDelegate Button = Sender as UIButtonDelegate;
        if (Button == null)
            return;

		if(Button.Tag != 0)
			return;

		// The price is N1 from parameter row 69, the same value shown on SHOP_Label_bb. With too
		// little Gold a message box opens, the flag is set on UI_MessageBox, the panel stays open
		// and the Tag stays 0, so the player may try again.
		if(Main.SaveData.Gold < Main.TableManager.GetParm(69).N1)
		{
            UI_MessageBox.Dont_Open_Shop = true;
			// The callback passed to the message box does nothing beyond returning.
			GlobalFunction.MessageBox("訊息", "鑽石不夠", delegate()
			{
                return;
			});

			return;
		}
        // On success it raises the troop-send count through FightDataManager, marks the button as
        // used, and closes the panel through the same path as the background click.
        Main.FightDataManager.AddSendTroopNumber();
		Button.Tag = 1;
		UIShopCloseClick(null, null);
	}

    /// <summary>
    /// 快速購買UIShopUI.prefab關閉畫面按鈕
    /// </summary>
    /// <param name="Sender"></param>
    /// <param name="e"></param>
	private void UIShopCloseClick(object Sender, object e)
	{
		// Besides hiding the panel, it clears the battle timer's S02 Tag, which Open reads to
		// decide whether to show the shop. Clearing it keeps the shop hidden on later Opens until
		// that Tag is set to 1 again.
		GlobalFunction.SetActiveCarefully(UIShop, false);
        Main.UIManager.UIBattleTime.S02_UIButtonDelegate.Tag = 0;
	}

    /// <summary>
    /// 相剋圖按紐
    /// </summary>
    /// <param name="Sender"></param>
    /// <param name="e"></param>
    private void AllelopathyButtonClick(object Sender, object e)
    {
        /// 非戰鬥狀態不執行按鈕點擊係數
        if (Main.FightDataManager.ManageStatus != FightDataManage.status.Battle)
            return;

        if (Sender == null)
            return;

        UIButtonDelegate Button = Sender as UIButtonDelegate;
        if (Button == null)
            return;

        // Only shows the enlarged chart; closing is left to CloseBigAllelopathy on the chart's
        // background.
        GlobalFunction.SetActiveCarefully(AllelopathyBIG, true);
        
    }
    /// <summary>
    /// 相剋圖放大關閉按紐
    /// </summary>
    /// <param name="Sender"></param>
    /// <param name="e"></param>
    private void CloseBigAllelopathy(object Sender, object e)
    {
        // It has no battle-status check, unlike the opener, so the chart can be closed in any
        // fight state, provided the sender is a UIButtonDelegate.
        if (Sender == null)
            return;

        UIButtonDelegate Button = Sender as UIButtonDelegate;
        if (Button == null)
            return;

        GlobalFunction.SetActiveCarefully(AllelopathyBIG, false);
    }

	/// <summary>
	/// A null general hides the buff panel and both tweened objects and stops there. Otherwise slot
	/// 0 gets the innate skill icon and slots 1 onward mirror SkillS. SkillS may hold at most four
	/// entries, because index i+1 must stay inside the five-slot arrays.
	/// </summary>
	public void PlayBuffInfo(RDBGeneralSpace vGeneral)
	{
		bool objActive = vGeneral != null;
		Obj_BuffInfo.gameObject.SetActive(objActive);
        Offset_BuffS.gameObject.SetActive(objActive);
        Offset_Flower.gameObject.SetActive(objActive);
		if(vGeneral == null)
			return;

		int n = 0;
		// Gen supplies only InnateSkillID, whose icon always goes in slot 0 together with its
		// arrow.
		GeneralData Gen = vGeneral.ReadTable();
		GlobalFunction.SetActiveCarefully(Sprite_IconS[0].gameObject, true);
		GlobalFunction.SetActiveCarefully(Sprite_ArrowS[0].gameObject, true);
		GlobalFunction.SetSprite(Sprite_IconS[0], Main.TableManager.GetGeneralSkillData(Gen.InnateSkillID).IconName);

		for(int i = 0; i < vGeneral.SkillS.Length; i++)
		{
			// A zero ID hides its slot and arrow but does not shift later skills down, so with
			// SkillS = {7, 0, 9} slots 1 and 3 show and slot 2 is hidden.
			bool Active = vGeneral.SkillS[i] != 0;
			int Index = i + 1;
			if(Active)
			{
				// n counts only the non-zero skills; the innate skill is not counted.
				n++;
				GlobalFunction.SetSprite(Sprite_IconS[Index], Main.TableManager.GetGeneralSkillData(vGeneral.SkillS[i]).IconName);
			}
			GlobalFunction.SetActiveCarefully(Sprite_IconS[Index].gameObject, Active);
			GlobalFunction.SetActiveCarefully(Sprite_ArrowS[Index].gameObject, Active);
		}

		// The tween's end X moves 60 units right for each shown skill: n=0 gives -240, n=2 gives
		// -120 and n=4 gives 0. Y and Z stay 0.
		Offset_BuffS.to = new Vector3(-240 + 60 * n, 0);
        // Resetting both tweens before Play(true) restarts them from the start and runs them
        // forward, so a repeated call replays the slide with the new end position.
        Offset_BuffS.Reset();
        Offset_Flower.Reset();

		Offset_BuffS.Play(true);
		Offset_Flower.Play(true);
	}

    #endregion
}
