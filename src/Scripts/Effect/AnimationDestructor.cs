/*
 * Destroys the GameObject once its Animation has played and stopped; without an Animation, only
 * this component is removed.
 */
using UnityEngine;

/// <summary>
/// アニメーション終了後にオブジェクトを破棄するコンポーネント。
/// Animationコンポーネントを持つオブジェクトにのみ付けられます。
/// </summary>
public class AnimationDestructor : MonoBehaviour
{
		bool isPlaying = false;

		void Awake ()
		{
				if (animation == null) {
						Destroy (this);
				} else {
						isPlaying = animation.playAutomatically;
				}
		}

		void Update ()
		{
				if (animation == null) {
						Destroy (this);
				} else {
						// Latching isPlaying keeps an animation that has not started yet from
						// counting as finished.
						if (!isPlaying)
								isPlaying = animation.isPlaying;
						if (isPlaying && !animation.isPlaying) {
								Destroy (gameObject);
						}
				}
		}
}
