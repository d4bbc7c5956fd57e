/*
 * Shows a confirmation dialog with a title, a message taken from the mail table, and OK and Cancel
 * buttons. On Awake it first binds its public fields to child components by game-object name, then
 * fills the texts and subscribes the click handlers, so Init needs every field it touches to have
 * been found. OK closes the dialog and then reports result 1 to the building manager, while Cancel
 * only closes it.
 */
using UnityEngine;

public class UI_Build_OK_Message : UIBase 
{
	public UIPanel Pnl_MB;//面版
	public UIButton Btn_Cancel;//取消_鈕
	public UIButtonScale Btn_Cancel_Scale;
	public UIButtonOffset Btn_Cancel_Offset;
	public UIButtonSound Btn_Cancel_Sound;
	public UIButtonDelegate Btn_Cancel_Delegate;
	public UILabel Btn_Cancel_Lbl;//取消_鈕_文字訊息
	public UISprite Btn_Cancel_SSprite_BG;//取消_鈕_圖片_背景
	public UIButton Btn_OK;//確定_鈕
	public UIButtonScale Btn_OK_Scale;
	public UIButtonOffset Btn_OK_Offset;
	public UIButtonSound Btn_OK_Sound;
	public UIButtonDelegate Btn_OK_Delegate;
	public UILabel Btn_OK_Lbl;//確定_鈕_文字訊息
	public UISprite Btn_OK_SSprite_BG;//確定_鈕_圖片_背景
	public UILabel Lbl_Message;//訊息文字
	public UISprite SSprite_Base;//底
	public UILabel Lbl_Title;//標題
	public UISprite SSprite_WirteBG;//白底
	public UISprite SSprite_BG;//紙底
	
    /// <summary>
    /// Binds fields by scanning every MonoBehaviour under this object, inactive ones included, and
    /// matching on the owning game object's name. Names such as Btn_Cancel carry several
    /// components, so type tests send each one to its own field and skip components of any other
    /// type. For single-field names the `as` cast gives null when the type differs, and a later
    /// component under the same name overwrites an earlier one, so such objects should hold exactly
    /// one MonoBehaviour.
    /// </summary>
    void StartComponentLinks()
    {
        UnityEngine.MonoBehaviour[] Coms = gameObject.GetComponentsInChildren<UnityEngine.MonoBehaviour>(true);
        for (int i = 0; i < Coms.Length; ++i)
        {
            string name = Coms[i].gameObject.name;
            switch (name)
            {
                #region "Pnl_MB"
                case "Pnl_MB":
                    Pnl_MB = Coms[i] as UIPanel;
                    continue;
                #endregion
                #region "Btn_Cancel"
                case "Btn_Cancel":
                    if (Coms[i] is UIButton)
                    {
                        Btn_Cancel = Coms[i] as UIButton;
                        continue;
                    }
                    if (Coms[i] is UIButtonScale)
                    {
                        Btn_Cancel_Scale = Coms[i] as UIButtonScale;
                        continue;
                    }
                    if (Coms[i] is UIButtonOffset)
                    {
                        Btn_Cancel_Offset = Coms[i] as UIButtonOffset;
                        continue;
                    }
                    if (Coms[i] is UIButtonSound)
                    {
                        Btn_Cancel_Sound = Coms[i] as UIButtonSound;
                        continue;
                    }
                    if (Coms[i] is UIButtonDelegate)
                    {
                        Btn_Cancel_Delegate = Coms[i] as UIButtonDelegate;
                        continue;
                    }
                    continue;
                #endregion
                #region "Btn_Cancel_Lbl"
                case "Btn_Cancel_Lbl":
                    Btn_Cancel_Lbl = Coms[i] as UILabel;
                    continue;
                #endregion
                #region "Btn_Cancel_SSprite_BG"
                case "Btn_Cancel_SSprite_BG":
                    Btn_Cancel_SSprite_BG = Coms[i] as UISprite;
                    continue;
                #endregion
                #region "Btn_OK"
                case "Btn_OK":
                    if (Coms[i] is UIButton)
                    {
                        Btn_OK = Coms[i] as UIButton;
                        continue;
                    }
                    if (Coms[i] is UIButtonScale)
                    {
                        Btn_OK_Scale = Coms[i] as UIButtonScale;
                        continue;
                    }
                    if (Coms[i] is UIButtonOffset)
                    {
                        Btn_OK_Offset = Coms[i] as UIButtonOffset;
                        continue;
                    }
                    if (Coms[i] is UIButtonSound)
                    {
                        Btn_OK_Sound = Coms[i] as UIButtonSound;
                        continue;
                    }
                    if (Coms[i] is UIButtonDelegate)
                    {
                        Btn_OK_Delegate = Coms[i] as UIButtonDelegate;
                        continue;
                    }
                    continue;
                #endregion
                #region "Btn_OK_Lbl"
                case "Btn_OK_Lbl":
                    Btn_OK_Lbl = Coms[i] as UILabel;
                    continue;
                #endregion
                #region "Btn_OK_SSprite_BG"
                case "Btn_OK_SSprite_BG":
                    Btn_OK_SSprite_BG = Coms[i] as UISprite;
                    continue;
                #endregion
                #region "Lbl_Message"
                case "Lbl_Message":
                    Lbl_Message = Coms[i] as UILabel;
                    continue;
                #endregion
                #region "SSprite_Base"
                case "SSprite_Base":
                    SSprite_Base = Coms[i] as UISprite;
                    continue;
                #endregion
                #region "Lbl_Title"
                case "Lbl_Title":
                    Lbl_Title = Coms[i] as UILabel;
                    continue;
                #endregion
                #region "SSprite_WirteBG"
                case "SSprite_WirteBG":
                    SSprite_WirteBG = Coms[i] as UISprite;
                    continue;
                #endregion
                #region "SSprite_BG"
                case "SSprite_BG":
                    SSprite_BG = Coms[i] as UISprite;
                    continue;
                    #endregion
            }
        }
    }
    public void Awake()
    {
        // Linking must run before Init, because Init writes to the labels and delegates found
        // here, and it fails on the first one that is still null.
        StartComponentLinks();
        Init();
    }
	
	private void Init()
	{
        Lbl_Title.text = CONSTSTRING.BUILDMODE_TITLE;
        // The message body comes from mail table entry 501 rather than from a constant string, so
        // changing that table row changes the dialog text.
        Lbl_Message.text = Main.TableManager.GetMailData(501).message;
        Btn_OK_Lbl.text = CONSTSTRING.BUILDMODE_RECYCLE_OK;
        Btn_Cancel_Lbl.text = CONSTSTRING.BUILDMODE_RECYCLE_CANCEL;

        // Handlers are added with +=, so each extra call of Init would add another subscription
        // and make a click fire twice; Awake calls Init once.
        Btn_OK_Delegate.OnClick_Event += OnOKClick;
        Btn_Cancel_Delegate.OnClick_Event += OnCancelClick;
    }

    private void OnOKClick(object sender, object e)
    {
        // The dialog closes before the result is sent, so it is hidden whatever the send does; 1
        // is the only value this class passes to SendBuildResult.
        Close();
        Main.BuildingManager.SendBuildResult(1);
    }

    private void OnCancelClick(object sender, object e)
    {
        // Cancel sends nothing to the building manager; it only hides the dialog.
        Close();
    }
}
