/*
 * Cycles a dot indicator. Every m_WaitOnePointTime seconds of real time, unaffected by timeScale,
 * it lights one more dot, up to three, and then turns all of them off.
 */
using UnityEngine;

public class ConnectEffect : MonoBehaviour
{
	const int POINT_ADD_CNT_MAX = 3;

	[SerializeField]
	private GameObject[] m_Dots;

	[Range(0.0f,1.0f)]
	public float m_WaitOnePointTime = 0.5f;

	private int m_NowPointCnt;
	private float m_TargetTime;


	// Use this for initialization
	void Awake () {
	}

	void Start () {
		m_TargetTime = Time.realtimeSinceStartup + m_WaitOnePointTime;
	}
	
	// Update is called once per frame
	void Update () {
		if(Time.realtimeSinceStartup > m_TargetTime)
		{
			m_NowPointCnt ++;
			// Masking with 3 gives the sequence 1, 2, 3, 0. This works as a modulo only while the
			// constant is one less than a power of two.
			m_NowPointCnt &= POINT_ADD_CNT_MAX;
		
			for(int i=0; i<m_Dots.Length; i++)
			{
				m_Dots[i].SetActive(i < m_NowPointCnt);
			}

			m_TargetTime = Time.realtimeSinceStartup + m_WaitOnePointTime;
		}
	}
}
