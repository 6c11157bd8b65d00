/*
 * Holds a reference to a skill text sprite renderer assigned in the inspector.
 */
using UnityEngine;

public class SkillTextSprite : MonoBehaviour {

	public SpriteRenderer text;
}
