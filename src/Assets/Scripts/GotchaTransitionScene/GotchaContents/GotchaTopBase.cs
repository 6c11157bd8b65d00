/*
 * Base for each gacha top screen. Subclasses supply Init and a five-value Reset. This class
 * provides the centre-button handlers and a parameterless Reset that gathers those five values
 * from the GotchaTransitionManager and CommonDataManager singletons. The unit-expand and unit-sell
 * handlers only write a debug log.
 */
using UnityEngine;


/// <summary>
/// ガシャ画面トップの、各ガシャ画面クラスが持つべき基本メソッド
/// </summary>
public abstract class GotchaTopBase : MonoBehaviour
{
    public abstract void Init();

    public abstract void Reset(int point_friend, int cost_friend, bool unitFull, int timesLeft_Gotcha, int times_gotcha );
    
    
    // 画面中央のボタン.
    // ユニット合成
    public void OnClickButton_MixUnit()
    {
  
    }

    // 画面中央のボタン.
    // ユニット枠拡張
    public void OnClickButton_ExpandUnit()
    {
        LHDebug.Log("ユニット枠拡張");
    }

    // 画面中央のボタン.
    // ユニット売却
    public void OnClickButton_SellUnit()
    {
        LHDebug.Log("ユニット売却");
    }

    /// <summary>
    /// リセットする
    /// </summary>
    public void Reset()
    {
        // For the Friend gacha type, the balance and cost passed on are friend points. For every
        // other type they are the user's m_WebMonney and cost_money. The unit-full flag and the
        // remaining and total gacha counts are passed the same way in both branches.
        if( SingletonMonoBehaviour< GotchaTransitionManager >.Instance.type == GotchaTransitionManager.GotchaType.Friend )
        {
            Reset
                (
                    SingletonMonoBehaviour< GotchaTransitionManager >.Instance.point_friend,
                    SingletonMonoBehaviour< GotchaTransitionManager >.Instance.cost_friend,
                    SingletonMonoBehaviour< GotchaTransitionManager >.Instance.unitFull,
                    SingletonMonoBehaviour< GotchaTransitionManager >.Instance.timeLeft_gotcha,
                    SingletonMonoBehaviour< GotchaTransitionManager >.Instance.times_gotcha
                );
        }
        else
        {
            Reset
             (
                SingletonMonoBehaviour< CommonDataManager >.Instance.m_UserData.m_WebMonney,
                SingletonMonoBehaviour< GotchaTransitionManager >.Instance.cost_money,
                SingletonMonoBehaviour< GotchaTransitionManager >.Instance.unitFull,
                SingletonMonoBehaviour< GotchaTransitionManager >.Instance.timeLeft_gotcha,
                SingletonMonoBehaviour< GotchaTransitionManager >.Instance.times_gotcha
             );
            
        }
    }

}
