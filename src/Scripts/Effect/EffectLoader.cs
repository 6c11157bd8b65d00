/*
 * Spawns a composite effect. Each entry's prefab is instantiated under an optional parent, then
 * every ParticleSystem and Animation found in the copy is handed to Helper.WaitAction with that
 * entry's delay. A separate coroutine is started with the asset's effectTime for the finished
 * callback, independent of the per-entry delays. The overload without a target forwards with a
 * null parent.
 */
using UnityEngine;
using System;
using System.Collections.Generic;


namespace CybeVex
{
		/// <summary>
		/// エフェクトローダー
		/// </summary>
		public class EffectLoader : SingletonMonoBehaviour<EffectLoader>
		{
				public GameObject[] Call (CompositeEffect composite, System.Action finishedEvent = null)
				{
						return Call (composite, null, finishedEvent);
				}

				/// <summary>
				/// 合成エフェクトを発生させます.
				/// </summary>
				/// <param name="composite">合成エフェクト</param>
				/// <param name="target">このトランスフォームを親として生成する</param>
				public GameObject[] Call (CompositeEffect composite, Transform target, System.Action finishedEvent = null)
				{
						// A null asset still runs finishedEvent right away and returns null
						// instead of an array, so callers waiting on the callback are not left
						// without it.
						if (composite == null) {
								Debug.LogWarning ("エフェクトがありません");
								if (finishedEvent != null) {
										finishedEvent ();
								}
								return null; // ワーニング用し投げる
						}
			
						LanveVio.LogWarning (String.Empty + composite.name + " : effectTime = " + composite.effectTime);

						List<GameObject> temp = new List<GameObject> ();
						foreach (CompositeEffect.BaseEffect e in composite.effects) {
								GameObject baseObject = Instantiate (e.baseObject) as GameObject;		
								// With a null target the copy stays at the scene root, so
								// localPosition then acts as a world position.
								baseObject.transform.parent = target;
								baseObject.transform.localPosition = e.pos;
				
								ParticleSystem[] particles = composite.GetParticles (baseObject);
								Animation[] animes = composite.GetAnimations (baseObject);
				
								foreach (ParticleSystem particle in particles) {
										PlayParticle (e.delayTime, particle);
								}
					
								foreach (Animation anime in animes) {
										PlayAnimation (e.delayTime, anime);
								}
					
								temp.Add (baseObject);
						}
			
						StartCoroutine(Helper.WaitAction (composite.effectTime, () => {
								if (finishedEvent != null) {
										finishedEvent ();
								}						
						}));

						return temp.ToArray ();
				}

				void PlayParticle (float delayTime, ParticleSystem particle)
				{
						StartCoroutine(Helper.WaitAction (delayTime, () => {
								// The null check skips components whose object was destroyed while
								// the delay was pending.
								if (particle != null) {
										particle.Play ();
								}
						}));
				}
		
				void PlayAnimation (float delayTime, Animation anime)
				{
						StartCoroutine(Helper.WaitAction (delayTime, () => {
								if (anime != null) {
										anime.Play ();
								}
						}));
				}
		}
}
