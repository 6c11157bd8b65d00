/*
 * Pulses the tap prompt. Each frame, the white label's alpha is curve_textColorAlpha evaluated at
 * the accumulated time multiplied by scale_time.
 */
using UnityEngine;
using System;

public class SubMenu_DoGotcha : SingletonMonoBehaviour<SubMenu_DoGotcha>
{
	public UILabel label_TapMessage;

    [Range(0.1f,1)]
    public float scale_time=0.96f;
    public AnimationCurve curve_textColorAlpha;
    private float time=0;

    public void Init() {
    }

    void Start()
    {
        Init();
    }

    void Update()
    {
        time+=Time.deltaTime;
        // time is never reset, so the curve's wrap mode decides the alpha once time passes the
        // last key.
        var a=curve_textColorAlpha.Evaluate(time*scale_time);
        label_TapMessage.color=new Color(1,1,1,a);
    }
}
