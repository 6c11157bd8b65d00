/*
 * Plays a one-off "spread" effect by cloning a game object or skill icon and animating the clone.
 * Each Play call creates its own host object with this component, named with a rising counter. The
 * clone is placed at the source's position and parented to the host. A coroutine then scales the
 * host along a size curve and sets the renderer's alpha from a second curve. When the size curve's
 * time range ends, the host is destroyed and the clone goes with it.
 */
using UnityEngine;
using System.Collections;

public class SpreadSprite : MonoBehaviour
{
    /// <summary>
    /// Shared by all instances and only ever incremented, so each host gets a distinct name suffix.
    /// </summary>
    private static int cnt = 0;
    /// <summary>
    /// Gives every playback its own host, so coroutines and lifetimes of concurrent effects stay
    /// independent.
    /// </summary>
    private static SpreadSprite NewInstance()
	{
		GameObject obj = new GameObject("SpreadSprite" + cnt);
		SpreadSprite comp = obj.AddComponent<SpreadSprite>();
        cnt++;
        return comp;
	}

    public static AnimationCurveCustom NewCurve(AnimationCurve curve_size, AnimationCurve curve_alpha, float scale_time, float scale_amp)
    {
        AnimationCurveCustom custom = new AnimationCurveCustom();
        custom.curve = curve_size;
        // With no alpha curve, alpha is held at 1 from the size curve's first key time to its last
        // key time; for example, keys at 0 and 0.5 give alpha 1 over 0 to 0.5. The size curve
        // needs at least one key.
        if (curve_alpha == null)
            custom.curve2 = AnimationCurve.Linear(curve_size[0].time, 1.0f, curve_size[curve_size.length - 1].time, 1.0f);
        else
            custom.curve2 = curve_alpha;
        custom.scale_time = scale_time;
        custom.scale_amp = scale_amp;
        return custom;
    }

    public static void Play<T>(T source, AnimationCurveCustom curve)
    {
		SpreadSprite comp = NewInstance();
		comp._Play<T>(source, curve);
    }

    public static void Play<T>(T source, AnimationCurve curve_size)
	{
		AnimationCurveCustom curve = new AnimationCurveCustom();
		curve.curve = curve_size;

		SpreadSprite comp = NewInstance();
		comp._Play<T>(source, curve);
	}

	public static void Play<T>(T source, AnimationCurve curve_size, AnimationCurve curve_alpha)
	{
		AnimationCurveCustom curve = new AnimationCurveCustom();
		curve.curve = curve_size;
		curve.curve2 = curve_alpha;

		SpreadSprite comp = NewInstance();
		comp._Play<T>(source, curve);
	}
	
	public void _Play<T>(T source, AnimationCurveCustom curve)
	{
		// The branch is chosen from the type argument T, not from the object's runtime type, and
		// any other T starts nothing; the cast goes through object because a generic T cannot be
		// cast directly.
		if(typeof(T) == typeof(GameObject))
		{
			GameObject obj = (object)source as GameObject;
			StartCoroutine(Play_GameObject(obj, curve));
		}
		else if(typeof(T) == typeof(SpriteRenderer))
		{
			SpriteRenderer sprite = (object)source as SpriteRenderer;
			StartCoroutine(Play_SpriteRenderer(sprite, curve));
		}
		else if(typeof(T) == typeof(SkillIconObject))
		{
			SkillIconObject skill = (object)source as SkillIconObject;
			StartCoroutine(Play_SkillIconObject(skill, curve));
		}
		else if(typeof(T) == typeof(InGameCardManager.CardInfo))//指定されたのがカード情報
		{
			InGameCardManager.CardInfo info = (object)source as InGameCardManager.CardInfo;

			//カードオブジェクトを指定
			GameObject obj = info.Object;
			StartCoroutine(Play_GameObject(obj, curve));
		}
	}	

    IEnumerator Play_GameObject(GameObject source, AnimationCurveCustom curve)
	{
		// Only the copy is animated, so the source's scale and color stay as they were.
		GameObject target = Instantiate(source) as GameObject;
		target.gameObject.transform.position = source.gameObject.transform.position;
		
		transform.position = target.gameObject.transform.position;
		// Because the clone is the host's child, scaling the host scales the clone, and destroying
		// the host at the end removes the clone too.
		target.transform.parent = transform;
		yield return StartCoroutine(ScaleAnimation(transform, target.renderer, curve));

		Destroy(gameObject);
	}
	//とりあえず仕様見送り
	IEnumerator Play_SpriteRenderer(SpriteRenderer source, AnimationCurveCustom curve)
	{
		yield return null;
	}
	IEnumerator Play_SkillIconObject(SkillIconObject source, AnimationCurveCustom curve)
	{
		GameObject target = Instantiate(source.gameObject) as GameObject;
		target.gameObject.transform.position = source.gameObject.transform.position;
		
		transform.position = target.gameObject.transform.position;
		target.transform.parent = transform;
		
		// The alpha change goes to the cloned icon's renderer, not to the source icon's.
		yield return StartCoroutine(ScaleAnimation(transform, target.GetComponent<SkillIconObject>().renderer, curve));

		Destroy(gameObject);
	}

	IEnumerator ScaleAnimation(Transform target, Renderer renderer, AnimationCurveCustom curve)
	{
		AnimationCurve curve_size	= curve.curve;
		AnimationCurve curve_alpha	= curve.curve2;
		// The starting scale is kept so that each frame scales from it and the loop can restore it
		// at the end.
		Vector3 scale				= target.localScale;
		float scale_time			= curve.scale_time;
		float scale_amp				= curve.scale_amp;

		float t = 0.0f;
		// Time runs until the last key; scale_time speeds this up, so with scale_time 2 and a last
		// key at 1.0 the loop takes about 0.5 s.
		while (t < curve_size[curve_size.length-1].time)
		{
			t += Time.deltaTime * scale_time;
	        float val = curve_size.Evaluate(t) * scale_amp;

			// The offset of 1 keeps the original size when the curve is 0; a curve value of 0.25
			// with scale_amp 2 gives val 0.5, so the scale becomes 1.5 times the start.
			target.localScale = scale * (val + 1.0f);

			float val_alpha = curve_alpha.Evaluate(t);
			Color c = renderer.material.color;
			// Only alpha is replaced; the material's RGB is kept.
			c.a = val_alpha;
			renderer.material.color = c;

			yield return null;
		}

		// Scale is reset after the loop, but alpha keeps its last evaluated value.
		target.localScale = scale;
	}
}
