/*
 * Draws a player's HP as a row of digit sprites reading current / max, laid out from right to
 * left. Init stores the user ID, takes the digit-slot count from maxHpSprites, pins the rightmost
 * max-HP slot to numSpritePos and calls Refresh, which only fetches the network manager.
 * SetNumSprite then places the max-HP digits leftward from that pinned slot, puts the slash one
 * spacing left of the leftmost shown digit, moves the rightmost current-HP slot two spacings
 * further left, and lays the current-HP digits leftward from there. Init has to run first, and
 * curHpSprites needs at least as many entries as maxHpSprites.
 */
using UnityEngine;


/// <summary>
/// プレイヤーHP数数値管理
/// </summary>
public class MultiPlayerHpNum : MonoBehaviour
{
    //控えHP　スプライトオブジェクト
    public SpriteRenderer[] curHpSprites;
    //最大HP　スプライトオブジェクト
    public SpriteRenderer[] maxHpSprites;
    //控えHP　親トランスフォーム
    public Transform curHpTrans;
    //数値スプライト（0～9）
    public Sprite[] numSprites;
    //スラッシュトランスフォーム
    public Transform slushTrans;
    //間隔
    public float spacing;
    //スラッシュデフォルト座標
    Vector3 defaultSlushPos;
    //控えHPデフォルト座標
    Vector3 curHpPos;
    //数値スプライト基準座標
    public Transform numSpritePos;
    //表示桁数
    int spriteNum_MaxHP;
    string m_UserId = string.Empty;

    void Start()
    {
    }

    /// <summary>
    /// 数値更新
    /// </summary>
    public void Refresh()
    {
        InGameNetWorkManager netWorkManager = SingletonMonoBehaviour<InGameNetWorkManager>.Instance;
    }

    /// <summary>
    /// 控えHPセット
    /// </summary>
    /// <param name="userId"></param>
    public void Init(string userId)
    {
        m_UserId = userId;
        spriteNum_MaxHP = maxHpSprites.Length;
        maxHpSprites[spriteNum_MaxHP - 1].transform.position = numSpritePos.position;
        Refresh();
    }

    /// <summary>
    /// 数値スプライトの個数, 座標を更新
    /// </summary>
    public void SetNumSprite(int curHp, int maxHp)
    {
        //==============================================
        //最大HP
        //==============================================

        Vector3 lastPos = Vector3.zero;//スプライトの最後方座標

        //ジャマ男など高額HPは桁以上の極小数値を高桁に代入するため
        //スプライトの桁レンダリング対応分の高桁設定して、わずかなHP値表示に備える
        //最終桁以外非表示にし、ちゃんと表示できる体裁とする。

        //レンダリング指定したトータルHP値の桁数値の位置から計算を開始する
        int maxHpLength = 0;
        //桁溢れ防止
        maxHpLength = maxHp.ToString().Length;

        // Walks the slots from the rightmost (index 0) leftward; slot i holds the digit for
        // 10^index and is shown only while it lies inside the number's length. With four slots and
        // maxHp 250: i=3 gives 0, i=2 gives 5, i=1 gives 2, and i=0 is hidden. If the number has
        // more digits than there are slots, only its lowest digits are drawn.
        for (int i = spriteNum_MaxHP - 1; i >= 0; i--)
        {
            int index = spriteNum_MaxHP - 1 - i;
            
            //桁数にあるような表示する位置のスプライト
            if (spriteNum_MaxHP - i <= maxHpLength)
            {
                int num = (maxHp / (int)Mathf.Pow(10, (spriteNum_MaxHP - i - 1))) % 10;//数値スプライト取得
                maxHpSprites[i].enabled = true;
                maxHpSprites[i].sprite = numSprites[num];                              //数値スプライトセット
                maxHpSprites[i].transform.position = maxHpSprites[spriteNum_MaxHP - 1].transform.position - new Vector3(spacing * (index), 0, 0);
                lastPos = maxHpSprites[i].transform.position;//後ろからセットしていく構造なので足していけば最後方が取れる

            }
            //表示しない桁部分は非表示に
            else
            {
                maxHpSprites[i].enabled = false;
            }
        }

        // Example: rightmost max digit at x=0, spacing 10, three digits shown: the leftmost digit
        // sits at -20, the slash at -30 and the rightmost current-HP digit at -40.
        slushTrans.position = lastPos - new Vector3(spacing, 0, 0);
        curHpSprites[spriteNum_MaxHP - 1].transform.position = lastPos - new Vector3(spacing * 2, 0, 0);


        //==============================================
        //カレント
        //==============================================
        int curHpLength = 0;
        //桁溢れ防止
        curHpLength = curHp.ToString().Length;

        for (int i = spriteNum_MaxHP - 1; i >= 0; i--)
        {
            int index = spriteNum_MaxHP - 1 - i;
            
            //桁数にあるような表示する位置のスプライト
            if (spriteNum_MaxHP - i <= curHpLength)
            {
                // Same right-to-left digit extraction as above, positioned from the current-HP
                // slot moved on the previous lines.
                int num = (curHp / (int)Mathf.Pow(10, index)) % 10;//数値スプライト取得
                curHpSprites[i].enabled = true;
                curHpSprites[i].sprite = numSprites[num];                              //数値スプライトセット
                curHpSprites[i].transform.position = curHpSprites[spriteNum_MaxHP - 1].transform.position - new Vector3(spacing * (index), 0, 0);
            }
            //表示しない桁部分は非表示に
            else
            {
                curHpSprites[i].enabled = false;
            }
        }
    }
}
