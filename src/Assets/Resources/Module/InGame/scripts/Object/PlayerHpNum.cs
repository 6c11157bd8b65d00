/*
 * Draws the player's HP as digit sprites in the form current / max, right-aligned on an anchor.
 * Start pins the rightmost max digit to the anchor. It then starts a loop that re-reads HP from
 * the deck data every second frame and lays out the digits again. The fade methods change the
 * alpha of all digits and the slash together, using curves and speeds read from the in-game
 * settings.
 */
using UnityEngine;
using System.Collections;

public class PlayerHpNum : SingletonMonoBehaviour<PlayerHpNum>
{
	public SpriteRenderer[] curHpSprites;
	public SpriteRenderer[] maxHpSprites;
	public SpriteRenderer slushSprite;
	public Transform curHpTrans, numSpritePos;
	public Sprite[] numSprites;
	public Transform slushTrans;
	public float spacing;
	Vector3 defaultSlushPos, curHpPos;
	int spriteNum_CurHP, spriteNum_MaxHP;

#region フェードイン・フェードアウトチェック用変数
// ===============================================================================
// 		フェードイン・フェードアウトチェック用変数
// ===============================================================================

	public float scale_time_FadeIn_PlayerHPNumberSprite
	{
		// Each read goes to the settings manager, so a change there takes effect on the next frame
		// of a running fade.
		get	{
			return InGameSettingsManager.GetInstance().scale_time_FadeIn_PlayerHPNumberSprite;
		}
	}	

	public float scale_time_FadeOut_PlayerHPNumberSprite
	{
		get	{
			return InGameSettingsManager.GetInstance().scale_time_FadeOut_PlayerHPNumberSprite;
		}
	}	

	public AnimationCurve curve_FadeIn
	{
		get	{
			return InGameSettingsManager.GetInstance().curve_FadeIn_PlayerHPNumberSprite;
		}
	}	

	public AnimationCurve curve_FadeOut
	{
		get	{
			return InGameSettingsManager.GetInstance().curve_FadeOut_PlayerHPNumberSprite;
		}
	}	

#endregion
// ---------------------------------------------------------------------------
// 		  フェードイン・フェードアウトチェック用変数		end
// ---------------------------------------------------------------------------
// ===============================================================================
	
	public void SetAlpha(float alpha) {
		for(int i = 0; i < curHpSprites.Length; i++) {
			curHpSprites[i].SetAlpha(alpha);
		}
		for(int i = 0; i < maxHpSprites.Length; i++) {
			maxHpSprites[i].SetAlpha(alpha);
		}
		slushSprite.SetAlpha(alpha);
	}

	public void Play_FadeIn(float waitTime=0.0f , System.Action endEvent=null) {
		StartCoroutine(_Play_FadeIn(waitTime , endEvent));
	}

	/// <summary>
	/// t advances after each frame's alpha is set, so the first frame uses the curve's start. The
	/// loop stops before reaching the last key, so the final SetAlpha lands exactly on the curve's
	/// end value before endEvent runs.
	/// </summary>
	public IEnumerator _Play_FadeIn(float waitTime=0.0f , System.Action endEvent=null) {
		yield return new WaitForSeconds(waitTime);
		float t = 0;
		float tlen = curve_FadeIn[curve_FadeIn.length - 1].time;
		while(t < tlen) {
			SetAlpha(curve_FadeIn.Evaluate(t));
			yield return null;
			t += Time.deltaTime * scale_time_FadeIn_PlayerHPNumberSprite;
		}
		SetAlpha(curve_FadeIn.Evaluate(tlen));
		if(endEvent != null) {
			endEvent();
		}
	}
	public void Play_FadeOut(float waitTime=0.0f , System.Action endEvent=null) {
		StartCoroutine(_Play_FadeOut(waitTime , endEvent));
	}
	public IEnumerator _Play_FadeOut(float waitTime=0.0f , System.Action endEvent=null) {
		yield return new WaitForSeconds(waitTime);
		float t = 0;
		float tlen = curve_FadeOut[curve_FadeOut.length - 1].time;
		while(t < tlen) {
			SetAlpha(curve_FadeOut.Evaluate(t));
			yield return null;
			t += Time.deltaTime * scale_time_FadeOut_PlayerHPNumberSprite;
		}
		SetAlpha(curve_FadeOut.Evaluate(tlen));
		if(endEvent != null) {
			endEvent();
		}
	}
	
	void Start()
	{
		spriteNum_CurHP = curHpSprites.Length;
		spriteNum_MaxHP = maxHpSprites.Length;
		// All later positions are offsets from this sprite, so both digit arrays must be
		// non-empty.
		maxHpSprites[spriteNum_MaxHP - 1].transform.position = numSpritePos.position;
		StartCoroutine(Refresh());
	}

	IEnumerator Refresh()
	{
		while(true) {
			if(InGameNetWorkManager.IsMulti()) {
				SetNumSprite(SingletonMonoBehaviour<DeckData>.Instance.curHp , SingletonMonoBehaviour<DeckData>.Instance.totalHp);
			}
			else {
				SetNumSprite(SingletonMonoBehaviour<DeckData>.Instance.curHp , SingletonMonoBehaviour<DeckData>.Instance.totalHp);
			}
			
			yield return null;
			yield return null;
		}
	}

	public void SetNumSprite(int curHp, int maxHp)
	{
		Vector3 bigPos = Vector3.zero;
		int figure = maxHp.ToString().Length;
		// Max digits fill slots from right to left. Slot i shows the digit at position exp = last
		// - i, found as maxHp / 10^exp % 10, and slots past the digit count are hidden. If maxHp
		// has more digits than there are slots, the highest digits are dropped.
		for(int i = spriteNum_MaxHP -1 ; i>= 0; i--){
			int exp = spriteNum_MaxHP - 1 - i;
			if(spriteNum_MaxHP - i <= figure) {
				int num = maxHp / (int)Mathf.Pow(10 , ((float)spriteNum_MaxHP - (float)i - 1)) % 10;
				maxHpSprites[i].enabled = true;
				maxHpSprites[i].sprite = numSprites[num];
				maxHpSprites[i].transform.position =  maxHpSprites[spriteNum_MaxHP - 1].transform.position - new Vector3(spacing*exp, 0 , 0);
				bigPos = maxHpSprites[i].transform.position;
			} else {
				maxHpSprites[i].enabled = false;
			}
		}

		// The slash sits one spacing left of the leftmost max digit, and the current HP ends two
		// spacings left of it. For example, with four slots, maxHp 120 and curHp 85, the max
		// digits 0, 2 and 1 sit at 0, -1 and -2 spacings from the anchor. The slash is then at -3,
		// and the digits 5 and 8 are at -4 and -5.
		slushTrans.position = bigPos - new Vector3(spacing , 0 , 0);

		curHpSprites[spriteNum_CurHP - 1].transform.position  = bigPos - new Vector3(spacing*2 , 0 , 0);
		figure = curHp.ToString().Length;
		for(int i = spriteNum_CurHP -1 ; i>= 0; i--){
			int exp = spriteNum_CurHP - 1 - i;
			if(spriteNum_CurHP - i <= figure) {
				int num = curHp / (int)Mathf.Pow(10 , ((float)exp))%10;
				curHpSprites[i].enabled = true;
				curHpSprites[i].sprite = numSprites[num];
				curHpSprites[i].transform.position = curHpSprites[spriteNum_CurHP - 1].transform.position - new Vector3(spacing*exp, 0 , 0);
			} else {
				curHpSprites[i].enabled = false;
			}
		}
	} 
}
