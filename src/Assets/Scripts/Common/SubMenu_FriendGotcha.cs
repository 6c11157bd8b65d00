/*
 * Friend-point gacha top screen. Init, run from Start, publishes the static Instance that
 * GotchaTransitionManager uses to reach this screen. Reset enables every label and then picks one
 * of three states: unitFull, enough points, or too few points. Each state hides some labels and
 * tells gotchaButtonManager which button set to show. The two button handlers start the pull flow
 * through GotchaTransitionManager.EnterDoGotcha.
 */
using UnityEngine;
using System;

public class SubMenu_FriendGotcha : GotchaTopBase
{
	public UILabel label_title;
	public UILabel label_description;
	public UILabel label_cost;
	public UILabel label_TimesLeftGotcha;
	public UILabel label_webMoneyShortage;
	public UILabel label_unitFull;
	public enum ErrorType
	{
		None,
	    FriendPointShortage,
	    UnitFull,
	}
    public Color color_light;
    public Color color_warning;
    public Color color_normal;
    public bool unitFull=false;

	[SerializeField]
	private GotchaButtonManager gotchaButtonManager;

    public static SubMenu_FriendGotcha Instance { get; private set; }

    public override void Init() {
	    Instance = this;
    }

 	/// <summary>
 	/// The unitFull parameter, not the field of the same name, selects the branch. Points equal to
 	/// the cost count as enough.
 	/// </summary>
 	public override void Reset(int point_friend, int cost_friend, bool unitFull, int timesLeft_Gotcha, int times_gotcha) {
 		LHDebug.Log("Reset FriendGotcha");
 		// Every label is enabled first so that labels hidden by an earlier state do not stay
 		// hidden.
 		label_cost.enabled=true;
 		label_description.enabled=true;
 		label_TimesLeftGotcha.enabled=true;
 		label_title.enabled=true;
 		label_unitFull.enabled=true;
 		label_webMoneyShortage.enabled=true;

 		if (unitFull) {
            label_title.text=string.Format(Localization.Get("FriendGotcha_Title_ErrorFull"));
            label_webMoneyShortage.enabled=false;
            label_cost.enabled=false;
            label_TimesLeftGotcha.enabled=false;
            label_description.enabled=false;
            label_webMoneyShortage.enabled=false;
            label_unitFull.enabled=true;
            gotchaButtonManager.RefreshButtons(GotchaButtonManager.Type.UNITFULL);
 		}
 		else if (point_friend>=cost_friend) {
            label_title.text=string.Format(Localization.Get("FriendGotcha_Title"));

            LHDebug.Log("あああああああああああ");
            label_cost.color=color_light;
            label_cost.text=string.Format(Localization.Get("FriendGotcha_Cost"), cost_friend, point_friend);
            LHDebug.Log("label_cost.text="+label_cost.text);
            LHDebug.Log("GotchaTransitionManager.Instance.timeLeft_gotcha="+GotchaTransitionManager.Instance.timeLeft_gotcha);

            // The remaining count shown here comes from GotchaTransitionManager, while the button
            // choice below uses the timesLeft_Gotcha argument.
            label_TimesLeftGotcha.text=string.Format(Localization.Get("FriendGotcha_TimesLeft"), GotchaTransitionManager.Instance.timeLeft_gotcha);
            label_webMoneyShortage.enabled=false;
            label_unitFull.enabled=false;
            label_webMoneyShortage.enabled=false;

            // Buttons follow the remaining pulls: 2 or more gives MANY_GOTCHA, exactly 1 gives
            // ONE_GOTCHA, and 0 or less gives MONEY_SHORTAGE.
            if (timesLeft_Gotcha>1) {
                gotchaButtonManager.RefreshButtons(GotchaButtonManager.Type.MANY_GOTCHA);
            }
            else if (timesLeft_Gotcha==1) {
                gotchaButtonManager.RefreshButtons(GotchaButtonManager.Type.ONE_GOTCHA);
            }
            else {
                gotchaButtonManager.RefreshButtons(GotchaButtonManager.Type.MONEY_SHORTAGE);
            }
        }
 		else {
            // Too few points: the cost stays visible, the remaining-count label is hidden and the
            // shortage label gets its text.
            label_title.text=string.Format(Localization.Get("FriendGotcha_Title"));
 			LHDebug.Log("いいいいいいいいいい");
            label_cost.color=color_light;
            LHDebug.Log("ほげ");
            label_cost.text=string.Format(Localization.Get("FriendGotcha_Cost"), cost_friend, point_friend);
            label_TimesLeftGotcha.color=color_warning;
            label_unitFull.enabled=false;

            label_TimesLeftGotcha.enabled=false;
            label_webMoneyShortage.text=string.Format(Localization.Get("FriendGotcha_ErrorShortage"), "友情ポイント");
            gotchaButtonManager.RefreshButtons(GotchaButtonManager.Type.MONEY_SHORTAGE);
 		}
   }

    void Start()
    {
        Init();
    }

    void Update()
    {
        
    }

    /// <summary>
    /// Forces a single pull, whatever batch size was computed.
    /// </summary>
    public void OnClickButton_OneGotcha() {
        GotchaTransitionManager.Instance.times_gotcha=1;
        GotchaTransitionManager.Instance.EnterDoGotcha(GotchaTransitionManager.GotchaType.Friend, GotchaTransitionManager.Instance.times_gotcha);
    }

    /// <summary>
    /// Uses times_gotcha as CalcTimeLeftGotcha_Friend last set it, which is at most 10.
    /// </summary>
    public void OnClickButton_ManyGotcha() {
        GotchaTransitionManager.Instance.EnterDoGotcha(GotchaTransitionManager.GotchaType.Friend, GotchaTransitionManager.Instance.times_gotcha);
    }
}
