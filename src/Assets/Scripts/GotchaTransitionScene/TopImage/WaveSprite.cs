/*
 * Shows the waveNums sprite at index num on numSprite.
 */
using UnityEngine;

public class WaveSprite : MonoBehaviour {
	
	public SpriteRenderer numSprite;
	public Sprite[] waveNums;
	
	public void SetWaveNum(int num){
		numSprite.sprite = waveNums [num];
	}
}
