/*
 * Shows one purchasable diamond pack in the MyCard store and turns a tap on it into a purchase
 * call. The store adds or clones this component onto each option button, calls SetContent with a
 * row of its Price table, and sets vMyCard. Clicks read the row back from the button's name. Drags
 * are forwarded to the store so the list can scroll.
 */
using UnityEngine;

class Obj_Option : MonoBehaviour
{
    Transform mTrans;
    GameObject mObj;

    GameObject Obj_Ribbon;
    UILabel Text_PriceDiamond;
    UILabel Text_PriceMoney;
    public UI_MyCardStore vMyCard;
    UISprite Sprite_Diamond;

    /// <summary>
    /// The cached transform and GameObject are needed only while ComponentsLink runs, so both are
    /// cleared afterwards.
    /// </summary>
    private void Awake()
    {
        mTrans = this.transform;
        mObj = this.gameObject;

        ComponentsLink();

        mTrans = null;
        mObj = null;
    }

    void ComponentsLink()
    {
        Obj_Ribbon = mObj.FindChild("Obj_Ribbon").gameObject;
        Text_PriceDiamond = mObj.FindChild("Lbl_PriceDiamond").gameObject.GetComponent<UILabel>();
        Text_PriceMoney = mObj.FindChild("Lbl_PriceMoney").gameObject.GetComponent<UILabel>();
        Sprite_Diamond = mObj.FindChild("Sprite_Diamond").gameObject.GetComponent<UISprite>();
        UIEventListener.Get(mObj).onClick = Button_Click;
        UIEventListener.Get(mObj).onDrag = Button_Drag;
    }
    /// <summary>
    /// The row comes from the third underscore-separated part of the clicked object's name:
    /// "Btn_Option_03" gives 3, so the purchase sends Price[3,0]=350 and a label count of
    /// Price[3,1]=1400.
    /// </summary>
    void Button_Click(GameObject vObj)
    {
        //MyCard Sdk
        int mID = int.Parse(vObj.name.Split('_')[2]);
        GlobalFunction.PurchaseMyCard(vMyCard.Price[mID, 0].ToString(),
            string.Format("鑽石 {0} 個", vMyCard.Price[mID, 1]));
    }

    void Button_Drag(GameObject vObj, Vector2 vDelta)
    {
        vMyCard.Offset(vDelta);
    }

    public void SetContent(int vMoney, int vDiamond)
    {
        Text_PriceDiamond.text = string.Format("鑽石數量 : {0}", vDiamond);
        Text_PriceMoney.text = string.Format("Mycard點 : {0}", vMoney);
        // The ribbon appears only above 5 diamonds per money unit: 1000 and 4500 give 4.5, so it
        // stays hidden, while 2000 and 10200 give 5.1, so it is shown.
        Obj_Ribbon.SetActive((float)vDiamond / (float)vMoney > 5f);
        if(Obj_Ribbon.activeSelf)
        {
            Obj_Ribbon.GetComponentInChildren<UILabel>().text = "特價";
        }
        
        // The icon is picked by diamond tier: under 1000, under 2000, under 10000, and the rest.
        if(vDiamond < 1000)
        {
            GlobalFunction.SetSprite(this.Sprite_Diamond, "SALE001");
        }
        else if(vDiamond < 2000)
        {
            GlobalFunction.SetSprite(this.Sprite_Diamond, "SALE002");
        }
        else if(vDiamond < 10000)
        {
            GlobalFunction.SetSprite(this.Sprite_Diamond, "SALE003");
        }
        else
        {
            GlobalFunction.SetSprite(this.Sprite_Diamond, "SALE004");
        }
    }
}
