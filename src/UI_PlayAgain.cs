/*
 * Drives a small replay control panel with two exclusive layouts: OK and play-again buttons, or a
 * lone speed button. Awake links fields to child components by name and type. Init then sets the
 * labels, moves the panel to a fixed position, hides every button and subscribes the click
 * handlers. The speed button cycles a rate through 1, 2 and 4 and copies it into
 * Main.Instance.UpdateTime. NormalizeSpeedRate resets both to 1 on init, on either style change,
 * and on every open or close. The back and play-again clicks branch on the fight's exit type,
 * separating guild-story replays from other exits.
 */
using UnityEngine;

public class UI_PlayAgain : UIBase
{
    /// <summary>
    /// Local position applied once in Init. The z coordinate keeps its existing value.
    /// </summary>
    private const float DefaultPosX = -100.0f;
    private const float DefaultPosY = 100.0f;
    /// <summary>
    /// Rate label format; for example, speedRate 4 gives "X4".
    /// </summary>
    private const string speedRateFormat = "X{0}";

    #region Value
    [GameObjectAssign("Btn_Back", typeof(UIButton))]
    public UIButton Btn_Back;
    [GameObjectAssign("Btn_Back", typeof(UIButtonScale))]
    public UIButtonScale Btn_Back_Sacle;
    [GameObjectAssign("Btn_Back", typeof(UIButtonOffset))]
    public UIButtonOffset Btn_Back_Offset;
    [GameObjectAssign("Btn_Back", typeof(UIButtonSound))]
    public UIButtonSound Btn_Back_Sound;
    [GameObjectAssign("Btn_Back", typeof(UIButtonDelegate))]
    public UIButtonDelegate Btn_Back_Delegate;
    [GameObjectAssign("SSprite_Back_BG", typeof(UISlicedSprite))]
    public UISlicedSprite SSprite_Back_BG;
    [GameObjectAssign("Lbl_Back_Text", typeof(UILabel))]
    public UILabel Lbl_Back_Text;

    [GameObjectAssign("Btn_PlayAgain", typeof(UIButton))]
    public UIButton Btn_PlayAgain;
    [GameObjectAssign("Btn_PlayAgain", typeof(UIButtonScale))]
    public UIButtonScale Btn_PlayAgain_Sacle;
    [GameObjectAssign("Btn_PlayAgain", typeof(UIButtonOffset))]
    public UIButtonOffset Btn_PlayAgain_Offset;
    [GameObjectAssign("Btn_PlayAgain", typeof(UIButtonSound))]
    public UIButtonSound Btn_PlayAgain_Sound;
    [GameObjectAssign("Btn_PlayAgain", typeof(UIButtonDelegate))]
    public UIButtonDelegate Btn_PlayAgain_Delegate;
    [GameObjectAssign("SSprite_PlayAgain_Arrow", typeof(UISprite))]
    public UISprite SSprite_PlayAgain_Arrow;
    [GameObjectAssign("SSprite_PlayAgain_BG", typeof(UISlicedSprite))]
    public UISlicedSprite SSprite_PlayAgain_BG;
    [GameObjectAssign("Lbl_PlayAgain_Text", typeof(UILabel))]
    public UILabel Lbl_PlayAgain_Text;
    [GameObjectAssign("Btn_Speed", typeof(UIButton))]
    public UIButton Btn_Speed;
    [GameObjectAssign("Btn_Speed", typeof(UIButtonScale))]
    public UIButtonScale Btn_Speed_Scale;
    [GameObjectAssign("Btn_Speed", typeof(UIButtonOffset))]
    public UIButtonOffset Btn_Speed_Offset;
    [GameObjectAssign("Btn_Speed", typeof(UIButtonSound))]
    public UIButtonSound Btn_Speed_Sound;
    [GameObjectAssign("Btn_Speed", typeof(UIButtonDelegate))]
    public UIButtonDelegate Btn_Speed_Delegate;
    [GameObjectAssign("Lbl_Speed", typeof(UILabel))]
    public UILabel Lbl_Speed;
    [GameObjectAssign("Lbl_SpeedRate", typeof(UILabel))]
    public UILabel Lbl_SpeedRate;
    [GameObjectAssign("SSprite_Speed_BG", typeof(UISprite))]
    public UISprite SSprite_Speed_BG;

    /// <summary>
    /// Current playback multiplier. Every write keeps it at 1, 2 or 4, which are the only values
    /// OnClick_Speed advances from.
    /// </summary>
    private int speedRate;

    #endregion

    #region Unity_Life_Function
    private void StartComponentLinks()
    {
        // Passing true includes inactive children, which matters because Init hides all three
        // buttons.
        MonoBehaviour[] monos = gameObject.GetComponentsInChildren<MonoBehaviour>(true);
        for (int i = 0; i < monos.Length; i++)
        {
            switch (monos[i].gameObject.name)
            {
                // One object carries several components, so the type chain picks the field for
                // each one. A component of none of these types is ignored.
                case "Btn_Back":
                    if (monos[i] is UIButton) { Btn_Back = monos[i] as UIButton; }
                    else if (monos[i] is UIButtonScale) { Btn_Back_Sacle = monos[i] as UIButtonScale; }
                    else if (monos[i] is UIButtonOffset) { Btn_Back_Offset = monos[i] as UIButtonOffset; }
                    else if (monos[i] is UIButtonSound) { Btn_Back_Sound = monos[i] as UIButtonSound; }
                    else if (monos[i] is UIButtonDelegate) { Btn_Back_Delegate = monos[i] as UIButtonDelegate; }
                    break;
                case "SSprite_Back_BG":
                    SSprite_Back_BG = monos[i] as UISlicedSprite;
                    break;
                case "Lbl_Back_Text":
                    Lbl_Back_Text = monos[i] as UILabel;
                    break;
                case "Btn_PlayAgain":
                    if (monos[i] is UIButton) { Btn_PlayAgain = monos[i] as UIButton; }
                    else if (monos[i] is UIButtonScale) { Btn_PlayAgain_Sacle = monos[i] as UIButtonScale; }
                    else if (monos[i] is UIButtonOffset) { Btn_PlayAgain_Offset = monos[i] as UIButtonOffset; }
                    else if (monos[i] is UIButtonSound) { Btn_PlayAgain_Sound = monos[i] as UIButtonSound; }
                    else if (monos[i] is UIButtonDelegate) { Btn_PlayAgain_Delegate = monos[i] as UIButtonDelegate; }
                    break;
                case "SSprite_PlayAgain_Arrow":
                    SSprite_PlayAgain_Arrow = monos[i] as UISprite;
                    break;
                case "SSprite_PlayAgain_BG":
                    SSprite_PlayAgain_BG = monos[i] as UISlicedSprite;
                    break;
                case "Lbl_PlayAgain_Text":
                    Lbl_PlayAgain_Text = monos[i] as UILabel;
                    break;
                case "Btn_Speed":
                    if (monos[i] is UIButton) { Btn_Speed = monos[i] as UIButton; }
                    else if (monos[i] is UIButtonScale) { Btn_Speed_Scale = monos[i] as UIButtonScale; }
                    else if (monos[i] is UIButtonOffset) { Btn_Speed_Offset = monos[i] as UIButtonOffset; }
                    else if (monos[i] is UIButtonSound) { Btn_Speed_Sound = monos[i] as UIButtonSound; }
                    else if (monos[i] is UIButtonDelegate) { Btn_Speed_Delegate = monos[i] as UIButtonDelegate; }
                    break;
                case "Lbl_Speed":
                    Lbl_Speed = monos[i] as UILabel;
                    break;
                case "Lbl_SpeedRate":
                    Lbl_SpeedRate = monos[i] as UILabel;
                    break;
                case "SSprite_Speed_BG":
                    SSprite_Speed_BG = monos[i] as UISprite;
                    break;
            }
        }
    }

    public void Awake()
    {
        StartComponentLinks();
        Init();
    }
    #endregion

    #region Init
    private void Init()
    {
        //Btn Word Assign
        Lbl_PlayAgain_Text.text = "重新播放";
        Lbl_Back_Text.text = "O.K";
        //Set UI Visable Default
        transform.localPosition = new Vector3(DefaultPosX, DefaultPosY, transform.localPosition.z);
        // All three buttons start hidden. SetPlayAgainStyle or SetSpeedStyle must be called to
        // show either layout.
        Btn_Back.gameObject.SetActive(false);
        Btn_PlayAgain.gameObject.SetActive(false);
        Btn_Speed.gameObject.SetActive(false);

        // Subscribed with +=, and Init runs only from Awake. Any extra call would fire each
        // handler twice per click.
        Btn_Back_Delegate.OnClick_Event += OnClick_Back;
        Btn_PlayAgain_Delegate.OnClick_Event += OnClick_PlayAgain;
        Btn_Speed_Delegate.OnClick_Event += OnClick_Speed;

        // Needs Lbl_SpeedRate and SSprite_Speed_BG already linked, so it runs after the component
        // lookup.
        NormalizeSpeedRate();
    }
    #endregion

    #region OnClick Event
    /// <summary>
    /// 當OnClick_Back時
    /// </summary>
    /// <param name="sender">Event Sender</param>
    /// <param name="e">Event.EventData</param>
    private void OnClick_Back(System.Object sender, System.Object e)
    {
        if (sender == null) { return; }
        UIButtonDelegate btnDelegate = sender as UIButtonDelegate;
        if (btnDelegate == null) { return; }

        // Guild story replays are ended through the battle count UI. Every other exit type is
        // handed to the replay count UI.
        if (Main.FightDataManager.ExitType == FightDataManage.ExitKind.GuildStroyBattle)
        {
            if (Main.UIManager.UIBattleCount != null)
            {
                Main.UIManager.UIBattleCount.EndGuildReplay();
            }
        }
        else
        {
            if (Main.UIManager.UIReplayCount != null)
            {
                // Calls the replay count's OK handler directly and passes its own
                // SSprite_BG2_Delegate as the sender, so the handler acts as if that background
                // had been clicked.
                Main.UIManager.UIReplayCount.ClickOK(Main.UIManager.UIReplayCount.SSprite_BG2_Delegate, null);
            }
        }
    }
    /// <summary>
    /// OnClick_PlayAgain
    /// </summary>
    /// <param name="sender"></param>
    /// <param name="e"></param>
    private void OnClick_PlayAgain(System.Object sender, System.Object e)
    {
        if (sender == null) { return; }
        UIButtonDelegate btnDelegate = sender as UIButtonDelegate;
        if (btnDelegate == null) { return; }
        // Returns early without fight data, since both branches below read its fields.
        if (Main.FightDataManager == null) { return; }

        if (Main.FightDataManager.ExitType == FightDataManage.ExitKind.GuildStroyBattle)
        {
            if (Main.UIManager.UIBattleCount != null)
            {
                Main.UIManager.UIBattleCount.PlayGuildReplayAgain();
            }
        }
        else
        {
        // int.MinValue marks that no battle record is held. Only a real index is sent, converted
        // to bytes, with the record type narrowed to one byte.
        if (Main.FightDataManager.battleRecordIndex != int.MinValue)
        {
            Main.NetManage.SendMsg_003_008(
                GlobalFunction.Int_To_Byte(Main.FightDataManager.battleRecordIndex),
                (byte)Main.FightDataManager.battleRecordType);
            }
        }
    }
    /// <summary> 
    /// OnClick_Speed
    /// </summary>
    /// <param name="sender"></param>
    /// <param name="e"></param>
    private void OnClick_Speed(System.Object sender, System.Object e)
    {
        if (sender == null) { return; }
        UIButtonDelegate btnDelegate = sender as UIButtonDelegate;
        if (btnDelegate == null) { return; }

        // From 1 the rate becomes 2, from 2 it becomes 4, and from 4 it returns to 1. Rates 2 and
        // 4 share one background sprite and rate 1 uses the other, so the sprite changes only when
        // entering 2 or returning to 1.
        switch (speedRate)
        {
            case 1: speedRate = 2;
                // The name check skips SetSprite when the sprite already matches, as when stepping
                // from 2 to 4.
                if (SSprite_Speed_BG.spriteName != "BTN_001_N")
                {
                    GlobalFunction.SetSprite(SSprite_Speed_BG, "BTN_001_N", string.Empty);
                }
                break;
            case 2: speedRate = 4;
                if (SSprite_Speed_BG.spriteName != "BTN_001_N")
                {
                    GlobalFunction.SetSprite(SSprite_Speed_BG, "BTN_001_N", string.Empty);
                }
                break;
            case 4: speedRate = 1;
                if (SSprite_Speed_BG.spriteName != "BTN_008_N")
                {
                    GlobalFunction.SetSprite(SSprite_Speed_BG, "BTN_008_N", string.Empty);
                }
                break;
        }
        // Runs after the switch. For example, leaving rate 2 writes "X4" and sets UpdateTime to 4.
        Lbl_SpeedRate.text = string.Format(speedRateFormat, speedRate);
        Main.Instance.UpdateTime = speedRate;
    }
    #endregion

    #region public Function
    /// <summary>
    /// Shows the OK and play-again buttons and hides speed. The rate reset means leaving the speed
    /// layout restores UpdateTime to 1.
    /// </summary>
    public void SetPlayAgainStyle()
    {
        Btn_Back.gameObject.SetActive(true);
        Btn_PlayAgain.gameObject.SetActive(true);
        Btn_Speed.gameObject.SetActive(false);
        NormalizeSpeedRate();
    }
    /// <summary>
    /// Shows only the speed button, starting again from rate 1 and its sprite.
    /// </summary>
    public void SetSpeedStyle()
    {
        Btn_Back.gameObject.SetActive(false);
        Btn_PlayAgain.gameObject.SetActive(false);
        Btn_Speed.gameObject.SetActive(true);
        NormalizeSpeedRate();
    }
    /// <summary>
    /// Each open restarts at rate 1, so a reopened panel never shows a leftover multiplier.
    /// </summary>
    public override void Open()
    {
        base.Open();
        NormalizeSpeedRate();
        Lbl_SpeedRate.text = string.Format(speedRateFormat, speedRate);
    }
    public override void Open(UIButtonPlayAnimation AniPlayer)
    {
        base.Open(AniPlayer);
        NormalizeSpeedRate();
        Lbl_SpeedRate.text = string.Format(speedRateFormat, speedRate);
    }
    public override void Close()
    {
        base.Close();
        NormalizeSpeedRate();
    }
    public override void Close(UIButtonPlayAnimation AniPlayer)
    {
        // During a restart the animated close is skipped in favour of the immediate base close.
        if (Main.GameStatus == EGameStatus.ReStartGame)
        {
            base.Close();
        }
        else
        { 
        base.Close(AniPlayer);
        }

        // Whichever close path runs, the rate and Main.Instance.UpdateTime go back to 1, so
        // closing the panel does not leave UpdateTime raised.
        NormalizeSpeedRate();
    }
    #endregion

    /// <summary>
    /// Resets four things together: the multiplier, the shared Main.Instance.UpdateTime, the rate
    /// label and the speed background sprite. This keeps all four consistent at rate 1. The sprite
    /// is reassigned only when its name differs.
    /// </summary>
    private void NormalizeSpeedRate()
    {
        speedRate = 1;
        Main.Instance.UpdateTime = 1;
        Lbl_SpeedRate.text = string.Format(speedRateFormat, speedRate);
        if (SSprite_Speed_BG.spriteName != "BTN_008_N")
        {
            GlobalFunction.SetSprite(SSprite_Speed_BG, "BTN_008_N", string.Empty);
        }
    }
}
