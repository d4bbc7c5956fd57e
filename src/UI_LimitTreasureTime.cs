/*
 * Shows a countdown to the limited chest's end time beside a chest icon, and turns the label red
 * and starts a scale tween once fewer than iChangTimeToRedSec seconds remain. Awake links the
 * child widgets by game object name, then Init sets the label styling and icon atlas and closes
 * the panel. Either Open overload moves the panel into place, sets the colour and text from the
 * server time and Main.SaveData.LimitChest, and picks the chest sprite from ChestType. FixedUpdate
 * then calls RefreshTime on each fixed step, and RefreshTime closes the panel once the remaining
 * time reaches zero or less.
 */
using UnityEngine;

public class UI_LimitTreasureTime : UIBase
{
    //Making Linker
    public UISprite Sprite_BackGrround;
    public UISprite Sprite_BGArow;
    public UISprite Sprite_BGPVPMAP;
    public UILabel Label_Time;
    public UISprite Sprite_TreasureBox;
    public TweenScale TweenScale_Treasure;
    //Making Linker

    public string ICON2_SPRITE_NANE_P224 = "P224";

    /// <summary>
    /// Makes the scale tween reset and start only once per opening; both Open overloads clear it
    /// and the red branch sets it.
    /// </summary>
    private bool bTweenScale;

    /// <summary>
    /// Threshold in seconds, compared with a strict less-than: with the default 30, a gap of 29
    /// turns the label red and a gap of exactly 30 stays black.
    /// </summary>
    private int iChangTimeToRedSec = 30;
    /// <summary>
    /// The first pass looks only at components on this object, because the tween sits on the
    /// instantiated root named with the (Clone) suffix; the second pass searches all children,
    /// inactive ones included. A name match on a component of another type sets the field to null
    /// through the as cast, and a later match overwrites an earlier one.
    /// </summary>
    private void StartComponentLinks()
    {
        MonoBehaviour[] ls = gameObject.GetComponents<MonoBehaviour>();

        for (int i = 0; i < ls.Length; i++)
        {
            string s = ls[i].gameObject.name;
            switch (s)
            {
                case "UI_LimitTreasureTime(Clone)":
                    if (ls[i] is TweenScale)
                    {
                        TweenScale_Treasure = ls[i] as TweenScale;
                    }
                    break;
            }
        }

        MonoBehaviour[] ls2 = gameObject.GetComponentsInChildren<MonoBehaviour>(true);
        for (int i = 0; i < ls2.Length; i++)
        {
            string s = ls2[i].gameObject.name;
            switch (s)
            {
                case "LimitTreasureTime_BackGrround":
                    Sprite_BackGrround = ls2[i] as UISprite;
                    break;
                case "LimitTreasureTime_BGArrow":
                    Sprite_BGArow = ls2[i] as UISprite;
                    break;
                case "LimitTreasureTime_BGPVPMAP":
                    Sprite_BGPVPMAP = ls2[i] as UISprite;
                    break;
                case "LimitTreasureTime_Label_Time":
                    Label_Time = ls2[i] as UILabel;
                    break;
                case "LimitTreasureTime_Sprite_TreasureBox":
                    Sprite_TreasureBox = ls2[i] as UISprite;
                    break;
            }
        }
    }
    /// <summary>
    /// Linking has to come before Init, because Init uses Label_Time and Sprite_TreasureBox
    /// directly and TweenScale_Treasure through Close.
    /// </summary>
    public void Awake()
    {
        StartComponentLinks();
        Init();
    }
    public void Init()
    {
        Label_Time.color = Color.black;
        Label_Time.effectStyle = UILabel.Effect.None;
        Sprite_TreasureBox.atlas = Main.TextureManager.GetAtlasFromTexture(ICON2_SPRITE_NANE_P224);
        Sprite_TreasureBox.spriteName = ICON2_SPRITE_NANE_P224;
        // The panel starts closed, with the tween played in reverse.
        Close();
    }
    public override void Close()
    {
        TweenScale_Treasure.Play(false);
        base.Close();
    }
    public override void Close(UIButtonPlayAnimation AniPlayer)
    {
        TweenScale_Treasure.Play(false);
        // During a game restart the animated close is skipped and the plain base Close is used
        // instead.
        if (Main.GameStatus == EGameStatus.ReStartGame)
        {
            base.Close();
        }
        else
        {
            base.Close(AniPlayer);
        }
    }
    public override void Open()
    {
        bTweenScale = false;
        base.Open();
        transform.localPosition = new Vector3(50, 30, 3640);
        // The gap is the number of seconds from the server time to ChestEndTime; with 20 seconds
        // left and the threshold at 30, the red branch runs.
        if (GlobalFunction.DateTimeToTimeGapSecond(GlobalFunction.ServerDateTime, Main.SaveData.LimitChest.ChestEndTime) < iChangTimeToRedSec)
        {
            if (!bTweenScale)
            {
                TweenScale_Treasure.Reset();
                TweenScale_Treasure.Play(true);
                bTweenScale = true;
            }
            Label_Time.color = Color.red;
        }
        else
        {
            Label_Time.color = Color.black;
        }
        Label_Time.text = GlobalFunction.DateTimeToTimeGapString2(GlobalFunction.ServerDateTime, Main.SaveData.LimitChest.ChestEndTime);
        // ChestType 1 and ChestType 3 each get their own sprite number; every other value falls
        // through to 223.
        if (Main.SaveData.LimitChest.ChestType == 1)
        {
            GlobalFunction.SetupSprite(Sprite_TreasureBox, 224, GlobalFunction.GetUnitPicName);
        }
        else if (Main.SaveData.LimitChest.ChestType == 3)
        {
            GlobalFunction.SetupSprite(Sprite_TreasureBox, 15, GlobalFunction.GetUnitPicName);
        }
        else
        {
            GlobalFunction.SetupSprite(Sprite_TreasureBox, 223, GlobalFunction.GetUnitPicName);
        }
    }
    /// <summary>
    /// Same refresh as Open(), but opens through the given animation player.
    /// </summary>
    public override void Open(UIButtonPlayAnimation AniPlayer)
    {
        bTweenScale = false;
        base.Open(AniPlayer);
        transform.localPosition = new Vector3(50, 30, 3640);
        if (GlobalFunction.DateTimeToTimeGapSecond(GlobalFunction.ServerDateTime, Main.SaveData.LimitChest.ChestEndTime) < iChangTimeToRedSec)
        {
            if (!bTweenScale)
            {
                TweenScale_Treasure.Reset();
                TweenScale_Treasure.Play(true);
                bTweenScale = true;
            }
            
            Label_Time.color = Color.red;
        }
        else
        {
            Label_Time.color = Color.black;
        }
        Label_Time.text = GlobalFunction.DateTimeToTimeGapString2(GlobalFunction.ServerDateTime, Main.SaveData.LimitChest.ChestEndTime);
        if (Main.SaveData.LimitChest.ChestType == 1)
        {
            GlobalFunction.SetupSprite(Sprite_TreasureBox, 224, GlobalFunction.GetUnitPicName);
        }
        else if (Main.SaveData.LimitChest.ChestType == 3)
        {
            GlobalFunction.SetupSprite(Sprite_TreasureBox, 15, GlobalFunction.GetUnitPicName);
        }
        else
        {

            GlobalFunction.SetupSprite(Sprite_TreasureBox, 223, GlobalFunction.GetUnitPicName);
        }
    }
    /// <summary>
    /// Only ever turns the label red; black is set again only by Open or Init. The gap is computed
    /// again for the close check, so each check reads the current server time.
    /// </summary>
    public void RefreshTime()
    {
        if (GlobalFunction.DateTimeToTimeGapSecond(GlobalFunction.ServerDateTime, Main.SaveData.LimitChest.ChestEndTime) < iChangTimeToRedSec)
        {
            if (!bTweenScale)
            {
                TweenScale_Treasure.Reset();
                TweenScale_Treasure.Play(true);
                bTweenScale = true;
            }
            Label_Time.color = Color.red;
        }
        Label_Time.text = GlobalFunction.DateTimeToTimeGapString2(GlobalFunction.ServerDateTime, Main.SaveData.LimitChest.ChestEndTime);
        // Runs after the text update, so the final text is written before an expired chest closes
        // the panel.
        if (GlobalFunction.DateTimeToTimeGapSecond(GlobalFunction.ServerDateTime, Main.SaveData.LimitChest.ChestEndTime) <= 0)
        {
            Close();
        }
    }
    /// <summary>
    /// Drives the countdown at the fixed physics step rate rather than once per rendered frame.
    /// </summary>
    private void FixedUpdate()
    {
        RefreshTime();
    }
}
