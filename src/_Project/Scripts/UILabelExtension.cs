/*
 * Adds coroutine helpers to UILabel: a fade that flashes the label's color from white back to its
 * own, and an alpha fade. A SetAlpha helper changes alpha while keeping RGB.
 */
using UnityEngine;
using System.Collections;

public static class UILabel_Extension {
	/// <summary>
	/// The flash runs for about 1/scale_time seconds, 1/3 s by default. scale_amp sets how white it
	/// starts; Color.Lerp clamps, so values above 1 act like 1.
	/// </summary>
	public static IEnumerator PlayFlash_Slow(this UILabel label, float scale_time = 3f, float scale_amp = 1f) {
		Color from = Color.white;
		Color to = label.color;

		float t = 0f;
		while(t < 1f) {
			// The weight is computed before t advances, so the first frame shows the full
			// scale_amp blend toward white.
			float val = Mathf.Lerp(1f, 0f, t) * scale_amp;
			t += Time.deltaTime * scale_time;
			label.color = Color.Lerp(to, from, val);

			yield return null;
		}

		// Restores the exact starting color, since the last loop step may stop short of it.
		label.color = to;

		yield return null;
	}

	public static void SetAlpha(this UILabel label, float alpha) {
		Color color = label.color;
		label.color = new Color(color.r, color.g, color.b, alpha);
	}

	public static IEnumerator FadeOut(this UILabel label, float time, float alpha_from = 1f, float alpha_to = 0f) {
		// RGB is captured once, so only alpha changes during the fade.
		Color color = label.color;

		float t = 0;
		// With time 0 or less the loop is skipped and the label jumps straight to alpha_to.
		while(t < time) {
			float alpha = Mathf.Lerp(alpha_from, alpha_to, t / time);

			label.color = new Color(color.r, color.g, color.b, alpha);

			t += Time.deltaTime;
			yield return null;
		}

		// The loop ends before t/time reaches 1, so the final alpha is set here exactly.
		label.SetAlpha(alpha_to);
	}
}
