/*
 * Shows a small floating panel for one NPC unit, with its level and two equipment slots, and keeps
 * the panel over the unit on screen. Awake links child widgets by name and then prepares them
 * hidden. SetUI fills the panel and records the unit's render object as Target. UpdateUI
 * re-projects the panel onto Target on each call and closes the UI once Target's UIUnit is null.
 * SetUI must run before UpdateUI, because positioning reads Target.
 */
using UnityEngine;
public class UI_UnitInfo : UIBase
{
    public UISlicedSprite SSprite_BBG;
    public UIButtonDelegate SSprite_BBG_Delegate;
    public UISprite SSprite_Bar;
    public UILabel Lbl_LV;

    public UISprite Equi1_Icon;
    public UISprite Equi1_BG1;
    public UISprite Equi1_Star1;
    public UISprite Equi1_Star2;
    public UISprite Equi1_Star3;

    public UISprite Equi2_Icon;
    public UISprite Equi2_BG1;
    public UISprite Equi2_Star1;
    public UISprite Equi2_Star2;
    public UISprite Equi2_Star3;

    /// <summary>
    /// Render object of the unit being shown; SetUI sets it and every reposition reads it.
    /// </summary>
    private RenderContral Target;
    /// <summary>
    /// Last computed panel position in UI world space, with z held at 0.
    /// </summary>
    private Vector3 LastPos;

    /// <summary>
    /// Assigns fields from child components found by game object name, inactive ones included. If
    /// two children share a name, the later one in the array wins.
    /// </summary>
    void StartComponentLinks()
    {
        MonoBehaviour[] array = gameObject.GetComponentsInChildren<MonoBehaviour>(true);
        for (int i = 0; i < array.Length; i++)
        {
            switch (array[i].gameObject.name)
            {
                case "SSprite_BBG":
                    // The background object carries both a sliced sprite and a button delegate, so
                    // a type test decides which field gets each component. Unity's bool conversion
                    // on Object makes a failed cast test false.
                    if(array[i] as UISlicedSprite) SSprite_BBG = array[i] as UISlicedSprite;
                    else if (array[i] as UIButtonDelegate) SSprite_BBG_Delegate = array[i] as UIButtonDelegate;
                    break;
                case "SSprite_Bar":
                    SSprite_Bar = array[i] as UISprite;
                    break;
                case "Lbl_LV":
                    Lbl_LV = array[i] as UILabel;
                    break;

                case "Equi1_Icon":
                    Equi1_Icon = array[i] as UISprite;
                    break;
                case "Equi1_BG1":
                    Equi1_BG1 = array[i] as UISprite;
                    break;
                case "Equi1_Star1":
                    Equi1_Star1 = array[i] as UISprite;
                    break;
                case "Equi1_Star2":
                    Equi1_Star2 = array[i] as UISprite;
                    break;
                case "Equi1_Star3":
                    Equi1_Star3 = array[i] as UISprite;
                    break;

                case "Equi2_Icon":
                    Equi2_Icon = array[i] as UISprite;
                    break;
                case "Equi2_BG1":
                    Equi2_BG1 = array[i] as UISprite;
                    break;
                case "Equi2_Star1":
                    Equi2_Star1 = array[i] as UISprite;
                    break;
                case "Equi2_Star2":
                    Equi2_Star2 = array[i] as UISprite;
                    break;
                case "Equi2_Star3":
                    Equi2_Star3 = array[i] as UISprite;
                    break;


            }
        }
    }

    public void Awake()
    {
        StartComponentLinks();
        Init();
    }

    /// <summary>
    /// The star sprites get their image here but start hidden, as do both equipment icons and the
    /// level label, until SetUI fills the panel.
    /// </summary>
    void Init()
    {
        GlobalFunction.SetSprite(Equi1_Star1, GLOBALCONST.EQUIPMENT_STAR);
        GlobalFunction.SetSprite(Equi1_Star2, GLOBALCONST.EQUIPMENT_STAR);
        GlobalFunction.SetSprite(Equi1_Star3, GLOBALCONST.EQUIPMENT_STAR);
        GlobalFunction.SetSprite(Equi2_Star1, GLOBALCONST.EQUIPMENT_STAR);
        GlobalFunction.SetSprite(Equi2_Star2, GLOBALCONST.EQUIPMENT_STAR);
        GlobalFunction.SetSprite(Equi2_Star3, GLOBALCONST.EQUIPMENT_STAR);

        GlobalFunction.SetActiveCarefully(Equi1_Star1.cachedGameObject, false);
        GlobalFunction.SetActiveCarefully(Equi1_Star2.cachedGameObject, false);
        GlobalFunction.SetActiveCarefully(Equi1_Star3.cachedGameObject, false);

        GlobalFunction.SetActiveCarefully(Equi2_Star1.cachedGameObject, false);
        GlobalFunction.SetActiveCarefully(Equi2_Star2.cachedGameObject, false);
        GlobalFunction.SetActiveCarefully(Equi2_Star3.cachedGameObject, false);

        GlobalFunction.SetActiveCarefully(Equi1_Icon.cachedGameObject, false);
        GlobalFunction.SetActiveCarefully(Equi2_Icon.cachedGameObject, false);
        GlobalFunction.SetActiveCarefully(Lbl_LV.cachedGameObject, false);

        // Relies on the name lookup having found SSprite_BBG_Delegate; clicking the background
        // then closes the panel.
        this.SSprite_BBG_Delegate.OnClick_Event += new UIButtonDelegate.eventHandler(this.OnCloseClick);
    }

    public void UpdateUI()
    {
        UpDatePos();
    }

    private void UpDatePos()
    {
        // Closing here also returns before Target.Position is read.
        if (Target.UIUnit == null)
        {
            Main.UIManager.CloseGameUI((int)UI_NUM.UI_UNIT_INFO);
            return;
        }

        // The unit's world position goes to screen pixels through the main camera, then back to
        // world space through the UI camera, so the panel lands over the unit.
        LastPos = GlobalFunction.UICamera.ScreenToWorldPoint(GlobalFunction.MainCamera.WorldToScreenPoint(Target.Position));
        // Flattening z keeps the panel on the UI plane, whatever depth the conversion returns.
        LastPos.z = 0;
        transform.position = LastPos;
    }

    public void SetUI(NPCUnit NPC, byte Lv,ushort EquiID1,ushort EquiID2)
    {
        GlobalFunction.SetEqiStarAndBG(EquiID1, Equi1_Star1, Equi1_Star2, Equi1_Star3, Equi1_Icon, Equi1_BG1);
        GlobalFunction.SetEqiStarAndBG(EquiID2, Equi2_Star1, Equi2_Star2, Equi2_Star3, Equi2_Icon, Equi2_BG1);

        // The bar and the level label's effect color both take the unit's color.
        SSprite_Bar.color = NPC.RCObject.color;
        Lbl_LV.effectColor = NPC.RCObject.color;
        Lbl_LV.text = Lv.ToString();

        GlobalFunction.SetActiveCarefully(Lbl_LV.cachedGameObject, true);

        // Target is set before UpDatePos because positioning reads it.
        Target = NPC.RCObject;
        UpDatePos();

    }

    public override void Open(UIButtonPlayAnimation AniPlayer)
    {
        base.Open(AniPlayer);



    }

    /// <summary>
    /// Only a UIButtonDelegate sender closes the panel; a null sender or any other type is ignored.
    /// </summary>
    public void OnCloseClick(object sender, object e)
    {
        if (sender == null) return;
        UIButtonDelegate obj = sender as UIButtonDelegate;
        if (obj == null) return;
        Main.UIManager.CloseGameUI((int)UI_NUM.UI_UNIT_INFO);
    }

    public override void WhenAnimationFinish(UI_AnimationStatus status)
    {
        base.WhenAnimationFinish(status);
        switch (status)
        {
            case UI_AnimationStatus.Open:

                break;
            case UI_AnimationStatus.Close:
                break;


        }
    }


}
