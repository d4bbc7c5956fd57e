/*
 * Builds and scrolls the MyCard store list of twelve diamond packs. Awake first links the child
 * widgets by name. It then turns the template button "Btn_Option_00" into twelve Obj_Option
 * entries under the Dragable grid, one per Price row, and wires the back button and the group
 * drag. Drags from either the group panel or an option go through Offset, which moves the grid
 * vertically and clamps it.
 */
using UnityEngine;

public class UI_MyCardStore : UIBase
{


    /// <summary>
    /// Not a point: x is the lowest and y the highest allowed local y of the grid during scrolling.
    /// </summary>
    Vector2 DragLimit = new Vector2(265.629f, 417.5f);

    public UISprite Sprite_Fog;
    public UISprite Sprite_Background;
    public UIButton Btn_Back;
    public UISprite Sprite_BackArrow;
    public UIPanel Group_Option;
    public UIButton Btn_Option;
    public UISprite Sprite_Btn_Background;
    public UISprite Sprite_Diamond;
    public UILabel Lbl_Bargain;
    public UILabel Lbl_PriceDiamond;
    public UILabel Lbl_PriceMoney;
    public UILabel Lbl_Topic;
    public UIGrid Dragable;
    Transform DragableTrans;

    /// <summary>
    /// Column 0 is the money price and column 1 the diamond count. The row index is the two-digit
    /// suffix in each option's name. The first seven rows give 4 diamonds per unit, rows 7 and 8
    /// give 4.5, and the last three give 5.1, so only those three get the ribbon.
    /// </summary>
    public int[,] Price = new int[12, 2]{
{  50,  200},
{ 150,  600},
{ 300, 1200},
{ 350, 1400},
{ 400, 1600},
{ 450, 1800},
{ 500, 2000},
{1000, 4500},
{1150, 5175},
{2000,10200},
{3000,15300},
{5000,25500}
        };

    private void StartComponentLinks()
    {
        MonoBehaviour[] monoBehaviours = this.gameObject.GetComponentsInChildren<MonoBehaviour>(true);
        for (int i = 0; i < monoBehaviours.Length; ++i)
        {
            switch (monoBehaviours[i].gameObject.name)
            {
                case "Sprite_Fog":
                    {
                        this.Sprite_Fog = monoBehaviours[i] as UISprite;
                        break;
                    }
                case "Sprite_Background":
                    {
                        this.Sprite_Background = monoBehaviours[i] as UISprite;
                        break;
                    }
                case "Btn_Back":
                    {
                        this.Btn_Back = monoBehaviours[i] as UIButton;
                        break;
                    }
                case "Sprite_BackArrow":
                    {
                        this.Sprite_BackArrow = monoBehaviours[i] as UISprite;
                        break;
                    }
                case "Group_Option":
                    {
                        this.Group_Option = monoBehaviours[i] as UIPanel;
                        break;
                    }
                // Only the template name is matched, and the clones are created after this scan,
                // so Btn_Option always refers to the first option.
                case "Btn_Option_00":
                    {
                        this.Btn_Option = monoBehaviours[i] as UIButton;
                        break;
                    }
                case "Sprite_Btn_Background":
                    {
                        this.Sprite_Btn_Background = monoBehaviours[i] as UISprite;
                        break;
                    }
                case "Sprite_Diamond":
                    {
                        this.Sprite_Diamond = monoBehaviours[i] as UISprite;
                        break;
                    }
                case "Lbl_Bargain":
                    {
                        this.Lbl_Bargain = monoBehaviours[i] as UILabel;
                        break;
                    }
                case "Lbl_PriceDiamond":
                    {
                        this.Lbl_PriceDiamond = monoBehaviours[i] as UILabel;
                        break;
                    }
                case "Lbl_PriceMoney":
                    {
                        this.Lbl_PriceMoney = monoBehaviours[i] as UILabel;
                        break;
                    }
                case "Lbl_Topic":
                    {
                        this.Lbl_Topic = monoBehaviours[i] as UILabel;
                        break;
                    }
                case "Dragable":
                    {
                        this.Dragable = monoBehaviours[i] as UIGrid;
                        break;
                    }
            }
        }

        DragableTrans = Dragable.transform;

        Transform Target = DragableTrans;
        Vector3 NewPos = new Vector3(0f, 0f, -5f);
        for (int i = 0; i < 12; i++)
        {
            // Obj_Option is added to the template before any cloning. Each Instantiate therefore
            // copies that component too, which is what GetComponent finds on the clones.
            if (i == 0)
            {
                Obj_Option mOption = Btn_Option.gameObject.AddComponent<Obj_Option>();
                mOption.SetContent(Price[i, 0],Price[i, 1]);
                mOption.vMyCard = this;
            }
            else
            {
                // create more than 1 
                GameObject go = Object.Instantiate(Btn_Option.gameObject) as GameObject;
                Transform _obj = go.transform;
                _obj.parent = Target;
                _obj.localScale = Vector3.one;
                _obj.localPosition = NewPos;
                // Renaming removes the "(Clone)" suffix Unity adds, so Obj_Option's Split('_')[2]
                // parses cleanly. i=7 gives "Btn_Option_07", which maps back to Price row 7.
                go.name = string.Format("Btn_Option_{0}", i.ToString("00"));
                Obj_Option mOption = go.GetComponent<Obj_Option>();
                mOption.SetContent(Price[i, 0], Price[i, 1]);
                mOption.vMyCard = this;
            }
        }

        // The grid sorts its children by name before repositioning. The zero-padded suffix keeps
        // "Btn_Option_10" after "Btn_Option_09".
        Dragable.sorted = true;
        Dragable.repositionNow = true;

        Lbl_Topic.text = "請選擇購買商品";
        GlobalFunction.SetSprite(Sprite_Diamond, "SALE001");
    }

    public void Awake()
    {
        this.StartComponentLinks();
        this.ButtonLink();
    }

    void ButtonLink()
    {
        UIEventListener.Get(Btn_Back.gameObject).onClick = Button_Back;
        UIEventListener.Get(Group_Option.gameObject).onDrag = Button_Group;
    }

    void Button_Back(GameObject vObj)
    {
        Close();
    }

    void Button_Group(GameObject vObj, Vector2 vDelta)
    {
        Offset(vDelta);
    }

    public void Offset(Vector2 vDelta)
    {
        // The move scales with drag and fixed timestep: a drag of 40 with a fixedDeltaTime of 0.02
        // moves the grid 0.2 units along its local up axis.
        DragableTrans.Translate(Vector3.up * vDelta.y * Time.fixedDeltaTime * 0.25f);
        
        Vector3 Pos = DragableTrans.localPosition;
        // When the new local y leaves the DragLimit range it is snapped to the nearest bound. The
        // snap also resets x to -312.4241 and z to 0.
        if (Pos.y < DragLimit.x)
        {
            DragableTrans.localPosition = new Vector3(-312.4241f, DragLimit.x, 0f);
        }
        else if (DragableTrans.localPosition.y > DragLimit.y)
        {
            DragableTrans.localPosition = new Vector3(-312.4241f, DragLimit.y, 0f);
        }
    }
}
