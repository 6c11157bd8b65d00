/*
 * Plays a splash sequence on a sprite renderer. Three sprites fade in along curveStart; the first
 * two hold for 1.8 seconds and fade out along curveEnd, and after the third the MainMenu scene
 * loads. Start runs each step as a coroutine and waits for it, so every fade finishes before the
 * next wait begins. SetAlpha changes only the alpha of the renderer's color.
 */
using UnityEngine;
using System.Collections;

[RequireComponent(typeof(SpriteRenderer))]
public class TitleObject : MonoBehaviour
{

    [SerializeField]
    Sprite[] sprites;

    SpriteRenderer spriteRenderer;

    public AnimationCurve curveStart;
    public AnimationCurve curveEnd;

    private IEnumerator Start()
    {
        // 一フレーム目にDataLoaderが始まるのでまたないと
        // SpriteRenderingコンポーネントが初期化されていないのでまたなければならない
        yield return null;

        spriteRenderer = GetComponent<SpriteRenderer>();

        // first logo
        yield return StartCoroutine(this.StartShow(sprites[0], 1f));

        yield return new WaitForSeconds(1.8f);

        yield return StartCoroutine(this.EndShow());

        yield return new WaitForSeconds(0.2f);


        // second logo
        yield return StartCoroutine(this.StartShow(sprites[1], 1f));

        yield return new WaitForSeconds(1.8f);

        yield return StartCoroutine(this.EndShow());

        yield return new WaitForSeconds(0.5f);

        // third logo
        yield return StartCoroutine(this.StartShow(sprites[2], float.PositiveInfinity));

        yield return new WaitForSeconds(1.5f);

        Application.LoadLevel("MainMenu");
    }

    private IEnumerator StartShow(Sprite sprite, float timeScale = 1f)
    {
        SetAlpha(0f);
        spriteRenderer.sprite = sprite;

        float time = 0f;
        // Loops until the curve's last key time, with time advancing by deltaTime times timeScale.
        // The third logo's infinite scale makes time infinite after one frame, so that fade ends
        // at once.
        while (time < curveStart[curveStart.length - 1].time)
        {
            LHDebug.Log("time=" + time);
            SetAlpha(curveStart.Evaluate(time));
            time += Time.deltaTime * timeScale;
            yield return null;
        }

        SetAlpha(1f);

        yield return null;
    }

    private IEnumerator EndShow ()
    {
		//フェードアウト
		float time = 0f;
		while (time < curveEnd[curveEnd.length - 1].time)
		{
			SetAlpha(curveEnd.Evaluate(time));
			time += Time.deltaTime;
			yield return null;
		}
		SetAlpha(0f);
		yield return null;
    }

    private IEnumerator WaitForClick()
    {
        //クリック出待ち
        while (true)
        {
            // Loads MainMenu on a press but keeps looping, so the check repeats every frame.
            if (UITouchManager.GetMouseButtonDown(0))
            {
                Application.LoadLevel("MainMenu");
            }
            yield return null;
        }
    }

    private void SetAlpha(float alpha)
    {
        Color col = spriteRenderer.color;
        col.a = alpha;
        spriteRenderer.color = col;
    }

}
