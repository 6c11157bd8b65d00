/*
 * Draws an enemy's remaining turn count, tinted to follow the enemy body's color and fade. Each
 * frame, unless isFixNumber is set, Update takes the color of the linked EnemySprite's renderer
 * and scales its alpha by ForceAlpha. It passes that color and the turn from the enemy data to
 * SetMaterialParam, and applies the color to every child sprite. A change in the number flashes
 * the number sprite for one frame, and PlayCountDown grows the counter in from zero scale.
 */
using System.Collections;
using UnityEngine;

public class EnemyTurnCount : NumberObject
{
    public EnemySprite sprite;
    protected SpriteRenderer[] ChildRenderer;

    public bool isFixNumber = false;
    public float ForceAlpha = 1f;

    // Use this for initialization
    void Start()
    {
        // Falls back to the nearest EnemySprite on this object or above it when none is assigned.
        if (sprite == null) { sprite = GetComponentInParent<EnemySprite>(); }

        ChildRenderer = GetComponentsInChildren<SpriteRenderer>();
    }

    // Update is called once per frame
    void Update()
    {
        if (sprite != null && !isFixNumber)
        {

            Color color = sprite.render.color;
            // With ForceAlpha 0.5 and a body alpha of 0.8, the counter draws at 0.4.
            color.a *= ForceAlpha;

            SetMaterialParam(sprite.Data.GetTurn(), color);

            foreach (SpriteRenderer rend in ChildRenderer)
            {
                rend.color = color;
            }
        }
    }

    public void SetMaterialParam(int num, Color color)
    {
        var param = new Vector4();
        param.x = 0.1f;
        param.y = 1f;
        param.z = param.x * (float)num;
        param.w = 0.0f;

        // Number is compared before it is overwritten below, so the flash plays only on an actual
        // change.
        if (Number != num)
        {
            SetNumber(num);
            StartCoroutine(PlayFlash_NumberSprite());
        }
        MPB.AddColor("_Color", color);
        gameObject.renderer.SetPropertyBlock(MPB);

        Number = num;
    }

    IEnumerator PlayFlash_NumberSprite()
    {
        MPB.AddFloat("_Brightness", 1f);
        gameObject.renderer.SetPropertyBlock(MPB);

        yield return null;

        MPB.AddFloat("_Brightness", 0f);
        gameObject.renderer.SetPropertyBlock(MPB);
    }

    /// <summary>
    /// Scales from zero to the starting scale over time seconds of scaled time, then snaps to it
    /// exactly. With a time of 0 or less the loop is skipped and the scale is restored at once.
    /// </summary>
    public IEnumerator PlayCountDown(float time)
    {

        Vector3 scale = this.transform.localScale;

        this.transform.localScale = Vector3.zero;

        float t = 0f;

        float tlen = time;

        while (t < tlen)
        {
            this.transform.localScale = Vector3.Lerp(Vector3.zero, scale, t / tlen);
            t += Time.deltaTime;

            yield return null;
        }

        this.transform.localScale = scale;

        yield return null;
    }
}
