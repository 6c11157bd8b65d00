/*
 * Plays the gacha reveal sequence and then hands control to the result menu. On entry it hides the
 * header and footer and lowers the BGM. When the black fade-in ends, playGachaAnim spawns a
 * stone-drop animator and waits for a tap on the action button. It then plays a detail-start
 * prefab and reveals each drawn card through DropShowChara, which swaps in a GachaDetailEffect and
 * plays a state chosen by rarity. m_CurAnimator is the shared handle that each stage destroys or
 * replaces. GotoResultFadeWait ends the sequence, either at the natural end or from the skip
 * button, which appears after the first tap.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using CybeVex;

/// @SubMenu_SHOP6_GachaEffect
// 「ガチャ演出」シーン
// Animator→最後までアニメ
//  ガチャが引かれてからキャラ情報出現演出

// ActionBtn （演出を先に進める）
// SkipBtn (演出のどこでも押せる）
//   IEnumeratorのストップ、フェードアウト、結果画面移動

public class SubMenu_SHOP6_GachaEffect : SubMenuBase
{
  [SerializeField] private UIButton m_ActionBtn;
  [SerializeField] private UIButton m_SkipBtn;
  [SerializeField] private GameObject m_DropObj;
  [SerializeField] private AnimationClip m_DropAnim;
  [SerializeField] private UI2DSprite m_CharaSpr;
  [SerializeField] private GameObject m_EffectParent;
  /// <summary>
  /// Indexed by m_EffectModeID, so it needs an entry at index 0 for rare gacha and at index 1 for
  /// friend gacha.
  /// </summary>
  [SerializeField] private Animator[] m_DropAnimator;
  /// <summary>
  /// Also indexed by m_EffectModeID, so it must line up entry for entry with m_DropAnimator.
  /// </summary>
  [SerializeField] private GameObject[] m_DetailStartPrefs;
  [SerializeField] private GachaDetailEffect m_DetailEffectPrefs;
  [SerializeField] private float m_FadeTimeBGM;
  /// <summary>
  /// Multiplier on the user's BGM volume while the effect plays; the full user volume is faded back
  /// at the end or on skip.
  /// </summary>
  [SerializeField] private float m_VolBGM;
  [SerializeField] private SoundData m_RareEffectSound;
  [SerializeField] private UI2DSprite m_MenuBG;
  [SerializeField] private Sprite m_MainBG;
  [SerializeField] private Sprite m_EffectBG;
  [SerializeField] private SoundData m_InStone;
  [SerializeField] private SoundData m_BreakStone;
  [SerializeField] private SoundData m_TapStone;
  [SerializeField] private SoundData m_LightEffect;

  /// <summary>
  /// The effect animator currently alive under m_EffectParent; each stage destroys the previous
  /// object or replaces this reference.
  /// </summary>
  private Animator m_CurAnimator;
  /// <summary>
  /// Set by DropAnim and read later by DetailStartAnim, so DropAnim must run first.
  /// </summary>
  private int m_EffectModeID;

  protected override void Awake(){base.Awake();}	//固有の初期化はStart()に書く
  protected override void Start(){base.Start();}

  public bool IsMany {get;set;}
  /// <summary>
  /// Cleared by playGachaAnim before it waits, set by cbPushActionBtn, and polled once per frame.
  /// </summary>
  public bool IsTouch {get;set;}


  // move events
  ////////////////////////////////////////////////////////////////
  public override void PreProcess()
  {
    base.PreProcess();

    // Hides the drop object and the character sprite so only the spawned animators are visible.
    switchGachaEffect();

    SingletonMonoBehaviour<MainMenu>.Instance.SetHide_HeaderAndFooter(true);

    // Both buttons stay disabled until the fade-in finishes; the action button is enabled again
    // only while a tap is awaited.
    m_ActionBtn.enabled = false;
    m_SkipBtn.enabled = false;

    m_MenuBG.nextSprite = m_MainBG;

		// For example, BgmVolume 1.0 and m_VolBGM 0.3 fade the BGM down to 0.3 over m_FadeTimeBGM
		// seconds.
		SingletonMonoBehaviour<SoundManager>.Instance.VolumeFadePlayer( SoundPlayerType.Bgm, ( SingletonMonoBehaviour<CommonDataManager>.Instance.m_SystemData.BgmVolume * m_VolBGM ), m_FadeTimeBGM );

    // The skip button stays hidden until cbPushActionBtn shows it on the first tap.
    m_SkipBtn.gameObject.SetActive(false);
  }

  public override void PostProcess()
  {
    base.PostProcess();
  }

  public override void MenuInEnd()
  {
    // The coroutine starts only once the screen is visible; enabling skip here has no visible
    // effect until the button is shown.
    SingletonMonoBehaviour<MainMenu>.Instance.FadeIn_Black(1f, () => {
        m_SkipBtn.enabled = true;
        StartCoroutine(playGachaAnim());
    });
  }

  public override void InitButtons(int stageNo) {}
  ////////////////////////////////////////////////////////////////

  // work
  ////////////////////////////////////////////////////////////////
	/// @brief 引いたガチャの結果に応じた通知演出を呼ぶ
	private void switchGachaEffect()
	{
    m_DropObj.SetActive(false);
    m_CharaSpr.gameObject.SetActive(false);
	}

	// 演出終了
  System.Collections.IEnumerator GotoResultFadeWait()
  {
    // The fade callback flips this flag, and the loop below polls it once per frame.
    bool fade_end = false;

    // Disabling both buttons keeps a second skip from starting another fade-out while this one
    // runs.
    m_ActionBtn.enabled = false;
    m_SkipBtn.enabled = false;

    SingletonMonoBehaviour<MainMenu>.Instance.FadeOut_Black(0.3f, () => { fade_end = true; });
    while(!fade_end) yield return null;

    // detailアニメの削除
    NGUITools.Destroy(m_CurAnimator.gameObject);
    SubMenu_SHOP0_Menu.Instance.GotoGachaResult();
  }

  System.Collections.IEnumerator DetailStartAnim()
  {
    // Captures the outgoing animator's state before m_CurAnimator is replaced. The first loop then
    // waits until the new animator reports a different state hash, and the second waits until that
    // state has played through once (normalizedTime 1).
    AnimatorStateInfo prevState = m_CurAnimator.GetCurrentAnimatorStateInfo(0);

    // Spawns the detail-start prefab for the mode that DropAnim selected.
    GameObject obj = NGUITools.AddChild(m_EffectParent, m_DetailStartPrefs[m_EffectModeID]);
    m_CurAnimator = obj.GetComponent<Animator>();
    m_CurAnimator.gameObject.SetActive(true);

		SingletonMonoBehaviour<SoundManager>.Instance.Play( SoundPlayerType.Se, m_TapStone);
		
    while(prevState.nameHash ==  m_CurAnimator.GetCurrentAnimatorStateInfo(0).nameHash) yield return null;
    while(m_CurAnimator.GetCurrentAnimatorStateInfo(0).normalizedTime < 1f) yield return null;
  }	

  ////////////////////////////////////////////////////////////////

  // effect
  System.Collections.IEnumerator playGachaAnim()
  {
    GachaNetwork connect = new GachaNetwork();

    // Multi-draw path: the first card is revealed with DropShowChara, and each remaining card with
    // DropManyAnim.
    if( SingletonMonoBehaviour<ShopManager>.Instance.IsMany ) {
      IsTouch = false;

      // 表示するカードの枚数
      int cnt = SingletonMonoBehaviour<ShopManager>.Instance.getSelGachaCount();

      // shard appear
      yield return StartCoroutine(DropAnim());
      // The action button is live only while the tap is awaited.
      m_ActionBtn.enabled = true;
      while(!IsTouch) yield return null;
      m_ActionBtn.enabled = false;

      // 演出1
      NGUITools.Destroy(m_CurAnimator.gameObject);
      yield return StartCoroutine(DetailStartAnim());
      NGUITools.Destroy(m_CurAnimator.gameObject);

      // The effect background stays in place for every card reveal; it is switched back to
      // m_MainBG after the last one.
      m_MenuBG.nextSprite = m_EffectBG;

      // 累積演出
      yield return StartCoroutine(DropShowChara(connect.GetGachaResultInfo[0]));

      // For example, cnt 10 shows index 0 above, then indices 1 to 9 here, with is_last true only
      // for i = 9. With cnt 1 the loop does not run.
      for( int i=1 ; i<cnt ; ++i ) {
        yield return StartCoroutine(DropManyAnim(connect.GetGachaResultInfo[i], i==(cnt-1)));
      }

			// Restores the user's full BGM volume once all cards are shown.
			SingletonMonoBehaviour<SoundManager>.Instance.VolumeFadePlayer( SoundPlayerType.Bgm, SingletonMonoBehaviour<CommonDataManager>.Instance.m_SystemData.BgmVolume, m_FadeTimeBGM );

      m_MenuBG.nextSprite = m_MainBG;

    }
    else {
      IsTouch = false;

      // shard appear
      yield return StartCoroutine(DropAnim());
      m_ActionBtn.enabled = true;
      while(!IsTouch) yield return null;

      // 演出1
      NGUITools.Destroy(m_CurAnimator.gameObject);
      // In this single-draw path the detail-start object is not destroyed here; DetailEffectAnim
      // removes it as its previous animator.
      yield return StartCoroutine(DetailStartAnim());

      // 演出2
      yield return StartCoroutine(DropShowChara(connect.GetGachaResultInfo[0]));


			SingletonMonoBehaviour<SoundManager>.Instance.VolumeFadePlayer( SoundPlayerType.Bgm, SingletonMonoBehaviour<CommonDataManager>.Instance.m_SystemData.BgmVolume, m_FadeTimeBGM );
    }

    // Both paths finish through the same fade-out and menu switch.
    yield return StartCoroutine(GotoResultFadeWait());
  }	

  ////////////////////////////////////////////////////////////////
  // button events

  /// @breif タップで先に進むときに押されるボタン
  public void cbPushActionBtn()
  {
    IsTouch = true;
    // The first tap also reveals the skip button for the rest of the sequence.
    m_SkipBtn.gameObject.SetActive(true);
  }

  /// @breif 演出中に押したらスキップ
  public void cbPushSkipBtn()
  {
    // Stops playGachaAnim and every nested or sound-delay coroutine started on this component, so
    // no later stage or delayed sound runs.
    StopAllCoroutines();
    // Cuts short any fade-in still in progress so the fade-out can start from a known state.
    SingletonMonoBehaviour<MainMenu>.Instance.FadeIn_ForceStop();
    // Silences the rare jingle if it is playing.
    SingletonMonoBehaviour<SoundManager>.Instance.Stop( SoundPlayerType.Jingle );
		SingletonMonoBehaviour<SoundManager>.Instance.VolumeFadePlayer( SoundPlayerType.Bgm, SingletonMonoBehaviour<CommonDataManager>.Instance.m_SystemData.BgmVolume, m_FadeTimeBGM );
    StartCoroutine(GotoResultFadeWait());
  }

  /// @brief ガチャのSE＆演出アニメが出現状態まで
  public IEnumerator DropAnim()
  {
    // Defaults to the rare mode (0) for any gacha type not listed in the switch.
    m_EffectModeID = 0;
    switch(SingletonMonoBehaviour<ShopManager>.Instance.SelGachaType) {
      case ShopManager.GachaType.RareOne:
      case ShopManager.GachaType.RareMany:
        m_EffectModeID = 0;
        break;
      case ShopManager.GachaType.FriendOne:
      case ShopManager.GachaType.FriendMany:
        m_EffectModeID = 1;
        break;
    }
    // Instantiates the chosen drop animator under m_EffectParent; the returned copy becomes
    // m_CurAnimator.
    GameObject obj = NGUITools.AddChild(m_EffectParent, m_DropAnimator[m_EffectModeID].gameObject);
    m_CurAnimator = obj.GetComponent<Animator>();
    m_CurAnimator.gameObject.SetActive(true);

		SingletonMonoBehaviour<SoundManager>.Instance.Play( SoundPlayerType.Se, m_InStone);
    // The break sound plays 0.6 s after the in sound in a parallel coroutine, while this method
    // returns after a fixed 2 s regardless of animation length.
    StartCoroutine(StoneBreakSoundWait());

    yield return new WaitForSeconds (2.0f);
  }

  public IEnumerator StoneBreakSoundWait()
  {
    yield return new WaitForSeconds (0.6f);
    SingletonMonoBehaviour<SoundManager>.Instance.Play( SoundPlayerType.Se, m_BreakStone);
  }

  /// @brief ガチャ複数枚用
  public IEnumerator DropManyAnim(NwDataGacha data, bool is_last)
  {
    // Extra cards use the same reveal as the first card.
    yield return StartCoroutine(DropShowChara(data));
  }

  /// @brief カードアイコンが出るまで
  public IEnumerator DropShowChara(NwDataGacha data)
  {
    // Only _00 and _02 come from the result; the other constructor arguments are fixed. The card
    // is used here for its rarity and for GachaDetailEffect.
    CommonDataManager.cls_OneCardData card = new CommonDataManager.cls_OneCardData(data._00, 0, data._02, 0, 0, 0, 1, 0);

    //Detailアニメ発動（最後の演出で消す）
    yield return StartCoroutine(DetailEffectAnim(card));


    CharaMaster.Rare rare = (CharaMaster.Rare)( card.M_Rera );
    // A rarity whose enum value is 5 or more holds for 5.5 s, which covers the jingle started 1.5
    // s into DetailEffectAnim; any lower rarity holds for 1.0 s before the jingle is stopped.
    yield return new WaitForSeconds( ((int)rare)>=5 ? 5.5f : 1.0f);

    SingletonMonoBehaviour<SoundManager>.Instance.Stop( SoundPlayerType.Jingle );
  }	
	
  /// @brief キャラアイコンの演出アニメ
  IEnumerator DetailEffectAnim(CommonDataManager.cls_OneCardData card)
  {
    CharaMaster.Rare rare = (CharaMaster.Rare)( card.M_Rera );

    // アニメ
    GameObject obj = NGUITools.AddChild(m_EffectParent, m_DetailEffectPrefs.gameObject);
    // The previous animator is destroyed only after the new effect has been spawned and filled
    // with data.
    Animator prevAnim = m_CurAnimator;
    m_CurAnimator = obj.GetComponent<Animator>();
    m_CurAnimator.gameObject.SetActive(true);
    // icon setting
    obj.GetComponent<GachaDetailEffect>().setData(card, true);

    NGUITools.Destroy(prevAnim.gameObject);


		SingletonMonoBehaviour<SoundManager>.Instance.Play( SoundPlayerType.Se, m_LightEffect);
    // Same threshold of 5 as the hold time in DropShowChara.
    if( (int)rare >= 5)
      StartCoroutine(RareEffectSoundWait());

    string animName = string.Empty;
    // State names sit one step below the rarity: Rare_3 plays ..._Rare2, Rare_4 plays ..._Rare3,
    // Rare_5 plays ..._Rare4, and every other rarity plays ..._Rare1.
    switch(rare)
    {
      case CharaMaster.Rare.Rare_3:
        animName = "GachaAnimeResultSet_Rare2";
        break;
      case CharaMaster.Rare.Rare_4:
        animName = "GachaAnimeResultSet_Rare3";
        break;
      case CharaMaster.Rare.Rare_5:
        animName = "GachaAnimeResultSet_Rare4";
        break;
      default:
        animName = "GachaAnimeResultSet_Rare1";
        break;
    }
    yield return StartCoroutine( Play(m_CurAnimator, animName));
  }
  public IEnumerator RareEffectSoundWait()
  {
    // The jingle starts 1.5 s after the light effect sound; DropShowChara stops it after its hold.
    yield return new WaitForSeconds (1.5f);
		SingletonMonoBehaviour<SoundManager>.Instance.Play( SoundPlayerType.Jingle, m_RareEffectSound);
  }
  // animator
  public IEnumerator Play(Animator animator, string pathName, 
    System.Action endEvent = null, int layer = 0, float normalizedTime = 0)
  {
    // The first loop depends on the state hash changing after Play, which shows the requested
    // state has taken effect. The second waits for normalizedTime to reach 1, the end of one pass,
    // and then the optional callback runs.
    AnimatorStateInfo prevState = animator.GetCurrentAnimatorStateInfo(layer);

    animator.Play(pathName, layer, normalizedTime);

    while(prevState.nameHash ==  animator.GetCurrentAnimatorStateInfo(layer).nameHash) yield return null;

    while(animator.GetCurrentAnimatorStateInfo(layer).normalizedTime < 1f) yield return null;

    if(endEvent != null) endEvent();
  }


}
