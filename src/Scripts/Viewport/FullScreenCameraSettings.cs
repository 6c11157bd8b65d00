/*
 * Sets the orthographic size to half the screen height, giving one world unit per pixel.
 */
using UnityEngine;

public class FullScreenCameraSettings : MonoBehaviour
{
		void Awake ()
		{
				camera.orthographicSize = Screen.height * 0.5f;
		}
}
