/*
 * Places a label over a world point: after waiting one frame, it projects the point through the
 * main camera and maps that screen point into the NGUI camera's world space.
 */
using UnityEngine;
using System.Collections;

public class EnemySkillNameLabel : MonoBehaviour {

	public Camera	camera_NGUI;
	
	
	public Animator	animatorSign;

	public  UILabel	label;


	public void SetPosition(Vector3 pos)
	{
		StartCoroutine(_SetPosition(pos));
	}

	IEnumerator _SetPosition(Vector3 pos)
	{
		yield return null;
		Vector3 np = Camera.main.WorldToScreenPoint(pos);
		np.z = 0;
		transform.position = camera_NGUI.ScreenToWorldPoint(np);
	}


}
