/*
 * Holds an id that is -1 until set, and a sprite that Awake hides, so the marker starts invisible.
 */
using UnityEngine;

public class MultiEnemyTargetObject : MonoBehaviour 
{
    public UI2DSprite m_Sprite;

    public int ID
    {
        get { return m_Id; }
        set { m_Id = value; }
    }
    private int m_Id = -1;

    void Awake()
    {
        m_Sprite.gameObject.SetActive(false);
    }


	// Use this for initialization
	void Start () 
    {
	}
}
