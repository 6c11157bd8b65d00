/*
 * Shows the attack-power number during cut-ins by writing values to a CutinNumberObject, and its
 * coroutines count the shown number from a start value to a target. SetNumber stores every value
 * it writes in atk_base, so a rate passed to SetResultATK or SetATKUP_Combo multiplies the last
 * number shown.
 */
using System.Collections;
using UnityEngine;

/// <summary>
/// ゲームシーンのコンポーネント
/// 攻撃前/攻撃後のカットイン処理を行うクラス
/// </summary>
public class InGameCutIN : MonoBehaviour
{
	/// <summary>
	/// ダメージゲージ用数字
	/// </summary>
	[SerializeField] public CutinNumberObject numberObject_ATK;

	[SerializeField] public Animator animator_randomNumber; // 372 

	[SerializeField] public GameObject	m_NumberObject;	// 攻撃力の数値
	[SerializeField] public Animation m_AttackBonusNumScaleAnim;		// 連撃時の数値拡縮アニメ

	// 倍率計算をint引数関数で行いたいのでここに攻撃力を保持しとく
	private int atk_base;

	public void SetBaseATK(int atk_base)
	{
		SetNumber(atk_base);
	}

	public void SetResultATK(float atk_rate)
	{
		// Example: atk_base 120 and rate 1.5 show 180, which then becomes the new atk_base.
		SetNumber(Mathf.FloorToInt(this.atk_base * atk_rate));
	}

	public void SetLayer(int layer)
	{
		for (int i = 0; i < numberObject_ATK.curHpSprites.Length; i++)
		{
			numberObject_ATK.curHpSprites[i].sortingOrder = layer;
		}
	}

	public IEnumerator ShowATK()
	{
		yield return new WaitForSeconds(0.1f);
		int atk = Mathf.FloorToInt(atk_base);
		SetSpriteNumber(atk);
		yield break;
	}

	public IEnumerator SetATKUP_First(float time = 0.3f)
	{
		yield return StartCoroutine(this.PlayNumberChange(0, Mathf.FloorToInt(atk_base), time));
	}

	public IEnumerator SetATKUP_Combo(float atk_rate, float time = 0.3f)
	{
		SetNumber(this.atk_base);
		yield return StartCoroutine(this.PlayNumberChange(Mathf.FloorToInt(atk_base), Mathf.FloorToInt(this.atk_base * atk_rate), time));
	}

	// 開始と終了の攻撃力を受けて徐々に変化させる
	private IEnumerator PlayNumberChange(int number_from, int number_to, float time)
	{
		float t = 0f;

		SetNumber(number_from);

		while (t < time)
		{
			t += Time.deltaTime;

			// Each frame shows the interpolated value truncated to int. t/time can pass 1, but
			// Mathf.Lerp clamps, and the final SetNumber lands exactly on number_to, so atk_base
			// ends as number_to.
			SetNumber((int)Mathf.Lerp((float)number_from, (float)number_to, t / time));

			yield return 0;
		}
		SetNumber(number_to);
	}

	private void SetSpriteNumber(int num){
		numberObject_ATK.SetNumber(num , false);
	}

	private void SetNumber(int num)
	{
		atk_base = num;
		numberObject_ATK.SetNumber(num , false);
	}

	/// <summary>
	/// 連撃アニメーション開始
	/// AttackBonusNum.Contorollerから実行
	/// </summary>
	public void PlayAttackBonusNumScaleAnim(){
		m_AttackBonusNumScaleAnim.Play("AttackBonusNumScale");
	}
}
