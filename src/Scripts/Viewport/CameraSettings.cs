/*
 * Letterboxes the camera to a design size. Awake fits the largest centered viewport with the
 * aspect of size into the screen. SetLocalRect maps a normalized sub-rectangle into that viewport
 * and scales the orthographic size or field of view by its height. SetLocalSize builds that
 * sub-rectangle from a center and a size in design units.
 */
using UnityEngine;

[ExecuteInEditMode]
public class CameraSettings : MonoBehaviour
{
		public Vector2 size;
		public Rect localRect = new Rect (0f, 0f, 1f, 1f);

		// LetterBoxをアスペクト比の「縦/横」どちらで認識するか.
		public static bool isFitHeight = true;

		private Rect cameraRect = new Rect (0, 0, 0, 0);

		void Awake ()
		{
				float screenAspect = size.x / size.y;
				float rateAspect = (float)Screen.width / (float)Screen.height;
                // Example: a 640x960 design on a 1080x1920 screen gives 0.5625 / 0.6667 = 0.84, so
                // the view spans the full width with bars of about 8% above and below.
                float height = rateAspect / screenAspect;

				if (height < 1f) {
						cameraRect.x = 0f;
						cameraRect.y = (1f - height) * 0.5f;
						cameraRect.width = 1f;
						cameraRect.height = height;
				} else {
						float width = 1f / height;
						cameraRect.x = (1f - width) * 0.5f;
						cameraRect.y = 0f;
						cameraRect.width = width;
						cameraRect.height = 1f;
				}
				SetLocalRect (localRect);
		}

		public void SetLocalSize (Vector2 centerPos, Vector2 viewableSize)
		{
				Rect localRect = new Rect (
			(centerPos.x - viewableSize.x * 0.5f) / size.x,
			(480f + centerPos.y - viewableSize.y * 0.5f) / size.y,
			viewableSize.x / size.x,
			viewableSize.y / size.y
		);
				SetLocalRect (localRect);
		}

		public void SetLocalRect (Rect localRect)
		{
				camera.rect = new Rect (
			cameraRect.x + cameraRect.width * localRect.x, 
			cameraRect.y + cameraRect.height * localRect.y,
			cameraRect.width * localRect.width, 
			cameraRect.height * localRect.height
		);
				if (camera.isOrthoGraphic) {
						camera.orthographicSize = size.y * localRect.height * 0.5f;
				} else {

						camera.fieldOfView = camera.fieldOfView * localRect.height;

				}
		}
}
