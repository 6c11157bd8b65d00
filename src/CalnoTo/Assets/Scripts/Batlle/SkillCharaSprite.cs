/*
 * Holds a reference to a character sprite renderer assigned in the inspector.
 */
using UnityEngine;

public class SkillCharaSprite : MonoBehaviour {

	public SpriteRenderer chara;
}
