/*
 * Gives the dragon NPC its own boss handling. Whether it moves depends on the replay version and
 * on whether a boss is showing. On death it builds an effect from a copy of its current sprite,
 * then a coroutine plays that effect and reports BossDyingOver. DragonBuildLvUp shows a light
 * effect and may open a UI after a delay.
 */
using UnityEngine;
using System.Collections;
using System;

public class NPCUnit_Dragon : NPCUnit
{
    public NPCUnit_Dragon()
    {
        // The flags are set only on objects that are already assigned when the constructor runs;
        // any that are null are skipped.
        if (RCObject != null)
        {
            RCObject.SetDragon(true);
        }

        if (TalkObject != null)
        {
            TalkObject.SetHeightRatio(true);
        }
    }

    public override void AI_Attack_Policy_Decision()
    {
        base.AI_Attack_Policy_Decision();
    }

    public override bool AI_Move_Policy_Decision()
    {
        switch (Main.FightDataManager.ReplayVersion)
        {
            case 100:
            case 101:
                break;
            case 102:
            default:
                // From version 102 onward, and for any version not listed, the dragon returns
                // false unless a boss is showing, and the base policy is never consulted.
                if (!Main.FightDataManager.ShowingBoss)
                {
                    return false;
                }
                break;
        }

        return base.AI_Move_Policy_Decision();
    }

    public override void AI_Move()
    {
        base.AI_Move();
    }

    public override void AI_Attack()
    {
        base.AI_Attack();
    }

    public override void Die()
    {
        // Position, scale, rotation, colour, texture and sprite rectangle are all read before
        // Diefunction.Die and BossDying run, so the effect copies the dragon as it was before
        // those calls.
        Vector3 DragonNowPos = RCObject.UIUnit.transform.localPosition;
        Vector3 Dragonscale = RCObject.UIUnit.transform.localScale;
        Quaternion DragonRotation = RCObject.UIUnit.transform.localRotation;
        Color DragonColor = RCObject.color;
        Texture dra_tex = RCObject.UIUnit.atlas.texture;
        UIAtlas.Sprite Dra_Sp = RCObject.UIUnit.GetAtlasSprite();
        float dra_x = Dra_Sp.outer.xMin;
        float dra_y = Dra_Sp.outer.yMin;
        float dra_w = Dra_Sp.outer.width;
        float dra_h = Dra_Sp.outer.height;

        Diefunction.Die();
        Main.FightDataManager.BossDying();

        GameObject go_DragonObj = Resources.Load("Effect_DragonDie") as GameObject;
        GameObject go_DragonDie = UnityEngine.Object.Instantiate(go_DragonObj) as GameObject;
        Transform tf_DragonSprite = go_DragonDie.transform.GetChild(0);

        go_DragonDie.transform.localRotation = DragonRotation;
        // The sprite is mirrored on x and scaled by 100, and its offset depends on the sign of x.
        // For example, a scale of (1,1,1) gives a sprite scale of (-100,100,100) placed at
        // (3.8,42,0), while a negative x places it at (42,3.8,0).
        tf_DragonSprite.localScale = new Vector3(-Dragonscale.x, Dragonscale.y, Dragonscale.z) * 100;
        float _x = Dragonscale.x > 0 ? 3.8f : 42f;
        float target_y = Dragonscale.x > 0 ? 42f : 3.8f;
        tf_DragonSprite.localPosition = new Vector3(_x, target_y, 0);

        Material mat_DragonMat = go_DragonDie.GetComponentInChildren<Renderer>().sharedMaterial;
        // The sprite's pixel rectangle is turned into a UV scale and offset over 1024 units, with
        // y flipped. For example, a 256x128 sprite at (0,0) gives a scale of (0.25,0.125) and an
        // offset of (0,0.875). The sharedMaterial is the one edited, so every renderer that shares
        // it sees the change.
        mat_DragonMat.mainTextureScale = new Vector2(dra_w / 1024f, dra_h / 1024f);
        mat_DragonMat.mainTextureOffset = new Vector2(dra_x / 1024f, (1024f - (dra_y + dra_h)) / 1024f);
        mat_DragonMat.color = DragonColor;
        mat_DragonMat.mainTexture = dra_tex;
        go_DragonDie.transform.position = DragonNowPos;
        // The coroutine runs on Main.Instance, so its lifetime follows that object rather than
        // this unit.
        Main.Instance.StartCoroutine(Effect_DragonDie(go_DragonDie, tf_DragonSprite.animation));
    }

    IEnumerator Effect_DragonDie(GameObject dragon, Animation Ani_dra)
    {
        Vector3 Pos = Vector3.zero;
        Main.SoundManager.PlaySound(15);
        yield return new WaitForSeconds(0.2f);
        Ani_dra.Play();
        RenderLight light = Main.RenderManager.ShowUILightObject(99, 1, dragon, dragon.transform.position + Pos, dragon.transform.position + Pos, 0);
        light.SetParent("Render RootAlpha");

        // BossDyingOver fires about 1.7 seconds after the coroutine starts: 0.2 s before the
        // animation plays, then 1 s until the effect object is destroyed, then 0.5 s more.
        yield return new WaitForSeconds(1f);
        UnityEngine.Object.Destroy(dragon);
        yield return new WaitForSeconds(0.5f);
        Main.FightDataManager.BossDyingOver();
    }

    /// <summary>
    /// Ends the battle at once with FinishBattle(true). ReadyDie makes the same call after a
    /// two-second wait.
    /// </summary>
    private void ReadyDie2()
    {
        Main.FightDataManager.FinishBattle(true);
    }

    IEnumerator ReadyDie()
    {
        yield return new WaitForSeconds(2f);
        Main.FightDataManager.FinishBattle(true);
    }

    public override void FlyDie(Vector3 AtkPos)
    {
        Diefunction.FlyDie(AtkPos);
    }

    public void DragonBuildLvUp()
    {
        Main.RenderManager.ShowUILightObject(105, 1, RCObject.UIUnit.cachedGameObject, RCObject.Position, RCObject.Position, 0);

        // If the beginner flow is not finished, only the light effect is shown and the delayed UI
        // is not scheduled.
        if (!Main.BeginerManager.IsFinishBeginer())
        {
            return;
        }
        Main.MainCoroutine(ShowHelper());
    }

    IEnumerator ShowHelper()
    {
        yield return new WaitForSeconds(2);
        Main.UIManager.ShowGameUI(69, true, false);
    }
}
