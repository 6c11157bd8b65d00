// Stand-in for NGUI's widgets (UIRect, UIWidget, UILabel, UISprite, UI2DSprite, UIPanel, UIRoot, UIAtlas,
// UICamera): nothing is drawn; each keeps what the game sets (text, colour, alpha, depth, size, sprite
// and atlas names) and hands it back.
using System.Collections.Generic;
using UnityEngine;

public abstract class UIRect : MonoBehaviour
{
	public abstract float alpha { get; set; }
}

public class UIWidget : UIRect
{
	[SerializeField] protected Color mColor = Color.white;
	[SerializeField] protected int mDepth;
	[SerializeField] protected int mWidth = 100;
	[SerializeField] protected int mHeight = 100;

	public Color color
	{
		get { return mColor; }
		set { mColor = value; }
	}

	public override float alpha
	{
		get { return mColor.a; }
		set { mColor.a = value; }
	}

	public int depth
	{
		get { return mDepth; }
		set { mDepth = value; }
	}

	public int width
	{
		get { return mWidth; }
		// In this stub, the width is stored as given, so 0 or a negative stays; NGUI's UIWidget
		// raises a width below the widget's minWidth to that minimum.
		set { mWidth = value; }
	}

	public int height
	{
		get { return mHeight; }
		set { mHeight = value; }
	}

	public void SetDimensions(int w, int h)
	{
		mWidth = w;
		mHeight = h;
	}

	public void SetRect(float x, float y, float w, float h)
	{
		transform.localPosition = new Vector3(x + w * 0.5f, y + h * 0.5f, transform.localPosition.z);
		SetDimensions(Mathf.RoundToInt(w), Mathf.RoundToInt(h));
	}

	public void MarkAsChanged()
	{
	}

	/// <summary>Sizes the widget to its art; blank art keeps the size it has.</summary>
	public virtual void MakePixelPerfect()
	{
	}
}

public class UIBasicSprite : UIWidget
{
	public enum Flip
	{
		Nothing,
		Horizontally,
		Vertically,
		Both,
	}

	[SerializeField] protected Flip mFlip = Flip.Nothing;
	[SerializeField] protected float mFillAmount = 1f;

	public Flip flip
	{
		get { return mFlip; }
		set { mFlip = value; }
	}

	public float fillAmount
	{
		get { return mFillAmount; }
		set { mFillAmount = Mathf.Clamp01(value); }
	}
}

public class UISprite : UIBasicSprite
{
	[SerializeField] UIAtlas mAtlas;
	[SerializeField] string mSpriteName = "";

	public UIAtlas atlas
	{
		get { return mAtlas; }
		set { mAtlas = value; }
	}

	public string spriteName
	{
		get { return mSpriteName; }
		set { mSpriteName = value; }
	}

	/// <summary>The sprite of the atlas; without a name, as NGUI, the atlas's first one (an atlas of blank art always has one).</summary>
	public UISpriteData GetAtlasSprite()
	{
		if (mAtlas == null)
			return null;
		if (string.IsNullOrEmpty(mSpriteName))
			mSpriteName = mAtlas.spriteList.Count > 0 ? mAtlas.spriteList[0].name : "blank";
		return mAtlas.GetSprite(mSpriteName);
	}

	public override void MakePixelPerfect()
	{
		UISpriteData sp = GetAtlasSprite();
		if (sp != null && sp.width > 0 && sp.height > 0)
			SetDimensions(sp.width, sp.height);
	}
}

public class UI2DSprite : UIBasicSprite
{
	[SerializeField] Sprite mSprite;

	public Sprite sprite2D
	{
		get { return mSprite; }
		set { mSprite = value; }
	}

	public Sprite nextSprite
	{
		// In this stub, nextSprite shares mSprite with sprite2D, so a sprite set here shows at
		// once and reading it gives the current one; NGUI's UI2DSprite keeps nextSprite apart,
		// swaps it in at its next update and then clears it.
		get { return mSprite; }
		set { mSprite = value; }
	}

	public override void MakePixelPerfect()
	{
		if (mSprite != null)
			SetDimensions(Mathf.RoundToInt(mSprite.rect.width), Mathf.RoundToInt(mSprite.rect.height));
	}
}

public class UILabel : UIWidget
{
	[SerializeField] string mText = "";
	[SerializeField] int mFontSize = 16;
	[SerializeField] Color mEffectColor = Color.black;
	[SerializeField] NGUIText.Alignment mAlignment = NGUIText.Alignment.Automatic;

	public string text
	{
		get { return mText; }
		set { mText = value ?? ""; }
	}

	public int fontSize
	{
		get { return mFontSize; }
		set { mFontSize = value; }
	}

	public Color effectColor
	{
		get { return mEffectColor; }
		set { mEffectColor = value; }
	}

	public NGUIText.Alignment alignment
	{
		get { return mAlignment; }
		set { mAlignment = value; }
	}

	/// <summary>The text's size as printed: half the font size a character, one font size a line.</summary>
	public Vector2 printedSize
	{
		get
		{
			string[] lines = mText.Split('\n');
			int longest = 0;
			foreach (string line in lines)
				longest = Mathf.Max(longest, line.Length);
			return new Vector2(longest * mFontSize * 0.5f, lines.Length * mFontSize);
		}
	}

	public void UpdateNGUIText()
	{
	}
}

public class UIPanel : UIRect
{
	[SerializeField] float mAlpha = 1f;
	[SerializeField] int mDepth;
	[SerializeField] Vector2 mClipOffset = Vector2.zero;
	[SerializeField] Vector4 mClipRange = new Vector4(0f, 0f, 640f, 1136f);

	public override float alpha
	{
		get { return mAlpha; }
		set { mAlpha = Mathf.Clamp01(value); }
	}

	public int depth
	{
		get { return mDepth; }
		set { mDepth = value; }
	}

	public Vector2 clipOffset
	{
		get { return mClipOffset; }
		set { mClipOffset = value; }
	}

	public Vector4 baseClipRegion
	{
		get { return mClipRange; }
		set { mClipRange = value; }
	}

	public Vector2 GetViewSize()
	{
		// This stub always gives the clip region's size; NGUI's UIPanel gives that only for a
		// clipped panel and the screen size for an unclipped one.
		return new Vector2(mClipRange.z, mClipRange.w);
	}
}

public class UIRoot : MonoBehaviour
{
	public int manualHeight = 1136;
}

public class UISpriteData
{
	public string name = "";
	public int x;
	public int y;
	public int width;
	public int height;
}

/// <summary>An atlas of blank art: any sprite asked for is there, blank.</summary>
public class UIAtlas : MonoBehaviour
{
	[SerializeField] List<UISpriteData> mSprites = new List<UISpriteData>();

	public List<UISpriteData> spriteList
	{
		get { return mSprites; }
		set { mSprites = value; }
	}

	public UISpriteData GetSprite(string name)
	{
		UISpriteData sp = mSprites.Find(s => s.name == name);
		if (sp == null && !string.IsNullOrEmpty(name))
		{
			sp = new UISpriteData { name = name };
			mSprites.Add(sp);
		}
		return sp;
	}
}

/// <summary>No device is here: no touch is ever current.</summary>
public class UICamera : MonoBehaviour
{
	public class MouseOrTouch
	{
		public Vector2 pos;
		public Vector2 delta;
		public Vector2 totalDelta;
	}

	public static MouseOrTouch currentTouch;
	public static Vector2 lastTouchPosition = Vector2.zero;
}

public static class NGUIText
{
	public enum Alignment
	{
		Automatic,
		Left,
		Center,
		Right,
		Justified,
	}
}
