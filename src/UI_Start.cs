/*
 * Runs the start screen: on Awake it searches every child component, including inactive ones, and
 * stores each in a public field chosen by its GameObject name and component type. It then places
 * the panel, gives the build and battle delegate buttons distinct tags, and routes both clicks to
 * Click. Opening the screen through either Open overload starts background music. Click reads the
 * sender's tag to choose a path: the build path switches the game status and loads the build city,
 * and the battle path turns the selected mission entry into a mission fight request.
 */
using UnityEngine;

public class UI_Start : UIBase
{
	/// <summary>
	/// Init assigns these values to the two button delegates and Click switches on them, so each
	/// button's value must differ from the other's.
	/// </summary>
	private	const	int		TAG_DELEGATE_BUILD	= 1;
	private	const	int		TAG_DELEGATE_BATTLE	= 2;
	private	const	int		TAG_DELEGATE_MAIN	= 3;
	
	/// <summary>
	/// Init moves the panel to these local x and y values and keeps its current z.
	/// </summary>
	private const float DefaultPosX = 0.0f;
	private const float DefaultPosY = 0.0f;
	
	//--------------------------------------------------
	// Link Components
	//--------------------------------------------------
    
	/// <summary>
	/// UIButton 인 Btn_Build 입니다.
	/// </summary>
	public UIButton Btn_Build; 
   
	/// <summary>
	/// UIButtonScale 인 Btn_Build_Scale 입니다.
	/// </summary>
	public UIButtonScale Btn_Build_Scale;
					
	/// <summary>
	/// UIButtonOffset 인 Btn_Build_Offset 입니다.
	/// </summary>
	public UIButtonOffset Btn_Build_Offset;
					
	/// <summary>
	/// UIButtonSound 인 Btn_Build_Sound 입니다.
	/// </summary>
	public UIButtonSound Btn_Build_Sound;
					
	/// <summary>
	/// UIButtonDelegate 인 Btn_Build_Delegate 입니다.
	/// </summary>
	public UIButtonDelegate Btn_Build_Delegate;
   
	/// <summary>
	/// UISlicedSprite 인 SSprite_BuildBG 입니다.
	/// </summary>
	public UISlicedSprite SSprite_BuildBG; 
   
	/// <summary>
	/// UILabel 인 Lbl_Build 입니다.
	/// </summary>
	public UILabel Lbl_Build; 
   
	/// <summary>
	/// UILabel 인 Lbl_Welcome 입니다.
	/// </summary>
	public UILabel Lbl_Welcome; 
    
	/// <summary>
	/// UIButton 인 Btn_Battle 입니다.
	/// </summary>
	public UIButton Btn_Battle; 
   
	/// <summary>
	/// UIButtonScale 인 Btn_Battle_Scale 입니다.
	/// </summary>
	public UIButtonScale Btn_Battle_Scale;
					
	/// <summary>
	/// UIButtonOffset 인 Btn_Battle_Offset 입니다.
	/// </summary>
	public UIButtonOffset Btn_Battle_Offset;
					
	/// <summary>
	/// UIButtonSound 인 Btn_Battle_Sound 입니다.
	/// </summary>
	public UIButtonSound Btn_Battle_Sound;
					
	/// <summary>
	/// UIButtonDelegate 인 Btn_Battle_Delegate 입니다.
	/// </summary>
	public UIButtonDelegate Btn_Battle_Delegate;
   
	/// <summary>
	/// UISlicedSprite 인 SSprite_BattleBG 입니다.
	/// </summary>
	public UISlicedSprite SSprite_BattleBG; 
   
	/// <summary>
	/// UILabel 인 Lbl_Battle 입니다.
	/// </summary>
	public UILabel Lbl_Battle; 
    
	/// <summary>
	/// UIPopupList 인 PList_Mission 입니다.
	/// </summary>
	public UIPopupList PList_Mission; 
   
	/// <summary>
	/// UIButton 인 PList_Mission_Button 입니다.
	/// </summary>
	public UIButton PList_Mission_Button; 
					
	/// <summary>
	/// UIButtonSound 인 PList_Mission_Sound 입니다.
	/// </summary>
	public UIButtonSound PList_Mission_Sound;
   
	/// <summary>
	/// UILabel 인 Lbl_Mission 입니다.
	/// </summary>
	public UILabel Lbl_Mission; 
   
	/// <summary>
	/// UISlicedSprite 인 SSprite_Mission 입니다.
	/// </summary>
	public UISlicedSprite SSprite_Mission; 
   
	/// <summary>
	/// UISlicedSprite 인 SSprite_BG_2 입니다.
	/// </summary>
	public UISlicedSprite SSprite_BG_2; 
   
	/// <summary>
	/// UISlicedSprite 인 SSprite_BG_1 입니다.
	/// </summary>
	public UISlicedSprite SSprite_BG_1; 
	    	   
	//--------------------------------------------------
	// Execute Functions
	//--------------------------------------------------
	void StartComponentLinks()
    {	
        // Passing true includes components on inactive children, so widgets that start hidden are
        // still linked.
        MonoBehaviour[] widgets = gameObject.GetComponentsInChildren<MonoBehaviour>(true);		        
		
		for ( int i = 0 ; i < widgets.Length ; ++i )
		{	    
			// One GameObject can hold several components, so the name picks a group of fields and
			// a type test then picks the field within that group.
			switch ( widgets[i].gameObject.name )
		    {
				case "Btn_Build":
                    // In the else-if chain a component fills at most one field, and components of
                    // other types on the same object are skipped. If two objects share a name, the
                    // one visited later overwrites the field.
                    if ( widgets[i] is UIButton )
                	{
			            Btn_Build = widgets[i] as UIButton;				  
					}
					else if ( widgets[i] is UIButtonScale )
					{
						Btn_Build_Scale = widgets[i] as UIButtonScale;
					}
					else if ( widgets[i] is UIButtonOffset )
					{
						Btn_Build_Offset = widgets[i] as UIButtonOffset;
					}
					else if ( widgets[i] is UIButtonSound )
					{
						Btn_Build_Sound = widgets[i] as UIButtonSound;
					}
					else if ( widgets[i] is UIButtonDelegate )
					{
						Btn_Build_Delegate = widgets[i] as UIButtonDelegate;
					}
			    break;
                
			    case "SSprite_BuildBG":
				    SSprite_BuildBG = widgets[i] as UISlicedSprite; 
                break;
                			
				case "Lbl_Build":
	                Lbl_Build = widgets[i] as UILabel;				  
			    break;
                			
				case "Lbl_Welcome":
	                Lbl_Welcome = widgets[i] as UILabel;				  
			    break;
                			
				case "Btn_Battle":
                    if ( widgets[i] is UIButton )
                	{
			            Btn_Battle = widgets[i] as UIButton;				  
					}
					else if ( widgets[i] is UIButtonScale )
					{
						Btn_Battle_Scale = widgets[i] as UIButtonScale;
					}
					else if ( widgets[i] is UIButtonOffset )
					{
						Btn_Battle_Offset = widgets[i] as UIButtonOffset;
					}
					else if ( widgets[i] is UIButtonSound )
					{
						Btn_Battle_Sound = widgets[i] as UIButtonSound;
					}
					else if ( widgets[i] is UIButtonDelegate )
					{
						Btn_Battle_Delegate = widgets[i] as UIButtonDelegate;
					}
			    break;
                
			    case "SSprite_BattleBG":
				    SSprite_BattleBG = widgets[i] as UISlicedSprite; 
                break;
                			
				case "Lbl_Battle":
	                Lbl_Battle = widgets[i] as UILabel;				  
			    break;
                			
				case "PList_Mission":
                    // The mission object carries the popup list together with its own button and
                    // sound components, and the type tests separate them.
                    if ( widgets[i] is UIPopupList )
                	{
			            PList_Mission = widgets[i] as UIPopupList;				  
					}
					else if ( widgets[i] is UIButton )
                	{
			            PList_Mission_Button = widgets[i] as UIButton;				  
					}
					else if ( widgets[i] is UIButtonSound )
					{
						PList_Mission_Sound = widgets[i] as UIButtonSound;
					}
			    break;
                			
				case "Lbl_Mission":
	                Lbl_Mission = widgets[i] as UILabel;				  
			    break;
                
			    case "SSprite_Mission":
				    SSprite_Mission = widgets[i] as UISlicedSprite; 
                break;
                
			    case "SSprite_BG_2":
				    SSprite_BG_2 = widgets[i] as UISlicedSprite; 
                break;
                
			    case "SSprite_BG_1":
				    SSprite_BG_1 = widgets[i] as UISlicedSprite; 
                break;
                
			    default:
                break;
		    }
		}        
    }
    
    /// <summary>
    /// Linking has to run before Init, because Init uses the delegate and sprite fields that
    /// linking fills.
    /// </summary>
    public void Awake()
    {
        StartComponentLinks();
        Init();
    }
    
    public void Init()
    {
        transform.localPosition = new Vector3(DefaultPosX, DefaultPosY, transform.localPosition.z);

		// These tags are the only thing Click uses to tell the two buttons apart.
		Btn_Build_Delegate.Tag = TAG_DELEGATE_BUILD;
		Btn_Battle_Delegate.Tag = TAG_DELEGATE_BATTLE;

		// Both buttons share one handler, which receives the clicked delegate as Sender.
		Btn_Build_Delegate.OnClick_Event = Click;
		Btn_Battle_Delegate.OnClick_Event = Click;
		
		// The atlas is looked up by the texture key and then applied together with the sprite name
		// inside it.
		UIAtlas Atlas = Main.TextureManager.GetAtlasFromTexture("LOGO");
		SSprite_BG_2.atlas = Atlas;
		SSprite_BG_2.spriteName = "LOGO";
    }
    
	public override void Open()
	{
		// The base class does the opening, and the music starts only after that.
		base.Open();
		
		// BGM 세팅
		Main.SoundManager.PlayBattleBGM();
	}
	
	public override void Open(UIButtonPlayAnimation AniPlayer)
	{
		// This overload passes the animation player on to the base class and then starts the same
		// music as the plain Open.
		base.Open(AniPlayer);
		
		// BGM 세팅
		Main.SoundManager.PlayBattleBGM();
	}
    
    public void Click(object Sender, object e)
	{				
		// Click returns without doing anything when the sender is null or is not a
		// UIButtonDelegate, so a tag is read only from a real button.
		if ( Sender == null ) return;
		
		UIButtonDelegate button = Sender as UIButtonDelegate;
		
		if ( button == null ) return;
		
		switch ( button.Tag )
		{
			case TAG_DELEGATE_BUILD:
				// The camera size and game status are set and the building mode is cleared before
				// the build city scene loads.
				GlobalFunction.MapCameraSize = 450.0f;
				Main.GameStatus = EGameStatus.Build;
				
				BuildingManager.Inst.ClearMode();
				Main.SceneManager.LoadBuildCity();
			break;
			
			case TAG_DELEGATE_BATTLE:
			
				// A negative index means no entry is selected, and the method then returns before
				// the game status changes.
				int MissionIndex = PList_Mission.selectIndex;
				if ( MissionIndex < 0 ) return;
				
				Main.GameStatus = EGameStatus.Battle;
				// The zero-based popup index is shifted by one before conversion, so selecting the
				// third entry (index 2) sends mission 3.
				MissionBattleObj MBO = new MissionBattleObj(GlobalFunction.Int_To_Byte(MissionIndex+1), 0, 0);
				Main.FightDataManager.ViewCity(FightDataManage.Kind.Mission, MBO, FightDataManage.ExitKind.None);
			break;
		}
	}
}
