/*
 * Singleton component whose Set swaps the sprite on its monster icon; rarity is a public setting
 * with four levels that this class does not read.
 */
using UnityEngine;

public class SubMenu_GotchaEffect : SingletonMonoBehaviour<SubMenu_GotchaEffect>
{
    public enum MonsterRarity
    {
        Normal = 0,                     //ノーマル
        Rare = 1,                       //レア
        SuperRare = 2,                  //スーパーレア
        SuperSuperRare = 3,             //スーパースーパーレア
    }

    public MonsterRarity rarity;
    [SerializeField] UI2DSprite sprite_monster;     //キャラのアイコンのUI


    public void Set(Sprite spriteMonster)
    {
        sprite_monster.sprite2D = spriteMonster;
    }
}
