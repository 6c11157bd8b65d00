/*
 * Turns a sprite renderer into a button driven by UITouchManager's static touch events, subscribed
 * only while enabled. A press inside the renderer's bounds marks it pressed. Dragging out or
 * releasing clears that state, fires releaseEvent and plays releaseAnime. Only a release while
 * still pressed also fires tapEvent and plays tapSound as SoundPlayerType.Se.
 */
using CybeVex;
using System;
using UnityEngine;

public class SpriteButton : MonoBehaviour
{		
		public AnimationClip pressAnime;
		public AnimationClip releaseAnime;

		public event Action pressEvent;
		public event Action tapEvent;
		public event Action releaseEvent;
		public SoundData tapSound;

		Rect SpriteRect {
				get {
						// The rectangle takes only x and y from the renderer's bounds and drops
						// depth.
						return new Rect (renderer.bounds.min.x,
								renderer.bounds.min.y,
								renderer.bounds.size.x,
								renderer.bounds.size.y);
				}
		}

		bool isPressed = false;

		void Awake ()
		{
				if (renderer == null) {
						Destroy (this);			
				}
		}

		void OnEnable ()
		{
				UITouchManager.pressEvent += PressEvent;
				UITouchManager.dragEvent += DragEvent;
				UITouchManager.releaseEvent += ReleaseEvent;
		}

		void OnDisable ()
		{
				UITouchManager.pressEvent -= PressEvent;
				UITouchManager.dragEvent -= DragEvent;
				UITouchManager.releaseEvent -= ReleaseEvent;
		}

		void PressEvent (int touchId, Vector2 pos)
		{
				// Touch ids are ignored, so a second finger cannot press again while the button is
				// held.
				if (isPressed)
						return;
				if (SpriteRect.Contains (Helper.GameToScreenPoint(pos))) {
						isPressed = true;
                if (pressEvent != null) pressEvent ();
						if (pressAnime != null)
								StartCoroutine (Helper.PlayAnimation (gameObject, pressAnime, 0f));
				}
		}

		void DragEvent (int touchId, Vector2 pos, Vector2 diffPos)
		{
				if (!isPressed)
						return;
				if (!SpriteRect.Contains (Helper.GameToScreenPoint(pos))) {
						isPressed = false;
                if (releaseEvent != null) releaseEvent ();
						if (releaseAnime != null)
								StartCoroutine (Helper.PlayAnimation (gameObject, releaseAnime, 0f));
				}
		}

		void ReleaseEvent (int touchId)
		{
				// A release from any touch ends the press, since touchId is not compared.
				if (!isPressed)
						return;
				isPressed = false;
				if (releaseEvent != null)
						releaseEvent ();
				if (releaseAnime != null)
						StartCoroutine (Helper.PlayAnimation (gameObject, releaseAnime, 0f));
				if (tapEvent != null)
						tapEvent ();
				if (tapSound != null)
						SingletonMonoBehaviour<SoundManager>.Instance.Play (SoundPlayerType.Se, tapSound);
		}
}
