/*
 * Shows a damage or heal number as a row of digit sprites. Play places the object, and Init clones
 * one SpriteRenderer per character of the number under damageObject at zero scale. SetNumber then
 * picks a sprite set and spacing from the sign and compatibility, and shows and centres one digit
 * per renderer. Each frame, Update shifts the object so the row's edges stay between -360 and 360
 * on x. PlayAnimation raises the object, waits, fades the digits and destroys the object.
 */
using UnityEngine;
using System.Collections;


public class DamageSprite : MonoBehaviour
{
	// ダメージ数字のスプライト 上から順に「4」…と続く
	[Header("ダメージ数字 スプライト")]
	public Sprite[] damageSprites_Good = new Sprite[10];
	/// <summary>
	/// SetNumber indexes each array by digit value, 0 to 9.
	/// </summary>
	public Sprite[] damageSprites_Normal = new Sprite[10];
	public Sprite[] damageSprites_Weak = new Sprite[10];
	public Sprite[] damageSprites_Heal = new Sprite[10];
	// ダメージ数字の間隔
	[Header("ダメージ数字 間隔")]
	public float spacing_Good = 65;		// 「4」の画像設定で「63」
	public float spacing_Normal = 40;	// 「4」の画像設定で「39」
	public float spacing_Weak = 40;		// 「4」の画像設定で「39」
	public float spacing_Recovery = 40;	// 「回復」の画像設定で「40f」
	// ダメージ数字+回復 全体の親
	[HideInInspector]
	public float upHeight;
	[HideInInspector]
	public float upTime;
	[HideInInspector]
	[Header("表示時間")]
	public float waitTime;
	[HideInInspector]
	[Header("削除時間")]
	public float deleteTime;

	// エディターで配置したスプライトのクローンを作る
	public SpriteRenderer baseSprites;

	[Header("ダメージ数字の親")]
	public GameObject damageObject;
	public Animator animator_damageSprite;

	/// <summary>
	/// Play shows damage_last; damage_raw is stored but not read in this class. The parameterless
	/// constructor sets both to -1.
	/// </summary>
	public class DamageClass {
		public int damage_raw;
		public int damage_last;
		
		public DamageClass() {
			this.damage_raw = -1;
			this.damage_last = -1;
		}
		
		public DamageClass(int damage_raw) {
			this.damage_raw = damage_raw;
			this.damage_last = damage_raw;
		}
		
		public DamageClass(int damage_raw, int damage_mid) {
			this.damage_raw = damage_raw;
			this.damage_last = damage_mid;
		}
	}
	
	Vector3 basePos;
	SpriteRenderer[] renderer_Number;
	
	/// <summary>
	/// renderer_Numberを配列を桁分用意して、最初はスプライトを「画像」にして、大きさを0にする
	/// →どちらの設定もレイアウトに従う
	/// 各スプライトには最初の数字が入る
	/// </summary>
	/// <param name="digit">Digit.指定した数の0以上を設定する</param>
	private void Init(int digit) {
		// Only logs and does not stop the allocation below.
		if(digit <= 0) {
			Debug.LogError("不正な桁数です");
		}
		renderer_Number = new SpriteRenderer[digit];
		for(int n=0; n<digit; n++) {
			// Each call makes new clones; renderers from an earlier call are not reused.
			renderer_Number[n] = Object.Instantiate(baseSprites) as SpriteRenderer;
			renderer_Number[n].transform.parent = damageObject.transform;
			renderer_Number[n].sprite = damageSprites_Normal[0];
			renderer_Number[n].sortingOrder = 0;
			// Zero scale hides the digit until SetNumber sets it to one.
			renderer_Number[n].gameObject.transform.localScale = Vector3.zero;
		}
	}

	void Update() {
		float X = this.transform.position.x;
		
		// Each edge is the first or last digit's centre, widened by half that sprite's rect width.
		float leftNum_X = renderer_Number[0].transform.position.x - (renderer_Number[0].sprite.rect.width * 0.5f);
		float rightNum_X = renderer_Number[renderer_Number.Length - 1].transform.position.x + (renderer_Number[renderer_Number.Length - 1].sprite.rect.width * 0.5f);
		
		float centerNumPos_X = (leftNum_X + rightNum_X) * 0.5f;
		
		// Keeps the object's offset from the digit centre so the offset can be restored after
		// clamping.
		float backUpX = X - centerNumPos_X;
		
		// Only one side is corrected. A left edge at -400 moves the centre right by 40, and the
		// right edge is checked only when the left edge is in range.
		if(leftNum_X < -360)
		{
			float adjust_X = -360 - leftNum_X;
			centerNumPos_X += adjust_X;
		}
		else if (rightNum_X > 360)
		{
			float adjust_X_2 = 360 - rightNum_X;
			centerNumPos_X += adjust_X_2;
		}

		X = centerNumPos_X + backUpX;

		this.transform.SetPosX (X);
	}

	/// <summary>
	/// スプライトの数字をダメージに合わせて変更して表示する
	/// </summary>
	/// <param name="number">Number.0も含めて渡される</param>
	/// <param name="sortingOrder">Sorting order.</param>
	private void SetNumber(int number, int sortingOrder, BattleLogic.Compatibility compatibility) {
		Sprite[] sprites = damageSprites_Normal;
		float spacing = spacing_Normal;
		
		// 回復の場合
		if(number < 0) {
			number = -number;
			sprites = damageSprites_Heal;
			spacing = spacing_Recovery;
			animator_damageSprite.Play("DamageSprite_DamageSign_Heal");
		}
		else {
			// Compatibility values other than Good, Normal and Bad keep the Normal sprites and
			// spacing set above and play no sign animation.
			switch(compatibility) {
			case BattleLogic.Compatibility.Good:
				sprites = damageSprites_Good;
				spacing = spacing_Good;
				animator_damageSprite.Play("DamageSprite_DamageSign_Good");
				break;
			case BattleLogic.Compatibility.Normal:
				sprites = damageSprites_Normal;
				spacing = spacing_Normal;
				animator_damageSprite.Play("DamageSprite_DamageSign_Normal");
				break;
			case BattleLogic.Compatibility.Bad:
				sprites = damageSprites_Weak;
				spacing = spacing_Weak;
				animator_damageSprite.Play("DamageSprite_DamageSign_Weak");
				break;
			}
		}
		
		if(number != 0) {
			int numberDigit = number.ToString ().Length;
			// Distance between the first and last digit centres. Subtracting half of it centres
			// the row on damageObject.
			float displaceAmount = (numberDigit - 1) * spacing;
			
			// 桁が足りない配列は非表示にする
			for(int n=numberDigit; n<renderer_Number.Length; n++) {
				int tableNum = 0;
				renderer_Number[n].gameObject.transform.localScale = Vector3.zero;
				renderer_Number[n].sprite = sprites[tableNum];
			}
			
			// 関係のある配列に実際に数字を入れる
			for(int n=0; n<numberDigit; n++) {
				// Takes digit n from the left: for 472 this gives 472/100%10 = 4, 472/10%10 = 7
				// and 472/1%10 = 2. With spacing 40, they sit at x = -40, 0 and 40.
				int i = number / (int)Mathf.Pow(10, ((numberDigit - n) - 1)) % 10;

				// sprites[i]はnumber0から9を選択しているだけ
				renderer_Number[n].gameObject.transform.localScale = Vector3.one;
				renderer_Number[n].transform.localPosition = new Vector3((n * spacing) - (displaceAmount * 0.5f), 0, 0);
				renderer_Number[n].sprite = sprites[i];
				renderer_Number[n].color = Color.white;
				renderer_Number[n].sortingOrder = sortingOrder;
			}
		}
		else {
			// Zero has one character, so this shows a single 0 sprite at x = 0.
			int numberDigit = number.ToString().Length;
			float displaceAmount = (numberDigit - 1) * spacing;
			
			// 桁が足りない配列は非表示にする
			for(int n=numberDigit; n<renderer_Number.Length; n++) {
				int tableNum = 0;
				
				renderer_Number[n].gameObject.transform.localScale = Vector3.zero;
				renderer_Number[n].sprite = sprites[tableNum];
			}
			
			// 関係のある配列に実際に数字を入れる
			for(int n=0; n<numberDigit; n++) {
				renderer_Number[n].gameObject.transform.localScale = Vector3.one;
				renderer_Number[n].transform.localPosition = new Vector3((n * spacing) - (displaceAmount * 0.5f), 0, 0);
				renderer_Number[n].sprite = sprites[0];
				renderer_Number[n].color = Color.white;
				renderer_Number[n].sortingOrder = sortingOrder;
			}
		}
	}
	
	public void Play(Vector3 pos, DamageClass damage, int sortingOrder, BattleLogic.Compatibility compatibility) {
		// Sets the world position; basePos keeps it as the start of the rise.
		this.transform.position = pos;
		basePos = pos;
		
		//	初期化するためのメソッドを呼び出して桁を用意しておく
		this.Init(damage.damage_last.ToString().Length);
		//	数字を設置してスプライトを表示位置（親のDamageObject）から、ずらして表示数字を配置する
		this.SetNumber(damage.damage_last, sortingOrder, compatibility);
	}

	/// <summary>
	/// DamageSpriteが移動するプログラムを持つ
	/// </summary>
	/// <returns>The animation.</returns>
	/// <param name="clones">Clones.</param>
	private IEnumerator PlayAnimation (SpriteRenderer[] clones)
	{
		// Eases out from basePos.y to basePos.y + upHeight over upTime, writing the whole position
		// at each step.
		float startValue = basePos.y;
		float endValue = basePos.y + upHeight;
		TweenData data = new TweenData(
			gameObject,
			TweenType.EaseOutQuad,
			upTime,
			startValue,
			endValue,
			(value) => {
				Vector3 p = basePos;
				p.y = value;
				this.transform.position = p;
			});
		
		data.Play(null);

		// Overwrites the fields themselves, so multiplayer gets no wait and a 0.2 fade.
		if(InGameNetWorkManager.IsMulti()) {
			waitTime = 0.0f;
			deleteTime = 0.2f;
		}
		yield return new WaitForSeconds(waitTime);
		
		data = new TweenData(
			gameObject,
			TweenType.LinearIn,
			deleteTime,
			(value) => { 
				if(gameObject != null && clones != null && clones.Length > 0) {
					foreach(SpriteRenderer clone in clones) {
						Color col = clone.color;
						// Alpha is one minus the tween value. The object is destroyed once the
						// fade tween completes.
						col.a = 1f - value;
						clone.color = col;
					}
				}
			});
		
		data.Play((d) => {
			GameObject.Destroy(gameObject);
		});
	}
}
