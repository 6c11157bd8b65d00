/*
 * Shows a battle text sprite paired with a number sprite; Init replaces both SpriteRenderer
 * sprites in one call and does nothing else.
 */
using UnityEngine;

public class MultiBattleTextNum : MonoBehaviour 
{
    public SpriteRenderer                                      m_BattleText;                             // 
    public SpriteRenderer                                      m_BattleNum;                              // 

    void Awake()
    {
    }

    void Start()
    {
    }
    
    public void Init(Sprite textType, Sprite num)
    {
        m_BattleText.sprite = textType;
        m_BattleNum.sprite = num;
    }

}
