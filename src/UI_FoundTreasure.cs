/*
 * Shows a found-treasure popup whose left and right halves slide along a curve, then hides itself
 * and runs a callback. The Instance getter opens the panel through the UI manager on first access,
 * and CallStart links child components once, picks the chest sprite, stores the callback and
 * enters the ShowUp state. Update then advances the slide each frame, spins the blur sprite, and
 * closes the panel early if another UI becomes current.
 */
using UnityEngine;

public class UI_FoundTreasure : UIBase {
	public static string ICON2_SPRITE_NANE_P223 = "P223";
	public static string ICON2_SPRITE_NANE_P224 = "P224";
	public static string ICON2_SPRITE_NANE_SALE015 = "SALE015";
	public bool Test;

	private AnimationCurve MoveTrack;

	private GameObject Sprite_LightL_Obj;
	private GameObject Sprite_LightR_Obj;
	private Transform Obj_Right_Trans;
	private Transform Obj_Left_Trans;
	private Transform Sprite_Blur_Trans;

	private UISprite Sprite_Treasure;
	private UILabel Lbl_Content;

	private static UI_FoundTreasure _Instance;
	public static UI_FoundTreasure Instance {
		get {
			if(_Instance == null) {
				Main.UIManager.ShowGameUI((int)UI_NUM.UI_FOUND_TREASURE);
				_Instance = Main.UIManager.UIFoundTreasure;
			}
			return _Instance;
		}

	}

	private void ComponentLink () {
		// Children are matched by GameObject name; an object carrying several components is
		// visited once per component, so the type checks keep only the UISprite or UILabel.
		var ary = this.gameObject.GetComponentsInChildren<MonoBehaviour>();
		foreach(var item in ary) {
			switch(item.gameObject.name) {
				case "Sprite_LightL":
					Sprite_LightL_Obj = item.gameObject;
					break;
				case "Sprite_LightR":
					Sprite_LightR_Obj = item.gameObject;
					break;
				case "Obj_Right":
					Obj_Right_Trans = item.transform;
					break;
				case "Obj_Left":
					Obj_Left_Trans = item.transform;
					break;
				case "Sprite_Blur":
					Sprite_Blur_Trans = item.transform;
					break;
				case "Sprite_Treasure":
					if(item is UISprite) {
						Sprite_Treasure = item as UISprite;
					}
					break;
				case "Lbl_Content":
					if(item is UILabel) {
						Lbl_Content = item as UILabel;
					}
					break;
			}
		}

		// The curve comes from the UI_FoundTreasureData component on the same GameObject.
		MoveTrack = this.gameObject.GetComponent<UI_FoundTreasureData>().curve;
		Lbl_Content.text = "發現一個限時寶箱!";
		Sprite_Treasure.atlas = Main.TextureManager.GetAtlasFromTexture(ICON2_SPRITE_NANE_P223);
		Sprite_Treasure.spriteName = ICON2_SPRITE_NANE_P223;
	}

	private enum AnimationOrderName {
		ShowUp,
		Wait
	};
	private AnimationOrderName CurrentOrder;

	private float TimePrecess;
	private delegateAct act;
	public delegate void delegateAct ();

	private void Update() {
		// Another UI taking over ends the animation early and still runs the stored callback.
		if (Main.UIManager.CurOpenUI_ID !=  (int)UI_NUM.UI_FOUND_TREASURE)
		{
			CurrentOrder = AnimationOrderName.Wait;
			this.gameObject.SetActive(false);
			if (act != null) act();
		}
		if(Test) {
			CallStart();
			Test = false;
		}

		switch(CurrentOrder) {
			case AnimationOrderName.ShowUp:
				Act_ShowUp();
				break;
			default:
				break;
		}
		// Adds one degree per frame, so the spin speed follows the frame rate.
		Sprite_Blur_Trans.localEulerAngles = new Vector3(0, 0, Sprite_Blur_Trans.localEulerAngles.z + 1);
	}

	private void Act_ShowUp() {
		// Progress grows by fixedDeltaTime × 0.2 per frame, not per second; with fixedDeltaTime
		// 0.02 that is 0.004, about 250 frames. A curve value of 0.5 puts the left half at x =
		// 1000 and the right at −1000.
		if(TimePrecess <= 1f) {
			this.transform.localPosition = Vector3.zero;
			Obj_Left_Trans.localPosition = new Vector3(2000 * MoveTrack.Evaluate(TimePrecess), 0, -50);
			Obj_Right_Trans.localPosition = new Vector3(-2000 * MoveTrack.Evaluate(TimePrecess), 0, -50);
			TimePrecess += Time.fixedDeltaTime * 0.2f;
		} else {
			CurrentOrder = AnimationOrderName.Wait;
			this.gameObject.SetActive(false);
			act();
		}
	}

	/// <summary>
	/// 啟動開場動畫
	/// </summary>
	public void CallStart(bool isGold, delegateAct _act) {
		// A null Obj_Left_Trans marks that the components have not been linked yet.
		if(Obj_Left_Trans == null) {
			ComponentLink();
		}
		this.gameObject.SetActive(true);
		TimePrecess = 0;
		CurrentOrder = AnimationOrderName.ShowUp;
		act = _act;
		if(isGold) {
			Sprite_Treasure.spriteName = ICON2_SPRITE_NANE_P224;
		} else {
			Sprite_Treasure.spriteName = ICON2_SPRITE_NANE_P223;
		}
	}

	/// <summary>
	/// 啟動開場動畫 測試用
	/// </summary>
	public void CallStart() {
		this.gameObject.SetActive(true);
		TimePrecess = 0;
		CurrentOrder = AnimationOrderName.ShowUp;
	}
}
