/*
 * Shows the top screen of the rare draw and starts a single draw. Start calls Init, which stores
 * this object in the static Instance, so Instance is null until that has run. Reset puts the
 * screen into one of three states, unit storage full, draw possible, or shortage, and each state
 * picks its labels and its button set. The click handler passes a count of one to
 * GotchaTransitionManager.
 */
using UnityEngine;

/// <summary>
/// レア確定ガチャのトップ（SubMenu_FriendGotcha のレア版）
/// 石（WebMoney）で1回ずつ引く
/// </summary>
public class SubMenu_RareGotcha : GotchaTopBase
{
	public UILabel label_title;
	public UILabel label_cost;
	public UILabel label_TimesLeftGotcha;
	public UILabel label_webMoneyShortage;
	public UILabel label_unitFull;
	public Color color_light;
	public Color color_warning;

	[SerializeField]
	private GotchaButtonManager gotchaButtonManager;

	public static SubMenu_RareGotcha Instance { get; private set; }

	public override void Init()
	{
		Instance = this;
	}

	/// <summary>
	/// 所持石・1回の石・枠の空きから表示とボタンを更新する
	/// </summary>
	public override void Reset(int point_money, int cost_money, bool unitFull, int timesLeft_Gotcha, int times_gotcha)
	{
		LHDebug.Log("Reset RareGotcha");
		// The unit-full label and the cost label are never shown together; when storage is not
		// full, exactly one of the remaining-draws and shortage labels is shown.
		label_unitFull.enabled = unitFull;
		label_cost.enabled = !unitFull;
		label_TimesLeftGotcha.enabled = !unitFull && timesLeft_Gotcha > 0;
		label_webMoneyShortage.enabled = !unitFull && timesLeft_Gotcha <= 0;

		// A full unit storage wins over everything else and leaves the cost labels untouched.
		if (unitFull)
		{
			label_title.text = Localization.Get("RareGotcha_Title_ErrorFull");
			gotchaButtonManager.RefreshButtons(GotchaButtonManager.Type.UNITFULL);
			return;
		}

		label_title.text = Localization.Get("RareGotcha_Title");
		// Whether a draw is possible depends only on timesLeft_Gotcha; point_money and cost_money
		// only fill the text. For example, timesLeft 0 gives the warning color, the shortage text
		// with the cost, and MONEY_SHORTAGE buttons.
		label_cost.color = (timesLeft_Gotcha > 0) ? color_light : color_warning;
		label_cost.text = string.Format(Localization.Get("RareGotcha_Cost"), cost_money, point_money);

		if (timesLeft_Gotcha > 0)
		{
			label_TimesLeftGotcha.text = string.Format(Localization.Get("RareGotcha_TimesLeft"), timesLeft_Gotcha);
			gotchaButtonManager.RefreshButtons(GotchaButtonManager.Type.ONE_GOTCHA);
		}
		else
		{
			label_webMoneyShortage.text = string.Format(Localization.Get("RareGotcha_ErrorShortage"), cost_money);
			gotchaButtonManager.RefreshButtons(GotchaButtonManager.Type.MONEY_SHORTAGE);
		}
	}

	void Start()
	{
		Init();
	}

	/// <summary>
	/// 1回引く（ボタン）
	/// </summary>
	public void OnClickButton_OneGotcha()
	{
		// The count is stored on the manager first and the same field is passed back to it.
		GotchaTransitionManager.Instance.times_gotcha = 1;
		GotchaTransitionManager.Instance.EnterDoGotcha(GotchaTransitionManager.GotchaType.Rare, GotchaTransitionManager.Instance.times_gotcha);
	}
}
