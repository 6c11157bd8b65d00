/*
 * Animates a dropped item toward its HUD icon and applies its value when it lands. A monster,
 * money or momonga drop slides to the matching icon, then the tally is updated and the icon
 * flashes. A coin box instead opens, credits its value and bursts seven coins, and each coin runs
 * the money path itself. Every path ends by destroying this object.
 */
using UnityEngine;
using System.Collections;

public class ItemDropObject : MonoBehaviour {
	public enum Type {
		MONSTER = 1,
		MONEY,
		COINBOX,
		MOMONGA,
	}
	// =============================
	// インスペクタ パラメータ
	// =============================
	public GameResultFrame.DropItem dropItem;

	
	[Header("移動カーブ")]
	public AnimationCurve	curveX_move;
	public AnimationCurve	curveY_move;
	

	/// <summary>
	/// The move duration scale is 4 times scale_time, so coins launched with 0.8 use 3.2, while the
	/// flash values stay fixed.
	/// </summary>
	public IEnumerator PlayMotion_ItemDrop(Type type, float scale_time = 1.0f) {
		float	scale_time_move		= 4f		* scale_time;
		float	scale_time_flash	= 9.5f;
		float	scale_amp_flash		= 0.5f;
		
		switch( type ) {

			case Type.MONSTER:
				StartCoroutine(ExtendTransform.MoveToX(transform, SingletonMonoBehaviour<InGameManager>.Instance.renderer_iconDropMonster.transform.position.x , curveX_move, scale_time_move	));
				// The X and Y moves run side by side, and only the Y move is awaited, so the
				// arrival step follows the end of the Y curve.
				yield return StartCoroutine(ExtendTransform.MoveToY(transform, SingletonMonoBehaviour<InGameManager>.Instance.renderer_iconDropMonster.transform.position.y , curveY_move, scale_time_move	));

				// Monster drops set the counter to this drop's value, while money drops add to a
				// running total.
				SingletonMonoBehaviour<GameResultFrame>.Instance.numberObject_ItemDrop.SetNumber(dropItem.value);

				CoroutineManager.Start(SpriteRenderer_Extension.PlayFlash_Slow(SingletonMonoBehaviour<InGameManager>.Instance.renderer_iconDropMonster , scale_time_flash, scale_amp_flash));
				
				break;

			case Type.MONEY:
				StartCoroutine(ExtendTransform.MoveToX(transform, SingletonMonoBehaviour<InGameManager>.Instance.renderer_iconDropMoney.transform.position.x , curveX_move, scale_time_move	));
				yield return StartCoroutine(ExtendTransform.MoveToY(transform, SingletonMonoBehaviour<InGameManager>.Instance.renderer_iconDropMoney.transform.position.y , curveY_move, scale_time_move	));
				
				GameResultFrame.AddMoneyGet(dropItem.value);
				CoroutineManager.Start(SpriteRenderer_Extension.PlayFlash_Slow(SingletonMonoBehaviour<InGameManager>.Instance.renderer_iconDropMoney , scale_time_flash, scale_amp_flash));
				break;

			case Type.COINBOX:
				Animator anim = GetComponent<Animator>();
				
				anim.Play("CoinBoxAnim_open");

				yield return new WaitForSeconds(0.15f);	// 箱開いた後のウェイト	2非同期処理的にwaitForSeconds:実時間(よくない)

				GameResultFrame.AddMoneyGet(dropItem.value);
				CoroutineManager.Start(SpriteRenderer_Extension.PlayFlash_Slow(SingletonMonoBehaviour<InGameManager>.Instance.renderer_iconDropMoney , scale_time_flash, scale_amp_flash));

				yield return new WaitForSeconds(0.10f);	// 箱開いた後のウェイト	2非同期処理的にwaitForSeconds：実時間(よくない)
				
				// Coins are spaced 0.026 s apart, so the burst of seven takes about 0.18 s. With
				// the waits before and after it, the box lives about 1.13 s after it opens.
				for( int i = 0; i < 7; i++ ) {
					GameObject coin	= SingletonMonoBehaviour<EffectController>.Instance.InstantiateCoin();
					coin.transform.position	= transform.position;
					// These coin coroutines are hosted by this box's component, so destroying the
					// box at the end stops any coin motion still running.
					StartCoroutine(coin.GetComponent<ItemDropObject>().PlayMotion_ItemDrop(ItemDropObject.Type.MONEY , 0.8f));
					yield return new WaitForSeconds(0.026f);	// 箱開いた後のウェイト	2非同期処理的にwaitForSeconds:実時間(よくない)
				}
				
				yield return new WaitForSeconds(0.7f);	// 箱開いた後のウェイト	2非同期処理的にwaitForSeconds:実時間(よくない)
				
				break;
				
			case Type.MOMONGA:
				StartCoroutine(ExtendTransform.MoveToX(transform, SingletonMonoBehaviour<InGameManager>.Instance.renderer_iconDropMomonga.transform.position.x , curveX_move, scale_time_move	));
				yield return StartCoroutine(ExtendTransform.MoveToY(transform, SingletonMonoBehaviour<InGameManager>.Instance.renderer_iconDropMomonga.transform.position.y , curveY_move, scale_time_move	));
				
				SingletonMonoBehaviour<GameResultFrame>.Instance.numberObject_MomongaDrop.SetNumber(dropItem.value);

				CoroutineManager.Start(SpriteRenderer_Extension.PlayFlash_Slow(SingletonMonoBehaviour<InGameManager>.Instance.renderer_iconDropMomonga , scale_time_flash, scale_amp_flash));
				break;
		}
		Destroy ( this.gameObject ) ;
	}


	void Update () {
	}
}
