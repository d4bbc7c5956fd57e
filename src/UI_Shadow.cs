/*
 * Sets up a full-screen fog overlay: Awake binds the child named Sprite_FOG to its field, then
 * Init gives it the "FOG" sprite and stretches it to the screen's aspect ratio.
 */
using UnityEngine;
using System.Collections.Generic;
public class UI_Shadow : UIBase
{
    public UISprite Sprite_FOG;
    private void StartComponentLinks()
    {
        MonoBehaviour[] componentsInChildren = base.gameObject.GetComponentsInChildren<MonoBehaviour>(true);
        for (int i = 0; i < componentsInChildren.Length; i++)
        {
            string name = componentsInChildren[i].gameObject.name;
            if (name != null)
            {
                if (componentLinksDic == null)
                {
                    componentLinksDic = new Dictionary<string, int>(1)
                    {
                        { "Sprite_FOG", 0 }
                    };
                }
                if (componentLinksDic.TryGetValue(name, out int num))
                {
                    if (num != 0)
                    {
                        continue;
                    }
                    Sprite_FOG = componentsInChildren[i] as UISprite;
                }
            }
        }
    }
    public void Awake()
    {
        this.StartComponentLinks();
        this.Init();
    }
    public void Init()
    {
        GlobalFunction.SetSprite(Sprite_FOG, "FOG");
        // Width follows the aspect ratio so wider screens get a wider fog. At 1920×1080 the width
        // is 768 × 1.778 + 50 ≈ 1415, and the height stays 778. The float cast prevents integer
        // division.
        Sprite_FOG.transform.localScale = new Vector3(768f * (Screen.width / (float)Screen.height) + 50f, 778f, 1f);
    }
    private static Dictionary<string, int> componentLinksDic;
}
