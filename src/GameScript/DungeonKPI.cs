/*
 * Builds analytics events for a dungeon run and hands them to KpiSendWrapper.SendEvent: a
 * stage-start event when a solo or multiplayer run begins, a wave-end event for each cleared wave,
 * and a stage-end event when the run is cleared or failed. The static isDungeonStarted flag ties
 * these together. Each start method sets it, and the end and wave methods send nothing unless it
 * is set. Each end method that sends also clears it, so a run reports at most one end event. The
 * response kept from the solo start supplies the opponent card ids for wave events.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class DungeonKPI {
  /// <summary>
  /// Gate for every end and wave report; both start methods set it, and each end method that sends
  /// clears it.
  /// </summary>
  public static bool isDungeonStarted = false;
  /// <summary>
  /// Response from the last solo start. The multiplayer start leaves it untouched, so GetOppCardIds
  /// reads whatever the last solo start stored, or returns nothing while it is null.
  /// </summary>
  static NwCmdDungeonStart.OutParam dungeonData;
  /// <summary>
  /// Reset to false at each start; when it is true at clear time, GetFriendRequest reports freeGot
  /// ahead of the follow check.
  /// </summary>
  public static bool isFriendRequest = false;
  /// <summary>
  /// Reset at each start; the fail methods read it to choose end status 2 instead of 3.
  /// </summary>
  public static bool isGiveup = false;

  public static void DungeonStart(int areaMasterId, int stageMasterId, string helpId, int deckId, NwCmdDungeonStart.OutParam data) {
    dungeonData = data;
    isDungeonStarted = true;
    isFriendRequest = false;
    isGiveup = false;
    int staminaCost = StageManager.GetStaminaCost();
    int random = 0;
    // Takes the largest _08 over all waves, e.g. waves with 1, 2 and 3 give 3; with no waves the
    // value stays 0.
    foreach(NwDataWave waveData in data._04) {
      random = Mathf.Max(random, waveData._08);
    }
    int deckIndex = SingletonMonoBehaviour<CommonDataManager>.Instance.M_SelectDeck;
    // The list must hold at least five entries because indices 0 to 4 are read below; entry 0 also
    // supplies the leader skill.
    var list = SingletonMonoBehaviour<CommonDataManager>.Instance.GetUseNo_5cards_NowDeck();
    var leaderAbility = SingletonMonoBehaviour<CommonDataManager>.Instance.GetCardData_Use(list[0]);
    var friend = SingletonMonoBehaviour<CommonDataManager>.Instance.m_FriendData.M_selectFriendData;
    var friendCard = friend.m_Card;
    // Total HP counts the deck plus the selected friend's card.
    var deckTotalHp = SingletonMonoBehaviour<CommonDataManager>.Instance.GetDeckTotal_HP(deckIndex) + friendCard.M_HP;
    var kpi = new Kpi.StageStart(
      areaMasterId,
      stageMasterId,
      staminaCost,
      random,
      helpId,
      (friend.m_IsFollow) ? 1 : 0,
      SingletonMonoBehaviour<CommonDataManager>.Instance.GetCharacterID_UseCards(list[0]),
      SingletonMonoBehaviour<CommonDataManager>.Instance.GetCharacterID_UseCards(list[1]),
      SingletonMonoBehaviour<CommonDataManager>.Instance.GetCharacterID_UseCards(list[2]),
      SingletonMonoBehaviour<CommonDataManager>.Instance.GetCharacterID_UseCards(list[3]),
      SingletonMonoBehaviour<CommonDataManager>.Instance.GetCharacterID_UseCards(list[4]),
      friend.m_UnitMastarID,
      leaderAbility.M_L_skillId,
      friendCard.M_L_skillId,
      deckTotalHp
    );
    KpiSendWrapper.SendEvent(kpi);
  }

  public static void DungeonStartMultiplay()
  {
    isDungeonStarted = true;
    isFriendRequest = false;
    isGiveup = false;

    int staminaCost = 0;
    int random = 0;
    // Copies the stage array into a list so Find can pick the entry for the selected stage; with
    // no match, stamina cost and random stay 0.
    var infoList = new List<NwDataMultiStageInfo>(SingletonMonoBehaviour<CommonDataManager>.Instance.m_StageData.m_MultiEventStage_DATA);
    NwDataMultiStageInfo info = infoList.Find(n => n._00 == SingletonMonoBehaviour<CommonDataManager>.Instance.m_StageData.m_SelectStageMasterId);
    if (info != null) {
      staminaCost = info._04;
      random = info._07;
    }
    int deckIndex = SingletonMonoBehaviour<CommonDataManager>.Instance.M_SelectDeck;
    var list = SingletonMonoBehaviour<CommonDataManager>.Instance.GetUseNo_5cards_NowDeck();
    var leaderAbility = SingletonMonoBehaviour<CommonDataManager>.Instance.GetCardData_Use(list[0]);
    // In multiplayer the selected deck's momonga takes the friend's place: its id is reported and
    // its HP is added to the deck total.
    int momongaId = SingletonMonoBehaviour<CommonDataManager>.Instance.m_AllItemData.M_DeckList[deckIndex].m_selectMomongaID;
    var momonga = SingletonMonoBehaviour<CommonDataManager>.Instance.GetMomongaData(momongaId);
    var deckTotalHp = SingletonMonoBehaviour<CommonDataManager>.Instance.GetDeckTotal_HP(deckIndex) + momonga.M_HP;
    // There is no helper here, so the help id is "0", the follow flag is 0 and the friend leader
    // skill is -1.
    var kpi = new Kpi.StageStart(
      SingletonMonoBehaviour<CommonDataManager>.Instance.m_StageData.m_SelectArea,
      SingletonMonoBehaviour<CommonDataManager>.Instance.m_StageData.m_SelectStageMasterId,
      staminaCost,
      random,
      "0",
      0,
      SingletonMonoBehaviour<CommonDataManager>.Instance.GetCharacterID_UseCards(list[0]),
      SingletonMonoBehaviour<CommonDataManager>.Instance.GetCharacterID_UseCards(list[1]),
      SingletonMonoBehaviour<CommonDataManager>.Instance.GetCharacterID_UseCards(list[2]),
      SingletonMonoBehaviour<CommonDataManager>.Instance.GetCharacterID_UseCards(list[3]),
      SingletonMonoBehaviour<CommonDataManager>.Instance.GetCharacterID_UseCards(list[4]),
      momongaId,
      leaderAbility.M_L_skillId,
      -1,
      deckTotalHp
    );
    KpiSendWrapper.SendEvent(kpi);
  }

  public static void DungeonClear(NwCmdDungeonClear.OutParam data) {
    if(!isDungeonStarted) {
      return;
    }
    int crystal = 0;
    // Crystals are reported only when reward type _08 is the crystal type, while the 0/1 flag
    // below follows _10 alone.
    if(IsCrystal(data._08)) {
      crystal = data._10;
    }
    var kpi = new Kpi.StageEnd(
      SingletonMonoBehaviour<DeckData>.Instance.curHp,
      1,
      KpiWave.waveId,
      data._06,
      data._04,
      GetDropIds(data._11),
      GetFriendRequest(),
      (data._10 > 0) ? 1 : 0,
      crystal
    );
    KpiSendWrapper.SendEvent(kpi);
    // Clearing the flag makes any later end or wave call for this run send nothing.
    isDungeonStarted = false;
  }

  public static void DungeonClearMultiplayHost(NwCmdMultiplayClear.OutParam data)
  {
    if (!isDungeonStarted)
    {
      return;
    }
    // Exp and coin each add two parts of the response; the coin flag is 1 when the _02 amounts in
    // _13 sum above 0.
    int exp = data._06 + data._17;
    int coin = data._04 + data._16;
    int gettedMaxCoin = 0;
    foreach(var reward in data._13) {
      gettedMaxCoin += reward._02;
    }
    int acquiredCrystal = 0;
    // Crystals sum across _12 and _13, plus _15 only when _14 is positive; e.g. 3 in _12, 2 in _13
    // and 5 in _15 with _14 = 0 give 5.
    acquiredCrystal += GetCrystalNum(data._12);
    acquiredCrystal += GetCrystalNum(data._13);
    if(data._14 > 0) {
      acquiredCrystal += GetCrystalNum(data._15);
    }
    var kpi = new Kpi.StageEnd(
      SingletonMonoBehaviour<DeckData>.Instance.curHp,
      1,
      KpiWave.waveId,
      exp,
      coin,
      GetDropIds(data._08),
      (int)Kpi.FriendRequestStatus.none,
      (gettedMaxCoin > 0) ? 1 : 0,
      acquiredCrystal
    );
    KpiSendWrapper.SendEvent(kpi);
    isDungeonStarted = false;
  }

  public static void DungeonClearMultiplayGuest(NwCmdMultiplayGuestclear.OutParam data)
  {
    if (!isDungeonStarted)
    {
      return;
    }
    // Same sums as the host path, using the guest's fields; the coin flag is always sent as 0.
    int exp = data._06 + data._14;
    int coin = data._04 + data._13;

    int acquiredCrystal = 0;
    acquiredCrystal += GetCrystalNum(data._10);
    // Crystals from _12 count only when _11 is positive.
    if (data._11 > 0)
    {
      acquiredCrystal += GetCrystalNum(data._12);
    }
    var kpi = new Kpi.StageEnd(
      SingletonMonoBehaviour<DeckData>.Instance.curHp,
      1,
      KpiWave.waveId,
      exp,
      coin,
      GetDropIds(data._08),
      (int)Kpi.FriendRequestStatus.none,
      0,
      acquiredCrystal
    );
    KpiSendWrapper.SendEvent(kpi);
    isDungeonStarted = false;
  }

  static bool IsCrystal(int data) {
    const int crystalType = 2;
    return data == crystalType;
  }

  /// <summary>
  /// Sums the _02 amount of each item whose _00 is the crystal type, e.g. items (2,5), (1,3) and
  /// (2,1) give 6; an empty array gives 0.
  /// </summary>
  static int GetCrystalNum(NwDataRewardItem[] data) 
  {
    int acquiredCrystal = 0;
    foreach (var item in data)
    {
      if (IsCrystal(item._00))
      {
        acquiredCrystal += item._02;
      }
    }
    return acquiredCrystal;
  }

  public static void DungeonFail() {
    if(!isDungeonStarted) {
      return;
    }
    List<int> list = new List<int>();
    // A failed run sends no drops and zero exp, coin, flag and crystals; the status is 2 when
    // isGiveup is set and 3 otherwise.
    var kpi = new Kpi.StageEnd(
      SingletonMonoBehaviour<DeckData>.Instance.curHp,
      (isGiveup) ? 2 : 3,
      KpiWave.waveId,
      0, 0,
      list.ToArray(),
      (int)Kpi.FriendRequestStatus.none, 0, 0
    );
    KpiSendWrapper.SendEvent(kpi);
    isDungeonStarted = false;
  }

  /// <summary>
  /// Builds the same event as DungeonFail under the same gate.
  /// </summary>
  public static void DungeonFailMultiplay() {
    if(!isDungeonStarted) {
      return;
    }
    List<int> list = new List<int>();
    var kpi = new Kpi.StageEnd(
      SingletonMonoBehaviour<DeckData>.Instance.curHp,
      (isGiveup) ? 2 : 3,
      KpiWave.waveId,
      0, 0,
      list.ToArray(),
      (int)Kpi.FriendRequestStatus.none, 0, 0
    );
    KpiSendWrapper.SendEvent(kpi);
    isDungeonStarted = false;
  }

  /// <summary>
  /// Only cleared waves are reported here, and the run flag stays set so later waves and the end
  /// event still go out.
  /// </summary>
  public static void WaveEnd(int waveId, int attackTurns, int cardsUsed, int secsPlayed, int totalDamageGive, int totalDamageGet) {
    if(!isDungeonStarted) {
      return;
    }
    KpiSendWrapper.SendEvent(new Kpi.WaveEnd(
      (int)Kpi.WaveClearStatus.cleared, // クリアしたので
      waveId,
      attackTurns,
      cardsUsed,
      secsPlayed,
      totalDamageGive,
      totalDamageGet,
      SingletonMonoBehaviour<DeckData>.Instance.curHp,
      GetOppCardIds(waveId)
    ));
  }

  /// <summary>
  /// Collects the _01 id of each dropped unit, keeping array order.
  /// </summary>
  static int[] GetDropIds(NwDataPlayerUnit[] data) {
    var list = new List<int>();
    foreach(var item in data) {
      list.Add(item._01);
    }
    return list.ToArray();
  }

  /// <summary>
  /// Keeps entries of the stored start response whose wave number _08 equals waveId and skips
  /// negative _00 values; with no stored response the result is empty.
  /// </summary>
  static int[] GetOppCardIds(int waveId) {
    var list = new List<int>();
    if(dungeonData != null) {
      foreach(var item in dungeonData._04) {
        if(waveId == item._08 && 0 <= item._00) {
          list.Add(item._00);
        }
      }
    }
    return list.ToArray();
  }

  /// <summary>
  /// Precedence is freeGot if the flag is set, then freeRequest when the selected friend is
  /// followed, else none.
  /// </summary>
  static int GetFriendRequest() {
    if(isFriendRequest) {
      return (int)Kpi.FriendRequestStatus.freeGot;
    }
    if(SingletonMonoBehaviour<CommonDataManager>.Instance.m_FriendData.M_selectFriendData.m_IsFollow) {
      return (int)Kpi.FriendRequestStatus.freeRequest;
    }
    return (int)Kpi.FriendRequestStatus.none;
  }
}
