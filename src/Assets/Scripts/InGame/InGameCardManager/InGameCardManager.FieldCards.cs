/*
 * Builds and manages the rows of field cards, the touch hit-tests, the enemy wave placement and
 * the attack-unit queries for the in-game card manager. CreateFieldCard is the entry point that
 * lays out the rows. It fills each entry of FieldCardInfos with Cards entries in order. It marks
 * slot 0 as a boost card and slot 1 as a character unit card. It sends unused Cards indexes to
 * cardIndex_CreateStock. Shuffling, adding and removing go through GetLine and GetCard. These
 * count only lines whose card_now is set and only non-null cards, so their x and y are visible
 * positions rather than raw array indexes.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using MsgPack.Serialization;


public partial class InGameCardManager : SingletonMonoBehaviour<InGameCardManager>
{
    //  ----------------------------------------

    void PrintCards(CardInfo[] cards)
    {
        // Builds one debug line: the label right-aligned in 10 columns, then "Ch" for a character
        // card or the Number in two columns, each followed by " ,". For Numbers 5 and 12 around a
        // character card it gives "     cards   5 ,Ch ,12 ,".
        string str = string.Format("{0,10}  ", "cards");
        for (int i = 0; i < cards.Length; i++)
        {
            if (cards[i].isCharacter)
            {
                str += "Ch";
            }
            else
            {
                str += string.Format("{0,2}", cards[i].Number);
            }
            str += " ,";
        }
        Debug.LogError(str);
    }

    /// <summary>
    /// Counts non-character cards per Number into 13 buckets, where Number n goes to abc[n-1]. It
    /// relies on Number being 1 to 13, as CreateFieldCard produces. The printed index is
    /// zero-based, so "0= 2" means two cards with Number 1.
    /// </summary>
    void PrintCardsNumber(CardInfo[] cards)
    {
        int[] abc = new int[13];
        for (int i = 0; i < abc.Length; i++)
        {
            abc[i] = 0;
        }
        for (int i = 0; i < cards.Length; i++)
        {
            if (!cards[i].isCharacter)
            {
                abc[cards[i].Number - 1]++;
            }
        }
        string str = string.Format("{0,10}  ", "number");
        for (int i = 0; i < abc.Length; i++)
        {
            str += string.Format("{0,2}={1,2} ,", i, abc[i]);
        }
        Debug.LogError(str);
    }

    //  ----------------------------------------

    /// <summary>
    /// 場札の sortingOrder を返す。
    /// </summary>
    public static int GetSortingOrder_FieldCard(int index)
    {
        // Two orders per slot leave room for the face renderer at order + 1. Slot 3 gets one
        // extra, so slots 0, 1, 2 and 3 give 0, 2, 4 and 7.
        if (index == 3)
            return index * 2 + 1;
        return index * 2;
    }

    /// <summary>
    /// スキルユニットカードの sortingOrder を返す。
    /// </summary>
    public static int GetSortingOrder_UnitCard()
    {
        // The unit card always sits in slot 1, so its order is 2.
        return GetSortingOrder_FieldCard(1);
    }

    //  ----------------------------------------
    //  カード作成

    protected int CreateFieldCard()
    {
        // Returns how many Cards entries were placed on the field. Stock queuing starts from that
        // index. The stock list and the drop flag are reset first, so a second call starts from an
        // empty stock queue.
        StockCards.Clear();
        cardIndex_CreateStock.Clear();
        SingletonMonoBehaviour<InGameManager>.Instance.item_dropped = false;

        // This is a running index into both Cards and CardIndexes across all lines, and it is
        // never reset per line. With four slots per line, line i uses entries 4i to 4i+3.
        int index_skillChara = 0;

        // base_point is rebuilt on every call, with one entry per CardPosition.
        base_point = new Vector3[CardPosition.Length];

        // Holds the Cards index used for slot 0 of the current line, so that index can be returned
        // to stock if the boost card is removed.
        int index_boost = -1;
        ResumeDataManager.Save(ResumeDataManager.SavePoint.CREATE_FIELDCARD);
        for (int i = 0; i < CardPosition.Length; i++)
        {
            FieldCardInfos[i].LineObject.transform.localPosition = 
                new Vector3(-20f, 0f, 0f);

            base_point[i] = CardPosition[i].position;

            Vector3 localScale = CardPosition[i].localScale;

            // When cards are not laid top-down, the base point is moved back by three CardOffset
            // steps before the slot positions are computed from it.
            if (!IsCardTopDown)
            {
                base_point[i] = base_point[i] - CardOffset * 3;
            }

            // Pads the line to four entries. cardIndex captures the starting count, so a line that
            // already has 4 or more entries gets no padding. Every entry, including any beyond
            // four, still consumes a Cards index in the loop below.
            for (
                int cardIndex = FieldCardInfos[i].cards.Count, j = 0; 
                j < 4 - cardIndex ; 
                j++)
            {
                FieldCardInfos[i].cards.Add(new CardInfo());
            }

            for (int j = 0; j < FieldCardInfos[i].cards.Count; j++)
            {
                //  フィールドにスキルユニットを置く
                bool isSkillChara = j == 1;
                if (isSkillChara)
                {
                    int tempindex = CardIndexes[index_skillChara];
                    CardIndexes[index_skillChara] = CardIndexes[CARD_SET + i];
                    CardIndexes[CARD_SET + i] = tempindex;
                }


                // The prefab is instantiated only the first time a Cards entry is used, and the
                // object is reused on later calls.
                if (Cards[index_skillChara].Object == null)
                {
                    Cards[index_skillChara].Object = Instantiate(CardPrefab) as GameObject;
                    Cards[index_skillChara].CardObj = Cards[index_skillChara].Object.GetComponent<CardObject>();
                }

                //  ブースト用カードか通常のカードか
                if (j == 0)
                {
                    // Slot 0 is the boost card. Its index is remembered so it can go to stock when
                    // the unit has no standby skill.
                    index_boost = index_skillChara;
                    Cards[index_skillChara].isSpecial = true;
                    Cards[index_skillChara].isCharacter = false;
                }
                else if (isSkillChara)
                {
                    //  スキルユニットカード
                    Cards[index_skillChara].isSpecial = false;
                    Cards[index_skillChara].isCharacter = true;

                    // The character comes from the selected deck and is picked by line number i,
                    // so each line's unit matches its deck position.
                    int deck_selected = SingletonMonoBehaviour<CommonDataManager>.Instance.M_SelectDeck;
                    Cards[index_skillChara].id_chara =
                        SingletonMonoBehaviour<CommonDataManager>.Instance.GetCharacterID_5Cards(deck_selected, i);
                }
                else
                {
                    Cards[index_skillChara].isSpecial = false;
                    Cards[index_skillChara].isCharacter = false;
                }

                // The sprite renderer stays hidden here. The texture is applied later by
                // SetCardTexture.
                Cards[index_skillChara].Object.SetActive(true);
                Cards[index_skillChara].CardObj.spriteRenderer.enabled = false;
                Cards[index_skillChara].Object.transform.parent = FieldCardInfos[i].LineObject.transform;
                Cards[index_skillChara].Object.transform.localScale = localScale;
                Cards[index_skillChara].line_index = i;

                // The card back shares the card's order and the face sits one above it, so the
                // face draws over the back.
                int sorting_order = GetSortingOrder_FieldCard(j);
                Cards[index_skillChara].Object.renderer.sortingOrder = sorting_order;
                Cards[index_skillChara].CardObj.faceCard.renderer.sortingOrder = sorting_order + 1;
                Cards[index_skillChara].renderer_backCard.sortingOrder = sorting_order;

                Cards[index_skillChara].Object.transform.localPosition = CardLocalPosition(base_point[i], j, 0);


                Cards[index_skillChara].Type = E_CARD_TYPE.E_CARD_TYPE_FIELD;
                Cards[index_skillChara].Index = index_skillChara;
                // Maps the card index to 1 to 13 through mod 13. For example, 27 becomes 27 % 13 +
                // 1 = 2. The object is renamed to that number.
                Cards[index_skillChara].Number = CardIndexes[index_skillChara] % 13 + 1;
                Cards[index_skillChara].Object.name = Cards[index_skillChara].Number.ToString();

                // Character cards show no back card.
                if (Cards[index_skillChara].isCharacter)
                    Cards[index_skillChara].DisAppearBackCard();

                // Replaces the padding placeholder with the shared Cards entry. The line list and
                // Cards now hold the same CardInfo object.
                FieldCardInfos[i].cards[j] = Cards[index_skillChara];


                SetCardTexture(Cards[index_skillChara]);
                Cards[index_skillChara].CardObj.StopAnimator_CardSign();

                Cards[index_skillChara].IsFieldCard = true;
                Cards[index_skillChara].ResetBackCard();

                index_skillChara++;
            }

            // In multiplayer the boost card is dropped when the unit's StandBySkillId is 0.
            // Otherwise it is dropped when the master data reports no standby skill at the unit's
            // level. In either case index_boost is queued for stock.
            if (IsMulti())
            {
                if (SkillIcon[i].GetCardData().StandBySkillId == 0)
                {
                    FieldCardInfos[i].card_boost.Object.SetActive(false);
                    FieldCardInfos[i].cards.Remove(FieldCardInfos[i].card_boost);
                    cardIndex_CreateStock.Add(index_boost);
                }
            }
            else if (!SkillIcon[i].Master.HasStandbySkill(SkillIcon[i].GetCardData().Lv))
            {
                FieldCardInfos[i].card_boost.Object.SetActive(false);
                FieldCardInfos[i].cards.Remove(FieldCardInfos[i].card_boost);
                cardIndex_CreateStock.Add(index_boost);
            }
        }

        // child_index is renumbered after boost removal so it matches list position. A line
        // without a boost card has its unit card at child 0.
        for (int i = 0; i < FieldCardInfos.Length; i++)
        {
            for (int j = 0; j < FieldCardInfos[i].cards.Count; j++)
            {
                FieldCardInfos[i].cards[j].child_index = j;
            }
        }

        // Every Cards index from the first unused one up to CARD_MAX joins the stock queue after
        // any returned boost indexes. If index_skillChara has already reached CARD_MAX, nothing is
        // added.
        for (int i = index_skillChara; i < CARD_MAX; i++)
        {
            cardIndex_CreateStock.Add(i);
        }

        return index_skillChara;
    }


    //  ストックにあるカードを数える
    public int GetStockCount()
    {
        // Counts across the whole Cards array, treating both the stock and the stock-used types as
        // stock.
        int num = 0;

        foreach (CardInfo ci in Cards)
        {
            if (ci.Type == E_CARD_TYPE.E_CARD_TYPE_STOCK || ci.Type == E_CARD_TYPE.E_CARD_TYPE_STOCK_USED)
            {
                num++;
            }
        }

        return num;
    }


//  敵、カード、ストックタッチ処理

    //--------------------

    protected bool IsTouchEnemySprite(GameObject enemyObject, Vector2 pos, EnemyMaster.Size size)
    {
        // x1 is the hit width and y2 is the height above the centre, in sprite units. Small and
        // Medium use 150 by 200, Large is wider at 200. Any other size keeps the 150 by 200
        // defaults.
        float x1 = 150;
        float y2 = 200;
        switch (size)
        {
        case EnemyMaster.Size.Small   : x1 = 150; y2 = 200; break;
        case EnemyMaster.Size.Medium  : x1 = 150; y2 = 200; break;
        case EnemyMaster.Size.Large   : x1 = 200; y2 = 200; break;
        }

        // Moves the screen position to a centre origin. The y term simplifies to pos.y - height /
        // 2. For example, on a 1080x1920 screen a touch at (540, 960) becomes (0, 0).
        Vector3 pos_Clicked = new Vector3(
            pos.x - Screen.width * 0.5f,
            - (-pos.y + Screen.height * 0.5f),
            0f);

        // Ratio of the camera's pixel viewport to the configured window size. Multiplying world
        // positions by it converts them to the same pixel space as the touch. For example, 1080
        // pixels, a rect width of 1 and a configured width of 720 give 1.5.
        float x_resolution_rate = Screen.width * Camera.main.rect.width / DataLoader.Config.windowSize.x;
        float y_resolution_rate = Screen.height * Camera.main.rect.height / DataLoader.Config.windowSize.y;

        SpriteRenderer renderer = enemyObject.renderer as SpriteRenderer;
        Vector3 pos_Center = enemyObject.transform.position;
        pos_Center.x *= x_resolution_rate;
        pos_Center.y *= y_resolution_rate;

        Vector3 pos_min, pos_max;
        // Only the x scale and the x rate are used, and they scale both axes of the box.
        float scale = enemyObject.transform.localScale.x * x_resolution_rate;
        Vector3 ncMin = renderer.sprite.bounds.min;
        Vector3 ncMax = renderer.sprite.bounds.max;
        //  モンスター足付近(仮シャドウ部分)から上にかけてエンボス仕様になります、、、
        pos_min = pos_Center + new Vector3(-x1 / 2, -150.0f, -0.1f) * scale;
        // The box runs from 150 units below the centre up to y2 above it, centred horizontally.
        // The z values take no part in the comparison below.
        pos_max = pos_Center + new Vector3( x1 / 2,          y2,  TIME_MOVE_BOOSTBALL) * scale;

        // Uses strict comparisons, so a touch exactly on an edge is a miss.
        return
            (
                pos_min.x < pos_Clicked.x &&
                pos_min.y < pos_Clicked.y &&
                pos_max.x > pos_Clicked.x &&
                pos_max.y > pos_Clicked.y
            );
    }

    public bool IsTouchStock(GameObject stock, Vector2 pos)
    {
        // Rect(-40, -50, 100, 80) has its min at (-40, -50) and its max at (60, 30). These are
        // added to the sprite bounds, widening the hit area by 40 left, 50 down, 60 right and 30
        // up before scaling.
        bool result =  IsTouchCard(stock, pos, new Rect(-40f, -50f, 100f, 80f));
        return result;
    }

    //--------------------

    protected bool IsTouchCard(
        GameObject card, Vector2 pos, Rect rect_add = new Rect())
    {
        Vector3 pos_Clicked = new Vector3(
            pos.x - Screen.width * 0.5f,
            - (-pos.y + Screen.height * 0.5f),
            0f);

        float x_resolution_rate = Screen.width * Camera.main.rect.width / DataLoader.Config.windowSize.x;
        float y_resolution_rate = Screen.height * Camera.main.rect.height / DataLoader.Config.windowSize.y;


        SpriteRenderer renderer = card.renderer as SpriteRenderer;
        Vector3 pos_Center = card.transform.position;
        pos_Center.x *= x_resolution_rate;
        pos_Center.y *= y_resolution_rate;

        Vector3 pos_min, pos_max;
        float scale = card.transform.localScale.x * x_resolution_rate;
        // The default rect_add is a zero-size rect at the origin, which leaves the bounds
        // unchanged. With no sprite, both corners become zero, so the strict test below always
        // returns false.
        Vector3 ncMin = renderer.sprite != null ? renderer.sprite.bounds.min : Vector3.zero;
        Vector3 ncMax = renderer.sprite != null ? renderer.sprite.bounds.max : Vector3.zero;
        ncMin.x += rect_add.min.x;
        ncMin.y += rect_add.min.y;
        ncMax.x += rect_add.max.x;
        ncMax.y += rect_add.max.y;
        pos_min = renderer.sprite != null ? pos_Center + ncMin * scale : Vector3.zero;
        pos_max = renderer.sprite != null ? pos_Center + ncMax * scale : Vector3.zero;

        return
            (
                pos_min.x < pos_Clicked.x &&
                pos_min.y < pos_Clicked.y &&
                pos_max.x > pos_Clicked.x &&
                pos_max.y > pos_Clicked.y
            );
    }

    //--------------------

    public void SetEnemyWave(EnemyData[] wave)
    {
        // Replaces both Enemies and EnemyWave with the contents of the new wave. Placement follows
        // the order in the wave: enemy i takes the i-th transform that GetEnemyPositions returns
        // for this wave size.
        Enemies = new GameObject[wave.Length];
        EnemyWave.Clear();
        {
            for (int i = 0; i < wave.Length; i++)
            {
                EnemyWave.Add(wave[i]);
            }
        }

        int count = EnemyWave.Count;
        for (int i = 0; i < count; i++)
        {
            EnemyData ed = EnemyWave[i];
            Enemies[i] = ed.obj.gameObject;
            int line_pos = ed.enemyPos;

            Transform[] posEnemies = GetEnemyPositions(count);

            // 配置先を確定
            ed.obj.gameObject.transform.position = posEnemies[i].position;
            ed.obj.gameObject.transform.localScale = posEnemies[i].localScale;

            // LinePoint[0] receives the placement transform itself, not a copy of its position.
            ed.obj.LinePoint[0] = posEnemies[i];
        }
    }

    public void ClearEnemyWave()
    {
    }


    public CardObject[] GetGetFieldCardObject()
    {
        // Allocates a new array on each call, in the same order as CurrentGetCard.
        CardObject[] skillIcons = new CardObject[CurrentGetCard.Count];
        for (int i = 0; i < skillIcons.Length; i++)
        {
            skillIcons[i] = CurrentGetCard[i].CardObj;
        }
        return skillIcons;
    }

    public CardData GetSelectSkillCardData()
    {
        // -1 means no skill is touched. Any other value indexes SkillCardData directly.
        if (TouchSkillId == -1) return null;
        return SkillCardData[TouchSkillId];
    }

    public SkillMaster.SkillType GetSelectSkillType()
    {
        // -1 gives SkillType.None. Any other value reads the skill type from the touched icon's
        // card data.
        if (TouchSkillId == -1) return SkillMaster.SkillType.None;
        return SkillIcon[TouchSkillId].GetCardData().SkillParam.skillType;
    }

    void SetDrawCountColor(Color c)
    {
    }

    //---------
    //  スワップ
    void Swap<T>(ref T t1, ref T t2)
    {
        T t3 = t1;
        t1 = t2;
        t2 = t3;
    }

    /// <summary>
    /// カード入れ替え
    /// </summary>
    IEnumerator ExchangeCard(CardInfo c1, CardInfo c2)
    {
        // Both moves last 0.06 s. The first runs alongside the second, and only the second is
        // awaited.
        float time = 0.06f;

        //  表示処理
        {
            // Swaps the sorting orders of the root renderers and of each card's first child
            // renderer. The stacking then follows the new positions.
            int temp_index = c1.Object.renderer.sortingOrder;
            int temp_index2 = c2.Object.renderer.sortingOrder;
            c1.Object.renderer.sortingOrder = temp_index2;
            c2.Object.renderer.sortingOrder = temp_index;

            temp_index = (c1.Object.transform.GetChild(0) as Transform).renderer.sortingOrder;
            temp_index2 = (c2.Object.transform.GetChild(0) as Transform).renderer.sortingOrder;
            (c1.Object.transform.GetChild(0) as Transform).renderer.sortingOrder = temp_index2;
            (c2.Object.transform.GetChild(0) as Transform).renderer.sortingOrder = temp_index;
        }



        //  Animation
        Vector3 pos1 = c2.CardObj.transform.position;
        Vector3 pos2 = c1.CardObj.transform.position;
        
        StartCoroutine(c1.MoveTo(pos1, true, time));
        yield return StartCoroutine(c2.MoveTo(pos2, true, time));


        //  FieldCard 入れ替え
        Swap(ref c1.CardObj, ref c2.CardObj);//CardObject
        Swap(ref c1.Object, ref c2.Object);//GameObject
        Swap(ref c1.Number, ref c2.Number);//現在のNumber

        yield return null;
    }

    /// <summary>
    /// x:列番号 y:列の中の番号
    /// </summary>
    CardInfo GetCard(int x, int y)
    {
        // x is a visible line index, as in GetLine. y counts only non-null entries, so for cards
        // [A, null, B] y = 1 returns B. Null is returned when either index is out of range.
        FieldCardLineInfo target = GetLine(x);
        if (target == null) return null;
        int count = 0;
        for (int i = 0; i < target.cards.Count; i++)
        {
            if (target.cards[i] != null)
            {
                if (y == count)
                {
                    return target.cards[i];
                }
                count++;
            }
        }

        return null;
    }

    public int GetLineNum()
    {
        // A line counts only while its card_now is set. This count is the range that GetLine
        // accepts.
        int num = 0;
        for (int i = 0; i < FieldCardInfos.Length; i++)
        {
            if (FieldCardInfos[i].card_now != null)
            {
                num++;
            }
        }
        return num;
    }

    /// <summary>
    /// Counts non-null entries. It returns -1 and logs an error when no line is given.
    /// </summary>
    int GetLineLength(FieldCardLineInfo target)
    {
        if (target == null)
        {
            LHDebug.LogError("target null at GetLineLength()");
            return -1;
        }
        int count = 0;
        for (int i = 0; i < target.cards.Count; i++)
        {
            if (target.cards[i] != null)
            {
                count++;
            }
        }
        return count;
    }

    int GetLineLength(int x)
    {
        FieldCardLineInfo target = GetLine(x);
        if (target == null)
        {
            LHDebug.LogError("target null at GetLineLength()");
            return -1;
        }
        return GetLineLength(target);
    }

    public FieldCardLineInfo GetLine(int x, int ignore = -1)
    {
        FieldCardLineInfo target = null;
        int count = 0;
        for (int i = 0; i < FieldCardInfos.Length; i++)
        {
            if (FieldCardInfos[i].card_now != null || i == ignore)
            {
                if (count == x)
                {
                    target = FieldCardInfos[i];
                    break;
                }
                count++;
            }
        }
        if (count < x || x < 0)
        {
            LHDebug.LogError("Argument x out of range FieldCardInfos[]");
        }
        return target;
    }

    public IEnumerator ShuffleFieldCard()
    {
        // A call made while a shuffle is running returns at once without waiting for it.
        if (!isShuffle)
        {
            yield return StartCoroutine(_ShuffleFieldCard());
        }
    }
    IEnumerator _ShuffleFieldCard()
    {
        isShuffle = true;
        yield return new WaitForSeconds(ENDTIME_SCALE_FADEIN);
        // Performs 13 exchanges after the initial fade-in wait. Nothing is exchanged when no line
        // is active.
        int n = 13;    //  回数
        int num_line = GetLineNum();
        if(num_line > 0) {
        for (int i = 0; i < n; i++)
        {
            //入れ替えカードの決定
            int x = UserRandom.Range(0, num_line);
            int y = UserRandom.Range(0, GetLineLength(x));
            CardInfo c1 = GetCard(x, y);    //入れ替えカード1
            //入れ替え先の決定
            if (num_line > 1)
            {
                // The target line is the source line plus a random offset, wrapped back by
                // num_line. For example, with 4 lines, x = 3 and an offset of 2, it gives 5, then
                // 1. With a single line both cards come from that line.
                x += UserRandom.Range(1, num_line-1);
                if (x >= num_line)
                {
                    x -= num_line;
                }
            }
            y = UserRandom.Range(0, GetLineLength(x));
            CardInfo c2 = GetCard(x, y);    //入れ替えカード2

            //入れ替え処理
            yield return StartCoroutine(ExchangeCard(c1, c2));
        }
        }
        isShuffle = false;

        // ExchangeCard swapped Objects between entries, so each object may still be parented to
        // its old line. line_index, child_index and the parent are rewritten from each entry's
        // current list position.
        for (int i = 0; i < FieldCardInfos.Length; i++)
        {
            for (int j = 0; j < FieldCardInfos[i].cards.Count; j++)
            {
                CardInfo card = FieldCardInfos[i].cards[j];
                if (card != null)
                {
                    card.line_index = i;
                    card.child_index = j;
                    card.Object.transform.parent = FieldCardInfos[i].LineObject.transform;
                }
            }
        }
    }

    [ContextMenu("AddCard")]
    void _AddFieldCard()
    {
        AddFieldCard(0);
    }

    public void AddFieldCard(int line_index)
    {
        AddFieldCard(FieldCardInfos[line_index]);
    }

    public void AddFieldCard(FieldCardLineInfo info)
    {
        // Requires the line's current card, because the new card is placed relative to it. The
        // method logs an error and adds nothing when that card is missing.
        CardInfo card_last = info.card_now;
        if (card_last == null)
        {
            LHDebug.LogError("card null");
            return;
        }
        //  prefab からカード情報作成
        CardInfo card_info = new CardInfo();
        
        card_info.Object = Instantiate(CardPrefab) as GameObject;
        //  位置、大きさ初期化
        card_info.Object.transform.position 
            = card_last.Object.transform.position + CardOffset * 3f;
        // The new card starts three CardOffset steps past the last card and slides to one step
        // past it over 0.5 s.
        StartCoroutine(ExtendTransform.MoveTo(card_info.Object.transform, 
            card_last.Object.transform.position + CardOffset, 0.5f, null));
        card_info.Object.transform.localScale = card_last.Object.transform.localScale;

        card_info.CardObj = card_info.Object.GetComponent<CardObject>();
        //  数値　乱数
        int num = UnityEngine.Random.Range(1, 13+1);
        card_info.Number = num;
        card_info.SetCardInfo(num);

        // The order is placed above the existing cards, using the count taken before this card is
        // added.
        card_info.Object.renderer.sortingOrder = SORT_PRIORTY_OFFSET + info.cards.Count;

        info.cards.Add(card_info);
    }

    [ContextMenu("横一列場札追加")]
    public void AddFieldCard_OneRow()
    {
        // Only lines that already have cards get one, so empty lines stay empty.
        foreach (FieldCardLineInfo item in FieldCardInfos)
        {
            if (item.cards.Count > 0)
            {
                AddFieldCard(item);
            }
        }
    }

    public IEnumerator RemoveFieldCard_OneRow()
    {
        List<int> listID = new List<int>();
        List<CardInfo> listCard = new List<CardInfo>();

        // Each line's last visible card is detached from its line and flies to (700, -700) over
        // 0.8 s.
        float time_move = 0.8f;
        Vector3 pos_to = new Vector3(700, -700, 0);
        int num_line = GetLineNum();
        if(num_line > 0) {
            for (int i = 0; i < num_line; i++)
            {
                int len = GetLineLength(i);
                CardInfo c = GetCard(i, len - 1);
                if (c == null)
                {
                    LHDebug.LogError("c null");
                    continue;
                }

                c.Object.transform.parent = null;
                StartCoroutine(c.MoveTo(pos_to, false, time_move));
                listCard.Add(c);
                // Stores the FieldCardInfos array index, not the visible index. The later removal
                // and LineMoveDown need that array index.
                listID.Add(c.line_index);
            }


            // After 0.11 s the leaving cards move to the "Back" layer, so they draw behind the
            // remaining cards.
            yield return new WaitForSeconds(0+0.1f+0.01f);

            {
                for (int i = 0; i < listID.Count; i++)
                {
                    CardInfo c = listCard[i];
                    c.SetSortingLayerName("Back");
                }
            }

            yield return new WaitForSeconds(ENDTIME_SCALE_FADEOUT);

            {
                for (int i = 0; i < listID.Count; i++)
                {
                    CardInfo c = listCard[i];
                    // Only after the fade-out wait are the cards marked used and the last list
                    // entry of each line removed.
                    c.Type = InGameCardManager.E_CARD_TYPE.E_CARD_TYPE_HEAD_USED;
                    if (FieldCardInfos[listID[i]].cards.Count > 0)
                    {
                        FieldCardInfos[listID[i]].cards.Remove(FieldCardInfos[listID[i]].cards[FieldCardInfos[listID[i]].cards.Count - 1]);
                    }
                }
            }
        }
        //ステージの作り直し
        foreach (int id in listID)
        {
            // Only lines that still have an active card are shifted down. When no line was active,
            // listID is empty and nothing moves.
            CardInfo card = GetActiveCard(id);
            if (card == null)
            {
                continue;
            }
            else
            {
                LineMoveDown(FieldCardInfos[id]);
            }
        }
        yield return null;
    }

    public IEnumerator RemoveFieldCard_MostLine()
    {
        float time_move = 0.8f;
        Vector3 pos_to = new Vector3(700, -700, 0);

        int i_target = 0;
        int n_max = 1 + 0;
        for (int i = 0; i < FieldCardInfos.Length; i++)
        {
            CardInfo card = GetActiveCard(i);
            if (card == null)
            {
                continue;
            }
            i_target = i;
            n_max = GetLineLength(FieldCardInfos[i_target]);
            break;
        }
        if (i_target < FieldCardInfos.Length)
        {
            for (int i = i_target; i < FieldCardInfos.Length; i++)
            {
                CardInfo card = GetActiveCard(i);
                if (card == null)
                {
                    continue;
                }
                int n = GetLineLength(FieldCardInfos[i]);
                if (n_max < n)
                {
                    n_max = n;
                    i_target = i;
                }
            }
        }

        {
            foreach (CardInfo c in FieldCardInfos[i_target].cards)
            {
                if (c == null)
                {
                    continue;
                }

                // Each card is marked used before it flies out, and the coroutines keep moving it
                // after the list is cleared.
                c.Type = InGameCardManager.E_CARD_TYPE.E_CARD_TYPE_HEAD_USED;
                StartCoroutine(c.MoveTo(pos_to, false, time_move));
            }
        }

        // Uses the same 0.11 s delay before the layer change as the one-row removal. The list is
        // then cleared without waiting for the 0.8 s move.
        yield return new WaitForSeconds(0+0.1f+0.01f);

        {
            foreach (CardInfo c in FieldCardInfos[i_target].cards)
            {
                if (c == null)
                {
                    continue;
                }
                c.SetSortingLayerName("Back");
            }
        }

        FieldCardInfos[i_target].cards.Clear();
    }

    void SetStockCard_Texture(STOCK_TYPE type)
    {
        Texture2D tex = null;
        // COUNT shows the card back and NONE shows the empty-slot texture. Any other type leaves
        // tex null and still applies the block.
        if (type == STOCK_TYPE.COUNT)
        {
            tex = ResourceManager.LoadTexture(string.Format("card/base6/cardback"));
        }
        else if (type == STOCK_TYPE.NONE)
        {
            tex = ResourceManager.LoadTexture(string.Format("card/base/card_none"));
        }
        LayoutStock_MPB.Clear();
        LayoutStock_MPB.AddTexture("_MainTex", tex);
        LayoutStock_Texture.SetPropertyBlock(LayoutStock_MPB);
    }

    IEnumerator PlayMotion_SkillIconBegin()
    {
        //  画面外へ移動
        for (int i = 0; i < SkillIcon.Length; i++)
        {
            // Every icon starts at its lower position with the scale-down animation.
            SkillIcon[i].transform.position = pos_skillIcon_Under[i].position;
            SkillIcon[i].PlayAnimator_ScaleDownSign();
        }

        yield return new WaitForSeconds(0.2f);

        // Icons are raised unless the game resumes at the attack phase, in which case they stay
        // down.
        if (ResumeDataManager.isResume)
        {
            if (ResumeDataManager.isStartAtAttackPhase)
            {
                //  何もしない
            }
            else
            {
                yield return StartCoroutine(AllSkillIconUp());
            }
        }
        else
        {
            yield return StartCoroutine(AllSkillIconUp());
        }

        yield return new WaitForSeconds(TIME_MOVE_BOOSTBALL);
    }

    //  すべてのスキルアイコンを手札ゾーンまで上げる
    IEnumerator AllSkillIconUp()
    {
        // Starts one move per icon without waiting for them, then returns after a single frame.
        // Callers therefore do not wait for the icons to arrive.
        float timeScale = 4;
        for(int i = 0;  i < SkillIcon.Length;  i++) {
            StartCoroutine(ExtendTransform.MoveTo(
                SkillIcon[i].transform,
                pos_skillIcon_Upper[i].position,
                curveSkillIcon_OnCardSet,
                timeScale
            ));
        }

        yield return null;
    }


    //  ----------------------------------------

    public int GetAttackUnitCount()
    {
        int count = 0;
        for (int i = 0; i < SkillIcon.Length; i++)
        {
            // The Unity object truth test skips missing or destroyed icons.
            if (SkillIcon[i] && SkillIcon[i].GetCardData().IsAttack)
            {
                count++;
            }
        }
        return count;
    }
    public int GetAttackEnemyCount()
    {
        // Works on an array snapshot of the alive enemies and counts those with isAttack set.
        EnemyData[] data = SingletonMonoBehaviour<StageManager>.Instance.CurEnemyDataAlive.ToArray();
        int count = 0;
        for (int i = 0; i < data.Length; i++)
        {
            if (data[i].isAttack)
            {
                count++;
            }
        }
        return count;
    }

    public int GetLastAttackUnitIndex()
    {
        int result = -1;
        // Scans from the end, returning the last attacking icon's index or -1 if none attack.
        for (int i = SkillIcon.Length - 1; 0 <= i; i--)
        {
            CardData cd = SkillIcon[i].GetCardData();
            if (cd.IsAttack)
            {
                result = i;
                break;
            }
        }
        return result;
    }

    public void ResetTimerGaugeFlag()
    {
        m_TimerGaugeFlag = false;
    }

    public static bool LogicOperation(LogicOperator  logic, bool value1, bool value2)
    {
        // Casts by numeric value, so both enums must keep matching values.
        return LogicOperation((LeaderSkillMaster.GroupLogic)logic, value1, value2);
    }

    public static bool LogicOperation(LeaderSkillMaster.GroupLogic logic, bool value1, bool value2)
    {
        return LeaderSkillManager.Group.LogicOperation(logic, value1, value2);
    }

    public int GetAttackUnitCount(CharaMaster.Element element)
    {
        CharaMaster.Element[] elements =
            element == CharaMaster.Element.None ? null : new CharaMaster.Element[]{element};
        // types is an empty array, not null, so its test is always false. With OR the count
        // reduces to matching the element. Element None passes null, so every attacking unit
        // counts.
        return GetAttackUnitCount(elements, new CharaMaster.Type[0], LogicOperator.OR);
    }

    public int GetAttackUnitCount(CharaMaster.Element element, CharaMaster.Type type, LogicOperator logic = LogicOperator.OR)
    {
        CharaMaster.Element[] elements =
            element == CharaMaster.Element.None ? null : new CharaMaster.Element[]{element};
        CharaMaster.Type[] types =
            type == CharaMaster.Type.None ? null : new CharaMaster.Type[]{type};
        
        return GetAttackUnitCount(elements, types, logic);
    }

    public int GetAttackUnitCount(CharaMaster.Element[] elements, CharaMaster.Type[] types, LogicOperator logic = LogicOperator.OR)
    {
        int count = 0;
        // A null array means that criterion always passes. When both are null, the call delegates
        // to the unfiltered count.
        if (elements == null && types == null)
        {
            return GetAttackUnitCount();
        }

        bool boolElement = false;
        bool boolType = false;

        for (int i = 0; i < SkillIcon.Length; i++)
        {
            if (SkillIcon[i] && SkillIcon[i].GetCardData().IsAttack)
            {
                boolElement = elements == null || IsInclude(SkillIcon[i].GetCardData().CharaParam.element, elements);
                boolType    = types    == null || IsInclude(SkillIcon[i].GetCardData().CharaParam.type,    types);

                if (InGameCardManager.LogicOperation(logic, boolElement, boolType))
                {
                    count++;
                }
            }
        }
        return count;
    }

    public CardData[] GetAttackUnits()
    {
        List<CardData> list = new List<CardData>();
        for (int i = 0; i < SkillIcon.Length; i++)
        {
            CardData card = SkillIcon[i].GetCardData();
            // Collects the card data of attacking icons in icon order into a new array.
            if (SkillIcon[i] && card.IsAttack)
            {
                list.Add(card);
            }
        }
        return list.ToArray();
    }

    public CardData[] GetAttackUnits(CharaMaster.Element element, CharaMaster.Type type, CharaMaster.Tribe tribe,
        LeaderSkillMaster.GroupLogic logic_ElementType = LeaderSkillMaster.GroupLogic.OR,
        LeaderSkillMaster.GroupLogic logic_TypeTribe    = LeaderSkillMaster.GroupLogic.OR,
        LeaderSkillMaster.GroupLogic logic_TribeElement = LeaderSkillMaster.GroupLogic.OR
    )
    {
        CharaMaster.Element[] elements =
            element == CharaMaster.Element.None ? null : new CharaMaster.Element[]{element};
        CharaMaster.Type[] types =
            type == CharaMaster.Type.None ? null : new CharaMaster.Type[]{type};
        CharaMaster.Tribe[] tribes =
            tribe == CharaMaster.Tribe.None ? null : new CharaMaster.Tribe[]{tribe};
        return GetAttackUnits(elements, types, tribes, logic_ElementType, logic_TypeTribe, logic_TribeElement);
    }

    public CardData[] GetAttackUnits(CharaMaster.Element[] elements, CharaMaster.Type[] types, CharaMaster.Tribe[] tribes,
        LeaderSkillMaster.GroupLogic logic_ElementType = LeaderSkillMaster.GroupLogic.OR,
        LeaderSkillMaster.GroupLogic logic_TypeTribe    = LeaderSkillMaster.GroupLogic.OR,
        LeaderSkillMaster.GroupLogic logic_TribeElement = LeaderSkillMaster.GroupLogic.OR
    )
    {
        List<CardData> list = new List<CardData>();

        if (elements == null && types == null && tribes == null)
        {
            return GetAttackUnits();
        }

        bool boolElement = false;
        bool boolType    = false;
        bool boolTribe   = false;

        for (int i = 0; i < SkillIcon.Length; i++)
        {
            CardData card = SkillIcon[i].GetCardData();
            if (SkillIcon[i] && card.IsAttack)
            {
                boolElement = elements == null || IsInclude(SkillIcon[i].GetCardData().CharaParam.element, elements);
                boolType    = types    == null || IsInclude(SkillIcon[i].GetCardData().CharaParam.type,    types);
                boolTribe   = tribes   == null || IsInclude(SkillIcon[i].GetCardData().CharaParam.tribe,   tribes);

                //  条件を、元の仕様から拡張した仕様。
                if (InGameCardManager.LogicOperation(logic_ElementType, boolElement, boolType)
                  & InGameCardManager.LogicOperation(logic_TypeTribe,   boolType,    boolTribe)
                  & InGameCardManager.LogicOperation(logic_TribeElement, boolTribe,  boolElement)
                    )
                {
                    list.Add(card);
                }
            }
        }
        return list.ToArray();
    }

    /// <summary>
    /// Uses Equals, so an empty array returns false. Callers check for null before calling.
    /// </summary>
    public static bool IsInclude<T>(T target, T[] array)
    {
        foreach (T item in array)
        {
            if (target.Equals(item))
            {
                return true;
            }
        }
        return false;
    }

    /// <summary>
    /// Waits 0.17 s, snaps to from, rises to mid over 0.12 s, pauses 0.02 s and lands at to over
    /// 0.18 s.
    /// </summary>
    IEnumerator PlayMotion_Jump(Transform transform, float from, float mid, float to)
    {
        float waitTime = 0.17f;

        yield return new WaitForSeconds(waitTime);

        // y座標を第１経由点まで持ち上げる
        transform.SetPosY(from);
        
        yield return CoroutineManager.Start(
            ExtendTransform.MoveToY(transform, mid, 0.12f)
        );

        yield return new WaitForSeconds(0.02f);

        // 第２経由点を経由して着地
        yield return CoroutineManager.Start(
            ExtendTransform.MoveToY(transform, to, 0.18f)
        );
    }

    /// <summary>
    /// 可動カードをジャンプさせる（着地時バウンド効果つき）
    /// </summary>
    public void JumpAllBoostCard()
    {
        for (int i = 0; i < FieldCardInfos.Length; ++i)
        {
            FieldCardLineInfo FieldCard = FieldCardInfos[i];
            CardInfo boost = FieldCard.card_boost;

            // Only lines with a boost card jump. All target heights are read before any motion
            // starts.
            if (boost != null)
            {
                FieldCardInfos[i].card_boost.Object.transform.localScale = Vector3.one;

                CoroutineManager.Start(
                    // 対象物体
                    PlayMotion_Jump(boost.CardObj.transform,
                        // 場札のy座標
                        FieldCard.card_now.Object.transform.position.y,
                        // 可動カードは場札より上から降って来る
                        boost.Object.transform.position.y + 50,
                        boost.Object.transform.position.y + 28
                    )
                );

                // The back-card scale is reset right away, not after the jump ends.
                boost.ResetBackCard_Scale();
            }
        }
    }

    [ContextMenu("Same Card")]
    public void SameFieldCard()
    {
        // Editor menu helper that sets every non-character card in Cards to 4.
        int index = 4;

        foreach(CardInfo card in Cards)
        {
            if(!card.isCharacter) {
            card.SetNumber(index);
            }
        }
    }

    /// <summary>
    /// キャラIDとスキルユニットカードのindexから、カードデータを作る。
    /// </summary>
    public CardData GetCardDataFromCharaId(int charaId, int index_unit)
    {
        // charaId is used as a position in the first sheet's list, not looked up as a key.
        CharaMaster charaMaster = DataLoader.GetMasterData<CharaMaster>();
        return new CardData(
            null,
            charaMaster.sheets[0].list[charaId],
            index_unit,
            CardData.USECARDTYPE.SKIILL_UNIT,
            SingletonMonoBehaviour<CommonDataManager>.Instance.m_UserID
        );
    }

    public CardData GetFriendCardData()
    {
        // Always returns the normal friend card data.
        return GetFriendCardData_Normal();
    }
}
