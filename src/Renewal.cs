using UnityEngine;
using System.Collections;
using System.Collections.Generic;

#region UI
public class __Base
{
    public Transform Trans;
    UILabel Lbl_Hero_Name;
    UILabel Lbl_Hero_Content;
    public UISprite Sprite_Hero_Photo;
    public Transform Sprite_Rank_LvUp;
    public UILabel Lbl_Rank_Before;
    public UILabel Lbl_Rank_Now;
    public UISprite Sprite_Exp_Forward;
    Animation HeroAnimation;
    GameObject[] Group_Rank;
    GameObject Obj_Content_Background_0;
    GameObject Obj_Content_Background_1;
    GameObject groupRank;
    GameObject Group_GainExp;
    UISprite Sprite_Background_0;
    UISprite Sprite_Background_1;

    public __Base(GameObject vObj)
    {
        ComponentLink(vObj);
    }

    public virtual void ComponentLink(GameObject vObj)
    {
        // Passing true also finds components on inactive children, so parts hidden by OpenUI are
        // still linked.
        foreach (MonoBehaviour item in vObj.GetComponentsInChildren<MonoBehaviour>(true))
        {
            switch (item.gameObject.name)
            {
                case "Lbl_Hero_Name":
                    if (item is UILabel)
                        Lbl_Hero_Name = item as UILabel;
                    break;
                case "Lbl_Hero_Content":
                    if (item is UILabel)
                        Lbl_Hero_Content = item as UILabel;
                    break;
                case "Sprite_Hero_Photo":
                    if (item is UISprite)
                        Sprite_Hero_Photo = item as UISprite;
                    // The Animation is taken from the object named Sprite_Hero_Photo even when
                    // that object has no UISprite.
                    HeroAnimation = item.gameObject.GetComponent<Animation>();
                    break;
                case "Sprite_Rank_LvUp":
                    Sprite_Rank_LvUp = item.transform;
                    break;
                case "Lbl_Rank_Before":
                    if (item is UILabel)
                        Lbl_Rank_Before = item as UILabel;
                    break;
                case "Lbl_Rank_Now":
                    if (item is UILabel)
                        Lbl_Rank_Now = item as UILabel;
                    break;
                case "Sprite_Exp_Forward":
                    if (item is UISprite)
                        Sprite_Exp_Forward = item as UISprite;
                    break;
                case "Sprite_Content_Background_0":
                    Obj_Content_Background_0 = item.gameObject;
                    break;
                case "Sprite_Content_Background_1":
                    Obj_Content_Background_1 = item.gameObject;
                    break;
                case "Sprite_Background_0":
                    if (item is UISprite)
                        Sprite_Background_0 = item as UISprite;
                    break;
                case "Sprite_Background_1":
                    if (item is UISprite)
                        Sprite_Background_1 = item as UISprite;
                    break;
                default:
                    break;
            }
        }
        // FindChild returns null when the child is absent, so calling gameObject on it throws
        // before the null check below; both groups must exist.
        groupRank = vObj.transform.FindChild("Group_Rank").gameObject;
        Group_GainExp = vObj.transform.FindChild("Group_GainExp").gameObject;
        if (groupRank != null)
        {
            Group_Rank = new GameObject[6];
            Transform t = groupRank.transform;
            for (int i = 0; i < Group_Rank.Length; i++)
            {
                // Children must be named Sprite_Rank_0 to Sprite_Rank_5; the array size sets how
                // many rank stars SetRank can show.
                Group_Rank[i] = t.FindChild("Sprite_Rank_" + i).gameObject;
            }
        }
        // The portrait starts at zero scale, hidden until the HeroShowUp animation scales it up;
        // this assumes a Sprite_Hero_Photo was found above.
        Sprite_Hero_Photo.transform.localScale = Vector3.zero;
        Trans = vObj.transform;
    }

    public void SetName(string vStr)
    {
        if (Lbl_Hero_Name != null)
        {
            Lbl_Hero_Name.text = vStr;
        }
    }

    public void SetContent(string vContent)
    {
        if (Lbl_Hero_Content != null)
        {
            Lbl_Hero_Content.text = vContent;
        }
    }

    public void SetPhoto(string vHero)
    {
        GlobalFunction.SetSprite(Sprite_Hero_Photo, vHero, string.Empty);
    }

    public void SetRank(int Value)
    {
        // Group_Rank is null only when Group_Rank was never built, so calls here are skipped
        // rather than failing.
        if (Group_Rank == null)
            return;
        for (int i = 0; i < Group_Rank.Length; i++)
        {
            // Value counts stars: 0 hides all, 6 or more shows all six.
            Group_Rank[i].SetActive(i < Value);
        }
    }

    public void SetColor(bool isAtker)
    {
        if (isAtker)
        {
            Sprite_Background_1.color = new Color(0, 0.2f, 0.6f, 1f);
            Sprite_Background_0.color = new Color(0, 0.2f, 0.6f, 0.78f);
        }
        else
        {
            Sprite_Background_1.color = new Color(0.4f, 0, 0.2f, 1f);
            Sprite_Background_0.color = new Color(0.4f, 0, 0.2f, 0.78f);
        }
    }

    public void HeroShowUp()
    {
        if (HeroAnimation == null)
            return;
        HeroAnimation.Play("HeroShowUp");
    }

    public void SetHero(string vHero)
    {
        SetName(vHero);
        SetPhoto(vHero);
    }

    public void SetNewLv(int vLv)
    {
        if (Lbl_Rank_Before != null)
        {
            // Before shows vLv and Now shows vLv + 1, so passing 2 gives X 2 and X 3.
            Lbl_Rank_Before.text = string.Format("X {0}", vLv);
            Lbl_Rank_Now.text = string.Format("X {0}", vLv + 1);
        }
    }

    public IEnumerator GainExp(R_TestHero vHero)
    {
        float value = vHero.CurrentExp;
        float limit = vHero.LvUpExp;
        // The loop always runs ten steps of one point each, so 35 of 100 ends at 45, drawn last at
        // 44; nothing is written back to vHero.
        float gain = 10;
        for (int i = 0; i < gain; i++)
        {
            // Bar width is 333 times the fill fraction and height is 36; with 35 of 100 exp the
            // first step is 333 * 0.35, about 116.5 wide.
            Sprite_Exp_Forward.LocalScale(new Vector3(333 * (value / limit), 36, 0));
            value++;
            // Exact equality works only because value starts from an integer and rises by whole
            // steps; starting at or above limit it never matches and the bar grows past full
            // width.
            if (value == limit)
                value = 0;
            // At about 0.01 s per step the fill takes roughly one tenth of a second, though each
            // wait lasts at least one frame.
            yield return new WaitForSeconds(0.01f);
        }
    }

    public void SetGetHero(string vHero)
    {
        SetName(string.Format("恭喜您取得了「{0}」之魂", vHero));
        SetPhoto(vHero);
    }

    /// <summary>
    /// After the loop the level-up marker sits on the highest shown star, Value - 1 capped at 5;
    /// with Value 0 it does not move.
    /// </summary>
    public void SetLvUpRank(int Value)
    {
        if (Group_Rank == null)
            return;
        for (int i = 0; i < Group_Rank.Length; i++)
        {
            Group_Rank[i].SetActive(i < Value);
            if (i < Value)
                Sprite_Rank_LvUp.localPosition = Group_Rank[i].transform.localPosition;
        }
    }

    /// <summary>
    /// Index 0 shows description and stars, 1 also hides stars and resets the portrait to zero
    /// scale, 2 shows the exp bar and rank change, 3 shows stars with the level-up marker. Other
    /// values only reset colours and position.
    /// </summary>
    public void OpenUI(int index)
    {
        switch (index)
        {
            case 0:
                Lbl_Hero_Content.gameObject.SetActive(true);
                Sprite_Rank_LvUp.gameObject.SetActive(false);
                Lbl_Rank_Now.gameObject.SetActive(false);
                Lbl_Rank_Before.gameObject.SetActive(false);
                Sprite_Exp_Forward.gameObject.SetActive(false);
                Obj_Content_Background_0.SetActive(true);
                Obj_Content_Background_1.SetActive(true);
                groupRank.SetActive(true);
                Group_GainExp.SetActive(false);
                break;
            case 1:
                Lbl_Hero_Content.gameObject.SetActive(true);
                Sprite_Rank_LvUp.gameObject.SetActive(false);
                Lbl_Rank_Now.gameObject.SetActive(false);
                Lbl_Rank_Before.gameObject.SetActive(false);
                Sprite_Exp_Forward.gameObject.SetActive(false);
                Obj_Content_Background_0.SetActive(true);
                Obj_Content_Background_1.SetActive(true);
                groupRank.SetActive(false);
                Group_GainExp.SetActive(false);
                Sprite_Hero_Photo.transform.localScale = Vector3.zero;
                break;
            case 2:
                Lbl_Hero_Content.gameObject.SetActive(false);
                Sprite_Rank_LvUp.gameObject.SetActive(false);
                Lbl_Rank_Now.gameObject.SetActive(true);
                Lbl_Rank_Before.gameObject.SetActive(true);
                Sprite_Exp_Forward.gameObject.SetActive(true);
                Obj_Content_Background_0.SetActive(false);
                Obj_Content_Background_1.SetActive(false);
                groupRank.SetActive(false);
                Group_GainExp.SetActive(true);
                break;
            case 3:
                Lbl_Hero_Content.gameObject.SetActive(true);
                Sprite_Rank_LvUp.gameObject.SetActive(true);
                Lbl_Rank_Now.gameObject.SetActive(false);
                Lbl_Rank_Before.gameObject.SetActive(false);
                Sprite_Exp_Forward.gameObject.SetActive(false);
                Obj_Content_Background_0.SetActive(true);
                Obj_Content_Background_1.SetActive(true);
                groupRank.SetActive(true);
                Group_GainExp.SetActive(false);
                break;
        }
        // These black colours replace any team colours set by SetColor, so SetColor must run after
        // OpenUI.
        Sprite_Background_0.color= new Color(0, 0, 0, 1f);
        Sprite_Background_1.color = new Color(0, 0, 0, 0.78f);
        Trans.localPosition = Vector3.zero;
    }
}
#endregion

#region Data
public class R_TestHero
{
    public HeroData Base;
    public string Name = "Achilles";
    public string Content = "ㄔ大便ㄅ!!!!!!!";
    public int Lv = 2;
    public int CurrentExp = 35;
    public int LvUpExp = 100;
    public ushort DefenderSkill = 5030;
    public int DefenderTime = 1;

    public R_TestHero()
    {
    }

    /// <summary>
    /// vHeroId is one-based: hero 1 reads SkillAy[0], so 0 wraps to 255 and reads past the array.
    /// </summary>
    public R_TestHero(byte vHeroId) 
    {
        Base = Main.TableManager.GetHeroData(vHeroId);
        Name = Base.PicName;
        RDBSkillInfo SkillLvList = Main.SaveData.Skills.SkillAy[vHeroId - 1];
        Lv = SkillLvList.Lv;
        CurrentExp = SkillLvList.Exp;
        // The threshold depends on the level just loaded, so Lv must be set before this line.
        LvUpExp = Base.NextLvExp((byte)Lv);
    }
}
#endregion
