/*
 * Shows an enemy icon whose colour follows the enemy's sprite, with alpha scaled by a fade level
 * that is also passed to the linked HP bar and turn counter. SetEnemyData links the enemy; until
 * then FadeAlpha is held at 0. FadeIn and FadeOut are coroutines that step the fade each frame.
 * Starting one changes FadeStat, so the other, if still running, sees the change on its next pass
 * and stops.
 */
using UnityEngine;
using System.Collections;

public class EnemyIconObject : MonoBehaviour
{
	private const float FADE_SPEED = 5.0f;

	public enum E_FADE{
		E_FADE_END,
		E_FADE_OUT,
		E_FADE_IN
	}


	public GameObject Sprite;
	public EnemyHpBarObject HpBar ;
	public EnemyTurnCount TurnCount = null ;

	public EnemyData Data { get; protected set; }
	protected SpriteRenderer IconRenderer;


	protected MaterialPropertyBlock MPB;
	protected Vector3 Offset;		//EnemyZone上の位置調整用

	protected float FadeAlpha = 0.0f;
	public float posDefault_Y = 0.0f ; 

	protected E_FADE FadeStat = E_FADE.E_FADE_END;

	void Awake()
	{
		MPB = new MaterialPropertyBlock();
		IconRenderer = Sprite.renderer as SpriteRenderer;
		FadeAlpha = 0.0f;
		FadeStat = E_FADE.E_FADE_END;
	}
	
	void Start()
	{
		IconRenderer.color = new Color(0.0f, 0.0f, 0.0f, 0.0f);
	}

	void Update()
	{
		if(Data != null)
		{
			Color c = Data.obj.render.color;
			c.a *= FadeAlpha;
			HpBar.ForceAlpha = FadeAlpha;
			TurnCount.ForceAlpha = FadeAlpha ;
			IconRenderer.color = c;
		}
		else
		{
			FadeAlpha = 0.0f;
		}
	}

	public void SetEnemyData(EnemyData data, Vector3 offset)
	{
		Data = data;
		HpBar.Sprite = data.obj;
		TurnCount.sprite = data.obj ;
		Offset = offset;
		MPB.Clear();
		IconRenderer.SetPropertyBlock(MPB);
	}
	
	public IEnumerator FadeOut()
	{
		FadeStat = E_FADE.E_FADE_OUT;
		bool is_end = false;
		while(!is_end)
		{
			if( FadeStat == E_FADE.E_FADE_OUT ){
				// At FADE_SPEED 5, a full fade from 1 down to 0 takes about 0.2 seconds.
				FadeAlpha -= Time.deltaTime * FADE_SPEED;
				if(FadeAlpha <= 0.0f)
				{
					FadeAlpha = 0.0f;
					is_end = true;
					FadeStat = E_FADE.E_FADE_END;
				}
				yield return null;
			}else{
				is_end = true ;	
			}
		}
	}
	
	
	public IEnumerator FadeIn()
	{
		FadeStat = E_FADE.E_FADE_IN;
		bool is_end = false;
		while(!is_end)
		{
			if( FadeStat == E_FADE.E_FADE_IN ){
				FadeAlpha += Time.deltaTime * FADE_SPEED;
				if(FadeAlpha >= 1.0f)
				{
					FadeAlpha = 1.0f;
					is_end = true;
					FadeStat = E_FADE.E_FADE_END;
				}
				yield return null;
			}else{
				is_end = true ;	
			}
		}
	}
}
