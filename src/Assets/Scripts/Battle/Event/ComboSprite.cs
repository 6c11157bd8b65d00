using UnityEngine;


/// <summary>

/// コンボ表示クラス
/// </summary>
public class ComboSprite : MonoBehaviour
{
    /// <summary>
    /// スプライト１
    /// </summary>
    public SpriteRenderer sprite1;

    /// <summary>
    /// スプライト２
    /// </summary>
    public SpriteRenderer sprite2;

    /// <summary>
    /// 数字スプライト
    /// </summary>
    public Sprite[] numSprites;

    /// <summary>
    /// 数字の表示位置
    /// </summary>
    public Vector3[] numPos1;

    /// <summary>
    /// 数字表示位置２
    /// </summary>
    public Vector3 numPos2;

    /// <summary>
    /// 数字を表示する
    /// </summary>
    /// <param name="num"></param>
    public void Play(int num)
    {
        // Reactivates the object, so Play also works after the combo display was hidden.
        if (!gameObject.activeSelf)
        {
            gameObject.SetActive(true);
        }

        // One digit uses only sprite2 at numPos2. Two digits split into tens and ones, e.g. 42
        // gives 4 and 2, and 142 also shows 4 and 2. num must not be negative, and numSprites
        // needs ten entries.
        if (num < 10)
        {
            sprite1.gameObject.SetActive(false);

            sprite2.transform.localPosition = numPos2;
            sprite2.sprite = numSprites[num];
        }
        else
        {
            sprite1.gameObject.SetActive(true);

            sprite1.transform.localPosition = numPos1[0];
            sprite2.transform.localPosition = numPos1[1];

            sprite1.sprite = numSprites[((num / 10) % 10)];
            sprite2.sprite = numSprites[num % 10];
        }
    }
}
