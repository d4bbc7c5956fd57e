/*
 * Holds static state and layout constants for the mail box UI. Because these fields are static,
 * the counters, timestamps and flags keep their values across instances, and every instance shares
 * the same layout and color values.
 */
using UnityEngine;
using System;

public partial class UI_MailBox : UIBase
{
	public static ushort GetResearchItemId = 0 ;
	public static int GoalPoint = 0 ;
	public static bool isGetPointLock = false ;
	/// <summary>
	/// Starting at DateTime.MinValue makes any real time compare as later than this value.
	/// </summary>
	public static DateTime RefreshTime = DateTime.MinValue ;
	public static buyKind buyHelperKind = buyKind.NotBuy;
	public static bool helpTimeOut = true;
	
	/// <summary>
	/// The shown position is 120 units lower than the hidden one. The clip height on the matching
	/// lines shrinks by the same 120 (555 to 435), so each pair must be changed together.
	/// </summary>
	private static Vector3 m_Hide30DayMailListPanelPos = new Vector3(0, -70 , 0) ;
	private static Vector3 m_Show30DayMailListPanelPos = new Vector3(0, -190 , 0) ;
	private static Vector4 m_Hide30DayMailListPanelClipRange = new Vector4( 0 , 0 , 1000 , 555) ;
	private static Vector4 m_Show30DayMailListPanelClipRange = new Vector4( 0 , 65 , 1000 , 435) ;	

	/// <summary>
	/// new DateTime() equals DateTime.MinValue.
	/// </summary>
	public static DateTime HelpStartTime = new DateTime();
	public static DateTime HelpEndTime = new DateTime();
	public static bool helpHasPoint = false;
	
	public static int LastAwardCount = 0 ;
	
	private static string Name_Alliance_Cell = "AllianceMail" ;
	private static string Name_Btn_Cell = "ResearchCell" ;
	
	/// <summary>
	/// Entry i of each sprite array pairs with entry i of the matching label array.
	/// </summary>
	private static Vector3[] MsgItemSpitePos_Fudai = new Vector3[]{
		new Vector3(18.5f , 49 , -2) ,
		new Vector3(170 , 49 , -2) ,
		new Vector3(330 , 49 , -2) ,
	} ;
	private static Vector3[] MsgItemLblPos_Fudai = new Vector3[]{
		new Vector3(56 , 45 , -5) ,
		new Vector3(210 , 45 , -5) ,
		new Vector3(365 , 45 , -5) ,
	} ;
	private static Vector3[] MsgItemSpitePos_Res = new Vector3[]{
		new Vector3(95 , 49 , -2) ,
		new Vector3(264 , 49 , -2) ,
	} ;
	private static Vector3[] MsgItemLblPos_Res = new Vector3[]{
		new Vector3(117 , 45 , -5) ,
		new Vector3(290 , 45 , -5) ,
	} ;
	/// <summary>
	/// Holds the same two slots as the Res arrays, plus an extra slot on the left at x -74.
	/// </summary>
	private static Vector3[] MsgItemSpitePos_Res1 = new Vector3[]{
		new Vector3(-74 , 49 , -2) ,
		new Vector3(95 , 49 , -2) ,
		new Vector3(264 , 49 , -2) ,
	} ;
	private static Vector3[] MsgItemLblPos_Res1 = new Vector3[]{
		new Vector3(-56 , 45 , -5) ,
		new Vector3(117 , 45 , -5) ,
		new Vector3(290 , 45 , -5) ,
	} ;
	
	/// <summary>
	/// Dividing by 255 maps byte-style channels into Color's 0–1 range, so 221 becomes about 0.867.
	/// </summary>
	public static Color InviteCodeColor = new Color( 255, 251, 221, 255)/255 ;
	private static Color SelectBtnColor = new Color( 0.6745098f, 1.0f, 1.0f) ;
	private static Color SelectBarColor = new Color( 0.19215687f, 0.5647059f, 1.0f) ;
	private static Color SelectLblColor = new Color( 0, 0.078431375f, 0.30980393f) ;
	private static Color SelectItemLblColor = new Color( 0.2784314f, 0.9098039f, 1.0f) ;

	/// <summary>
	/// Each UnSelect color mirrors the Select color of the same role above.
	/// </summary>
	private static Color UnSelectBtnColor = new Color( 0.99215686f, 0.94509804f, 0.7882353f) ;
	private static Color UnSelectBarColor = new Color( 1.0f, 0.7921569f, 0.23921569f) ;
	private static Color UnSelectLblColor = new Color( 0.35686275f, 0.16470589f, 0.14117648f) ;
	private static Color UnSelectItemLblColor = new Color( 1.0f, 0.7921569f, 0.23921569f) ;
	
	private static ResearchKind CurrentResearchKind = ResearchKind.normal ;
}
