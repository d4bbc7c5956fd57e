/*
 * Pops up a reward notice after a store purchase. Before opening it, the caller sets ItemID,
 * ItemNums and the Food, Stone and Gold values as they were before the purchase. Open compares
 * those snapshots with the current save data and shows the item name with the gained amount. It
 * closes itself at once when the item is not found or nothing changed. Both close paths reset
 * ItemID and ItemNums.
 */
using UnityEngine;
using System;

public class UI_OStore_Feedback : UIBase 
{
    #region Parameters

    #region NoBim_GreenButton


    /// <summary>
    /// Several of these components sit on the same "Btn_BG" object and are told apart by type
    /// during linking.
    /// </summary>
    public UIButton Btn_BG;
    public UIButtonScale Btn_BG_Scale;
    public UIButtonOffset Btn_BG_Offset;
    public UIButtonSound Btn_BG_Sound;
    public UIButtonDelegate Btn_BG_Delegate;
    public UISlicedSprite SSprite_BG;

    #endregion NoBim_GreenButton

    public UILabel Lbl_Desr1;

    public UILabel Lbl_Desr2;

    public UISprite Sprite_ItemIcon;

    #region NoBim_YellowButton

    public UIButtonDelegate SSprite_BBG_Delegate;

    #endregion  NoBim_YellowButton

    #region System

    /// <summary>
    /// The three Pre fields are snapshots taken before the reward. The shown amount is the current
    /// save value minus the snapshot.
    /// </summary>
    public int ItemID;

    public int ItemNums;

    public int PreFood;

    public int PreStone;

    public int PreGold;

    #endregion System

    #endregion Parameters

    private void StartComponentLinks()
    {
        MonoBehaviour[] monoBehaviours = this.gameObject.GetComponentsInChildren<MonoBehaviour>(true);
        for (int i = 0; i < monoBehaviours.Length; ++i)
        {
            // Each component is handled in its own try block, so a failure is logged against this
            // object and the scan goes on with the next one.
            try
            {
                MonoBehaviour Target = monoBehaviours[i];
                switch (Target.name)
                {
                    case "Btn_BG":
                        {
                            // Every component on "Btn_BG" reaches this case, and the type chain
                            // stores each in its own field rather than overwriting one.
                            if (Target is UIButton)
                            {
                                Btn_BG = Target as UIButton;
                            }
                            else if (Target is UIButtonScale)
                            {
                                Btn_BG_Scale = Target as UIButtonScale;
                            }
                            else if (Target is UIButtonOffset)
                            {
                                Btn_BG_Offset = Target as UIButtonOffset;
                            }
                            else if (Target is UIButtonSound)
                            {
                                Btn_BG_Sound = Target as UIButtonSound;
                            }
                            else if (Target is UIButtonDelegate)
                            {
                                Btn_BG_Delegate = Target as UIButtonDelegate;
                            }
                            break;
                        }
                    case "SSprite_BG":
                        {
                            this.SSprite_BG = Target as UISlicedSprite;
                            break;
                        }
                    case "Lbl_Desr1":
                        {
                            this.Lbl_Desr1 = Target as UILabel;
                            break;
                        }
                    case "Lbl_Desr2":
                        {
                            this.Lbl_Desr2 = Target as UILabel;
                            break;
                        }
                    case "Sprite_ItemIcon":
                        {
                            this.Sprite_ItemIcon = Target as UISprite;
                            break;
                        }
                    case "SSprite_BBG":
                        {
                            if (Target is UIButtonDelegate)
                            {
                                this.SSprite_BBG_Delegate = Target as UIButtonDelegate;
                            }
                            break;
                        }
                }
            }
            catch (Exception _Err)
            {
                Debug.LogException(_Err, this);
            }
        }
    }

    public void Awake()
    {
        this.StartComponentLinks();
        this.Init();
    }

    public void OnCloseClick(object sender, object e)
    {
        Close();
    }

    public void Init()
    {
        try
        {
            this.transform.localPosition = Vector3.zero;
            Lbl_Desr1.text = string.Empty;
            Lbl_Desr2.text = string.Empty;
            // The green button and the yellow background both close the popup. If either was not
            // linked, the exception is logged and the later steps in the block are skipped.
            Btn_BG_Delegate.OnClick_Event = OnCloseClick;
            SSprite_BBG_Delegate.OnClick_Event = OnCloseClick;
        }
        catch (Exception _Err)
        {
            Debug.LogError(_Err, this);
        }

    }

    public override void Open()
    {
        base.Open();
        SetUpDesr();
    }

    public override void Open(UIButtonPlayAnimation AniPlayer)
    {
        base.Open(AniPlayer);
        SetUpDesr();
    }

    public override void Close()
    {
        base.Close();
        // ItemID and ItemNums are cleared so the next Open does not show a stale reward. The Pre
        // snapshots are kept.
        this.ItemID = 0;
        this.ItemNums = 0;
    }

    public override void Close(UIButtonPlayAnimation AniPlayer)
    {
        // During a restart the animated close is bypassed and the plain Close is used.
        if (Main.GameStatus == EGameStatus.ReStartGame)
        {
            base.Close();
        }
        else
        {
            base.Close(AniPlayer);
        }
        this.ItemID = 0;
        this.ItemNums = 0;
    }

    private void SetUpDesr()
    {
        ItemData mItemdata = Main.TableManager.GetItemData((ushort)this.ItemID);
        // An item whose looked-up ID is 0, or unchanged Food, Stone and Gold, closes the popup
        // before any text is set. This Close runs from inside Open.
        if (mItemdata.ID == 0 || (this.PreFood == Main.SaveData.Food && this.PreStone == Main.SaveData.Stone && this.PreGold == Main.SaveData.Gold))
        {
            Close();
            return;
        }
        Lbl_Desr1.text = string.Format("恭喜您獲得了");
        // Only one resource is reported, checked in order Food, Stone, Gold. With PreFood 100 and
        // Food now 150, the text becomes the item name with "x 50".
        if (this.PreFood != Main.SaveData.Food)
        {
            Lbl_Desr2.text = string.Format("{0} x {1}", mItemdata.Name, (Main.SaveData.Food - this.PreFood).ToString());
        }
        else if (this.PreStone != Main.SaveData.Stone)
        {
            Lbl_Desr2.text = string.Format("{0} x {1}", mItemdata.Name, (Main.SaveData.Stone - this.PreStone).ToString());
        }
        else if (this.PreGold != Main.SaveData.Gold)
        {
            Lbl_Desr2.text = string.Format("{0} x {1}", mItemdata.Name, (Main.SaveData.Gold - this.PreGold).ToString());
        }
        else
        {
            Lbl_Desr2.text = string.Format("{0} x {1}", mItemdata.Name, this.ItemNums.ToString());
        }
        GlobalFunction.SetSprite(Sprite_ItemIcon,mItemdata.IconName);
    }
}
