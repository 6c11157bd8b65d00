/*
 * Shows a summoned unit's illustration during battle and runs its entrance, attack fade-out,
 * healing and damage effects. A SetData overload or SetDataAll loads the sprite and starts
 * MoveRandom, which launches the trajectory effect and the scale-in coroutine RealizeChara.
 * Callers may wait on RealizeEffectEndWait, then run PlayAttack, which holds the unit until
 * SetSkillEnd is called and then fades and destroys it. The recovery and damage coroutines use the
 * DeckData passed to SetData or SetDataAll and write HP back to the deck or enemy. In multiplayer,
 * RearizeDestroy defers destruction to the next Update.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

[RequireComponent(typeof(SpriteRenderer))]
public class RealizeSprite : MonoBehaviour
{
    [Header("具現化ユニット")]
    public Animator animator_RearizeSpriteUnit;

    [Space(8)]
    public SpriteRenderer render;

    /// <summary>
    /// Twelve Animator state names: entries 0 to 5 are for normal units and 6 to 11 are the
    /// large-size variants, chosen by PlayAnimator_OnGetUnitCard.
    /// </summary>
    public readonly static string[] ANIMATOR_STATE_NAME_ONGETUNITATTACKCARD = new string[12] {
        "RealizeSprite_OnCardGet_1",
        "RealizeSprite_OnCardGet_2",
        "RealizeSprite_OnCardGet_3",
        "RealizeSprite_OnCardGet_4",
        "RealizeSprite_OnCardGet_5",
        "RealizeSprite_OnCardGet_6",
        "RealizeSprite_OnCardGet_1_L",
        "RealizeSprite_OnCardGet_2_L",
        "RealizeSprite_OnCardGet_3_L",
        "RealizeSprite_OnCardGet_4_L",
        "RealizeSprite_OnCardGet_5_L",
        "RealizeSprite_OnCardGet_6_L",
    };

    /// <summary>
    /// The single target being animated; SetDataAll sets it to the first element of Info_All.
    /// </summary>
    public BattleLogic.AttackInfo Info { get; private set; }

    public BattleLogic.AttackInfo[] Info_All { get; private set; }

    private DeckData deckData;

    /// <summary>
    /// Together with radius, describes the ellipse point used only to compute the sorting order in
    /// MoveRandom.
    /// </summary>
    public Vector3 centerPos;
    public Vector2 radius;
    public DamageSprite damageSprite;
    public AnimationCurve homingCurve;
    public AnimationClip damageEnemy;
    public AnimationClip criticalAnime;

    public SpriteRenderer blackBoard;

    public Vector3 healPos;

    public CybeVex.CompositeEffect[] atkPhysicsShort;
    public CybeVex.CompositeEffect[] atkPhysicsLong;
    public CybeVex.CompositeEffect[] atkMagic;
    public CybeVex.CompositeEffect[] atkReact;
    public CybeVex.CompositeEffect selfRecovery;

    public CybeVex.SoundData atkPhysicsSound;
    public CybeVex.SoundData atkMagicSound;
    public CybeVex.SoundData atkReactSound;
    public CybeVex.SoundData atkMissSound;
    public CybeVex.SoundData recoverySound;

    public CybeVex.SoundData[] m_ActionSounds;

    /// <summary>
    /// False when there is no target, so a targetless attack never counts as a kill.
    /// </summary>
    public bool CheckDead { get { return Info.target != null ? !Info.target.isAlive : false; } }
    // 攻撃アクション中かどうか
    public bool IsAction { get; private set; }

    private int index;
    private Vector3 m_Pos;
    public bool m_SkillEnd;

    private bool m_IsDestroy;
    /// <summary>
    /// Same rule as CheckDead for one entry of the area-attack array; index must be inside
    /// Info_All.
    /// </summary>
    public bool CheckDeadAll(int index) { return Info_All[index].target != null ? !Info_All[index].target.isAlive : false; }

    public Sprite[] m_RealizeAuraSprites = new Sprite[3];
    public SpriteRenderer m_RealizeAura;
    private float m_RealizeTime;
    private bool m_IsRealizeEffectEnd;

    private bool m_IsActiveSkill;

    [Header("具現化ユニット(カード取得時) 消えるまでの時間　")]
    public float time_destroy_onCardGetUnitCard = 1.0f;

    [Header("具現化ユニット(カード取得時) スキルアイコンに対する相対座標　")]
    public Vector3 localPosition_onCardGetUnitCard = new Vector3(0, -50, 0);
    public float m_DamageWaitTime { get; private set; }

    public bool IsActiveSkill
    {
        get
        {
            return m_IsActiveSkill;
        }
        set
        {
            m_IsActiveSkill = value;
        }
    }

    /// <summary>
    /// 具現化ユニット攻撃
    /// </summary>
    public void SetData(BattleLogic.AttackInfo info, DeckData deckData, float moveTime, float radian, int index, Vector3 pos)
    {
        this.deckData = deckData;
        this.index = index;
        // deckData must be set here or in SetDataAll before Recovery runs, because the CardData
        // overload leaves it unchanged.
        Info = info;

        Sprite sprite = null;
        // ドラゴラム（ハードコーディング）は、44で固定
        if (info.attacker.isDragoram)
        {
            if (SingletonMonoBehaviour<NetworkManager>.Instance.Config.IsAvailableAB)
            {
                sprite = SingletonMonoBehaviour<AssetBundleHelper>.Instance.LoadCommonUnitIllust<Sprite>(44);
            }
            else
            {
                sprite = ResourceManager.LoadSprite("card/chara/chara_044");
            }
        }
        else
        {
            if (SingletonMonoBehaviour<NetworkManager>.Instance.Config.IsAvailableAB)
            {
                sprite = SingletonMonoBehaviour<AssetBundleHelper>.Instance.LoadCommonUnitIllust<Sprite>(info.attacker.CharaParam.unitTexName);
            }
            else
            {
                sprite = ResourceManager.LoadSprite(info.attacker.CharaParam.unitTexName);
            }
        }

        render.sprite = sprite;

        // Starts invisible at zero scale; RealizeChara grows it to full size after its delay.
        transform.localScale = new Vector3(0.0f, 0.0f, 0.0f);

        // ターゲットまでのインスタンシエート位置を設定
        transform.position = pos;

        // 出力ではなく飛ぶようにする
        MoveRandom(moveTime, radian);

        m_Pos = pos;
        m_Pos.z = 0.0f;

        LHDebug.Log("SetData " + pos);
        // Reset so every new attack begins with m_SkillEnd false, meaning SetSkillEnd must be
        // called after SetData for PlayAttack to finish.
        m_DamageWaitTime = 0f;
        m_SkillEnd = false;
    }
    /// <summary>
    /// 自身ユニット攻撃
    /// </summary>
    public void SetData(CardData attacker, float moveTime, float radian, int index, Vector3 pos)
    {
        this.index = index;

        Sprite sprite = null;
        // A Momonga card loads its icon rather than the common unit illustration, but only when
        // asset bundles are in use; otherwise both go through ResourceManager.
        if (SingletonMonoBehaviour<NetworkManager>.Instance.Config.IsAvailableAB)
        {
            if (attacker.m_IsMomonga)
            {
                sprite = SingletonMonoBehaviour<AssetBundleHelper>.Instance.LoadGameMomongaIcon<Sprite>(attacker.CharaParam.unitTexName);
            }
            else
            {
                sprite = SingletonMonoBehaviour<AssetBundleHelper>.Instance.LoadCommonUnitIllust<Sprite>(attacker.CharaParam.unitTexName);
            }
        }
        else
        {
            sprite = ResourceManager.LoadSprite(attacker.CharaParam.unitTexName);
        }
        render.sprite = sprite;

        // ターゲットまでのインスタンシエート位置を設定
        transform.position = pos;

        transform.localScale = new Vector3(0.0f, 0.0f, 0.0f);

        // 出力ではなく飛ぶようにする
        MoveRandom(moveTime, radian);

        m_Pos = pos;
        m_Pos.z = 0.0f;

        LHDebug.Log("SetData " + pos);
        m_DamageWaitTime = 0f;
        m_SkillEnd = false;
    }

    // 範囲攻撃用のデータを渡す
    public void SetDataAll(BattleLogic.AttackInfo[] infos, DeckData deckData, float moveTime, float radian, int index, Vector3 pos)
    {
        this.deckData = deckData;
        this.index = index;
        Info_All = infos;
        // Unlike the single-target overloads, this one keeps the current position, scale and z of
        // m_Pos, and the sprite comes from the first attacker only.
        Info = infos[0];

        Sprite sprite = null;
        if (SingletonMonoBehaviour<NetworkManager>.Instance.Config.IsAvailableAB)
        {
            sprite = SingletonMonoBehaviour<AssetBundleHelper>.Instance.LoadCommonUnitIllust<Sprite>(infos[0].attacker.CharaParam.unitTexName);
        }
        else
        {
            sprite = ResourceManager.LoadSprite(infos[0].attacker.CharaParam.unitTexName);
        }
        render.sprite = sprite;

        // 出力ではなく飛ぶようにする
        MoveRandom(moveTime, radian);

        m_Pos = pos;

        LHDebug.Log("SetDataAll " + pos);

        m_DamageWaitTime = 0f;
        m_SkillEnd = false;
    }

    /// <summary>
    /// radian is a fraction of PI: 0.5 gives rad = PI/2, so endPos = centerPos + (0, radius.y);
    /// with centerPos.y 0 and radius.y 100 the sortingOrder is -100 + 1 = -99.
    /// </summary>
    void MoveRandom(float moveTime, float radian)
    {
        var rad = Mathf.PI * radian;
        var startPos = transform.position;
        var endPos = centerPos + new Vector3(Mathf.Cos(rad) * radius.x, Mathf.Sin(rad) * radius.y);

        render.sortingOrder = -(int)endPos.y + 1;

        // The ellipse point is kept only for sorting; the unit is actually placed 30 units above
        // its start, and the effect travels there from 200 units below it.
        endPos = startPos + Vector3.up * 30.0f;

        transform.localPosition = endPos;
        var receivePos = startPos + Vector3.down * 200.0f;
        Transform ownTrans = transform;

        StartCoroutine(AttackLocusEffect(
            endPos,
            SingletonMonoBehaviour<EffectController>.Instance.effectList.m_RealizeTrajectory,
            receivePos));

        StartCoroutine(RealizeChara());
    }

    // 具現化時エフェクトコルーチン
    IEnumerator RealizeChara()
    {
        bool end = false;
        while (!end)
        {
            // Waits 0.4 s of accumulated frame time, then tweens scale from 0 to 1 over 0.3 s; the
            // tween's completion is what RealizeEffectEndWait polls.
            if (m_RealizeTime >= 0.4f)
            {
                var hellocard = new TweenData(gameObject, TweenType.EaseOutQuad, 0.3f,
                                      (float val) =>
                                      {
                                          transform.localScale = new Vector3(1.0f, 1.0f, 1.0f) * val;
                                      });
                hellocard.Play((TweenData d) =>
                {
                    m_IsRealizeEffectEnd = true;
                });
                end = true;
            }
            // m_RealizeTime is not reset in this class, so the delay counts from the first start
            // on this instance.
            m_RealizeTime += UnityEngine.Time.deltaTime;
            yield return 0;
        }
    }

    public IEnumerator RealizeEffectEndWait()
    {
        bool end = false;
        while (!end)
        {
            // Polls once per frame until the scale-in tween has completed.
            if (m_IsRealizeEffectEnd)
            {
                end = true;
            }
            yield return 0;
        }
    }

    /// <summary>
    /// 範囲攻撃時の軌跡エフェクト制御コルーチン
    /// </summary>
    IEnumerator AttackLocusEffect(Vector3 to_, CybeVex.CompositeEffect elementEffect, Vector3 from)
    {
        float t = 0.0f;
        float t_len = 0.2f;

        Vector3 to = to_;

        // Spawns the trajectory effect and plays the summon sound at the same moment.
        GameObject[] effect = SingletonMonoBehaviour<CybeVex.EffectLoader>.Instance.Call(elementEffect, null);

        SingletonMonoBehaviour<CybeVex.SoundManager>.Instance.Play(CybeVex.SoundPlayerType.Se, SingletonMonoBehaviour<EffectController>.Instance.soundList.battleUnitRealize);

        float x = 0.0f;
        float x_pre = 0.0f;
        float y = 0.0f;
        float y_pre = 0.0f;

        foreach (GameObject obj in effect)
        {
            // Places each spawned object by lerping from the lower start point to the target, with
            // the shared X and Y curves evaluated at t / t_len, which is 0 here; z is taken from
            // the target.
            ExtensionClass.SetPosX(obj.transform, Mathf.Lerp(from.x, to.x, SingletonMonoBehaviour<InGameCardManager>.Instance.curve_AttackEffect_X.Evaluate(t / t_len)));
            ExtensionClass.SetPosY(obj.transform, Mathf.Lerp(from.y, to.y, SingletonMonoBehaviour<InGameCardManager>.Instance.curve_AttackEffect_Y.Evaluate(t / t_len)));
            ExtensionClass.SetPosZ(obj.transform, to.z);
        }

        yield return null;
    }

    /// <summary>
    /// 具現化演出コルーチン
    /// </summary>
    public IEnumerator PlayAttack(float atkTime, float delayTime)
    {
        // IsAction stays true from here until the fade completes and the object is destroyed.
        IsAction = true;

        // ダメージ演出の終了を待つ
        while (!m_SkillEnd)
        {
            
            yield return null;
        }

        // Fades alpha from 1 to 0 over delayTime, then destroys the object.
        var tween = new TweenData(gameObject, TweenType.EaseOutQuad, delayTime,
                              (float val) =>
                              {
                                  render.color = new Color(1.0f, 1.0f, 1.0f, 1.0f - val);
                              });
        tween.Play((TweenData d) =>
        {
            Destroy(gameObject);
            IsAction = false;
        });
    }

    // 回復演出
    public IEnumerator Recovery(int recover)
    {
        LHDebug.Log("回復演出");

        float wait_time = 0.32f;

        yield return new WaitForSeconds(wait_time);

        // ReceiveRecovery returns the resulting HP, which is then pushed to the deck display after
        // the heal effect is spawned.
        int afterHP = deckData.ReceiveRecovery(recover, healPos, 0, 0f, false);

        SingletonMonoBehaviour<CybeVex.EffectLoader>.Instance.Call(selfRecovery, null);

        deckData.UpdateHp(afterHP);

        yield return null;
    }

    // 回復演出
    public IEnumerator RecoveryEnemy(int recover, EnemyData enemy)
    {
        LHDebug.Log("回復演出");

        float wait_time = 0.32f;

        yield return new WaitForSeconds(wait_time);

        var clone = Instantiate(damageSprite) as DamageSprite;
        clone.Play(enemy.obj.transform.position, new DamageSprite.DamageClass(recover), 0, BattleLogic.Compatibility.Normal);
        // RecoverHp receives the new absolute HP (current plus recover), not the amount healed.
        enemy.RecoverHp(enemy.curHp + recover);
        yield return null;
    }

    public IEnumerator DamageEnemySelf(int damage, EnemyData enemy, float waitTime = 0.32f)
    {
        LHDebug.Log("回復演出");

        float wait_time = waitTime;

        yield return new WaitForSeconds(wait_time);

        var clone = Instantiate(damageSprite) as DamageSprite;

        int minHP = 1;

        clone.Play(enemy.obj.transform.position, new DamageSprite.DamageClass(damage), 0, BattleLogic.Compatibility.Normal);
        // 効果差を加味した最適なダメージ値を渡す
        int afterHP = Mathf.Clamp(enemy.curHp - damage, minHP, enemy.maxHp);
        LHDebug.LogWarning("####### DamageEnemySelf afterHP " + afterHP + " enemy.curHp " + enemy.curHp + " damage " + damage + " enemy.maxHp " + enemy.maxHp);
        enemy.afterHp = afterHP;
        enemy.ReduceHp(afterHP);
        if( afterHP == 0 )
        {
            enemy.isAlive = false;
            yield return StartCoroutine( enemy.obj.PlayDead(false) );
        }
        else if( !enemy.isAlive )
        {
            enemy.isAlive = true;
            yield return StartCoroutine( enemy.obj.PlayRevive() );
        }

        yield return null;
    }


    /// <summary>
    /// HP 減算処理
    /// </summary>
    public void SetHp()
    {
        // ReduceHp takes the precomputed afterHp as the target value; a zero-damage hit leaves HP
        // untouched.
        if (Info.damage != 0)
        {
            Info.target.ReduceHp(Info.afterHp);
        }
    }

    /// <summary>
    /// スキル終了をセット
    /// </summary>
    public void SetSkillEnd()
    {
        m_SkillEnd = true;
    }

    public IEnumerator PlayFlash_Slow(float scale_time = 3f, float scale_amp = 1f)
    {
        SpriteRenderer sprite = render;

        float t = 0f;
        // Whiteness falls linearly from scale_amp to 0 over 1 / scale_time seconds (about 0.33 s
        // by default), then is forced to exactly 0.
        while (t < 1f)
        {
            float val = Mathf.Lerp(1f, 0f, t) * scale_amp;
            // sharedMaterial changes the material asset, so every renderer sharing it flashes too.
            sprite.sharedMaterial.SetFloat("_Whiteness", val);
            t += Time.deltaTime * scale_time;
            yield return null;
        }

        sprite.sharedMaterial.SetFloat("_Whiteness", 0f);
        yield return null;
    }

    public void PlayAnimator_OnGetUnitCard(int index_unit, CardData data)
    {
        animator_RearizeSpriteUnit.speed = 1f;
        animator_RearizeSpriteUnit.enabled = true;

        // Large units use the "_L" half of the table: index_unit 2 with a Large card plays entry
        // 8, "RealizeSprite_OnCardGet_3_L"; index_unit must be 0 to 5.
        int index_add = 0; 
        if (data.CharaParam.size == CharaMaster.Size.Large)
        {
            index_add = 6;
        }
        animator_RearizeSpriteUnit.Play(ANIMATOR_STATE_NAME_ONGETUNITATTACKCARD[index_unit + index_add]);
    }

    public void StopAnimator()
    {
        animator_RearizeSpriteUnit.enabled = false;
    }

    void Update()
    {
        if (InGameNetWorkManager.IsMulti() == true)
        {
            // Destruction requested by RearizeDestroy happens on the next frame, and only in
            // multiplayer; outside it the flag stays set.
            if (m_IsDestroy == true)
            {
                m_IsDestroy = false;
                Destroy(gameObject);
            }
        }
    }

    public void RearizeDestroy()
    {
        LHDebug.LogWarning("##### RealizationDestroy#####");
        m_IsDestroy = true;
    }

    public void SetAuraSprite(CardData data)
    {
        // Small, Medium and Large map to aura sprites 0, 1 and 2; any other size leaves the
        // current aura unchanged.
        if (data.CharaParam.size == CharaMaster.Size.Medium)
        {
            m_RealizeAura.sprite = m_RealizeAuraSprites[1];
        }
        else if(data.CharaParam.size == CharaMaster.Size.Large)
        {
            m_RealizeAura.sprite = m_RealizeAuraSprites[2];
        }
        else if (data.CharaParam.size == CharaMaster.Size.Small)
        {
            m_RealizeAura.sprite = m_RealizeAuraSprites[0];
        }
    }
}
