/*
 * Plays a frame animation on an NGUI sprite by switching to names built from the base name, an
 * underscore and the frame number, starting at 1. SetSpriteAnimation sets the state and shows the
 * first frame; AnimaUpdate then advances one frame every _FrameTime render frames.
 */
using UnityEngine;
using System;

public class UIAnimationSprite
{
	private UISprite _Sprite;
	private string _TextureName;
	private Int32 _FrameNumber;
	private Int32 _NowFrame;
	private Int32 _FrameTime;
	private Byte _LoopType;

	private Int32 _NextFrameTime;

	/// <summary>
	/// 圖片動畫類別
	/// </summary>
	public UIAnimationSprite()
	{
		//先行清空數值
		Clear();
	}


    public void AnimaUpdate()
	{
		//沒有圖層就 跳掉
		if (_Sprite == null)
			return;

		//沒有圖片名稱就 跳過
		if (_TextureName == string.Empty)
			return;

		//長度為0 也 跳過
		if (_FrameNumber == 0)
			return;

		//檢查撥放時間是否已經到了

        if (GlobalFunction.RenderFrameCount < _NextFrameTime)
			return;


		//表示已經經過一段時間了

		//調整下一次應該撥放的時間
		_NowFrame += 1;
		_NextFrameTime = GlobalFunction.RenderFrameCount + _FrameTime;

		string _TextureCode;

        // Past the last frame, loop type 0 restarts at frame 1; any other value leaves the last
        // frame shown. Example: 3 frames and FrameTime 5 show frames 1, 2 and 3 five render frames
        // apart, then 1 again when looping.
        if (_NowFrame > _FrameNumber)
		{
			//如果目前撥放的音格超出總長 看要設為零還是撥放結果就好
			if (_LoopType == 0)
			{
				_NowFrame = 1;
				_TextureCode = String.Format("{0}_{1}", _TextureName, _NowFrame);
				SetAtlasByTexture(_TextureCode);
			}

			return;
		}

		//表示動作長度還沒用盡

		_TextureCode = String.Format("{0}_{1}", _TextureName, _NowFrame);

		SetAtlasByTexture(_TextureCode);
	}

	/// <summary>
	/// 設定精靈動畫
	/// </summary>
	/// <param name="Sprite">精靈傳值</param>
	/// <param name="FrameNumber">總禎數</param>
	/// <param name="FrameTime">每兩幀間隔時間</param>
	public void SetSpriteAnimation(UISprite Sprite, string TextureName,Int32 FrameNumber, Int32 FrameTime, Byte LoopType)
	{
		Clear();

		if (Sprite == null)
			return;

		//圖片名稱為空 跳出
		if (TextureName == string.Empty)
			return;

		_Sprite = Sprite;
		_TextureName = TextureName;
		_FrameNumber = FrameNumber;
		_LoopType = LoopType;
		_FrameTime = FrameTime;
		_NowFrame = 1;

		_NextFrameTime = GlobalFunction.RenderFrameCount + _FrameTime;

		// A frame count of 0 shows the base name itself, and AnimaUpdate then does nothing.
		if (FrameNumber == 0)
		{
			//表示為靜態圖片
			SetAtlasByTexture(_TextureName);
		}
		else 
		{
			//表示動畫必須撥放
			String _TextureCode = String.Format("{0}_{1}",_TextureName,_NowFrame);
			SetAtlasByTexture(_TextureCode);
		}
	}

	/// <summary>
	/// Finds the atlas that holds the name; if there is none, the error is logged and the sprite
	/// stays as it was, otherwise MakePixelPerfect sizes the sprite to the new image.
	/// </summary>
	private void SetAtlasByTexture(string TextureName)
	{
		UIAtlas _TAtlas = Main.TextureManager.GetAtlasFromTexture(TextureName);

		if (_TAtlas == null)
		{
			Debug.LogError(TextureName + "無此圖片");
			return;
		}

		//設定圖層
		_Sprite.atlas = _TAtlas;

		_Sprite.spriteName = TextureName;

		_Sprite.MakePixelPerfect();
	}

	private void Clear()
	{
		_Sprite = null;
		_TextureName = string.Empty;
		_FrameNumber = 0;
		_NowFrame = 0;
		_FrameTime = 0;
	}

}
