/*
 * Destroys the GameObject once its ParticleSystem has been seen playing and then stops. isPlaying
 * starts from playOnAwake, so a system that never started is not treated as finished.
 */
using UnityEngine;

/// <summary>
/// パーティクルの再生が終了してから
/// オブジェクトを破棄する
/// </summary>
public class ParticleDestructor : MonoBehaviour
{
		ParticleSystem particle;
		bool isPlaying;
	
		void Awake ()
		{
				particle = gameObject.GetComponent<ParticleSystem> ();
				if (particle == null) {
						Destroy (this);
				} else {
						isPlaying = particle.playOnAwake;
				}
		}
	
		void Update ()
		{
				if (particle == null) {
						Destroy (this);
				} else {
						if (!isPlaying)
								isPlaying = particle.isPlaying;
						if (isPlaying && !particle.isPlaying) {
								Destroy (gameObject);
						}
				}
		}
}
