// Part of the NGUI stand-in: a sprite atlas; it holds its sprite rects and material. An atlas without art answers blank.
using System.Collections.Generic;
using UnityEngine;

public class UIAtlas : MonoBehaviour
{
	public class Sprite
	{
		public string name = "";
		public Rect outer = new Rect(0.0f, 0.0f, 1.0f, 1.0f);
		public Rect inner = new Rect(0.0f, 0.0f, 1.0f, 1.0f);
	}

	public Material spriteMaterial = null;
	public List<Sprite> spriteList = new List<Sprite>();

	private Texture m_BlankTexture = null;

	public Texture texture
	{
		get
		{
			if (spriteMaterial != null && spriteMaterial.mainTexture != null)
			{
				return spriteMaterial.mainTexture;
			}
			if (m_BlankTexture == null)
			{
				m_BlankTexture = new Texture2D(1, 1);
			}
			return m_BlankTexture;
		}
	}

	public Sprite GetSprite(string name)
	{
		for (int i = 0; i < spriteList.Count; i++)
		{
			if (spriteList[i].name == name)
			{
				return spriteList[i];
			}
		}
		// The art of an atlas without a texture is not written: its sprites are made blank on first ask.
		if (spriteMaterial == null || spriteMaterial.mainTexture == null)
		{
			Sprite sprite = new Sprite();
			sprite.name = name;
			spriteList.Add(sprite);
			return sprite;
		}
		return null;
	}
}
