/*
 * Runs the card phases of a round: it keeps `index_stock` (indices into `StockCards`, front entry
 * drawn next), draws a stock card, and starts and runs the play phase for single-player and
 * multiplayer. It also switches card faces for the dark, bright, stone, chain, red and highlight
 * states. `WaitForCardDraw` chains the `WaitDraw`, `StartDraw` and `UpdateDraw` coroutines by
 * string name, which lets `StopCoroutine_WaitForCardDraw` cancel them by the same names.
 * `StartPlay` resets the timer, touch flags and per-player sync flags that `UpdatePlay` then polls
 * every frame until an enemy touch or a skill touch sets `GamePlayEndState` and ends play. Most
 * face changes go through `CardObj.SetFaceCard`, so a card shows only the last face applied to it.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;
using System.Linq;

public partial class InGameCardManager : SingletonMonoBehaviour<InGameCardManager>
{
    // カードシャッフル
    public void ShuffleStock(int n) { for (int i = 0; i < n; i++) { int index1 = UserRandom.Range(0, index_stock.Count), index2 = (index1 + UserRandom.Range(1, index_stock.Count)) % index_stock.Count; SwapStock(index1, index2); } }
    /// <summary>
    /// `ShuffleStock` uses this swap for each of its n rounds; its second index is the first plus a
    /// random offset of 1 or more, taken modulo Count, so with Count of at least 2 the two indices
    /// differ (Count 5, index1 3, offset 4 gives (3+4)%5 = 2).
    /// </summary>
    public void SwapStock(int index1, int index2) { int temp = index_stock[index1]; index_stock[index1] = index_stock[index2]; index_stock[index2] = temp; }
    /// <summary>
    /// Removes every stock entry whose card has this number, so all duplicates of that number leave
    /// the stock at once; the array overload repeats this for each number.
    /// </summary>
    public void RemoveStock(int cardNumber) { index_stock.RemoveAll(x => StockCards[x].Number == cardNumber); }
    public void RemoveStock(int[] cardNumbers) { for(int i = 0; i < cardNumbers.Length; i++) { RemoveStock(cardNumbers[i]); } }

    #region Draw
    // 【状態】
    // カード引く
    
    protected IEnumerator StartDraw()
    {
        // Touch is disabled for the whole draw, and the loop waits frame by frame until the stock
        // layout raises its card-out flag.
        TouchMode = E_TOUCH_MODE.E_TOUCH_MODE_NON;
        while (!SingletonMonoBehaviour<InGameLayoutStock>.Instance.execCardOut)
        {
            yield return null;
        }
        // If the top stock card has a follow-on number, the miss counter restarts. Otherwise the
        // cheat chance grows with consecutive misses and is capped at 1. The counter is read
        // before it is incremented, so the first miss uses p = 0; with a base of 0.1, the fourth
        // miss in a row uses 0.1 * 3 = 0.3.
        if (IsExistNextNumber(TopStockCard.Number))
        {
            cnt_repeatDraw = 0;
        }
        else
        {
            float p = SingletonMonoBehaviour<StageManager>.Instance.GetProbability_CheatStock();
            p = Mathf.Min(1f, p * cnt_repeatDraw);
            cnt_repeatDraw++;
            // When the test passes, `CheatOnDraw` runs and the miss streak starts over from zero.
            ProbabirityTest(p, () => { CheatOnDraw(); cnt_repeatDraw = 0; });
        }
        if (SingletonMonoBehaviour<InGameTutorialManager>.Instance.isTutorial)
        {
            SingletonMonoBehaviour<InGameTutorialManager>.Instance.OnTapStockObject();
        }
        // The loop runs once, so slot 0 of `DrawCardPosition` and `ActiveDrawCard` is used, and
        // the drawn card is always the front entry of `index_stock`.
        for (int i = 0; i < 1; i++)
        {
            int id = index_stock[0];
            index_stock.RemoveAt(0);
            StockCards[id].isSpecial = false;
            StockCards[id].Object.transform.position = DrawCardPosition[i].position;
            StockCards[id].Object.transform.localScale = DrawCardPosition[i].localScale;
            // The card's final start position is the stock layout object, so `MoveTouchCard`
            // animates it from the stock pile.
            StockCards[id].Object.transform.position = SingletonMonoBehaviour<InGameLayoutStock>.Instance.transform.position;

            // The SLOW ailment stretches the move time by 1.4285714, so a 0.5 s move takes about
            // 0.714 s.
            if (SingletonMonoBehaviour<PlayerStatusAilement>.Instance.IsAilement(PlayerStatusAilement.STATUS.SLOW))
                MoveTouchCard(StockCards[id], SelectCardMoveTime * 1.4285714f, false);
            else
                MoveTouchCard(StockCards[id], SelectCardMoveTime, false);

            StockCards[id].Object.transform.localScale = DrawCardPosition[i].localScale;
            // The drawn card becomes the active draw card, the current `SelectCard` and
            // `lastDrawCard` in one step.
            ActiveDrawCard[i] = StockCards[id];
            SelectCard = ActiveDrawCard[i];
            lastDrawCard = ActiveDrawCard[i];

            StockCards[id].Object.SetActive(true);
            // The sorting order is raised to `SORT_PRIORTY_OFFSET` so the drawn card renders above
            // the field.
            StockCards[id].Object.GetComponent<Renderer>().sortingOrder = SORT_PRIORTY_OFFSET;
            SetCardTexture(StockCards[id]);

            // `ResetStockIndex` runs as soon as the list empties, before any later draw reads
            // `index_stock[0]`.
            if (index_stock.Count == 0)
                ResetStockIndex();
        }

        // The coroutine waits one frame before the tutorial override. During the tutorial, each
        // queued number replaces the number on `lastGetCard` in queue order.
        yield return null;
        if (SingletonMonoBehaviour<InGameTutorialManager>.Instance.isTutorial &&
            SingletonMonoBehaviour<InGameTutorialManager>.Instance.queue_nextStockCardNumber.Count > 0)
        {
            int next_number = SingletonMonoBehaviour<InGameTutorialManager>.Instance.queue_nextStockCardNumber.Dequeue();
            lastGetCard.SetNumber(next_number);
        }
        // 状態異常アクション
        SingletonMonoBehaviour<PlayerStatusAilement>.Instance.ExecAction_Draw_Stock();
        SingletonMonoBehaviour<LeaderSkillManager>.Instance.ExecAction_Draw_Stock();
        
        AddCurrentGetFieldCard(lastGetCard);
        CheckCardSign();

        // The game is saved at the `GET_STOCKCARD` resume point after the draw is fully applied.
        ResumeDataManager.Save(ResumeDataManager.SavePoint.GET_STOCKCARD);
        yield return null;
    }

    



    protected IEnumerator UpdateDraw()
    {
        // `UpdateDraw` only yields one frame; it keeps the third step of `WaitForCardDraw`'s
        // sequence.
        yield return null;
    }



    /// <summary>
    /// `StopCoroutine(string)` only matches coroutines started with the string overload, which is
    /// how `WaitForCardDraw` starts its three steps.
    /// </summary>
    public void StopCoroutine_WaitForCardDraw()
    {
        StopCoroutine("WaitForCardDraw");
        StopCoroutine("WaitDraw");
        StopCoroutine("StartDraw");
        StopCoroutine("UpdateDraw");
    }
    /// <summary>
    /// The three steps run strictly in order, each finishing before the next starts. After them,
    /// the LIMIT_DRAW_3 ailment disables stock clicks once three or more stock cards have been
    /// taken.
    /// </summary>
    public IEnumerator WaitForCardDraw()
    {
        yield return StartCoroutine("WaitDraw");
        yield return StartCoroutine("StartDraw");
        yield return StartCoroutine("UpdateDraw");

        //シロナガスゾンビ
        if (
            SingletonMonoBehaviour<PlayerStatusAilement>.Instance.IsAilement(PlayerStatusAilement.STATUS.LIMIT_DRAW_3) &&
            CurrentGetStockCardNum >= 3
        )
        {
            SingletonMonoBehaviour<InGameLayoutStock>.Instance.DisableClick();
        }
    }
    #endregion


    #region FieldSwap
    // メインカードの選択フェーズ開始
    protected IEnumerator StartMainCardSelect()
    {
        if (SelectCard != null)
        {
            // The previous selection is marked as a used head card before selection input is
            // enabled.
            SelectCard.Type = E_CARD_TYPE.E_CARD_TYPE_HEAD_USED;
        }

        TouchMode = E_TOUCH_MODE.E_TOUCH_MODE_SELECT;
        yield return null;
    }
    #endregion




    #region Play

    


    //属性ごとのカード暗転
    [ContextMenu("DarkCard")]
    public void DarkCard_All()
    {
        foreach (var ele in Cards)
        {
            // `DarkCard` turns the card to its back face; every card, whatever its type, gets that
            // face here.
            DarkCard(ele, 0.4f);
        }
    }
    public void DarkCard_FieldAll()
    {
        foreach (var ele in Cards)
        {
            if (ele.Type == E_CARD_TYPE.E_CARD_TYPE_FIELD)
            {
                DarkCard(ele, 0.4f);
            }
        }
    }
    public void BrightCard_Field_NextSelectCard()
    {
        foreach (var ele in Cards)
        {
            // Needs a non-null `SelectCard`. Only non-character field cards whose number follows
            // the selected card's number per `IsNext` are turned face up.
            if (ele.Type == E_CARD_TYPE.E_CARD_TYPE_FIELD && !ele.isCharacter && IsNext(ele.Number, SelectCard.Number))
            {
                BrightCard(ele);
            }
        }
    }
    /// <summary>
    /// Darkens every card in one field line, indexed into `FieldCardInfos` without a bounds check.
    /// </summary>
    public void DarkCard_Line(int line_index)
    {
        foreach(var ele in FieldCardInfos[line_index].cards)
        {
            DarkCard(ele, 0.4f);
        }
    }
    public void DarkCard_Boost()
    {
        foreach (var ele in Cards)
        {
            if (ele.isSpecial)
            {
                DarkCard(ele, 0.4f);
            }
        }
    }

    [ContextMenu("キャラカードを暗くする")]
    public void DarkCard_Character()
    {
        // This is a context-menu action; each call logs at error level before darkening the
        // character cards.
        LHDebug.LogError("DarkCard_Character");
        foreach (var ele in Cards)
        {
            if (ele.isCharacter)
            {
                DarkCard(ele, 0.4f);
            }
        }
    }

    // 準備が終わった技をハイライト
    public void Highlight_ReadySkillIcons()
    {
        // In multiplayer only unit slot 5 is checked and highlighted. In single-player every
        // usable unit gets a glow, and each unit that also has a flash charge gets a charge effect
        // delayed by its order times `time_delay_skillChargeEffect`: with a 0.1 s delay, the third
        // flashing icon waits 0.2 s. The charge sound plays once, however many icons flash.
        if (IsMulti())
        {
            if (SingletonMonoBehaviour<SkillManager>.Instance.GetCurCardDatas(false)[5].IsUseSkill)
                Effects_SkillIconHighlight.Set(5, Highlight_Card(5));
            return;
        }

        int flashIndex = 0;
        int idx = 0;
        bool play_se = false;
        foreach (var unit_data in SingletonMonoBehaviour<SkillManager>.Instance.GetCurCardDatas(false))
        {
            
            if (unit_data.IsUseSkill)
            {
                Effects_SkillIconHighlight.Set(idx, Highlight_Card(idx));

                if (unit_data.IsFlashSkilllCharge())
                {
                    StartCoroutine(SetSkillChargeEffect(SkillIcon[idx].transform, flashIndex * InGameSettingsManager.GetInstance().time_delay_skillChargeEffect));
                    flashIndex++;
                    play_se = true;
                }
                // Only units whose skill is usable have their turns-since-charge counter
                // increased, once per call.
                unit_data.turn_sinceLastSkillCharge++;
            }
            idx++;
        }
        if(play_se) SingletonMonoBehaviour<CybeVex.SoundManager>.Instance.Play(CybeVex.SoundPlayerType.Se, SingletonMonoBehaviour<EffectController>.Instance.soundList.skillCharge);
    }

    IEnumerator SetSkillChargeEffect(Transform pos, float waitTime = 0)
    {
        // Waits the given delay before spawning the charge effect on the icon's transform; a zero
        // delay still yields once.
        yield return new WaitForSeconds(waitTime);
        SingletonMonoBehaviour<CybeVex.EffectLoader>.Instance.Call(SingletonMonoBehaviour<EffectController>.Instance.effectList.skillCharge, pos, null);
    }


    // ハイライト解除
    public void Reset_SkillCardHighlight()
    {
        // Destroys the glow objects registered through `Effects_SkillIconHighlight.Set`.
        Effects_SkillIconHighlight.DestroyAll();
    }
    // 光を追加 各技アイコンに重ねて表示
    public GameObject[] Highlight_Card(int index_unit)
    {
        // Returns the spawned glow objects so the caller can register them under the unit index
        // for later removal.
        return SingletonMonoBehaviour<CybeVex.EffectLoader>.Instance.Call(SingletonMonoBehaviour<EffectController>.Instance.effectList.skillIconGlow, SkillIcon[index_unit].transform, null);
    }

    public void DarkCard(CardInfo card, float val = 0.4f)
    {
        // Darkening shows the card's back face through `SetFaceCard`, passing whether it is a
        // character card.
        card.CardObj.SetFaceCard(CardObject.FaceCardType.BACK, card.isCharacter);
    }   

    /// <summary>
    /// Context-menu action that turns every card face up with the NONE face.
    /// </summary>
    [ContextMenu("BrightCard")]
    public void BrightCard_All()
    {
        foreach (var ele in Cards)
        {
            BrightCard(ele);
        }
    }
    public void SetBlackBoard_All(bool state)
    {
        foreach (var ele in Cards)
        {
            // Shows or hides the black board object on every card.
            ele.CardObj.blackBoard.SetActive(state);
        }
    }
    public void BrightCard(CardInfo card)
    {
        card.CardObj.SetFaceCard(CardObject.FaceCardType.NONE, card.isCharacter);
    }
    public void RedCard(CardInfo card)
    {
        // Tints the sprite directly instead of changing the face through `SetFaceCard`.
        card.CardObj.spriteRenderer.color = new Color(1.0f, 0.4f, 0.4f);
    }
    public void PetrifyCard_Line(int line_index)
    {
        foreach (var ele in FieldCardInfos[line_index].cards)
        {
            // Empty slots in the line are skipped.
            if (ele != null)
            {
                PetrifyCard(ele, true);
            }
        }
    }
    public void PetrifyCard_Boost()
    {
        foreach (var ele in Cards)
        {
            if (ele.isSpecial)
            {
                PetrifyCard(ele, true);
            }
        }
    }
    public void PetrifyCard_Character()
    {
        foreach (var ele in Cards)
        {
            if (ele.isCharacter)
            {
                PetrifyCard(ele, true);
            }
        }
    }
    
    /// <summary>
    /// 指定枚フィールドのインデックスを返す
    /// 列優先
    /// </summary>
    /// <param name="num_cards">num_cards&gt;12で例外</param>
    int[] GetIndexesFrom2RowField(int num_cards)
    {
        // Values above 12 only log an error here and go on.
        if (num_cards > 12)
        {
            UnityEngine.Debug.LogError("不正な値");
        }


        // Draws `num_cards` distinct values from 0..11 without replacement: each pick is removed
        // from the pool by value, which works because every value appears once. For example, 3
        // cards yield three different indices such as {7, 0, 4}.
        List<int> indexes_all = new List<int>();
        int[] indexes = new int[num_cards];

        // 全部入ったリストを作る
        for (int i = 0; i < 12; i++)
        {
            indexes_all.Add(i);
        }
        // ランダムで選んだものをindexesに入れて、indexes_allから削除する
        for (int i = 0; i < num_cards; i++)
        {
            indexes[i] = indexes_all[UserRandom.Range(0, indexes_all.Count)];
            indexes_all.Remove(indexes[i]);
        }

        return indexes;
    }

    public void PetrifyCard_Random(int num_card)
    {
        int[] indexes = GetIndexesFrom2RowField(num_card);
        for (int i = 0; i < num_card; i++)
        {
            // Each index maps to column index/2 and row index%2, so the 12 indices cover 6 columns
            // of 2 rows; index 7 gives column 3, row 1, and the row is passed to
            // `GetCardsReverse`.
            int column = indexes[i] / 2;
            int row = indexes[i] - column * 2;
            var card = SingletonMonoBehaviour<InGameCardManager>.Instance.FieldCardInfos[column].GetCardsReverse(row);
            SingletonMonoBehaviour<InGameCardManager>.Instance.PetrifyCard(card, true);
        }
    }

    public void SealCard_Line(int line_index)
    {
        foreach (var ele in FieldCardInfos[line_index].cards)
        {
            if (ele != null)
            {
                SealCard(ele, true);
            }
        }
    }
    public void SealCard_Boost()
    {
        // The seal is applied from a coroutine because the boost card may not exist yet when this
        // is called.
        CoroutineManager.Start(_SealCard_Boost());
    }
    IEnumerator _SealCard_Boost()
    {
        // The line index comes from `InGameManager`'s `randomValues`; an out-of-range index logs
        // and stops, and otherwise the coroutine polls every frame until that line has a boost
        // card.
        int id = SingletonMonoBehaviour<InGameManager>.Instance.randomValues.index_boost_sealed;
        if (id < 0 || id >= FieldCardInfos.Length)
        {
            UnityEngine.Debug.LogError("配列外アクセス id=" + id);
            yield break;
        }
        InGameCardManager.CardInfo card = null;
        while (card == null)
        {
            card = FieldCardInfos[id].card_boost;
            yield return null;
        }
        if (card != null)
        {
            SealCard(card, true);
        }
    }
    public void SealCard_Character()
    {
        CoroutineManager.Start(_SealCard_Character());
    }
    IEnumerator _SealCard_Character()
    {
        // Polls `SkillManager` every frame until it returns data for the chosen unit, then seals
        // that unit's card.
        int id_unit = SingletonMonoBehaviour<InGameManager>.Instance.randomValues.index_unit_sealed;
        CardData unit = null;
        while (unit == null)
        {
            unit = SingletonMonoBehaviour<SkillManager>.Instance.GetCardData(id_unit);
            yield return null;
        }
        SealCard(unit.cardInfo, true);
    }

    /// <summary>
    /// Clearing the seal on every card resets every face to NONE, so stone or chain faces set for
    /// other reasons are replaced as well.
    /// </summary>
    public void UnSealCard_All()
    {
        foreach (var ele in Cards)
        {
            SealCard(ele, false);
        }
    }
    public void UnPetrifyCard_All()
    {
        foreach (var ele in Cards)
        {
            PetrifyCard(ele, false);
        }

    }

    
    /// <summary>
    /// The stone state is set on the card data and on its face; lifting it calls `UnSetPetrify` and
    /// restores the NONE face.
    /// </summary>
    public void PetrifyCard(CardInfo card, bool state)
    {
        if (state)
        {
            card.SetPetrify();
            card.CardObj.SetFaceCard(CardObject.FaceCardType.STONE, card.isCharacter);
        }
        else
        {
            card.UnSetPetrify();
            card.CardObj.SetFaceCard(CardObject.FaceCardType.NONE, card.isCharacter);
        }

    }
    /// <summary>
    /// Each tap adds to the tap count. Taps 1 and 2 redraw the stone face with the current count;
    /// on tap 3 the stone is removed and the rock-crash effect spawns on the card. This method does
    /// not reset the count.
    /// </summary>
    public void SmashPetrifyCard(CardInfo card)
    {
        card.count_petrify_tap++;
        if (card.count_petrify_tap >= 3)
        {
            PetrifyCard(card, false);
            SingletonMonoBehaviour<CybeVex.EffectLoader>.Instance.Call(SingletonMonoBehaviour<EffectController>.Instance.effectList.m_Buff_RockCrashEffect, card.CardObj.gameObject.transform, null);
        }
        else
        {
            card.CardObj.SetFaceCard(CardObject.FaceCardType.STONE, card.isCharacter, card.count_petrify_tap);
        }
    }
    public void SealCard(CardInfo card, bool state)
    {
        // `isSealed` is set before the face changes, and sealing uses the same CHAIN face as
        // stunning.
        card.isSealed = state;
        if (state)
        {
            card.CardObj.SetFaceCard(CardObject.FaceCardType.CHAIN, card.isCharacter);
        }
        else
        {
            card.CardObj.SetFaceCard(CardObject.FaceCardType.NONE, card.isCharacter);
        }
    }
    /// <summary>
    /// Stunning sets `isStun` and the CHAIN face; unstunning sets the NONE face, which also clears
    /// a seal or stone face on that card.
    /// </summary>
    public void StunCard(CardInfo card, bool state)
    {
        if (state)
        {
            card.CardObj.SetFaceCard(CardObject.FaceCardType.CHAIN, card.isCharacter);
            card.isStun = true;
        }
        else
        {
            card.CardObj.SetFaceCard(CardObject.FaceCardType.NONE, card.isCharacter);
            card.isStun = false;
        }
    }

    public void StunCardLine(int index_line, bool state)
    {
        // Out-of-range lines are logged and ignored. `StunUnit` below uses the unit index as a
        // line index without this check.
        if (index_line < 0 || index_line >= FieldCardInfos.Length)
        {
            UnityEngine.Debug.LogError("配列外参照　index_line = " + index_line);
            return;
        }
        for (int i = 0; i < FieldCardInfos[index_line].cards.Count; i++)
        {
            CardInfo card = FieldCardInfos[index_line].cards[i];
            StunCard(card, state);
        }
    }
    public void StunUnit(int index_unit, bool state)
    {
        // `index_unit_stun` records the stunned unit, with -1 meaning none.
        if (state) index_unit_stun = index_unit; else index_unit_stun = -1;
        for (int i = 0; i < FieldCardInfos[index_unit].cards.Count; i++)
        {
            CardInfo card = FieldCardInfos[index_unit].cards[i];
            StunCard(card, state);
        }
    }

    public void UnSetStunAllCard()
    {
        for (int i = 0; i < Cards.Length; i++)
        {
            StunCard(Cards[i], false);
        }
    }
    public void TrapCard(CardInfo card, bool state)
    {
        // A trap card is shown with the red tint and reset with the NONE face.
        card.isTrapCard = state;
        if (state)
        {
            RedCard(card);
        }
        else
        {
            BrightCard(card);
        }
            
    }


    /// <summary>
    /// Context-menu action: dummy cards are tinted red and every other card is turned face up.
    /// </summary>
    [ContextMenu("ダミー判別")]
    public void DistinctAllDummyCard()
    {
        foreach (CardInfo cardInfo in Cards)
        {
            if (cardInfo.isDummy == true)
            {
                RedCard(cardInfo);
            }
            else
            {
                BrightCard(cardInfo);
            }
        }
    }

    // メインカードの選択フェーズ終了
    protected IEnumerator EndMainCardSelect()
    {
        // `SelectCard` moves from its current position to `DrawEnterCardPosition` over
        // `SelectCardMoveTime * TIME_FIELDCARDFADEOUT_ONTIMERCOUNTZERO` seconds. With 0.2 and 2
        // that is 0.4 s, and after 0.2 s t = 0.5. t is clamped to 1, so the card ends exactly on
        // the target.
        bool is_end = false;
        float time = 0.0f;
        Vector3 start = SelectCard.Object.transform.position;
        while (!is_end)
        {
            time += UnityEngine.Time.deltaTime;
            float t = time / (SelectCardMoveTime * TIME_FIELDCARDFADEOUT_ONTIMERCOUNTZERO);
            if (t >= 1.0f)
            {
                is_end = true;
                t = 1.0f;
            }

            SelectCard.Object.transform.position = UnityEngine.Vector3.Lerp(start, DrawEnterCardPosition.position, t);
            yield return null;
        }
    }

    // プレイ開始
    protected IEnumerator StartPlay()
    {
        // Hides the stock object, then in single-player disables fast forward before play begins.
        DisShowStockObject();

        //初期化
        if (IsMulti() == false)
        {
            m_FastForwardButton.SetButtonActive(false);
            m_FastForwardButton.SetFastForward(false);
        }

        // When the field is not already faded in, play waits for a refresh if nothing is
        // selectable, then waits a short pause and the skill icon motion. Only after that does the
        // field fade in and the boost cards jump.
        if (FadeState != E_FADE.E_FADE_IN)
        {
            if (IsNotSelectable == true)
            {
                yield return StartCoroutine(WaitForRefresh());
            }

            yield return new WaitForSeconds(0.05f);
            yield return StartCoroutine(PlayMotion_SkillIconBegin());
            FieldCardFadeIn(false);
            SingletonMonoBehaviour<InGameCardManager>.Instance.JumpAllBoostCard();
        }
        // Multiplayer start: sends the leader and friend skill IDs and the special card with level
        // 1, sets MULTI_START touch mode, resets the sync flags and timer, and revalidates the
        // target enemy.
        if (IsMulti())
        {
            // リーダースキルID送信
            SingletonMonoBehaviour<InGameNetWorkManager>.Instance.GetMyPlyaerInfo(SingletonMonoBehaviour<InGameNetWorkManager>.Instance.UserId).SendParam_LeaderSkillId(SingletonMonoBehaviour<LeaderSkillManager>.Instance.LeaderSkillIDMulti, SingletonMonoBehaviour<LeaderSkillManager>.Instance.FriendSkillIDMulti);
            // スペシャルキャラID送信
            NetWorkSpecialeCardData data = new NetWorkSpecialeCardData();
            int deckNum = SingletonMonoBehaviour<CommonDataManager>.Instance.M_SelectDeck;
            data.m_Id = SingletonMonoBehaviour<CommonDataManager>.Instance.m_AllItemData.M_DeckList[deckNum].m_selectMomongaID;
            data.m_Lv = 1;
            SingletonMonoBehaviour<InGameNetWorkManager>.Instance.GetMyPlyaerInfo(SingletonMonoBehaviour<InGameNetWorkManager>.Instance.UserId).SendParam_SpecialeCardData(data);


            TouchMode = E_TOUCH_MODE.E_TOUCH_MODE_MULTI_START;


            // 技発動の情報
            m_MultiActiveSkill = false;

            SingletonMonoBehaviour<InGameNetWorkManager>.Instance.AutoPlaySetInit();

            // 連続短期バトルのフラグ
            m_MultiSolitaireStart = false;
            // 連続短期バトル開始指示のタイマー
            m_MultiSolitaireStartTimer = 0;

            //選択座標を元に改めて選択敵データを取る
            int targetid = SingletonMonoBehaviour<InGameNetWorkManager>.Instance.GetMyPlyaerInfo(SingletonMonoBehaviour<InGameNetWorkManager>.Instance.UserId).m_TargetEnemyIndex;
            EnemyData enmeyData = SingletonMonoBehaviour<StageManager>.Instance.CurEnemyDatas.Find(x => x.index == targetid);
            if (enmeyData != null)
            {
                // A dead target clears the selection and broadcasts -1 as this player's target.
                if (enmeyData.isAlive == false)
                {
                    // 生きていなければ選択をリセット
                    SelectEnemy = null;
                    SingletonMonoBehaviour<InGameNetWorkManager>.Instance.SendSelectTargetEnemy(SingletonMonoBehaviour<InGameNetWorkManager>.Instance.UserId, -1);
                }
                else
                {
                    SelectEnemy = enmeyData;
                }
            }

            // Clears every player's start-wait, skill, completion and field-count state so the new
            // round starts from the same state for everyone.
            for (int i = 0; i < SingletonMonoBehaviour<InGameNetWorkManager>.Instance.GetPlayerInfo().Count; i++)
            {
                SingletonMonoBehaviour<InGameNetWorkManager>.Instance.GetPlayerInfo()[i].SolitaireStartWait = false;
                SingletonMonoBehaviour<InGameNetWorkManager>.Instance.GetPlayerInfo()[i].m_IsActiveSkill = false;
                SingletonMonoBehaviour<InGameNetWorkManager>.Instance.GetPlayerInfo()[i].m_IsComplete = false;
                SingletonMonoBehaviour<InGameNetWorkManager>.Instance.GetPlayerInfo()[i].m_GetFieldCardNum = 0;
            }
            LHDebug.Log("------------StartPlay() TouchMode = E_TOUCH_MODE.E_TOUCH_MODE_MULTI_START");
        }
        else
        {
            TouchMode = E_TOUCH_MODE.E_TOUCH_MODE_PLAY;
            LHDebug.Log("------------StartPlay() TouchMode = E_TOUCH_MODE.E_TOUCH_MODE_PLAY");
        }

        // A skill touched before play began has its buff icon animation started here;
        // `TouchSkillId` is then reset to -1 below.
        if (TouchSkillId != -1)
        {
            LHDebug.Log("------------StartPlay() TouchSkillId " + TouchSkillId);
            StartCoroutine(SingletonMonoBehaviour<InGameManager>.Instance.ActiveSkillBufIconAnimation());
        }

        GamePlayEndState = E_PLAY_END_STAT.E_PLAY_END_STAT_NON;
        // Single-player clears the enemy selection, while multiplayer keeps the target that was
        // revalidated above.
        if (!IsMulti())
        {
            SelectEnemy = null;
        }
        IsTouchEnemy = false;
        IsTouchSkill = false;
        TouchSkillId = -1;
        m_MultiStartButton = false;
        m_MultiStartCountDown = false;

        //フィールドカードのアタック、ボーナス初期化
        for (int i = 0; i < SkillIcon.Length; i++)
        {
            SkillIcon[i].GetCardData().IsAttack = false;
            SkillIcon[i].GetCardData().IsSpecial = false;
        }

        m_LimitObjct.SetActive(true);
        GameCountNumber.SetColor(Color.white);
        // The countdown restarts at `GAME_PLAY_TIME` and is displayed rounded up, so 29.2 s shows
        // as 30.
        GamePlayTime_ = GAME_PLAY_TIME;
        GameCountNumber.SetNumber(Mathf.CeilToInt(GamePlayTime_));

        GameCountNumber.SetNumber(Mathf.CeilToInt(GamePlayTime_)); // 時間表示

        yield return null;
    }

    // プレイ更新
    protected IEnumerator UpdatePlay()
    {
        // Multiplayer also starts the network warning coroutine. The loop then runs once per frame
        // until an enemy or skill touch ends play.
        bool is_end = false;
        if(IsMulti())
            SingletonMonoBehaviour<CoroutineManager>.Instance.Start_(NetWorkOutWarning());


        while (!is_end)
        {
            // When resuming from a save made during skill use, the flag is consumed once and
            // `IsTouchSkill` is set, so play ends straight into the skill branch below.
            if (ResumeDataManager.isResume)
            {
                if (ResumeDataManager.isStartAtActiveSkillUse)
                {
                    ResumeDataManager.isStartAtActiveSkillUse = false;
                    IsTouchSkill = true;
                }
            }

            // Advances card-get and field-area animations every frame while play runs.
            UpdateFieldCard();

            

            // マルチソリティア同期
            if (IsMulti())
            {
                // Only the master sends the start countdown, and not while the disconnection state
                // is 3. Before 30 s it waits until every player is start-waiting or auto; from 30
                // s on it clears disconnected players and sends regardless.
                if (SingletonMonoBehaviour<InGameNetWorkManager>.Instance.IsMaster() && SingletonMonoBehaviour<InGameNetWorkManager>.Instance.IsDisconnectionState != 3)
                {
                    if (m_MultiSolitaireStart == false)
                    {
                        // 開始フラグをを送る前の準備
                        // 一定秒数が経過したら強制的に切断されてるユーザを切断して一方的に送信する

                        if (m_MultiSolitaireStartTimer < 30)
                        {
                            // 全員が開始待機かオートなら送信する
                            bool isOk = false;

                            int count = 0;
                            for (int i = 0; i < SingletonMonoBehaviour<InGameNetWorkManager>.Instance.GetPlayerInfo().Count; i++)
                            {
                                if (SingletonMonoBehaviour<InGameNetWorkManager>.Instance.GetPlayerInfo()[i].SolitaireStartWait == true || SingletonMonoBehaviour<InGameNetWorkManager>.Instance.GetPlayerInfo()[i].m_IsAuto == true)
                                {
                                    count++;
                                }
                            }

                            if (count >= SingletonMonoBehaviour<InGameNetWorkManager>.Instance.GetPlayerInfo().Count)
                            {
                                isOk = true;
                            }

                            if(isOk)
                            {
                                if (SingletonMonoBehaviour<InGameManager>.Instance.CoroutineMan != null)
                                {
                                    SingletonMonoBehaviour<InGameManager>.Instance.CoroutineMan.Stop_();
                                }

                                SingletonMonoBehaviour<InGameNetWorkManager>.Instance.TimeDeleteObjectClear();
                                SingletonMonoBehaviour<InGameNetWorkManager>.Instance.DisconnectionPlayersClear();
                                SingletonMonoBehaviour<InGameNetWorkManager>.Instance.SendStartCountDown();
                            }
                        }
                        else
                        {
                            if (SingletonMonoBehaviour<InGameManager>.Instance.CoroutineMan != null)
                            {
                                SingletonMonoBehaviour<InGameManager>.Instance.CoroutineMan.Stop_();
                            }

                            SingletonMonoBehaviour<InGameNetWorkManager>.Instance.TimeDeleteObjectClear();
                            SingletonMonoBehaviour<InGameNetWorkManager>.Instance.DisconnectionPlayersClear();
                            SingletonMonoBehaviour<InGameNetWorkManager>.Instance.SendStartCountDown();
                        }

                        // The timer is broadcast once per 5-second mark. The latch keeps it to one
                        // send between 5.0 and 5.99 s and reopens once the floored value is no
                        // longer a multiple of 5.
                        m_MultiSolitaireStartTimer += Time.deltaTime;

                        int timer = Mathf.FloorToInt(m_MultiSolitaireStartTimer);
                        if ( timer != 0 && timer % 5 == 0)
                        {
                            if ( m_MultiIsSendSolitaireStartTimer == false)
                            {
                                LHDebug.Log("######### SendSolitaireStartTimer  Timer : " + m_MultiSolitaireStartTimer + " fTimer : " + Mathf.FloorToInt(m_MultiSolitaireStartTimer) );
                                SingletonMonoBehaviour<InGameNetWorkManager>.Instance.SendSolitaireStartTimer(MultiSolitaireStartTimer);

                                m_MultiIsSendSolitaireStartTimer = true;
                            }

                        }
                        else
                        {
                            m_MultiIsSendSolitaireStartTimer = false;
                        }
                    }

                }

            }

            if (IsTouchEnemy)
            {
                // With stock left and a selectable field card, play ends as ATTACK; otherwise it
                // ends as ATTACK_REFRESH and `IsNotSelectable` is cleared.
                bool is_sel = IsSelectableFieldCard();
                // ゲーム終了の仕分け
                if (GetStockCount() >= 1 && is_sel)
                {
                    GamePlayEndState = IsComplete() ? E_PLAY_END_STAT.E_PLAY_END_STAT_ATTACK : E_PLAY_END_STAT.E_PLAY_END_STAT_ATTACK;
                }
                else
                {
                    GamePlayEndState = IsComplete() ? E_PLAY_END_STAT.E_PLAY_END_STAT_ATTACK_REFRESH : E_PLAY_END_STAT.E_PLAY_END_STAT_ATTACK_REFRESH;
                    if (GamePlayEndState == E_PLAY_END_STAT.E_PLAY_END_STAT_ATTACK_REFRESH)
                    {
                        IsNotSelectable = false;
                    }
                    else
                    {
                        IsNotSelectable = false;
                    }
                }

                // The timer is reset and hidden, and the limit object is turned off once play
                // ends.
                GamePlayTime_ = GAME_PLAY_TIME;
                GameCountNumber.SetColor(Color.clear);
                m_LimitObjct.SetActive(false);

                // ソリティア終了の送信
                if (IsMulti())
                {
                    // Completion is sent only when the field is complete; the attack count and the
                    // number of field cards taken are sent every time.
                    if (IsComplete() == true)
                    {
                        SingletonMonoBehaviour<InGameNetWorkManager>.Instance.GetMyPlyaerInfo(SingletonMonoBehaviour<InGameNetWorkManager>.Instance.UserId).SendParam_IsComplete(IsComplete());
                    }
                    SingletonMonoBehaviour<InGameNetWorkManager>.Instance.GetMyPlyaerInfo(SingletonMonoBehaviour<InGameNetWorkManager>.Instance.UserId).SendParam_AttackCount(GetAttackUnitCount());
                    SingletonMonoBehaviour<InGameNetWorkManager>.Instance.GetMyPlyaerInfo(SingletonMonoBehaviour<InGameNetWorkManager>.Instance.UserId).SendParam_GetFieldCardNum(CurrentGetFieldCardNum);
                }

                is_end = true;
            }
            else if (IsTouchSkill)
            {
                // A skill touch ends play as SKILL if stock remains, else SKILL_REFRESH. If no
                // enemy is selected, the next enemy is chosen from the current enemy list.
                GamePlayEndState = GetStockCount() >= 1 ? E_PLAY_END_STAT.E_PLAY_END_STAT_SKILL : E_PLAY_END_STAT.E_PLAY_END_STAT_SKILL_REFRESH;
                GamePlayTime_ = GAME_PLAY_TIME;

                // 敵が選択されていないのなら、次の敵を選択状態に
                if (SelectEnemy == null) SelectEnemy = SingletonMonoBehaviour<BattleLogic>.Instance.GetNextEnemy(SelectEnemy, SingletonMonoBehaviour<StageManager>.Instance.CurEnemyDatas.ToArray());

                is_end = true;
                isActiveSkill = true;
            }

            yield return null;
        }

        // After play ends, the coroutine waits for the skill icon movement to finish.
        while(isSkillIconMove == true)
        {
            yield return null;

        }
    }


    protected bool UpdateGetFieldCard()
    {
        bool is_move = false;
        // For each moving card taken this round, `MoveTime` advances and t = `MoveTime` /
        // `MoveTimeLength`. Each frame the lerp starts from the current position rather than the
        // start, so the card closes in fast and slows near the end.
        for (int i = 0; i < CurrentGetCard.Count; i++)
        {
            CardInfo card = CurrentGetCard[i];
            if (card.IsMove == false)
            {
                continue;
            }
            card.MoveTime += UnityEngine.Time.deltaTime;
            float t = card.MoveTime / card.MoveTimeLength;
            if (t >= 1.0f)
            {
                // On finish the card snaps to `MovePoint` and the enter scale. A field card resets
                // its Z rotation and plays the get animation. A finishing stock card resets its Y
                // rotation and ends the loop for this frame, so any later cards in the list wait
                // until the next frame.
                card.IsMove = false;
                card.Object.transform.position = card.MovePoint;
                card.Object.transform.localScale = DrawEnterCardPosition.localScale;
                if (card.IsFieldCard)
                {
                    card.Object.transform.SetLocalRotationZ(0);
                    
                }
                else
                {
                    card.Object.transform.SetLocalRotationY(0);
                    break;
                }
                card.CardObj.PlayAnimator_CardGet();
            }
            else
            {
                card.Object.transform.position = UnityEngine.Vector3.Lerp(card.Object.transform.position, card.MovePoint, t);
                card.Object.transform.localScale = UnityEngine.Vector3.Lerp(card.Object.transform.localScale, DrawEnterCardPosition.localScale, t);
                if (card.IsFieldCard)
                {
                    // Field cards spin around Z by the curve value times 90 degrees; stock cards
                    // turn around Y and are lifted by the position curve times 30 units.
                    card.Object.transform.SetLocalRotationZ(curve_GetFieldCard_Rot.Evaluate(t) * 90.0f);
                }
                else
                {
                    card.Object.transform.SetLocalRotationY(curve_GetStockCard_Rot.Evaluate(t) * 90.0f);
                    card.Object.transform.position += new Vector3(0.0f, curve_GetStockCard_Pos.Evaluate(t) * 30.0f, 0.0f);
                }
            }


            // Reports that at least one card moved this frame, including a field card that
            // finished this frame.
            is_move = true;
        }
        return is_move;
    }
    //Update the field card
    protected bool UpdateFieldCard()
    {
        // True while any taken card is still animating or either field area half is moving.
        bool is_move_side = UpdateGetFieldCard();

        bool is_move_get = false;


        bool is_move_area = false;
        foreach (FieldCardArea area in FieldCardAreaLR)
        {
            if (area.IsMove == true)
            {
                is_move_area = true;
            }
        }

        return (is_move_area || is_move_get || is_move_side);
    }

    #region Fade In/Out

    /// <summary>
    /// Both scales are read from the settings instance on each access, so changes take effect on
    /// the next move.
    /// </summary>
    private float TIME_SCALE_FADEIN { get { return InGameSettingsManager.GetInstance().scale_time_MoveIn_FieldCardArea; } }
    private float TIME_SCALE_FADEOUT { get { return InGameSettingsManager.GetInstance().scale_time_MoveOut_FieldCardArea; } }

    /// <summary>
    /// Hides the lucky monster mark and starts the move-out of both area halves in parallel, then
    /// marks the fade state as out right away, without waiting for the moves.
    /// </summary>
    protected void FieldCardFadeOut(bool is_force, int pos = 0)
    {
        // LuckyMonster表示を消す
        SingletonMonoBehaviour<InGameManager>.Instance.HideLuckyMonsterMark();

        StartCoroutine(FieldCardAreaMove(true, true, is_force));
        StartCoroutine(FieldCardAreaMove(false, true, is_force));
        FadeState = E_FADE.E_FADE_OUT;
    }

    [ContextMenu("SetFieldCardAreaIn")]
    public IEnumerator SetFieldCardAreaIn()
    {
        StartCoroutine(StartCardSetting());
        FieldCardAreaLR[0].Object.transform.position = areaMovePoint_L_In;
        FieldCardAreaLR[1].Object.transform.position = areaMovePoint_R_In;
        for (int i = 0; i < SkillIcon.Length; i++)
        {
            SpriteRenderer sr = SkillIcon[i].GetComponent<SpriteRenderer>();
            sr.sortingOrder = GetSortingOrder_UnitCard();
        }
        yield return null;
    }
    public void SetFieldCardAreaOut()
    {
        // Snaps both halves to their out positions with no animation and without changing
        // `FadeState`.
        FieldCardAreaLR[0].Object.transform.position = areaMovePoint_L_Out;
        FieldCardAreaLR[1].Object.transform.position = areaMovePoint_R_Out;
    }
    #endregion

    #endregion
}
