/*
 * Displays one enemy in battle. SetData stores its EnemyData, loads its sprite and fades it in.
 * Start reads that data to pick the shadow size and create the ailment tracker, so SetData has to
 * run first. Each frame Update copies the body sprite's alpha onto the element icon, the shadow
 * and the state icons so they fade with it. UpdateBuffIcons fills the state icon slots and records
 * each slot's type in m_BufTypesIndex, which StatusIconEffect searches. PlayDead routes to the
 * single or multiplayer death path, where alreadyDead blocks a second run until PlayRevive clears
 * it.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using CybeVex;
using UnityEngine;

/// <summary>
/// 敵キャラの表示を制御します
/// </summary>
public class EnemySprite : MonoBehaviour
{
    /// <summary>
    /// 状態アイコンの数
    /// </summary>
    public const int NUM_SPRITE_BUFFICON = 5;

    /// <summary>
    /// バフボード更新 処理間隔時間
    /// </summary>
    private const float TIME_INTERVAL_UPDATEBUFFICONS = 0.15f;

    /// <summary>
    /// エネミーのターン数
    /// </summary>
    public EnemyTurnCount enemyTurnCount;

    /// <summary>
    /// Instantiated anew by each ShowSkillName call; skillLabel holds only the most recent
    /// instance.
    /// </summary>
    [SerializeField, Header("スキル名ラベル")] GameObject skillLabelPrefab;
    EnemySkillNameLabel skillLabel;

    /// <summary>
    /// _PlayAnimator_TurnBoard plays the state count_board_Anime on this animator, so that state
    /// must exist in its controller.
    /// </summary>
    [SerializeField, Header("敵のターンのボード")] Animator animatorTurnBoard;

    /// <summary>
    /// 状態アイコンのスプライト
    /// </summary>
    [Header("状態アイコンのスプライト")]
    [SerializeField] Sprite[] res_stateIcons;
    
    /// <summary>
    /// 属性アイコンのスプライト
    /// </summary>
    [Header("属性アイコンのスプライト")]
    [SerializeField] Sprite[] sprite_Elements = new Sprite[6];

    /// <summary>
    /// 影のスプライト
    /// </summary>
    [Header("影のスプライト")]
    [SerializeField] Sprite[] sprite_Shadows = new Sprite[3];

    /// <summary>
    /// Toggled only by HpBarEnable, which tolerates this being unassigned.
    /// </summary>
    public SpriteRenderer m_HpBarSprite;

    /// <summary>
    /// 状態アイコン
    /// </summary>
    [Header("状態アイコン")]
    public SpriteRenderer[] renderer_stateIcons = new SpriteRenderer[NUM_SPRITE_BUFFICON];

    /// <summary>
    /// エネミースキルLabel 表示位置　x座標 最小値
    /// </summary>
    [Header("エネミースキルLabel 表示位置　x座標 最小値")]
    public float min_pos_x_label = -228;

    /// <summary>
    /// エネミースキルLabel 表示位置　x座標 最大値
    /// </summary>
    [Header("エネミースキルLabel 表示位置　x座標 最大値")]
    public float max_pos_x_label = 228;
    /// <summary>
    /// These durations are read from the InGameSettingsManager instance on every access, so a
    /// changed setting applies to the next fade that reads it.
    /// </summary>
    public float fadeInTime
    {
        get
        {
            return InGameSettingsManager.GetInstance().time_length_PlayEnemyFadeIn;
        }
    }
    /// <summary>
    /// Delay before the death sequence starts, also used as the delay before the revive fade.
    /// </summary>
    public float waitDeadTime
    {
        get
        {
            return InGameSettingsManager.GetInstance().time_wait_beforePlayEnemyFadeOut;
        }
    }

    public float fadeOutTime
    {
        get
        {
            return InGameSettingsManager.GetInstance().time_length_PlayEnemyFadeOut;
        }
    }

    [Space(8)]
    public SpriteRenderer render;
    public SpriteRenderer renderer_shadow; // 影

    public Transform[] LinePoint = new Transform[3];

    bool alreadyDead = false; // 死亡処理が実行済みかどうか? 二度目の実行を避ける.

    /// <summary>
    /// EnemyのHpBarのスプライトFront
    /// </summary>
    public SpriteRenderer hpBarRendererFront;
    /// <summary>
    /// EnemyのHpBarのスプライトBack
    /// </summary>
    public SpriteRenderer hpBarRendererBack;
    /// <summary>
    /// EnemyのElementのスプライト
    /// </summary>
    public SpriteRenderer renderer_ElementIcon;

    /// <summary>
    /// Enemy Data
    /// </summary>
    public EnemyData Data { get; private set; }

    /// <summary>
    /// Enemy状態異常
    /// </summary>
    public EnemyStatusAilement statusAilement;

    /// <summary>
    /// Set at the end of PlayDeadMulti; once true, PlayDead no longer enters the multiplayer death
    /// path.
    /// </summary>
    private bool m_MultiIsDead = false;		//マルチ倒したかどうか

    /// <summary>
    /// バフボード最終更新時間
    /// </summary>
    private float timeLast_UpdateBuffIcons;

    /// <summary>
    /// Added to the enemy's position to place the skill label. For an enemy at x = 260 the label x
    /// becomes 240, which is then clamped to max_pos_x_label, 228 by default.
    /// </summary>
    private static readonly Vector3 offset_pos_label = new Vector3(-20, -20, 0f);
    /// <summary>
    /// SetData must have run before Start, since Start reads Data. The icon and shadow start
    /// transparent, and Update then matches them to the body alpha.
    /// </summary>
    void Start()
    {
        renderer_ElementIcon.SetAlpha(0);

        renderer_shadow.SetAlpha(0);
        // Sizes 1 to 3 map to the three shadow sprites in order. Any other size only logs an error
        // and leaves the shadow sprite as it was.
        switch (Data.m_EnemyMasterDATA.m_Size)                                  // 影の大きさを設定
        {
            case 1: renderer_shadow.sprite = sprite_Shadows[0]; break;
            case 2: renderer_shadow.sprite = sprite_Shadows[1]; break;
            case 3: renderer_shadow.sprite = sprite_Shadows[2]; break;
            default:
                Debug.LogError("EnemyMasterのsizeに不正な値が指定されています id=" + Data.m_EnemyMasterDATA.m_Id + " size=" + Data.m_EnemyMasterDATA.m_Size);
                break;
        }

        // The ailment tracker is created only here, so UpdateBuffIcons and any reader of
        // statusAilement must come after Start.
        statusAilement = new EnemyStatusAilement(Data);

        ResetBuffIcons();
    }

    /// <summary>
    /// スキル名ラベル表示
    /// </summary>
    /// <param name="skillName"></param>
    public void ShowSkillName(string skillName)
    {
        // Each call instantiates a new label; earlier labels are not removed here.
        skillLabel = ((GameObject)Instantiate(skillLabelPrefab)).GetComponent<EnemySkillNameLabel>();
        skillLabel.label.text = skillName;
        skillLabel.transform.localScale = Vector3.one;
        skillLabel.camera_NGUI = SingletonMonoBehaviour<InGameManager>.Instance.camera_NGUI;
        Vector3 vpos_label = offset_pos_label + this.transform.position;
        // Only x is clamped; y keeps the -20 offset from the enemy.
        vpos_label.x = Mathf.Clamp(vpos_label.x, min_pos_x_label, max_pos_x_label);   // 指定範囲内におさめる

        skillLabel.SetPosition(vpos_label);

    }

    

    /// <summary>
    /// The fade-in, death and revive tweens change only render.color, so copying its alpha here is
    /// what fades the icons and shadow along with the body.
    /// </summary>
    void Update()
    {
        renderer_ElementIcon.SetAlpha(render.color.a);
        renderer_shadow.SetAlpha(render.color.a);

        for (int i = 0; i < renderer_stateIcons.Length; i++)
        {
            renderer_stateIcons[i].SetAlpha(render.color.a);
        }
    }

    /// <summary>
    /// 状態アイコンのクリア
    /// </summary>
    public void ClearStateIcons()
    {
        // Clears only the sprites. m_BufTypesIndex keeps its old types, so StatusIconEffect can
        // still find those slots until the next UpdateBuffIcons.
        for (int i = 0; i < renderer_stateIcons.Length; i++)
        {
            renderer_stateIcons[i].sprite = null;
        }
    }

    /// <summary>
    /// Resetバフ
    /// </summary>
    void ResetBuffIcons()
    {
        for (int i = 0; i < renderer_stateIcons.Length; i++)
        {
            renderer_stateIcons[i].sprite = null;
        }
    }

    /// <summary>
    /// Collects types in a fixed order: ailments (poison, paralyze, stun), then attack, skill power
    /// and defense up, then the same three down. A buff or debuff shows if any of its three sources
    /// reports it: the standby skill correction, the enemy skill correction, or the player's status
    /// ailments aimed at this enemy. Up to nine types can qualify, but only the first five get
    /// slots. For example, poison, stun, attack up, defense up, attack down and skill down fill the
    /// slots with the first five and drop skill down.
    /// </summary>
    public void UpdateBuffIcons()
    {
        List<BuffType> icon_idxs = new List<BuffType>();

        // プレイヤー側のステータス異常を確認します
        PlayerStatusAilement sta = SingletonMonoBehaviour<PlayerStatusAilement>.Instance;

        //スキル補正データ
        EnemySkillCorrectionParam param = Data.enemySkillCorrectionParam;
        StandbySkillCorrectionParam st_param = Data.standbySkillCorrectionParam;

        //--------------------
        //ステータス異常
        //--------------------

        //毒
        if (statusAilement.IsAilement(EnemyStatusAilement.STATUS.POISON))
        {
            icon_idxs.Add(BuffType.POISON);
        }
        //麻痺
        if (statusAilement.IsAilement(EnemyStatusAilement.STATUS.PARALYZE))
        {
            icon_idxs.Add(BuffType.PARALYZE);
        }
        //スタン
        if (statusAilement.IsAilement(EnemyStatusAilement.STATUS.STUN))
        {
            icon_idxs.Add(BuffType.STUN);
        }

        //--------------------
        //バフ
        //--------------------        
        //攻撃UP
        if (st_param.isUP_Attack ||
            param.isUP_Attack ||
            sta.IsUP_Attack_Enemy(Data)
            )
        {
            icon_idxs.Add(BuffType.UP_ATTACK);
        }
        //スキルUP
        if (st_param.isUP_SkillPower ||
            param.isUP_SkillPower ||
            sta.IsUP_SkillPower_Enemy(Data)
            )
        {
            icon_idxs.Add(BuffType.UP_SKILLPOWER);
        }
        //防御UP
        if (st_param.isUP_Defense ||
            param.isUP_Defense ||
            sta.IsUP_Defense_Enemy(Data)
            )
        {
            icon_idxs.Add(BuffType.UP_DEFENSE);
        }

        //--------------------
        //デバフ
        //--------------------
        //攻撃DOWN
        if (st_param.isDown_Attack ||
            param.isDown_Attack ||
            sta.IsDown_Attack_Enemy(Data)
            )
        {
            icon_idxs.Add(BuffType.DOWN_ATTACK);
        }
        //スキルDown
        if (st_param.isDown_SkillPower ||
            param.isDown_SkillPower ||
            sta.IsDown_SkillPower_Enemy(Data)
            )
        {
            icon_idxs.Add(BuffType.DOWN_SKILLPOWER);
        }
        //防御Down
        if (st_param.isDown_Defense ||
            param.isDown_Defense ||
            sta.IsDown_Defense_Enemy(Data)
            )
        {
            icon_idxs.Add(BuffType.DOWN_DEFENSE);
        }


        for (int i = 0; i < renderer_stateIcons.Length; ++i)
        {
            if (i < icon_idxs.Count)
            {
                // For this int-based enum, GetHashCode gives the underlying value, so
                // res_stateIcons is indexed in BuffType order (UP_ATTACK 0, POISON 6, PARALYZE 8,
                // STUN 10) and needs at least 11 sprites.
                renderer_stateIcons[i].sprite = res_stateIcons[icon_idxs[i].GetHashCode()];
                m_BufTypesIndex[i] = icon_idxs[i];
            }
            else
            {
                //アイコンを空にする
                renderer_stateIcons[i].sprite = null;
                // NONE marks an empty slot in the record that StatusIconEffect searches.
                m_BufTypesIndex[i] = BuffType.NONE;
            }
        }
    }

    /// <summary>
    /// 敵キャラを非表示にします
    /// </summary>
    public void Hide()
    {
        this.transform.gameObject.SetActive(false);
    }

    /// <summary>
    /// Runs as a coroutine on this object, so the sequence stops if the object is deactivated.
    /// </summary>
    public void PlayAnimator_TurnBoard(float waitTime, float delayTime, Action startAction, Action endAction)
    {
        StartCoroutine(_PlayAnimator_TurnBoard(waitTime, delayTime, startAction, endAction));
    }

    private IEnumerator _PlayAnimator_TurnBoard(float waitTime, float delayTime, Action startAction, Action endAction)
    {
        // startAction runs at once, before the first wait. Both waits use scaled time, so fast
        // forward at timeScale 2 halves them.
        startAction();

        yield return new WaitForSeconds(waitTime);

        // アニメーション開始
        this.animatorTurnBoard.Play("count_board_Anime");

        yield return new WaitForSeconds(delayTime);

        endAction();
    }

    /// <summary>
    /// Sets the data.
    /// </summary>
    /// <param name="enemyData">Enemy data.</param>
    /// <param name="resPath">Res path.</param>
    public void SetData(EnemyData enemyData, string resPath)
    {
        // Must run before Start, which reads Data.
        this.Data = enemyData;

        // The element's integer value indexes sprite_Elements directly, which is sized for values
        // 0 to 5.
        renderer_ElementIcon.sprite = sprite_Elements[(int)Data.GetElement()];

        // Gives this renderer its own material copy, so later shader changes such as _Whiteness in
        // PlayFlash reach only this enemy.
        render.sharedMaterial = Instantiate(render.sharedMaterial) as Material;

        // The same resPath is loaded from an asset bundle when the network config allows it, and
        // otherwise from Resources.
        if(NetworkManager.Instance.Config.IsAvailableAB == true)
        {
            render.sprite = AssetBundleHelper.Instance.LoadCommonUnitIllust<Sprite>(resPath);
        }
        else
        {
            render.sprite = Resources.Load<Sprite>(resPath);
        }

        
        // The tween value becomes the body alpha, with RGB reset to white; Update carries that
        // alpha to the icons and shadow.
        TweenData fadeInData = new TweenData(this.gameObject,
                                               TweenType.EaseOutQuad,
                                               this.fadeInTime,
                                               (val) => {
                                                   if (render != null) {
                                                       render.color = new Color(1, 1, 1, val);
                                                   }
                                                   else {
                                                       Debug.LogError("render is null");
                                                   }
                                               });
        // Size 3 enemies draw five sorting places lower, behind enemies with the same base order.
        if (enemyData.m_EnemyMasterDATA.m_Size == 3)
        {
            render.sortingOrder -= 5;
        }
        fadeInData.Play();
    }

    /// <summary>
    /// レイヤー名を設定する。
    /// </summary>
    /// <param name="layerName">Layer name.</param>
    public void SetSortingLayer(string layerName)
    {
    }

    /// <summary>
    /// レイヤーの描画順を設定する。
    /// </summary>
    /// <param name="num">Number.</param>
    public void SetOrder(int num)
    {
    }

    /// <summary>
    /// Inspector context menu entries for running the death and revive sequences in the editor.
    /// DeadTest passes no multiplayer flag, so in a multiplayer game it only plays the death sound.
    /// </summary>
    [ContextMenu("死亡アニメーション")]
    void DeadTest()
    {
        StartCoroutine(PlayDead());
    }

    [ContextMenu("生き返る")]
    void ReviveTest()
    {
        StartCoroutine(PlayRevive());
    }

    /// <summary>
    /// 生き返らせる
    /// </summary>
    public IEnumerator PlayRevive()
    {
        // Acts only after a death sequence has set alreadyDead. Clearing the flag first lets
        // PlayDead run again later.
        if (alreadyDead)
        {
            alreadyDead = false;

            yield return new WaitForSeconds(this.waitDeadTime);

            // Restores the scale that PlayDeadAnimation shrank toward zero.
            transform.localScale = Vector3.one;


            // This tween sets RGB back to white, undoing the death darkening, and takes alpha from
            // the tween value.
            TweenData fadeOutData = new TweenData(this.gameObject,
                                               TweenType.EaseOutQuad,
                                               this.fadeOutTime,
                                               (val) => {
                                                   render.color = new Color(1, 1, 1, val);
                                               });
            fadeOutData.Play();
        }

    }


    /// <summary>
    /// 敵の撃破報酬を付与
    /// </summary>
    void DropMoneyMust()
    {
        // Zero or negative guaranteed money adds nothing and skips the flash.
        if (Data.DropMoneyMust <= 0) {
            return;
        }

        GameResultFrame.AddMoneyGet(Data.DropMoneyMust);

        // 所持金増加フラッシュ
        CoroutineManager.Start(SingletonMonoBehaviour<InGameManager>.Instance.renderer_iconDropMoney.PlayFlash_Slow(9.5f, 0.5f));
    }

    /// <summary>
    /// Two overlapping tweens. The first darkens RGB toward black while keeping alpha; 0.1 seconds
    /// later the second fades alpha and shrinks the scale toward zero. The coroutine ends right
    /// after starting the second tween, so callers resume about 0.1 seconds in while both tweens
    /// are still running.
    /// </summary>
    IEnumerator PlayDeadAnimation()
    {
        TweenData fadeOutData = new TweenData(this.gameObject,
                                               TweenType.EaseOutQuad,
                                               this.fadeOutTime,
                                               (val) => {
                                                   render.color = new Color(1 - val, 1 - val, 1 - val, render.color.a);
                                               });
        fadeOutData.Play();

        yield return new WaitForSeconds(0.1f);

        TweenData fadeOutData2 = new TweenData(this.gameObject,
                                               TweenType.EaseOutQuad,
                                               this.fadeOutTime,
                                               (val) => {
                                                   render.SetAlpha(1 - val);
                                                   transform.localScale = (1 - val) * Vector3.one;
                                               });
        fadeOutData2.Play();

    }

    /// <summary>
    /// alreadyDead is set before the first wait, so a second call during the delay does nothing.
    /// The order is: wait waitDeadTime, notify the card manager, start the animation, stop the
    /// skills, then record the drop money, pay the guaranteed money and run the drop lottery.
    /// </summary>
    IEnumerator PlayDeadSingle()
    {
        if (!alreadyDead)
        {
            alreadyDead = true;

            // 死亡したタイミング
            yield return new WaitForSeconds(this.waitDeadTime);

            // false marks a single-player death; PlayDeadMulti passes true.
            SingletonMonoBehaviour<InGameCardManager>.Instance.OnPlayEnemyDead(false, Data);

            yield return StartCoroutine(PlayDeadAnimation());

            //各Effect
            Data.e_data.StopAllSkill();

            // Records the normal drop money as the last monster's value before the guaranteed
            // money is added.
            SingletonMonoBehaviour<GameResultFrame>.Instance.moneyLastMonster = Data.DropMoney;

            // 報酬
            DropMoneyMust();

            //ドロップ抽選
            SingletonMonoBehaviour<GameResultFrame>.Instance.TestDrop(Data, Data.DropItemType);
        }

    }

    /// <summary>
    /// Same sequence as PlayDeadSingle. m_MultiIsDead is set at the end even when alreadyDead
    /// skipped the body, so PlayDead will not enter the multiplayer path again.
    /// </summary>
    IEnumerator PlayDeadMulti()
    {
        if (!alreadyDead)
        {
            alreadyDead = true;

            // 死亡したタイミング
            yield return new WaitForSeconds(this.waitDeadTime);

            SingletonMonoBehaviour<InGameCardManager>.Instance.OnPlayEnemyDead(true, Data);

            yield return StartCoroutine(PlayDeadAnimation());

            //各Effect
            Data.e_data.StopAllSkill();

            SingletonMonoBehaviour<GameResultFrame>.Instance.moneyLastMonster = Data.DropMoney;

            // 報酬
            DropMoneyMust();
            //ドロップ抽選
            SingletonMonoBehaviour<GameResultFrame>.Instance.TestDrop(Data, Data.DropItemType);
        }

        m_MultiIsDead = true;

    }


    /// <summary>
    /// With the enemy skill check debug setting on, no death sequence runs. In multiplayer it runs
    /// only when isMultiDead is true and it has not run before; offline it always goes to
    /// PlayDeadSingle, whose own guard stops repeats. The death sound plays at the end in every
    /// case, including when nothing else ran.
    /// </summary>
    public IEnumerator PlayDead(bool isMultiDead = false)
    {
        if (!SingletonMonoBehaviour<InGameCardManager>.Instance.debugSetting.isCheckEnemySkill)
        {
            if (InGameNetWorkManager.IsMulti())
            {
                if (isMultiDead && !m_MultiIsDead)
                {
                    //ドロップ抽選が必要
                    yield return StartCoroutine(PlayDeadMulti());
                }
            }
            else
            {
                yield return StartCoroutine(PlayDeadSingle());
            }
        }

        SingletonMonoBehaviour<CybeVex.SoundManager>.Instance.Play(CybeVex.SoundPlayerType.Se, SingletonMonoBehaviour<EffectController>.Instance.soundList.enemyDeath);
    }

    /// <summary>
    /// Toggles _Whiteness in three-frame steps: white, normal, white, then normal, giving two
    /// three-frame flashes with a three-frame gap.
    /// </summary>
    public IEnumerator PlayFlash()
    {
        render.material.SetFloat("_Whiteness", 1);

        yield return null;
        yield return null;
        yield return null;

        render.material.SetFloat("_Whiteness", 0);

        //ちかちかさせる
        yield return null;
        yield return null;
        yield return null;

        render.material.SetFloat("_Whiteness", 1);

        //ちかちかさせる
        yield return null;
        yield return null;
        yield return null;

        render.material.SetFloat("_Whiteness", 0);
    }
    /// <summary>
    /// バフ・状態異常の種類
    /// </summary>
    public enum BuffType : int
    {
        /// <summary>
        /// NONE (-1) only marks empty slots and is never collected by UpdateBuffIcons; the other
        /// values double as res_stateIcons indices.
        /// </summary>
        NONE = -1,
        UP_ATTACK,
        UP_SKILLPOWER,
        UP_DEFENSE,
        DOWN_ATTACK,
        DOWN_SKILLPOWER,
        DOWN_DEFENSE,
        POISON,
        POISON_DEADLY,
        PARALYZE,
        PETRIFY,
        STUN
    }
    /// <summary>
    /// Type shown in each state icon slot, parallel to renderer_stateIcons. Until UpdateBuffIcons
    /// first runs, every entry is the default 0, which is UP_ATTACK, not NONE.
    /// </summary>
    public BuffType[] m_BufTypesIndex = new BuffType[NUM_SPRITE_BUFFICON];

    /// <summary>
    /// チャージモーション再生中かどうか
    /// </summary>
    public bool isMotionCharge { get; private set; }

    /// <summary>
    /// チャージモーション週期
    /// </summary>
    [SerializeField, Range(1f, 10f)]
    float scale_time_chargeMotion = 3.3f;

    /// <summary>
    /// チャージモーション強度
    /// </summary>
    [SerializeField, Range(0.01f, 0.5f)]
    float scale_amp_chargeMotion = 0.192f;
    /// <summary>
    /// チャージモーション曲線
    /// </summary>
    [SerializeField]
    AnimationCurve curve_chargeMotion;



    /// <summary>
    /// ステータス異常エフェクト
    /// </summary>
    public void StatusIconEffect(BuffType type)
    {
        // Plays the buff icon effect on the first slot holding the given type; if no slot holds
        // it, nothing happens.
        int updata = -1;
        for (int i = 0; i < m_BufTypesIndex.Length; ++i)
        {
            if (m_BufTypesIndex[i] == type)
            {
                updata = i;
                break;
            }
        }
        if (updata == -1) return;
        SingletonMonoBehaviour<CybeVex.EffectLoader>.Instance.Call(
            SingletonMonoBehaviour<EffectController>.Instance.effectList.m_EnemyBuffIcon_EF,
            renderer_stateIcons[updata].gameObject.transform,
            null);

    }

	/// <summary>
	///HPBarが表示/非表示
	/// </summary>
	public void HpBarEnable(bool enable)
	{
		if(m_HpBarSprite != null)
		{
			m_HpBarSprite.enabled = enable;
		}
	}
}
