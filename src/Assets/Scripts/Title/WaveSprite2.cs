/*
 * Queues the waveNums sprite at index num as numSprite's nextSprite.
 */
using UnityEngine;

public class WaveSprite2 : MonoBehaviour {
	
	public UI2DSprite numSprite;
	public Sprite[] waveNums;
	
	public void SetWaveNum(int num){
		numSprite.nextSprite = waveNums [num];
	}
}
