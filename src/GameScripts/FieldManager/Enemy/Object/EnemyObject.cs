/*
 * Serializable pair tying a SpriteRenderer to its EnemyData.
 */
using UnityEngine;

[System.Serializable]
public class EnemyObject
{
	public SpriteRenderer	sprite;
	public EnemyData data;
}
