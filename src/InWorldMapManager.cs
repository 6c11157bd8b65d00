/*
 * Animates the world map scroll toward a target y, each frame setting the scroll view's local y to
 * -y and its UIPanel clipOffset y to +y. Speed grows with remaining distance within a clamp, and
 * the end snaps exactly.
 */
using UnityEngine;
using System.Collections;

public class InWorldMapManager : MonoBehaviour {//ワールド間移動で使われるマップ

	[SerializeField][Header("オートスクロール設定値")]
	private float pow = 1.3f;
	[SerializeField]
	private float scale = 0.29f;
	[SerializeField]
	private float sp_max = 6000f;
	[SerializeField]
	private float sp_min = 100f;

	public Transform[] icons; //各ワールドアイコン

	public GameObject scrollView;//マップ移動

	private void MapReposition_ToIcon(int index){
		float y_target = icons [index].transform.localPosition.y + 1843 + 30;

		StartCoroutine (MapReposition (y_target));
	}

	[ContextMenu("Rep to min")]
	private void MapRepositionToMin(){
		StartCoroutine (MapReposition (0));
	}

	[ContextMenu("Rep to max")]
	private void MapRepositionToMax(){
		StartCoroutine (MapReposition (3582));
	}

	private IEnumerator MapReposition(float y_target){

		// Current scroll is the negated local y, the inverse of what the loop writes.
		float y_first = -scrollView.transform.localPosition.y;
		float y_now = y_first;

		while (Mathf.Abs (y_target - y_now) > 1) {
			scrollView.transform.SetLocalPosY (-y_now);

			Vector2 vec2 = scrollView.GetComponent<UIPanel> ().clipOffset;
			vec2.y = y_now;
			scrollView.GetComponent<UIPanel> ().clipOffset = vec2;

			yield return null;

			// Speed is distance^pow*scale per second: 1000 away gives about 7943*0.29≈2303, while
			// 10 away gives about 5.8, raised to sp_min 100.
			float y_add = Mathf.Pow( Mathf.Abs (y_target - y_now), pow) * scale ;
			if (y_add < 1) {
				break;
			}
			y_add = Mathf.Clamp (y_add, sp_min, sp_max);
			y_now += Mathf.Sign (y_target - y_now) * y_add * Time.deltaTime;
		}
		// Snap to the exact target, since the loop stops up to 1 unit short.
		y_now = y_target;
		scrollView.transform.SetLocalPosY (-y_now);

		Vector2 _vec2 = scrollView.GetComponent<UIPanel> ().clipOffset;
		_vec2.y = y_now;
		scrollView.GetComponent<UIPanel> ().clipOffset = _vec2;

	}

}
