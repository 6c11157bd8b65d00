/*
 * Opens and closes a popup window by scaling it along an animation curve. OpenPopup and ClosePopup
 * each stop any running animation before starting their own, so the latest call decides the final
 * state, and closing deactivates the window when its curve ends. Start closes the popup, so the
 * window begins hidden.
 */
using System.Collections;
using UnityEngine;

public class InGamePopupManager : MonoBehaviour {

	//***********
	//assistance
	//***********
	protected void Swap<T>(ref T t1,ref T t2){
		T temp = t1;
		t1 = t2;
		t2 = temp;
	}

	[ContextMenu("hoge")]
	private void Hoge(){
		Reverse(this.curve_close);
	}

	/// <summary>
	/// Replaces the curve's keys in place, so the passed curve object itself changes.
	/// </summary>
	private void Reverse(AnimationCurve curve){
		AnimationCurve temp_curve = new AnimationCurve();
		for(int i=0;i < curve.length;i++){
			temp_curve.AddKey(curve.keys[i].time,curve.keys[this.curve_open.length-1-i].value);
		}

		LHDebug.LogError("n="+temp_curve.length);

		while(curve.length>0)curve.RemoveKey(0);
		for(int i=0;i < temp_curve.length;i++){
			curve.AddKey(temp_curve[i]);
		}
	}

	//************************
	//public instance variable
	//************************

	public GameObject popupWindow;

	[System.NonSerialized]public bool isOpen;

	public AnimationCurve curve_open;
	public AnimationCurve curve_close;

	[Range(1,10)]
	public float scale_time=1;

	// Use this for initialization
	void Start () {
		this.ClosePopup();
	}

	public void OpenPopup(){
		// Stopping first keeps a close animation that is still running from deactivating the
		// window after it reopens.
		StopAllCoroutines();
		this.isOpen = true;
		this.popupWindow.transform.localPosition = Vector3.zero;
		this.popupWindow.SetActive(true);

		StartCoroutine(Anim(this.curve_open,()=>{

		}));
	}

	public void ClosePopup(){
		StopAllCoroutines();
		this.isOpen = false;
		StartCoroutine(Anim(this.curve_close,()=>{
			popupWindow.SetActive(false);
		}));
	}

	IEnumerator Anim(AnimationCurve curve,System.Action endEvent){
		float t = 0;
		// The duration is the last key's time, and the curve value is used as the uniform scale;
		// the scale is forced to 1 at the end.
		float time = curve[curve.length-1].time;
		while (t < time){
			t += Time.deltaTime*this.scale_time;
			float val = curve.Evaluate(t);
			this.popupWindow.transform.localScale = Vector3.one * val;
			yield return null;
		}

		this.popupWindow.transform.localScale = Vector3.one;
		// endEvent is invoked without a null check, so callers must pass a delegate.
		endEvent();
	}
}
