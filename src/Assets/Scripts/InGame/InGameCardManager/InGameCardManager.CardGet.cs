/*
 * Handles a tap on a field card and everything a successful take sets off. GetFieldCard tests the
 * line's current card against blocking states, ailments and the rank rule against lastGetCard. It
 * then consumes the card, updates counters, timers and skill icons, and branches into
 * OnGetBoostCard or the _OnGetCharacterAttackCard coroutine. The touch handlers pick, from
 * TouchMode and isDrawActive, whether a press, drag or release goes to the status frame, the skill
 * window, enemy targeting or GetFieldCard. The line index doubles as the unit index into
 * SkillIcon, effectBoostCard and the boost-ball arrays, and state such as SelectCard,
 * CurrentGetCard and the enemy-selection flags is shared with the rest of the class.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using CybeVex;

public partial class InGameCardManager : SingletonMonoBehaviour<InGameCardManager>
{
    /// <summary>
    /// Tries to take the current card of line line_index, which must be a valid index into
    /// FieldCardInfos. It returns E_CARD_TOUCH_MISS when anything blocks the take and
    /// E_CARD_TOUCH_SUCCESS once the take is done. The order of the checks matters: an empty line
    /// or an incapacitated character returns with no side effects at all. Every later refusal still
    /// resets cnt_repeatDraw and fires the touch-field ailment action. A successful take can call
    /// this method again on the same line to chain into a character card lying underneath.
    /// </summary>
    public InGameCardManager.E_CARD_TOUCH GetFieldCard(int line_index)
    {
        // card_now of the line. Null means the line is empty, and the miss then plays no feedback.
        InGameCardManager.CardInfo activeCard = this.GetActiveCard(line_index);
        if (activeCard == null)
        {
            return InGameCardManager.E_CARD_TOUCH.E_CARD_TOUCH_MISS;
        }
        if (activeCard.isCharacter && activeCard.LCParam.IsIncapacitated)
        {
            return InGameCardManager.E_CARD_TOUCH.E_CARD_TOUCH_MISS;
        }
        // Runs before the seal, stun and other checks, so touching a card that is then refused
        // still counts as touching the field.
        this.cnt_repeatDraw = 0;
        SingletonMonoBehaviour<PlayerStatusAilement>.Instance.ExecAction_Touch_Field();
        if (activeCard.isSealed)
        {
            this.Play_CannotGet(activeCard);
            return InGameCardManager.E_CARD_TOUCH.E_CARD_TOUCH_MISS;
        }
        // While an active skill is running the touch is refused silently, without the shake
        // animation or the miss sound.
        if (this.isActiveSkill)
        {
            return InGameCardManager.E_CARD_TOUCH.E_CARD_TOUCH_MISS;
        }
        if (activeCard.isStun)
        {
            this.Play_CannotGet(activeCard);
            return InGameCardManager.E_CARD_TOUCH.E_CARD_TOUCH_MISS;
        }
        // A petrified card is never taken; each touch plays the refusal and calls SmashPetrifyCard
        // on it.
        if (activeCard.isPetrified)
        {
            this.Play_CannotGet(activeCard);
            this.SmashPetrifyCard(activeCard);
            return InGameCardManager.E_CARD_TOUCH.E_CARD_TOUCH_MISS;
        }
        if (activeCard.isRemoved)
        {
            this.Play_CannotGet(activeCard);
            return InGameCardManager.E_CARD_TOUCH.E_CARD_TOUCH_MISS;
        }
        // Paralysis is a counter that each touch uses up. For example, cnt_paralyze = 2 refuses
        // the first two touches, and the third touch goes on to the checks below.
        if (activeCard.cnt_paralyze > 0)
        {
            activeCard.cnt_paralyze--;
            this.Play_CannotGet(activeCard);
            return InGameCardManager.E_CARD_TOUCH.E_CARD_TOUCH_MISS;
        }
        if (activeCard.isLocked_tutorial)
        {
            Debug.LogWarning("ロックされています number=" + activeCard.Number);
            this.Play_CannotGet(activeCard);
            return InGameCardManager.E_CARD_TOUCH.E_CARD_TOUCH_MISS;
        }
        // While the DRAW_FIELD_OVER6_OR_UNDER5 ailment is active, cards numbered 5 or 6 are
        // refused.
        if (SingletonMonoBehaviour<PlayerStatusAilement>.Instance.IsAilement(PlayerStatusAilement.STATUS.DRAW_FIELD_OVER6_OR_UNDER5) && activeCard.Number >= 5 && activeCard.Number <= 6)
        {
            this.Play_CannotGet(activeCard);
            return InGameCardManager.E_CARD_TOUCH.E_CARD_TOUCH_MISS;
        }
        int num = line_index;
        // Read before the take so the chaining check near the end still sees the card that lay
        // under the one being taken.
        InGameCardManager.CardInfo card_next = this.FieldCardInfos[line_index].card_next;
        // num2 and num3 are the ranks one above and one below the last taken card, wrapping
        // between 13 and 1. With last = 13, num2 = 1 and num3 = 12; with last = 1, num2 = 2 and
        // num3 = 13.
        int num2 = (this.lastGetCard.Number != 13) ? (this.lastGetCard.Number + 1) : 1;
        int num3 = (this.lastGetCard.Number != 1) ? (this.lastGetCard.Number - 1) : 13;
        // A take is allowed when any one condition holds: it is the first take of the run (count
        // 0), a debug infinite-card switch is on, the card is a character, either card is a joker,
        // the rank is adjacent, or DRAW_FIELD_SAME_CARD is active and the rank matches. With last
        // = 7, a 6 or an 8 passes, while a 9 passes only by one of the other conditions.
        bool canGet = this.CurrentGetFieldCardNum == 0
            || this.debugSetting.isInfiniteCard
            || (SingletonMonoBehaviour<EnemySkillCheck_Window>.Instance != null && SingletonMonoBehaviour<EnemySkillCheck_Window>.Instance.toggle_InfiniteCard.value)
            || activeCard.isCharacter
            || this.SelectCard.IsJoker
            || activeCard.IsJoker
            || activeCard.Number == num3
            || activeCard.Number == num2
            || (SingletonMonoBehaviour<PlayerStatusAilement>.Instance.IsAilement(PlayerStatusAilement.STATUS.DRAW_FIELD_SAME_CARD) && activeCard.Number == this.lastGetCardNumber);
        if (!canGet)
        {
            SingletonMonoBehaviour<CybeVex.SoundManager>.Instance.Play(CybeVex.SoundPlayerType.Se, SingletonMonoBehaviour<EffectController>.Instance.soundList.fieldCardMiss);
            this.Play_CannotGet(activeCard);
            return InGameCardManager.E_CARD_TOUCH.E_CARD_TOUCH_MISS;
        }
        // Under FIELD_DARKNESS_CARD the card beneath the one being taken is revealed before the
        // take goes on.
        if (SingletonMonoBehaviour<PlayerStatusAilement>.Instance && SingletonMonoBehaviour<PlayerStatusAilement>.Instance.IsAilement(PlayerStatusAilement.STATUS.FIELD_DARKNESS_CARD))
        {
            InGameCardManager.CardInfo card_next2 = this.FieldCardInfos[line_index].card_next;
            if (card_next2 != null)
            {
                this.BrightCard(card_next2);
            }
        }
        // In multiplayer, the first take of the run triggers the stocked poison effect when
        // POISON_STOCK is active.
        if (this.IsMulti() && this.CurrentGetFieldCardNum == 0 && SingletonMonoBehaviour<PlayerStatusAilement>.Instance.IsAilement(PlayerStatusAilement.STATUS.POISON_STOCK))
        {
            SingletonMonoBehaviour<PlayerStatusAilement>.Instance.StockPoisonEffect();
        }
        SingletonMonoBehaviour<InGameManager>.Instance.m_TimerCount.SetActive(false);
        // From here on the take is committed. isDrawActive makes TouchSkillIcon ignore skill
        // icons.
        this.isDrawActive = true;
        // When the card underneath is a boost card, it is prepared right away: ProbabirityTest may
        // run CheatOnBoostCard for this line, its face is set from activeCard.LCParam, its jewel
        // renderer turns on after ENDTIME_SCALE_FADEOUT (0.15 s), and it is turned face up.
        if (this.FieldCardInfos[line_index].cards.Count > 0 && this.FieldCardInfos[line_index].card_next != null && this.FieldCardInfos[line_index].card_next.isSpecial)
        {
            InGameCardManager.CardInfo boostCard = this.FieldCardInfos[line_index].card_next;
            float probability_CheatBoost = SingletonMonoBehaviour<StageManager>.Instance.GetProbability_CheatBoost();
            this.ProbabirityTest(probability_CheatBoost, delegate
            {
                this.CheatOnBoostCard(line_index);
            });
            boostCard.CardObj.SetCardInfo_Boost(boostCard.Number, activeCard.LCParam);
            base.StartCoroutine(Helper.WaitAction(ENDTIME_SCALE_FADEOUT, delegate
            {
                boostCard.CardObj.renderer_Jewel.enabled = true;
            }));
            base.StartCoroutine(this.TurnUpCard(this.FieldCardInfos[line_index].card_next, 0f, 0.2f));
        }
        // Only non-character takes lower the skill count.
        if (!activeCard.isCharacter)
        {
            SingletonMonoBehaviour<SkillManager>.Instance.DecSkillCount();
        }
        // The previous selection is marked used before activeCard may replace it below.
        if (this.SelectCard != null)
        {
            this.SelectCard.Type = InGameCardManager.E_CARD_TYPE.E_CARD_TYPE_HEAD_USED;
        }
        // Drops the last entry of the line's card list, and only when the list is not empty.
        if (this.FieldCardInfos[num].cards.Count > 0)
        {
            this.FieldCardInfos[num].cards.Remove(this.FieldCardInfos[num].cards[this.FieldCardInfos[num].cards.Count - 1]);
        }
        // isDrawActive was set just above, so each take that gets here adds m_RecoveryTime (1 s by
        // default) to GamePlayTime_.
        if (this.isDrawActive)
        {
            this.GamePlayTime_ += this.m_RecoveryTime;
        }
        activeCard.Type = InGameCardManager.E_CARD_TYPE.E_CARD_TYPE_HEAD;
        activeCard.CardObj.StopAnimator_CardSign();
        // Character cards skip this whole block. They never become SelectCard and are not counted
        // in CurrentGetCard, so the rank rule keeps going from the last number card. A dummy
        // number card is destroyed and likewise not counted.
        if (activeCard.isDummy && !activeCard.isCharacter)
        {
            UnityEngine.Object.Destroy(activeCard.Object);
        }
        else if (!activeCard.isCharacter)
        {
            // A non-negative index_damageBonus adds 0.5 to the Attack correction of the skill icon
            // at that index.
            if (activeCard.index_damageBonus >= 0)
            {
                this.SkillIcon[activeCard.index_damageBonus].GetCardData().standbySkillCorrectionParam.AddValue(StandBySkillMaster.MainSource.Attack, 0.5f);
            }
            // The SelectCard setter also sets lastGetCard, which the next call's rank check reads.
            this.SelectCard = activeCard;
            // The first add of a run also writes the START_SOLITAIRE resume point.
            this.AddCurrentGetFieldCard(activeCard);
            activeCard.DisAppearBackCard();
            // After the back count has ended, the card is hidden at once instead of flying to the
            // selection position.
            if (SingletonMonoBehaviour<InGameTimerUI>.Instance.isBackCountEnd)
            {
                activeCard.Object.SetActive(false);
            }
            else
            {
                this.MoveTouchCard(activeCard, this.SelectCardMoveTime, true);
            }
            SingletonMonoBehaviour<PlayerStatusAilement>.Instance.ExecAction_Draw_Field();
            SingletonMonoBehaviour<LeaderSkillManager>.Instance.ExecAction_Draw_Field();
        }
        if (this.CurrentGetFieldCardNum > 0 && SingletonMonoBehaviour<InGameTutorialManager>.Instance.isShowStockObject)
        {
            this.ShowStockObject();
        }
        // In single play the first counted take starts the countdown; SetCountDown does nothing
        // once the timer is no longer waiting.
        if (!this.IsMulti())
        {
            this.SetCountDown(false);
        }
        // Exactly one get effect plays per card. For boost and character cards, num serves as the
        // unit index into SkillIcon.
        if (activeCard.isSpecial)
        {
            this.OnGetBoostCard(activeCard, num);
        }
        else if (activeCard.isCharacter)
        {
            this.OnGetCharacterAttackCard(activeCard, num);
        }
        else
        {
            EffectLoader_Extension.PositionEffect(SingletonMonoBehaviour<CybeVex.EffectLoader>.Instance, SingletonMonoBehaviour<CybeVex.EffectLoader>.Instance.Call(SingletonMonoBehaviour<EffectController>.Instance.effectList.cardGet_Number, null), activeCard.Object.transform.position);
        }
        // Chains into a live character card that lay under the taken card. The recursive call
        // repeats every check on whatever card_now the line holds by then.
        if (card_next != activeCard && card_next != null && !card_next.LCParam.IsIncapacitated && card_next.isCharacter)
        {
            this.GetFieldCard(line_index);
        }
        // Re-parented to the manager before LineMoveDown moves the line's cards.
        activeCard.Object.transform.parent = base.gameObject.transform;
        if (!this.IsCardTopDown)
        {
            this.LineMoveDown(this.FieldCardInfos[num]);
        }
        // When IsComplete reports true, field taking ends and the back count is stopped.
        if (this.IsComplete())
        {
            this.isComplete = true;
            this.EndFieldCardGet();
            SingletonMonoBehaviour<InGameTimerUI>.Instance.BackCountEnd();
        }
        if (!activeCard.isCharacter)
        {
            SingletonMonoBehaviour<CybeVex.SoundManager>.Instance.Play(CybeVex.SoundPlayerType.Se, SingletonMonoBehaviour<EffectController>.Instance.soundList.fieldCardGet);
        }
        this.CheckCardSign();
        SingletonMonoBehaviour<InGameTutorialManager>.Instance.TutorialProcess_OnGetFieldCard(activeCard);
        // The resume point is saved only after all state for this take is updated.
        ResumeDataManager.Save(ResumeDataManager.SavePoint.GET_FIELDCARD);
        return InGameCardManager.E_CARD_TOUCH.E_CARD_TOUCH_SUCCESS;
    }

    /// <summary>
    /// multi = false starts the countdown only when the timer is waiting for it and at least one
    /// field card is taken, so it can be called after every take. multi = true first sends this
    /// player's skill state and the auto-play skill state, then always starts the countdown.
    /// </summary>
    public void SetCountDown(bool multi = false)
    {
        if (!multi)
        {
            if (SingletonMonoBehaviour<InGameTimerUI>.Instance.isWaitForStartCountDown && this.CurrentGetFieldCardNum > 0)
            {
                SingletonMonoBehaviour<InGameTimerUI>.Instance.StartCountDown(this.GAME_PLAY_TIME);
                this.Reset_SkillCardHighlight();
            }
        }
        else
        {
            SingletonMonoBehaviour<InGameNetWorkManager>.Instance.GetMyPlyaerInfo(SingletonMonoBehaviour<InGameNetWorkManager>.Instance.UserId).SendSkillState_Update();
            SingletonMonoBehaviour<InGameNetWorkManager>.Instance.AutoPlaySkillSkillStateUpdate();
            SingletonMonoBehaviour<InGameTimerUI>.Instance.StartCountDown(this.GAME_PLAY_TIME);
            this.Reset_SkillCardHighlight();
        }
    }

    /// <summary>
    /// The static CPlay_CannotGet.isAnimation flag keeps shakes and miss sounds from overlapping,
    /// even across different cards.
    /// </summary>
    public void Play_CannotGet(InGameCardManager.CardInfo card)
    {
        if (!InGameCardManager.CPlay_CannotGet.isAnimation)
        {
            SingletonMonoBehaviour<CybeVex.SoundManager>.Instance.Play(CybeVex.SoundPlayerType.Se, SingletonMonoBehaviour<EffectController>.Instance.soundList.fieldCardMiss);
            base.StartCoroutine(InGameCardManager.CPlay_CannotGet.Play_CannotGet(card));
        }
    }

    /// <summary>
    /// Tests every line, so a position overlapping active cards of several lines calls GetFieldCard
    /// for each of them in order. It always returns E_CARD_TOUCH_NON, whatever GetFieldCard
    /// returned.
    /// </summary>
    protected InGameCardManager.E_CARD_TOUCH TouchFieldCard(int id, Vector2 pos)
    {
        for (int i = 0; i < this.FieldCardInfos.Length; i++)
        {
            InGameCardManager.CardInfo activeCard = this.GetActiveCard(i);
            if (activeCard != null)
            {
                if (this.IsTouchCard(activeCard.Object, pos, default(Rect)))
                {
                    this.GetFieldCard(i);
                }
            }
        }
        return InGameCardManager.E_CARD_TOUCH.E_CARD_TOUCH_NON;
    }

    /// <summary>
    /// The duration is the time of the curve's last key, and progress is read from the curve at t /
    /// time. Time advances at time_scale_curveSkillIcon_OnAttack, so a curve ending at 0.5 with a
    /// scale of 2 takes about 0.25 s. The final assignment snaps to `to`, also when the loop never
    /// runs.
    /// </summary>
    private IEnumerator MoveSkillIcon(Transform target, Vector3 from, Vector3 to, AnimationCurve curve)
    {
        float t = 0f;
        float time = curve[curve.length - 1].time;
        while (t < time)
        {
            float val = curve.Evaluate(t / time);
            target.position = Vector3.Lerp(from, to, val);
            t += Time.deltaTime * this.time_scale_curveSkillIcon_OnAttack;
            yield return null;
        }
        target.position = to;
        yield break;
    }

    /// <summary>
    /// index is the line/unit index. The method marks that unit's CardData as special, which
    /// CurrentGetBoostCardNum counts. It also redraws the card face, clears its jewel and destroys
    /// that index's boost-card effects. effectBoostCard[index] must already exist;
    /// SetHideBoostCardEffects creates it lazily.
    /// </summary>
    public void OnGetBoostCard(InGameCardManager.CardInfo card, int index)
    {
        CardData cardData = this.SkillIcon[index].GetCardData();
        EffectLoader_Extension.PositionEffect(SingletonMonoBehaviour<CybeVex.EffectLoader>.Instance, SingletonMonoBehaviour<CybeVex.EffectLoader>.Instance.Call(SingletonMonoBehaviour<EffectController>.Instance.effectList.cardGet_Boost, null), card.Object.transform.position);
        SingletonMonoBehaviour<EffectController>.Instance.SetBoostCardEffect(cardData, index);
        cardData.IsSpecial = true;
        card.SetCardInfo(card.Number);
        card.CardObj.renderer_Jewel.sprite = null;
        foreach (GameObject obj in this.effectBoostCard[index])
        {
            if (obj != null)
            {
                UnityEngine.Object.Destroy(obj);
            }
        }
        base.StartCoroutine(this.SkillIcon[index].PlayFlash_Slow(1.8f, 0.5f));
        SingletonMonoBehaviour<CybeVex.SoundManager>.Instance.Play(CybeVex.SoundPlayerType.Se, SingletonMonoBehaviour<EffectController>.Instance.soundList.get_boost);
    }

    /// <summary>
    /// These three properties read tuning values from InGameSettingsManager on each access and
    /// store nothing here.
    /// </summary>
    public AnimationCurve curveSkillIcon_OnCardSet
    {
        get
        {
            return InGameSettingsManager.GetInstance().curveSkillIcon_OnCardSet;
        }
    }

    public AnimationCurve curveSkillIcon_OnAttack
    {
        get
        {
            return InGameSettingsManager.GetInstance().curveSkillIcon_OnAttack;
        }
    }

    public float time_scale_curveSkillIcon_OnAttack
    {
        get
        {
            return InGameSettingsManager.GetInstance().time_scale_curveSkillIcon_OnAttack;
        }
    }

    /// <summary>
    /// The next unit-card take then plays get_unit[0] again.
    /// </summary>
    public void Reset_IndexSEGetUnitCard()
    {
        this.index_SE_GetUnitCard = 0;
    }

    /// <summary>
    /// After waitTime, the boost balls of index_boost are gathered under a new "BoostBall Parent"
    /// object at local zero. That object is attached to the skill icon and stored in
    /// boostBallParent, and the stay animation plays. Each call creates a new parent object.
    /// </summary>
    public void CreateBoostBall_ToSkillIcon(float waitTime, int index_boost)
    {
        Animator anim = this.animator_BoostBall[index_boost];
        Action value = delegate
        {
            Vector3 position = this.pos_skillIcon_Under[index_boost].transform.position;
            GameObject gameObject = new GameObject("BoostBall Parent");
            for (int i = 0; i < this.boostBall[index_boost].Length; i++)
            {
                this.boostBall[index_boost][i].transform.position = position;
                this.boostBall[index_boost][i].transform.parent = gameObject.transform;
                this.boostBall[index_boost][i].transform.localPosition = Vector3.zero;
            }
            gameObject.transform.parent = this.SkillIcon[index_boost].transform;
            gameObject.transform.localPosition = Vector3.zero;
            SingletonMonoBehaviour<InGameCardManager>.Instance.boostBallParent[index_boost] = gameObject;
            anim.Play("BoostCardStay");
        };
        base.StartCoroutine(Helper.WaitAction(waitTime, value));
    }

    /// <summary>
    /// For GET_BOOST, the clip is chosen by index 0 to 5, so index k plays BoostCardGet_(k+1). Any
    /// other index plays no clip but still schedules CreateBoostBall_ToSkillIcon.
    /// </summary>
    public void PlayAnimator_BoostBall(InGameCardManager.StateAnimatorBoostBall state, int index_boost)
    {
        Animator animator = this.animator_BoostBall[index_boost];
        switch (state)
        {
            case InGameCardManager.StateAnimatorBoostBall.GET_BOOST:
                switch (index_boost)
                {
                    case 0:
                        animator.Play("BoostCardGet_1");
                        break;
                    case 1:
                        animator.Play("BoostCardGet_2");
                        break;
                    case 2:
                        animator.Play("BoostCardGet_3");
                        break;
                    case 3:
                        animator.Play("BoostCardGet_4");
                        break;
                    case 4:
                        animator.Play("BoostCardGet_5");
                        break;
                    case 5:
                        animator.Play("BoostCardGet_6");
                        break;
                }
                float time_animator_BoostBall_OnGetBoostCard = InGameSettingsManager.GetInstance().time_animator_BoostBall_OnGetBoostCard;
                this.CreateBoostBall_ToSkillIcon(time_animator_BoostBall_OnGetBoostCard, index_boost);
                break;
            case InGameCardManager.StateAnimatorBoostBall.ATTACK:
                animator.Play("BoostCardAtk");
                break;
            case InGameCardManager.StateAnimatorBoostBall.BoostCardAtk_StayAct:
                animator.Play("BoostCardAtk_StayAct");
                break;
            case InGameCardManager.StateAnimatorBoostBall.BoostCardAtk_standby:
                animator.Play("BoostCardAtk_standby");
                break;
            case InGameCardManager.StateAnimatorBoostBall.BoostCardAtk_standbyAct:
                animator.Play("BoostCardAtk_standbyAct");
                break;
        }
    }

    /// <summary>
    /// Static shortcut through the singleton to the height of unit 0's lower icon position.
    /// </summary>
    public static float y_SkillIcon_PhaseAttaack
    {
        get
        {
            return SingletonMonoBehaviour<InGameCardManager>.Instance.pos_skillIcon_Under[0].transform.position.y;
        }
    }

    public void OnGetCharacterAttackCard(InGameCardManager.CardInfo card, int index_unit)
    {
        base.StartCoroutine(this._OnGetCharacterAttackCard(card, index_unit));
    }

    /// <summary>
    /// The sequence is: hide the card, spawn the realize sprite, play the get sound and element
    /// effect, put the icon at its lower position hidden, wait
    /// time_wait_SkillIconAppear_AfterGetUnitCard, then show the icon and fit it into its frame.
    /// isMove stays true during the wait, so isSkillIconMove reports movement until the coroutine
    /// ends.
    /// </summary>
    private IEnumerator _OnGetCharacterAttackCard(InGameCardManager.CardInfo card, int index_unit)
    {
        CardData data = this.SkillIcon[index_unit].GetCardData();
        card.Object.SetActive(false);
        if (SingletonMonoBehaviour<InGameManager>.Instance.isLuckyMonsterActive && SingletonMonoBehaviour<InGameManager>.Instance.IsLuckyMonster(index_unit))
        {
            SingletonMonoBehaviour<InGameManager>.Instance.OnGetLuckyMonster();
        }
        RealizeSprite rs = UnityEngine.Object.Instantiate(SingletonMonoBehaviour<EffectController>.Instance.realizeSprite) as RealizeSprite;
        rs.SetAuraSprite(data);
        rs.transform.position = this.SkillIcon[index_unit].transform.position + rs.localPosition_onCardGetUnitCard;
        // With asset bundles available, the sprite comes from the bundle (a separate icon set when
        // m_IsMomonga is set); otherwise it is loaded from resources by the same texture name.
        if (SingletonMonoBehaviour<NetworkManager>.Instance.Config.IsAvailableAB)
        {
            if (card.LCParam.m_IsMomonga)
            {
                rs.render.sprite = SingletonMonoBehaviour<AssetBundleHelper>.Instance.LoadGameMomongaIcon<Sprite>(card.LCParam.CharaParam.unitTexName);
            }
            else
            {
                rs.render.sprite = SingletonMonoBehaviour<AssetBundleHelper>.Instance.LoadCommonUnitIllust<Sprite>(card.LCParam.CharaParam.unitTexName);
            }
        }
        else
        {
            rs.render.sprite = ResourceManager.LoadSprite(card.LCParam.CharaParam.unitTexName);
        }
        rs.PlayAnimator_OnGetUnitCard(index_unit, data);
        data.IsAttack = true;
        data.IsAuraEffectReady = false;
        this.SkillIcon[index_unit].SetVisible(true);
        this.SkillIcon[index_unit].transform.SetPosX(this.lastGetCard.Object.transform.position.x);
        // Each unit-card take plays the next sound in get_unit and moves the index on.
        // Reset_IndexSEGetUnitCard starts the sequence over.
        SingletonMonoBehaviour<CybeVex.SoundManager>.Instance.Play(CybeVex.SoundPlayerType.Se, SingletonMonoBehaviour<EffectController>.Instance.soundList.get_unit[this.index_SE_GetUnitCard]);
        this.index_SE_GetUnitCard++;
        this.SetHideBoostCardEffects(false, index_unit);
        // The effect index is the element's hash code minus one, floored at 0. For example, 3
        // gives 2, and both 1 and 0 give 0.
        int index_effect = data.CharaParam.element.GetHashCode() - 1;
        index_effect = ((index_effect >= 0) ? index_effect : 0);
        EffectLoader_Extension.PositionEffect(SingletonMonoBehaviour<CybeVex.EffectLoader>.Instance, SingletonMonoBehaviour<CybeVex.EffectLoader>.Instance.Call(SingletonMonoBehaviour<EffectController>.Instance.effectList.cardGet_Character[index_effect], null), card.Object.transform.position);
        this.SkillIcon[index_unit].isMove = true;
        float from = card.Object.transform.position.y;
        int id_effect_warp = data.CharaParam.element.GetHashCode() - 1;
        id_effect_warp = ((id_effect_warp >= 0) ? id_effect_warp : 0);
        // The Y is set from the card, but the next line moves the icon to pos_skillIcon_Under, and
        // it stays invisible until the wait is over.
        this.SkillIcon[index_unit].transform.SetPosY(from);
        this.SkillIcon[index_unit].SetRendererEnable(false);
        this.SkillIcon[index_unit].transform.position = this.pos_skillIcon_Under[index_unit].position;
        float time_wait = InGameSettingsManager.GetInstance().time_wait_SkillIconAppear_AfterGetUnitCard;
        yield return new WaitForSeconds(time_wait);
        this.SkillIcon[index_unit].SetRendererEnable(true);
        this.SkillIcon[index_unit].PlayAnimator_FitIntoFrame(this.SkillIcon[index_unit].speed_onFitIntoFrame);
        // The aura is enabled only if the timer is still running when the wait ends.
        if (!SingletonMonoBehaviour<InGameTimerUI>.Instance.isTimeUp && !SingletonMonoBehaviour<InGameTimerUI>.Instance.isBackCountEnd)
        {
            data.IsAuraEffectReady = true;
            SingletonMonoBehaviour<EffectController>.Instance.PlayCharacterCardAuraEffect();
        }
        this.SkillIcon[index_unit].isMove = false;
        yield break;
    }

    /// <summary>
    /// Destroys every boost-card effect and sets the array to null. The next
    /// SetHideBoostCardEffects call then rebuilds it through CreateBoostCardEffectsAll.
    /// </summary>
    public void DestroyBoostCardAll()
    {
        if (this.effectBoostCard != null)
        {
            foreach (GameObject[] array in this.effectBoostCard)
            {
                if (array != null)
                {
                    foreach (GameObject obj in array)
                    {
                        if (obj != null)
                        {
                            UnityEngine.Object.Destroy(obj);
                        }
                    }
                }
            }
        }
        this.effectBoostCard = null;
    }

    /// <summary>
    /// Allocates six slots and fills one per field line, parenting each line's effects to Cards[i *
    /// 4], one slot every CardLineNum cards. All effects start hidden.
    /// </summary>
    private void CreateBoostCardEffectsAll()
    {
        this.effectBoostCard = new GameObject[6][];
        for (int i = 0; i < this.FieldCardInfos.Length; i++)
        {
            this.effectBoostCard[i] = SingletonMonoBehaviour<CybeVex.EffectLoader>.Instance.Call(SingletonMonoBehaviour<EffectController>.Instance.effectList.boostCard, this.Cards[i * 4].Object.transform, null);
        }
        this.SetHideBoostCardEffectsAll(true);
    }

    /// <summary>
    /// Creates the effects on first use. Hiding pushes them to z = 10000 and showing puts them back
    /// at z = 0; the objects stay active either way.
    /// </summary>
    private void SetHideBoostCardEffects(bool state, int index)
    {
        if (this.effectBoostCard == null || this.effectBoostCard.Length == 0)
        {
            this.CreateBoostCardEffectsAll();
        }
        if (state)
        {
            foreach (GameObject gameObject in this.effectBoostCard[index])
            {
                if (gameObject != null)
                {
                    gameObject.transform.SetPosZ(10000f);
                }
            }
        }
        else
        {
            foreach (GameObject gameObject2 in this.effectBoostCard[index])
            {
                if (gameObject2 != null)
                {
                    gameObject2.transform.SetPosZ(0f);
                }
            }
        }
    }

    public void SetHideBoostCardEffectsAll(bool state)
    {
        for (int i = 0; i < this.effectBoostCard.Length; i++)
        {
            this.SetHideBoostCardEffects(state, i);
        }
    }

    /// <summary>
    /// Always reports E_CARD_TOUCH_NON and does nothing.
    /// </summary>
    protected InGameCardManager.E_CARD_TOUCH TouchCard_Joker(int id, Vector2 pos)
    {
        return InGameCardManager.E_CARD_TOUCH.E_CARD_TOUCH_NON;
    }

    /// <summary>
    /// In multiplayer, input counts only during the PLAY phase. The first live enemy under pos
    /// becomes SelectEnemy: the marker goes 50 units above it and the choice is sent in
    /// multiplayer. flag2 is computed before the switch, so touching a new enemy only retargets,
    /// while a Press on the current target arms a cancel. A Release still on that target then
    /// clears the selection, sending -1 in multiplayer. The return value tells whether any enemy
    /// sprite, alive or not, was hit before the loop stopped.
    /// </summary>
    protected bool TouchEnemy(int id, Vector2 pos, InGameCardManager.EnemyTouchType touchType)
    {
        if (this.IsMulti() && SingletonMonoBehaviour<InGameManager>.Instance.NowPhase != InGameManager.E_PHASE.PLAY)
        {
            return false;
        }
        bool flag = false;
        bool flag2 = false;
        foreach (GameObject gameObject in this.Enemies)
        {
            EnemySprite component = gameObject.GetComponent<EnemySprite>();
            EnemyData data = component.Data;
            bool flag3 = this.IsTouchEnemySprite(component.render.gameObject, pos, EnemyMaster.Size.Small);
            flag = (flag || flag3);
            if (data.isAlive && flag3 && this.SelectEnemy != null && this.SelectEnemy.index == data.index)
            {
                flag2 = true;
            }
            if (data.isAlive && flag3)
            {
                if (this.SelectEnemy != data)
                {
                    this.SelectEnemy = data;
                    Vector3 b = new Vector3(0f, 50f, 0f);
                    this.m_EnemyTarget.transform.position = this.SelectEnemy.obj.gameObject.transform.position + b;
                    this.m_EnemyTarget.SetActive(true);
                    if (this.IsMulti())
                    {
                        SingletonMonoBehaviour<InGameNetWorkManager>.Instance.SendSelectTargetEnemy(SingletonMonoBehaviour<InGameNetWorkManager>.Instance.UserId, data.index);
                    }
                }
                break;
            }
        }
        if (!flag2)
        {
            this.isSelectingOneEnemy = false;
        }
        else
        {
            this.isSelectingOneEnemy = true;
        }
        if (touchType == InGameCardManager.EnemyTouchType.Press)
        {
            if (flag2)
            {
                this.isWaitCancelEnemy = true;
            }
            else
            {
                this.isWaitCancelEnemy = false;
            }
        }
        if (touchType == InGameCardManager.EnemyTouchType.Release)
        {
            if (this.isSelectingOneEnemy && this.isWaitCancelEnemy)
            {
                this.isWaitCancelEnemy = false;
                this.isSelectingOneEnemy = false;
                this.m_EnemyTarget.SetActive(false);
                this.SelectEnemy = null;
                if (this.IsMulti())
                {
                    SingletonMonoBehaviour<InGameNetWorkManager>.Instance.SendSelectTargetEnemy(SingletonMonoBehaviour<InGameNetWorkManager>.Instance.UserId, -1);
                }
            }
        }
        return flag;
    }

    /// <summary>
    /// In multiplayer only slot 5 (ID_SKILLICON_FRIEND) is tested. In single play the first icon
    /// hit whose CardData exists with IsUseSkill set wins. The hit index goes to TouchSkillId.
    /// </summary>
    protected bool TouchAvailableSkill(int id, Vector2 pos)
    {
        if (this.IsMulti())
        {
            LHDebug.Log(string.Concat(new object[]
            {
                "TouchAvailableSkill  SkillCardData[5] ",
                this.SkillCardData[5],
                " SkillCardData[5].IsUseSkill ",
                this.SkillCardData[5] != null && this.SkillCardData[5].IsUseSkill
            }));
            if (this.SkillCardData[5] != null)
            {
                if (this.SkillCardData[5].IsUseSkill)
                {
                    if (this.IsTouchCard(this.SkillIcon[5].gameObject, pos, default(Rect)))
                    {
                        this.TouchSkillId = 5;
                        return true;
                    }
                }
            }
            return false;
        }
        for (int i = 0; i < this.SkillIcon.Length; i++)
        {
            LHDebug.Log(string.Concat(new object[]
            {
                "TouchAvailableSkill ",
                i,
                " SkillCardData[i] ",
                this.SkillCardData[i],
                " SkillCardData[i].IsUseSkill ",
                this.SkillCardData[i] != null && this.SkillCardData[i].IsUseSkill
            }));
            if (this.SkillCardData[i] != null)
            {
                if (this.SkillCardData[i].IsUseSkill)
                {
                    if (this.IsTouchCard(this.SkillIcon[i].gameObject, pos, default(Rect)))
                    {
                        this.TouchSkillId = i;
                        return true;
                    }
                }
            }
        }
        return false;
    }

    /// <summary>
    /// Blocked while isDrawActive. In multiplayer it works only in E_TOUCH_MODE_MULTI_START and
    /// ignores whether card data exists; in single play an icon needs non-null SkillCardData. The
    /// first icon hit is returned through touthId.
    /// </summary>
    protected bool TouchSkillIcon(int id, Vector2 pos, ref int touthId)
    {
        if (this.IsMulti())
        {
            if (this.isDrawActive)
            {
                return false;
            }
            if (this.TouchMode == InGameCardManager.E_TOUCH_MODE.E_TOUCH_MODE_MULTI_START)
            {
                for (int i = 0; i < this.SkillIcon.Length; i++)
                {
                    if (this.IsTouchCard(this.SkillIcon[i].gameObject, pos, default(Rect)))
                    {
                        touthId = i;
                        return true;
                    }
                }
            }
        }
        else
        {
            if (this.isDrawActive)
            {
                return false;
            }
            for (int j = 0; j < this.SkillIcon.Length; j++)
            {
                if (this.SkillCardData[j] != null)
                {
                    if (this.IsTouchCard(this.SkillIcon[j].gameObject, pos, default(Rect)))
                    {
                        touthId = j;
                        return true;
                    }
                }
            }
        }
        return false;
    }

    /// <summary>
    /// Stores pos as the release position for OnTouchReleaseEvent, then, while
    /// m_StatusFrame.m_Fadein is set and an icon is under the finger, fills and fades in the status
    /// frame. In a tutorial this happens only when the tutorial allows drag-opening for that icon.
    /// </summary>
    public void OnTouchDragEvent(int id, Vector2 pos, Vector2 trans)
    {
        if (!this.isActiveTouch)
        {
            return;
        }
        int num = -1;
        this.m_SkillReleasePos = pos;
        this.m_ReleasePos = pos;
        if (this.m_StatusFrame.m_Fadein && this.TouchSkillIcon(id, pos, ref num))
        {
            if (SingletonMonoBehaviour<InGameTutorialManager>.Instance.isTutorial)
            {
                if (SingletonMonoBehaviour<InGameTutorialManager>.Instance.isActiveDragOpenSkillWindow && !SingletonMonoBehaviour<InGameTutorialManager>.Instance.isDisabledSkillWindow && !SingletonMonoBehaviour<InGameTutorialManager>.Instance.IsLockSkillIcon(num) && !SingletonMonoBehaviour<InGameTutorialManager>.Instance.isForceOpenSkillWindow)
                {
                    this.m_StatusFrame.SetParam(this.SkillCardData[num], num);
                    this.m_StatusFrame.FadeIn();
                }
            }
            else
            {
                this.m_StatusFrame.SetParam(this.SkillCardData[num], num);
                this.m_StatusFrame.FadeIn();
            }
        }
        switch (this.TouchMode)
        {
            case InGameCardManager.E_TOUCH_MODE.E_TOUCH_MODE_DRAW:
            case InGameCardManager.E_TOUCH_MODE.E_TOUCH_MODE_SELECT:
            case InGameCardManager.E_TOUCH_MODE.E_TOUCH_MODE_PLAY:
            case InGameCardManager.E_TOUCH_MODE.E_TOUCH_MODE_MULTI_START:
                this.TouchEnemy(id, pos, InGameCardManager.EnemyTouchType.Drag);
                break;
        }
    }

    /// <summary>
    /// Fades out the status frame, then acts on the position stored by the last drag. In single
    /// play, a release on a usable skill icon opens the yes/no skill window and saves the old mode
    /// while switching to E_TOUCH_MODE_SKILL. Indices 5 and up pass true to Open. A tutorial lock
    /// exits the switch with break, which also skips the enemy release handling and the animator
    /// speed reset.
    /// </summary>
    public void OnTouchReleaseEvent(int id)
    {
        if (!this.isActiveTouch)
        {
            return;
        }
        this.m_StatusFrame.FadeOut();
        int num = -1;
        switch (this.TouchMode)
        {
            case InGameCardManager.E_TOUCH_MODE.E_TOUCH_MODE_DRAW:
            case InGameCardManager.E_TOUCH_MODE.E_TOUCH_MODE_SELECT:
            case InGameCardManager.E_TOUCH_MODE.E_TOUCH_MODE_PLAY:
                if (!this.isShuffle)
                {
                    if (this.TouchSkillIcon(id, this.m_SkillReleasePos, ref num))
                    {
                        if (SingletonMonoBehaviour<InGameTutorialManager>.Instance.isTutorial)
                        {
                            if (SingletonMonoBehaviour<InGameTutorialManager>.Instance.IsLockSkillIcon(num) || SingletonMonoBehaviour<InGameTutorialManager>.Instance.isDisableActiveSkill || SingletonMonoBehaviour<InGameTutorialManager>.Instance.isDisabledSkillWindow)
                            {
                                break;
                            }
                        }
                        if (!this.IsMulti())
                        {
                            this.IsTouchSkill_Prepare = this.TouchAvailableSkill(id, this.m_SkillReleasePos);
                            if (this.IsTouchSkill_Prepare)
                            {
                                bool flag;
                                if (num >= 5)
                                {
                                    flag = true;
                                }
                                else
                                {
                                    flag = false;
                                }
                                this.m_SkillWindow.gameObject.SetActive(true);
                                this.m_SkillWindow.Open(this.SkillCardData[num], SkillWindow.BUTTOMODE.BUTTONMODE_YESNO, flag);
                                this.OldTouchMode = this.TouchMode;
                                this.TouchMode = InGameCardManager.E_TOUCH_MODE.E_TOUCH_MODE_SKILL;
                            }
                        }
                    }
                }
                this.m_Animator_EnemyTarget.speed = 1f;
                this.TouchEnemy(id, this.m_ReleasePos, InGameCardManager.EnemyTouchType.Release);
                break;
            case InGameCardManager.E_TOUCH_MODE.E_TOUCH_MODE_MULTI_START:
                if (this.IsMulti())
                {
                    // The multiplayer window opens only for slot 5, and only while neither
                    // m_MultiActiveSkill nor m_MultiStartButton is set.
                    if (this.TouchAvailableSkill(id, this.m_SkillReleasePos) && !this.m_MultiActiveSkill && !this.m_MultiStartButton)
                    {
                        this.IsTouchSkill_Prepare = true;
                        this.m_SkillWindow.gameObject.SetActive(true);
                        this.m_SkillWindow.Open(this.SkillIcon[5].GetCardData(), SkillWindow.BUTTOMODE.BUTTONMODE_YESNO, true);
                    }
                    this.TouchEnemy(id, this.m_ReleasePos, InGameCardManager.EnemyTouchType.Release);
                }
                break;
            case InGameCardManager.E_TOUCH_MODE.E_TOUCH_MODE_MULTI_COUNTDOWN:
                break;
        }
        LHDebug.Log("Release TouchMode" + this.TouchMode);
    }

    /// <summary>
    /// The Y offset is picked by n from 0 to 3, and X always shifts by 20. With the default
    /// CardOffset.y = -49, the offsets are n=0 → -14, n=1 → 12, n=2 → -98, n=3 → -147.
    /// </summary>
    private Vector3 CardLocalPosition(Vector3 base_point, int n, int threshold = 0)
    {
        float[] array = new float[]
        {
            this.CardOffset.y * 1f + 35f,
            this.CardOffset.y * 1f + 49f + 12f,
            this.CardOffset.y * 2f,
            this.CardOffset.y * 3f
        };
        return base_point + new Vector3(20f, array[n], 0f);
    }

    /// <summary>
    /// Builds one line, with the label padded to 10 characters and each index at width 2 followed
    /// by " ,", and writes it at error level.
    /// </summary>
    private void PrintCardsIndexes(int[] indexes)
    {
        string text = string.Format("{0,10}  ", "indexes");
        for (int i = 0; i < indexes.Length; i++)
        {
            text += string.Format("{0,2}", indexes[i]);
            text += " ,";
        }
        Debug.LogError(text);
    }
}
