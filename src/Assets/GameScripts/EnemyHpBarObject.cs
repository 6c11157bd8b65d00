/*
 * Draws an HP gauge over a 2D enemy: each frame it writes the linked EnemySprite's HP rate into
 * the gauge material and copies that sprite's tint onto its own and its child SpriteRenderers,
 * with alpha scaled by ForceAlpha.
 */
using UnityEngine;

public class EnemyHpBarObject : EnemyHpBarObjectBase
{
	public EnemySprite Sprite;
	protected SpriteRenderer[] ChildRenderer;
	protected SpriteRenderer SRenderer;

	public float ForceAlpha = 1.0f; 

	void Start()
	{
		Init (); 
		if (this.Sprite == null) {
			this.Sprite = base.GetComponentInParent<EnemySprite>() ;
		}
		ChildRenderer = GetComponentsInChildren<SpriteRenderer>();
		SRenderer = GetComponent<SpriteRenderer>();
		//２Dの頭上に出すHPゲージを一旦見えなくする
		this.SetColor(new Color(0f,0f,0f,0f));
	}

	void Update()
	{
		if(Sprite != null) {
			SetHpMaterialParam(Sprite.Data.HpRate) ;
			this.SetColor(Sprite.render.color) ;
		}
	}

	void SetColor(Color c)
	{
		if(SRenderer.enabled)
		{
			c.a *= ForceAlpha;
			SRenderer.color = c;
			foreach(SpriteRenderer sr in ChildRenderer)
			{
				sr.color = c;
			}
		}
	}
}
