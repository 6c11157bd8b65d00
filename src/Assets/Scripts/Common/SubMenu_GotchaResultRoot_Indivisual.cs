/*
 * One result icon. Start caches its UI2DSprite, whose sprite OpenIcons sets later.
 */
using UnityEngine;

public class GotchaGetMonsterIcon : MonoBehaviour
{
	public UI2DSprite uiSpriteMonster;

    void Init() {
    	uiSpriteMonster=this.GetComponent<UI2DSprite>();
    }

    void Start()
    {
        Init();
    }

    void Update()
    {
        
    }
}
