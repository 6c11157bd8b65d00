/*
 * Shows the gacha result screen. For a multi-draw, PreProcess builds a table of GachaResultIcon
 * entries; for a single draw, it fills one ListIcon2 and opens it in the StetasView detail panel.
 * After the fade-in, the action button is enabled, and IconAllOpen decides what a press does:
 * while it is false the icons are forced open, and once it is true the screen fades out. On
 * fade-out every drawn card is added to CommonDataManager and the rare or friend gacha top is
 * reopened. For a single draw, closing the detail panel calls the same handler through a
 * CloseEvent subscription, which is removed on return.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class SubMenu_SHOP7_GachaResult : SubMenuBase
{
	[SerializeField]	private	GameObject		m_ManyParent;
	[SerializeField]	private	UITable			m_ManyTable;

	[SerializeField]	private	UIButton		m_ActionBtn;

	[SerializeField]	private	GameObject		m_DetailEffectPrefs;
	[SerializeField]	private	ListIcon2	m_Icon;
	private	GachaDetailEffect	m_DetailEffect;

  [SerializeField] private GameObject m_Guidance;

  public UILabel m_TitleLabel;			// タイトル
  public UILabel m_TitleLabel_Shadow;			// タイトル
  
  public float m_NextIconOpenWaitTime;

  public UILabel m_CanGachaCount;

	/// <summary>
	/// Set in Awake to this GameObject; Instance exposes the GameObject, not the component.
	/// </summary>
	private static GameObject m_instance;
	bool		IconAllOpen {get;set;}
	bool		IsMany {get;set;}
  public static GameObject Instance{ get { return m_instance; }}

  protected override void Awake(){base.Awake(); m_instance = gameObject;}	//固有の初期化はStart()に書く
  protected override void Start(){base.Start();}

  ////////////////////////////////////////////////////////////////
  // move events
  public override void PreProcess()	
  {
		base.PreProcess();

    m_ActionBtn.enabled = false;
    // Reset before building, but both build paths set it back to true before the fade-in ends.
    IconAllOpen = false;

    setGachaResultStatus();

    // The action button becomes usable only after the fade-in completes.
    SingletonMonoBehaviour<MainMenu>.Instance.FadeIn_Black(1f, () =>	{
      m_ActionBtn.enabled = true;
      if( SingletonMonoBehaviour<ShopManager>.Instance.IsMany ) {
        StartCoroutine(openIconAnim());
        return;
      }
      StartCoroutine(openOneAnim());
    });
  }

  public override void PostProcess()
  {
    base.PostProcess();

    // Re-enables back navigation when leaving this screen.
    SingletonMonoBehaviour<MainMenu>.Instance.M_BackEneable = true;
  }
		
  public override void InitButtons(int stageNo) {}

  System.Collections.IEnumerator GotoGachaTopFadeWait()
  {
    // The fade-out callback sets this flag, and the loop below polls it once per frame.
    bool fade_end = false;

    m_ActionBtn.enabled = false;
    SingletonMonoBehaviour<MainMenu>.Instance.FadeOut_Black(0.3f, () => {
        fade_end = true;
        });
    while(!fade_end) yield return null;

    // 展開したガチャ結果を反映する
    addGetCards();

    // ガチャトップへ戻る
    SingletonMonoBehaviour<ShopManager>.Instance.IsFadeTrans = true;
    // Returns to the gacha top that matches the currency type; other types open neither top.
    switch( SingletonMonoBehaviour<ShopManager>.Instance.SelGachaType ) {
      case ShopManager.GachaType.RareOne:
      case ShopManager.GachaType.RareMany:
        SubMenu_SHOP0_Menu.Instance.OnPushButton1_RareGacha();
        break;
      case ShopManager.GachaType.FriendOne:
      case ShopManager.GachaType.FriendMany:
        SubMenu_SHOP0_Menu.Instance.OnPushButton2_FriendGacha();
        break;
    }

    SingletonMonoBehaviour<MainMenu>.Instance.SetHide_HeaderAndFooter(false);
    // Only single draws subscribed cbOneDetailCloseEvent, so only they unsubscribe and hide the
    // panel.
    if( !SingletonMonoBehaviour<ShopManager>.Instance.IsMany ) {
      SingletonMonoBehaviour<StetasView>.Instance.CloseEvent -= cbOneDetailCloseEvent;
      SingletonMonoBehaviour<StetasView>.Instance.gameObject.SetActive(false);
    }
  }


  System.Collections.IEnumerator openIconAnim()
  {
    while( SingletonMonoBehaviour<MainMenu>.Instance.IsMenuMove ) yield return null;

    // Runs after MainMenu stops moving, then forces each icon open.
    for( int i=0 ; i<m_btns.Count ; ++i ) {
      GachaResultIcon icon = m_btns[i].GetComponent<GachaResultIcon>();
      icon.forceIconOpen();
    }

    yield return null;

    showGachaCountText();

    IconAllOpen = true;
  }

  void skipOpenAnim()
  {
    // Stops openIconAnim if it is still waiting, so the icons are not opened twice.
    StopAllCoroutines();

    for( int i=0 ; i<m_btns.Count ; ++i ) {
      GachaResultIcon icon = m_btns[i].GetComponent<GachaResultIcon>();
      icon.forceIconOpen();
    }

    showGachaCountText();

    IconAllOpen = true;
  }

  System.Collections.IEnumerator openOneAnim()
  {
    yield return null;
  }

  void cbOneDetailCloseEvent(ListIcon2 icon)
  {
    // Reactivates the panel and then acts as a tap. Because IconAllOpen is already true for single
    // draws, this leads to GotoGachaTopFadeWait.
    SingletonMonoBehaviour<StetasView>.Instance.gameObject.SetActive(true);

    cbPushActionBtn();
  }

  void addGetCards()
  {
    GachaNetwork connect = new GachaNetwork();
    // Every result entry is stored, including index 0.
    for( int i=0 ; i<connect.GetGachaResultInfo.Length ; ++i ) {
      NwDataGacha data = connect.GetGachaResultInfo[i];

      CommonDataManager.cls_OneCardData cd = new CommonDataManager.cls_OneCardData(data._00, 0, data._02, 0,
        0, 0, 1, 0);
      // _01 becomes the card's key for AddOneCardData; level comes from _02, skill level from _03,
      // and extras from _04 to _06.
      cd.M_UsedNo = data._01;
      cd.M_LV = cd.ExpToLv(data._02);
      cd.M_Skill_LV = cd.SkillExpToSkillLv(data._03);
      cd.AddExtra(data._04, data._05, data._06);
      // Every stored card is marked new here, while createOneResult sets its display flag from
      // _07.
      cd.m_NewCheck = true;
      // Acquisition time is the device's local time as text.
      string nowTime = System.DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss");
      cd.M_GetTime = nowTime;
      SingletonMonoBehaviour<CommonDataManager>.Instance.AddOneCardData(cd.M_UsedNo, cd);
    }
  }

  public void cbPushActionBtn()
  {
    if(IconAllOpen) {
      StartCoroutine(GotoGachaTopFadeWait());
      return;
    }
    skipOpenAnim();
  }

  public void setGachaResultStatus()
  {
    ShopManager.GachaData data = SingletonMonoBehaviour<ShopManager>.Instance.SelGachaData;

    // title
    string str = data.m_Name;
    m_TitleLabel.text = str;
    m_TitleLabel_Shadow.text = str;

    IsMany = SingletonMonoBehaviour<ShopManager>.Instance.IsMany;
    if(IsMany) {
      m_ManyParent.SetActive(true);
      createManyResultList();
    }
    else {
      m_ManyParent.SetActive(false);
      createOneResult();
    }
  }
  private void createManyResultList()
  {
    DereatBtns();
    m_Guidance.SetActive(true);
    GachaNetwork connect = new GachaNetwork();
    for( int i=0 ; i<connect.GetGachaResultInfo.Length ; ++i ) {
      // m_btns[i] matches result index i only if m_btns is empty when filling starts.
      m_btns.Add(NGUITools.AddChild(m_ManyTable.gameObject, m_stageButtonPrefab));
      GachaResultIcon icon = m_btns[i].GetComponent<GachaResultIcon>();
      icon.setData(i, connect.GetGachaResultInfo[i]);
    }

    // インスペクタ上では自動適応できるが機能しないので絶対に必要
    m_ManyTable.Reposition();

    // Kept hidden until showGachaCountText activates it.
    m_CanGachaCount.gameObject.SetActive(false);

    // Opens every icon at once, so IconAllOpen is already true when the fade-in callback runs.
    skipOpenAnim();
  }
  private void createOneResult()
  {
    DereatBtns();
    m_Guidance.SetActive(false);
    GachaNetwork connect = new GachaNetwork();
    // A single draw reads only the first result.
    NwDataGacha data = connect.GetGachaResultInfo[0];
    m_Icon.SetCharaParam_No_ID(0, data._00);

    CommonDataManager.cls_OneCardData card = new CommonDataManager.cls_OneCardData(data._00, 0, data._02, 0,
      0, 0, 1, 0);
    card.M_UsedNo = data._01;
    card.M_LV = card.ExpToLv(data._02);
    card.M_Skill_LV = card.SkillExpToSkillLv(data._03);
    card.AddExtra(data._04, data._05, data._06);
    // Shows the new mark only when _07 equals 1.
    card.m_NewCheck = (data._07==1);

    m_Icon.M_charaDATA = card;
    m_Icon.setDrawParam(CommonDataManager.E_SORT_TYPE.SORT_4_Level);

    // Set at once, so the first press or a panel close goes straight to the fade-out.
    IconAllOpen = true;

    SingletonMonoBehaviour<StetasView>.Instance.ExplanationActive(m_Icon, null);
    SingletonMonoBehaviour<StetasView>.Instance.IsBGEnable = false;
    // Removed again in GotoGachaTopFadeWait.
    SingletonMonoBehaviour<StetasView>.Instance.CloseEvent += cbOneDetailCloseEvent;
  }
  private void showGachaCountText()
  {
    string str = string.Empty;
    // Stays 3 for any gacha type not in the switch.
    int canGachaNum = 3;
    int totalHaveAmount = 0;
    m_CanGachaCount.gameObject.SetActive(true);

    int haveRequiredAmount = SingletonMonoBehaviour<ShopManager>.Instance.getSelGachaUseMoney();
    switch( SingletonMonoBehaviour<ShopManager>.Instance.SelGachaType ) {
      case ShopManager.GachaType.RareOne:
      case ShopManager.GachaType.RareMany:
        totalHaveAmount = SingletonMonoBehaviour<CommonDataManager>.Instance.m_UserData.m_WebMonney;
        // For example, 1500 owned at 300 per draw gives 5. A cost of 0 or less is divided as 1, so
        // the result is the whole balance.
        canGachaNum = totalHaveAmount / ((haveRequiredAmount>0) ? haveRequiredAmount : 1);
        str = string.Format( Localization.Get("Gacha_Result_Rare_Text"), totalHaveAmount );
        break;
      case ShopManager.GachaType.FriendOne:
      case ShopManager.GachaType.FriendMany:
        totalHaveAmount = SingletonMonoBehaviour<CommonDataManager>.Instance.m_UserData.m_FriendPoint;
        canGachaNum = totalHaveAmount / ((haveRequiredAmount>0) ? haveRequiredAmount : 1);
        str = string.Format( Localization.Get("Gacha_Result_Friend_Text"), totalHaveAmount );
        break;
    }

    // The count sentence is appended to the balance sentence.
    str += string.Format( Localization.Get("Gacha_Result_Count_Text"), canGachaNum );

    m_CanGachaCount.text = str;

    m_CanGachaCount.gameObject.SetActive(false);
  }

}
