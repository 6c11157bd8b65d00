/*
 * Extension helpers for effects and sprites. The EffectLoader methods destroy, move, rotate or
 * test arrays of effect GameObjects, passing over empty entries. The SpriteRenderer methods set
 * alpha at once, or run as coroutines that fade alpha or ramp a shared material's "_Whiteness"
 * value down to zero.
 */
using System.Collections;
using CybeVex;
using UnityEngine;

public static class EffectLoader_Extension
{
    public static void DestroyEffect(this EffectLoader loader, GameObject[] effects, float time = 0f)
    {
        if (effects == null)
        {
            return;
        }
        foreach (GameObject effect in effects)
        {
            // Unity's overloaded equality on UnityEngine.Object makes destroyed objects compare
            // equal to null, so they are skipped here and in the methods below.
            if ((UnityEngine.Object)effect != (UnityEngine.Object)null)
            {
                // A positive time makes Unity delay each destruction by that many seconds.
                UnityEngine.Object.Destroy((UnityEngine.Object)effect, time);
            }
        }
    }

    /// <summary>
    /// Returns the same array, or null for null input, so the call can be chained, for example with
    /// SetRotationZ_Effect.
    /// </summary>
    public static GameObject[] PositionEffect(this EffectLoader loader, GameObject[] effects, Vector3 position)
    {
        if (effects == null)
        {
            return null;
        }
        for (int i = 0; i < effects.Length; i++)
        {
            if ((UnityEngine.Object)effects[i] != (UnityEngine.Object)null)
            {
                effects[i].transform.position = position;
            }
        }
        return effects;
    }

    public static GameObject[] SetRotationZ_Effect(this EffectLoader loader, GameObject[] effects, float rotation_z)
    {
        if (effects == null)
        {
            return null;
        }
        foreach (GameObject gameObject in effects)
        {
            if ((UnityEngine.Object)gameObject != (UnityEngine.Object)null)
            {
                ExtensionClass.SetLocalRotationZ(gameObject.transform, rotation_z);
            }
        }
        return effects;
    }

    /// <summary>
    /// True for a null or empty array, or one whose entries are all null or destroyed; false as
    /// soon as one live effect is found.
    /// </summary>
    public static bool IsDestroy(this EffectLoader loader, GameObject[] effects)
    {
        if (effects == null)
        {
            return true;
        }
        foreach (GameObject gameObject in effects)
        {
            if ((UnityEngine.Object)gameObject != (UnityEngine.Object)null)
            {
                return false;
            }
        }
        return true;
    }
}

public static class SpriteRenderer_Extension
{
    public static void SetAlpha(this SpriteRenderer renderer, float alpha)
    {
        Color color = renderer.color;
        color.a = alpha;
        renderer.color = color;
    }

    public static IEnumerator FadeOut(this SpriteRenderer renderer, float time, float alpha_from = 1f, float alpha_to = 0f)
    {
        // The colour is read once, so its RGB is reapplied every frame; with time 2 and the
        // default alphas, t = 1 gives alpha 0.5.
        Color color = renderer.color;
        float t = 0f;
        while (t < time)
        {
            float alpha = Mathf.Lerp(alpha_from, alpha_to, t / time);
            renderer.color = new Color(color.r, color.g, color.b, alpha);
            t += Time.deltaTime;
            yield return null;
        }
        // The loop stops before t reaches time, so this sets the exact end value; if time is zero
        // or less the loop is skipped and only this runs.
        renderer.SetAlpha(alpha_to);
    }

    public static IEnumerator PlayFlash_Slow(this SpriteRenderer renderer, float scale_time = 3f, float scale_amp = 1f)
    {
        float t = 0f;
        while (t < 1f)
        {
            float value = Mathf.Lerp(1f, 0f, t) * scale_amp;
            // Changing sharedMaterial affects every renderer that uses that material.
            renderer.sharedMaterial.SetFloat("_Whiteness", value);
            // Scaling by scale_time makes the flash last 1/scale_time seconds, about 0.33 s at the
            // default of 3.
            t += Time.deltaTime * scale_time;
            yield return null;
        }
        renderer.sharedMaterial.SetFloat("_Whiteness", 0f);
        yield return null;
    }
}
