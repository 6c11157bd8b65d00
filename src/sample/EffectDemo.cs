/*
 * Plays the assigned composite effect under this object at start, adds an EffectLoader here if the
 * scene has none, and logs when the effect finishes.
 */
using CybeVex;
using UnityEngine;

public class EffectDemo : MonoBehaviour
{
		public CompositeEffect testAnim;//エフェクトのアセット

		void Start() {
				//EffectLoaderクラスがなければ、たす
				if (SingletonMonoBehaviour<EffectLoader>.Instance == null)
					gameObject.AddComponent<EffectLoader>();
				SingletonMonoBehaviour<EffectLoader>.Instance.Call(testAnim, transform, FinishAnimation);
		}

		private void FinishAnimation() {
				Debug.Log("FinishAnimation");//Log出すだけ
		}
}
