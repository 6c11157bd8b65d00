/*
 * Holds a composite effect asset: a list of prefabs, each with a start delay and local position,
 * plus a total effectTime. EffectLoader instantiates each entry and uses GetParticles and
 * GetAnimations to find what to play on the copy.
 */
using UnityEngine;
using System.Collections.Generic;
using CybeVex;

namespace CybeVex
{
		/// <summary>
		/// 合成エフェクトクラス
		/// パーティクルアニメーションとUIアニメーションを元にエフェクト表現する
		/// </summary>
		public class CompositeEffect : ScriptableObject
		{
				[System.Serializable]
				public class BaseEffect
				{
						public GameObject baseObject;
						public float delayTime;
						public Vector3 pos; // 通常2D
				}

				public float effectTime;
				public List<BaseEffect> effects;

				public bool isAutoTimer = true;
	
		
				public ParticleSystem[] GetParticles (GameObject baseObject)
				{
						var temp = new List<ParticleSystem> ();
						// GetComponentsInChildren also includes components on baseObject itself,
						// not only on its descendants.
						var particles = baseObject.GetComponentsInChildren<ParticleSystem> ();
						foreach (var particle in particles) {
								temp.Add (particle);
						}
			
						return temp.ToArray ();
				}
	
				public Animation[] GetAnimations (GameObject baseObject)
				{
						var temp = new List<Animation> ();
						var animes = baseObject.GetComponentsInChildren<Animation> ();
						foreach (var anime in animes) {
								temp.Add (anime);
						}
			
						return temp.ToArray ();
				}

				/// <summary>
				/// Writes one position into every entry of the asset object itself, so every later
				/// Call using this asset places all of its prefabs there.
				/// </summary>
				public void SetPosition (Vector3 pos)
				{
						foreach (var effect in this.effects) {
								effect.pos = pos;
						}
				}
		}
}
