/*
 * Builds a two-option payment chooser. Awake first links the serialized fields to child components
 * by object name and type. Init then routes three clickable objects, the Google Play button, the
 * MyCard button and the background sprite, to one click handler and tells them apart by tag.
 * Callers supply the actions and the MyCard points text through Setup. A handled click runs the
 * matching action, if one is set, and then closes the panel.
 */
using UnityEngine;
using System;

public class UI_Payment : UIBase
{
    #region Value
    #region 00_Google_Play          Google付費
    //Google付費
    [GameObjectAssign("Btn_GooglePlay", typeof(UIButton))]
    public UIButton Btn_GooglePlay;
    [GameObjectAssign("Btn_GooglePlay", typeof(UIButtonScale))]
    public UIButtonScale Btn_GooglePlay_Scale;
    [GameObjectAssign("Btn_GooglePlay", typeof(UIButtonOffset))]
    public UIButtonOffset Btn_GooglePlay_Offset;
    [GameObjectAssign("Btn_GooglePlay", typeof(UIButtonDelegate))]
    public UIButtonDelegate Btn_GooglePlay_Delegate;

    [GameObjectAssign("Btn_GooglePlay_Lbl", typeof(UILabel))]
    public UILabel Lbl_GooglePlay;
    #endregion

    #region 01_MyCard               MyCard付費
    //MyCard付費
    [GameObjectAssign("Btn_MyCard", typeof(UIButton))]
    public UIButton Btn_MyCard;
    [GameObjectAssign("Btn_MyCard", typeof(UIButtonScale))]
    public UIButtonScale Btn_MyCard_Scale;
    [GameObjectAssign("Btn_MyCard", typeof(UIButtonOffset))]
    public UIButtonOffset Btn_MyCard_Offset;
    [GameObjectAssign("Btn_MyCard", typeof(UIButtonDelegate))]
    public UIButtonDelegate Btn_MyCard_Delegate;

    [GameObjectAssign("Btn_MyCard_Lbl", typeof(UILabel))]
    public UILabel Lbl_MyCard;

    [GameObjectAssign("Btn_MyCardPoint_Lbl", typeof(UILabel))]
    public UILabel Lbl_MyCard_Points;
    #endregion
    //BG
    [GameObjectAssign("Lbl_Title",typeof(UILabel))]
    public UILabel Lbl_PaymentTitle;
    [GameObjectAssign("SSprite_BBG", typeof(UISlicedSprite))]
    public UISlicedSprite SSprite_PaymentUI_BBG;
    [GameObjectAssign("SSprite_BBG", typeof(UIButtonDelegate))]
    public UIButtonDelegate SSprite_PaymentUI_BBG_Delegate;

    /// <summary>
    /// Run by the Google Play button. Setup replaces it only when given a non-null delegate, and
    /// both Close overloads reset it to null.
    /// </summary>
    public event Action First;
    /// <summary>
    /// Run by the MyCard button. Neither Close overload clears it, so a later Setup with a null
    /// secondDelegate keeps the earlier action.
    /// </summary>
    public event Action Second;

    /// <summary>
    /// Tag values stored on each UIButtonDelegate in Init and switched on in Onclick_Event. They
    /// must stay distinct, because a duplicate would send two buttons down the same case.
    /// </summary>
    private const	Int32 TAG_BUTTON_BACK           = 00;
    private const	Int32 TAG_BUTTON_GOOGLE_PLAY     = 01;
    private const   Int32 TAG_BUTTON_MY_CARD        = 02;
    #endregion

    #region Unity_Life_Function
    private void StartComponentLinks()
    {
        // Passing true includes inactive children, so the links resolve even when parts of the
        // panel start hidden.
        MonoBehaviour[] monos = gameObject.GetComponentsInChildren<MonoBehaviour>(true);
        for (int i = 0; i < monos.Length; i++)
        {
            switch (monos[i].gameObject.name)
            {
                // One object carries several components, so the type chain picks the field for
                // each one. A component of none of these types is ignored.
                case "Btn_GooglePlay":
                    if (monos[i] is UIButton) { Btn_GooglePlay = monos[i] as UIButton; }
                    else if (monos[i] is UIButtonScale) { Btn_GooglePlay_Scale = monos[i] as UIButtonScale; }
                    else if (monos[i] is UIButtonOffset) { Btn_GooglePlay_Offset = monos[i] as UIButtonOffset; }
                    else if (monos[i] is UIButtonDelegate) { Btn_GooglePlay_Delegate = monos[i] as UIButtonDelegate; }
                    break;
                case "Btn_GooglePlay_Lbl":
                    Lbl_GooglePlay = monos[i] as UILabel;
                    break;
                case "Btn_MyCard":
                    if (monos[i] is UIButton) { Btn_MyCard = monos[i] as UIButton; }
                    else if (monos[i] is UIButtonScale) { Btn_MyCard_Scale = monos[i] as UIButtonScale; }
                    else if (monos[i] is UIButtonOffset) { Btn_MyCard_Offset = monos[i] as UIButtonOffset; }
                    else if (monos[i] is UIButtonDelegate) { Btn_MyCard_Delegate = monos[i] as UIButtonDelegate; }
                    break;
                case "Btn_MyCard_Lbl":
                    Lbl_MyCard = monos[i] as UILabel;
                    break;
                case "Btn_MyCardPoint_Lbl":
                    Lbl_MyCard_Points = monos[i] as UILabel;
                    break;
                case "Lbl_Title":
                    Lbl_PaymentTitle = monos[i] as UILabel;
                    break;
                case "SSprite_BBG":
                    if (monos[i] is UISlicedSprite) { SSprite_PaymentUI_BBG = monos[i] as UISlicedSprite; }
                    else if (monos[i] is UIButtonDelegate) { SSprite_PaymentUI_BBG_Delegate = monos[i] as UIButtonDelegate; }
                    break;
            }
        }
    }
    #endregion

    public void Init()
    {
        // Assigned with = rather than +=, so calling Init again replaces the handler instead of
        // stacking it. The delegate fields must already be linked.
        Btn_GooglePlay_Delegate.OnClick_Event = Onclick_Event;
        Btn_GooglePlay_Delegate.Tag           = TAG_BUTTON_GOOGLE_PLAY;

        Btn_MyCard_Delegate.OnClick_Event = Onclick_Event;
        Btn_MyCard_Delegate.Tag           = TAG_BUTTON_MY_CARD;

        // The background sprite is clickable too and is tagged as back, so tapping it runs no
        // action and only closes the panel.
        SSprite_PaymentUI_BBG_Delegate.OnClick_Event = Onclick_Event;
        SSprite_PaymentUI_BBG_Delegate.Tag           = TAG_BUTTON_BACK;
        SetUIText(Lbl_PaymentTitle, "付費方式");
        SetUIText(Lbl_GooglePlay, "Google Play");
        SetUIText(Lbl_MyCard, "My Card");
    }
    public void Awake()
    {
        // Init reads the fields that this call fills, so it has to run second.
        StartComponentLinks();
        Init();
    }

    public override void Open()
    {
        base.Open();
    }
    public override void Open(UIButtonPlayAnimation AniPlayer)
    {
        base.Open(AniPlayer);
    }
    public override void Close()
    {
        base.Close();

        First = null;
    }
    public override void Close(UIButtonPlayAnimation AniPlayer)
    {
        // During a restart the animated close is skipped in favour of the immediate base close.
        // Either path ends by clearing First.
        if (Main.GameStatus == EGameStatus.ReStartGame)
        {
            base.Close();
        }
        else
        {
            base.Close(AniPlayer);
        }

        First = null;
    }

    /// <summary>
    /// A null delegate leaves the existing event value untouched rather than clearing it. MyCard_Lb
    /// is written straight into the points label.
    /// </summary>
    public void Setup(string MyCard_Lb, Action firstDelegate, Action secondDelegate)
    {
        if (firstDelegate != null)
        {
            First = new Action(firstDelegate);
        }
        if (secondDelegate != null)
        {
            Second = new Action(secondDelegate);
        }

        SetUIText(Lbl_MyCard_Points, MyCard_Lb);
    }

    private void Onclick_Event(System.Object Sender, System.Object e)
    {
        // Only UIButtonDelegate senders are handled. Anything else returns before Close, leaving
        // the panel open.
        if (Sender == null) { return; }
        UIButtonDelegate ubd = Sender as UIButtonDelegate;
        if (ubd == null) { return; }

        switch (ubd.Tag)
        {
            case TAG_BUTTON_BACK:
                break;

            case TAG_BUTTON_GOOGLE_PLAY:
                {
                    if (First != null)
                    {
                        First();
                    }
                }
                break;
            case TAG_BUTTON_MY_CARD:
                {
                    if (Second != null)
                    {
                        Second();
                    }
                }
                break;

            // Reached only by a tag outside the three constants, which Init never assigns. It
            // shows a coming-soon message box and still closes the panel.
            default:
                {
                    GlobalFunction.MessageBox(CONSTSTRING.UI_MB_UNTITLED, CONSTSTRING.UI_MAIN_COMINGSOON, null, 0);
                }
                break;
        }
        // Runs after every handled tag and after the action has run, so First is invoked before
        // Close sets it to null.
        Close();
    }
    public void SetUIText(UILabel label, string text)
    {
        label.text = text;
    }
}
