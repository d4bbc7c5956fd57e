/*
 * Applies atlases and sprite names to an inspector-set array of UISprite entries. It can set one
 * atlas on every sprite or on one index, or set a sprite at one index through
 * GlobalFunction.SetSprite. Calls return without change on an empty name or an out-of-range index.
 * An atlas is applied only when TextureManage.Instance.GetAtlas returns one.
 */
using UnityEngine;

public class GroupSpriteManage : MonoBehaviour {
	
	public UISprite[] m_SpriteArray;
	
	public void SetAtlasAll(string strAtlasName)
	{
		if(strAtlasName == null || strAtlasName.Length == 0)
			return;
		
		UIAtlas tAtlas = TextureManage.Instance.GetAtlas(strAtlasName);
		if(tAtlas)
		{
			int iSpasAryLen = m_SpriteArray.Length;
			for(int i=0;i<iSpasAryLen;i++)
			{
				m_SpriteArray[i].atlas = tAtlas;
			}
		}
	}
	
	public void SetAtlasByIdx(int iIdx,string strAtlasName)
	{
		if(iIdx < 0 || iIdx >= m_SpriteArray.Length || strAtlasName == null || strAtlasName.Length == 0)
			return ;
		
		
		UIAtlas tAtlas = TextureManage.Instance.GetAtlas(strAtlasName);
		
		if(tAtlas)
			m_SpriteArray[iIdx].atlas = tAtlas;
	}
	
	/// <summary>
	/// When no atlas name is given, GlobalFunction.SetSprite finds the atlas that holds the sprite.
	/// </summary>
	public void SetSpriteByIdx(int iIdx, string strSpriteName,string strAtlasName="")
	{
		if(iIdx <0 || iIdx >= m_SpriteArray.Length || strSpriteName == null || strSpriteName.Length == 0)
			return;
		
		GlobalFunction.SetSprite(m_SpriteArray[iIdx],strSpriteName,strAtlasName);
	}
}
