/*
 * Starts a coroutine in Awake that advances a timer every frame without end and publishes
 * curve_TimeUP's value at that time through M_infoAlpha.
 */
using UnityEngine;
using System.Collections;


public class ListIconInfoAlpha : SingletonMonoBehaviour<ListIconInfoAlpha> {

	[SerializeField] private float m_infoAlpha;

	[CustomName("アルファ　カーブ", false)]
	public AnimationCurve curve_TimeUP;
	public float M_infoAlpha { get{ return m_infoAlpha; } }
	void Awake()
	{
		StartCoroutine( AlphaAnimIn() );
	}
	void Start()
	{

	}
	IEnumerator AlphaAnimIn()
	{
		float t = 0;
		
		while( true ){
			t += Time.deltaTime;

			m_infoAlpha = curve_TimeUP.Evaluate( t );
			yield return null;
		}
	}
}
