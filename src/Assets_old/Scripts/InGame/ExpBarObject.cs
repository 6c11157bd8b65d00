/*
 * Drives an experience gauge by writing a fill fraction to the renderer's _HpRange shader
 * property. SetExpRange sets a target that Update eases toward. SetExp separately animates from
 * one amount to another over one second. GageInit resets both the current and target values to
 * DefaultExpRange.
 */
using System.Collections;
using CybeVex;
using UnityEngine;
// 経験値ゲージの処理
public class ExpBarObject : MonoBehaviour
{
    private MaterialPropertyBlock MPB;

    protected float DesiredExpRange;
    protected float CurrentExpRange;

    public float DefaultExpRange = 1.0f;
    public float GageSpeedRate = 4f;


    void Start()
    {
        MPB = new MaterialPropertyBlock();

        CurrentExpRange = DefaultExpRange;
        DesiredExpRange = CurrentExpRange;

        SetExpMaterialParam(DefaultExpRange);
    }

    void Update()
    {
        // Only rises are eased: if the target is below the current value, Update leaves the gauge
        // alone. Each frame closes GageSpeedRate × deltaTime of the gap, about 6.7% at 60 fps with
        // the default rate of 4.
        if (DesiredExpRange - CurrentExpRange > 0.0001f)
        {
            CurrentExpRange = Mathf.Lerp(CurrentExpRange, DesiredExpRange, Time.deltaTime * GageSpeedRate);
            SetExpMaterialParam(CurrentExpRange);
        }
    }

    public void SetExpRange(float range)
    {
        DesiredExpRange = range;
    }

    public void GageInit()
    {
        CurrentExpRange = DefaultExpRange;
        DesiredExpRange = CurrentExpRange;

        SetExpMaterialParam(DefaultExpRange);
    }

    public float getCurrentExpRange()
    {
        return CurrentExpRange;
    }

    public IEnumerator SetExp(int exp_before, int exp_after, int maxExp)
    {
        float t = 0f;
        float time = 1f;

        while (t < time)
        {
            // For example, 50 to 80 with a max of 100 gives 0.65 at half a second. This path does
            // not change CurrentExpRange.
            float val = Mathf.Lerp(exp_before, exp_after, t / time) / maxExp;
            SetExpMaterialParam(val);
            t += Time.deltaTime;

            yield return null;
        }

        SetExpMaterialParam((float)exp_after / (float)maxExp);
    }

    public void SetExpMaterialParam(float range)
    {
        // Clearing first leaves _HpRange as the only property in the block.
        MPB.Clear();
        MPB.AddFloat("_HpRange", range);
        gameObject.renderer.SetPropertyBlock(MPB);
    }
}
