/*
 * Top screen of the unit mix: it holds the base unit and a list of material used numbers, shows
 * the exp and cost totals, and starts the mix. Awake builds MIX_MAX material slots, and tapping
 * any of them opens the material picker with the base unit and the current list. The picker
 * returns its choice through setMatrix, which refreshes the frames, the warning data, the totals
 * and the button state. OnClickDecision may show a warning first, and GoToResult then plays the
 * effect directly in the tutorial, or sends the mix request and plays it on success. In the final
 * tutorial step, PostProcess sends an end request, and IsPostProcessing holds the transition until
 * it answers.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Linq;

/// <summary>
/// ★素材選ぶとこのトップ★ 2/1
/// </summary>
public class SubMenu_DECK2_UnitMix1_Menu : SubMenuBase
{
	//合成素材の最大数
	private const int MIX_MAX = 10;

	#region Interface

	//キャラ表示枠構造 1/2
	[SerializeField]
	private ListIcon2 m_BaseUnit;										//2O現在、リスト用IconObjRefを継承してるが、将来的に廃止、専用クラスへと移行してみる

	//キャラ表示枠構造 2/2
	[SerializeField]
	private SubMenu_Mix1_BaseFrame m_BaseFrame;

	//素材リスト表示担当
	[SerializeField]
	private SubMenu_Mix1_MatFrame m_MatFrame;

	//経験値合計枠
	[SerializeField]
	private UILabel m_ExpLabel;

	//必要ゴールド合計枠
	[SerializeField]
	private UILabel m_mixMoney;

	//リストコントロールオン！
	[SerializeField]
	private ListControl m_ListControlWarning;
	//対象リストコントロール
	[SerializeField]
	private ListControl m_ListControlResult;

	//警告担当
	[SerializeField]
	private SubMenu_Mix1_Warning m_SubMenu_Mix1_Warning;

	//ベースユニット選択用リストメニュープレハブ
	[SerializeField]
	private GameObject m_Menu_UnitListBase_prefab;
	/// <summary>
	/// Filled by the IE_MenuLoad callback and null until then, which is how PreProcess knows to
	/// load it only once.
	/// </summary>
	private GameObject m_Menu_UnitListBase;

	//素材ユニット選択用リストメニュー。初めて開くときはLVスライダーが見えなくてもいいようにコンストラクタで物理挿入したい
	[SerializeField]
	private GameObject m_Menu_UnitListMat_prefab;
	private GameObject m_Menu_UnitListMat;

	//合成演出メニュー。
	[SerializeField]
	private GameObject m_Menu_MixEffect_prefab;
	private GameObject m_Menu_MixEffect;

	//合成決定ボタン
	[SerializeField]
	private UISprite m_OK_ButtonSprite;
	[SerializeField]
	private BoxCollider m_OK_ButtonCollider;
	[SerializeField]
	private UILabel m_CoinCnt;
	[SerializeField]
	private TweenColor m_CoinCntTween;

	/// <summary>
	/// Guards GoToResult against double submission; it is cleared in PreProcess and after a failed
	/// mix request.
	/// </summary>
	private bool m_LoadActive;

	//合成素材選択リスト
	[SerializeField]
	private List<string> m_MatIconList = new List<string>();

	/// <summary>
	/// チュートリアルかどうか。外部からも参照する
	/// </summary>
	[SerializeField]
	private bool isTutorial = false;

	/// <summary>
	/// Stays false while the tutorial end request is pending, and IsPostProcessing reports busy
	/// until it becomes true.
	/// </summary>
	private bool m_NwTutorialCorect = false;//チュートリアルだったら通信終わったか見に行くやつ
	#endregion

	/// <summary>
	/// Last computed totals; M_Money is compared with the player's coins in ButtonWorning.
	/// </summary>
	[SerializeField]
	private int M_Exp { get; set; }
	[SerializeField]
	private int M_Money { get; set; }
	//チュートリアルかどうか。外部参照
	public bool IsTutorial
	{
		get { return isTutorial; }
		set { isTutorial = value; }
	}

	#region ■ Monobehaiviourあれこれ
	protected override void Awake()
	{
		base.Awake();

		// Totals start at 0 before any base unit is set.
		m_ExpLabel.text = "0";
		m_mixMoney.text = "0";

		//素材遷移を先に明けて初期化しておく口実 ややこしい
		//要素すべてどっか1つ初期化できればいいと思ってた
		this.MenuLink<SubMenu_DECK2_UnitMix1>();
		List<ListIcon2> lis = new List<ListIcon2>();
		// Each slot is wired to OnClickMatUnit, which ignores the tapped icon, so any slot opens
		// the same material picker.
		for (int i = 0; i < MIX_MAX; i++)
		{
			GameObject prefab = Instantiate(m_stageButtonPrefab) as GameObject;
			ListIcon2 li = prefab.GetComponent<ListIcon2>();
			li.AddClickSingleEvent(OnClickMatUnit);

			lis.Add(li);
		}
		m_MatFrame.SetIcons(lis);
	}

	protected override void Start()
	{
		base.Start();

		//デッキ一覧メニューに自分を登録しに行く
		SubMenu_DECK0_Menu.Instance.SetMenu_MixMenu(this);
	}
	protected override void OnEnable()
	{
		base.OnEnable();
		//ステータスView終了時のコールバックを設定
		StetasView sv = StetasView.Instance;
		if (sv != null)
		{
			// A new delegate to the same method on the same target compares equal, so the removal
			// in OnDisable detaches this one.
			sv.CloseEvent += new CloseEventFuncHandler(StetasDisableEvent);
		}
	}

	protected override void OnDisable()
	{
		base.OnDisable();
		//ステータスView終了時のコールバックを解除
		StetasView sv = StetasView.Instance;
		if (sv != null)
		{
			sv.CloseEvent -= new CloseEventFuncHandler(StetasDisableEvent);
		}
	}
	#endregion

	public override void InitButtons(int stageNo)
	{
		LHDebug.Log("InitButtons : " + gameObject);
	}
	/// <summary>
	/// 前処理オーバーライド
	/// </summary>
	public override void PreProcess()
	{
		base.PreProcess();

		//フッター
		FooterScroolText.Instance.Reset(FooterScroolText.TEXT_TAG._12_MIX_TOP);

		//各サブメニューを読み込む
		if (m_Menu_UnitListBase_prefab != null && m_Menu_UnitListBase == null)
		{
			StartCoroutine(IE_MenuLoad(m_Menu_UnitListBase_prefab, (GameObject ret) => { m_Menu_UnitListBase = ret; }));
		}
		if (m_Menu_UnitListMat_prefab != null && m_Menu_UnitListMat == null)
		{
			StartCoroutine(IE_MenuLoad(m_Menu_UnitListMat_prefab, (GameObject ret) => { m_Menu_UnitListMat = ret; }));
		}
		if (m_Menu_MixEffect_prefab != null && m_Menu_MixEffect == null)
		{
			StartCoroutine(IE_MenuLoad(m_Menu_MixEffect_prefab, (GameObject ret) => { m_Menu_MixEffect = ret; }));
		}

		// Reopening the screen clears the double-submit guard.
		m_LoadActive = false;

		IsTutorial = false;
		ScrollView_ON();
		// Tutorial steps 2, 7 and 10 each lock scrolling and advance one step. Step 7 also zeros
		// the cost label and refreshes the button, so the mix can be confirmed without coins.
		if(MenuTutorialControl.Instance.M_RevMasterTag == "UNIT_MIX_2")
		{
			IsTutorial = true;
			ScrollView_OFF();
			MenuTutorialControl.Instance.SetTutorial("UNIT_MIX_3");
		}
		if (MenuTutorialControl.Instance.M_RevMasterTag == "UNIT_MIX_7")
		{
			IsTutorial = true;
			M_Money = 0;
			m_mixMoney.text = M_Money.ToString();
			ButtonWorning();
			ScrollView_OFF();
			MenuTutorialControl.Instance.SetTutorial("UNIT_MIX_8");
		}
		if (MenuTutorialControl.Instance.M_RevMasterTag == "UNIT_MIX_10")
		{
			IsTutorial = true;
			ScrollView_OFF();
			MenuTutorialControl.Instance.SetTutorial("UNIT_MIX_11");
		}
	}

	public override void PostProcess()
	{
		base.PostProcess();

		// Reset first so the transition waits unless one of the branches below sets it.
		m_NwTutorialCorect = false;

		//途中でキャンセルするとマスターが狂う対策
		if (MenuTutorialControl.Instance.M_RevMasterTag == "UNIT_MIX_11")
		{
			CommonDataManager.Instance.OpenBtn_Deck0Btn_Mix1();
			MenuTutorialControl.Instance.EndTutorial();

			UnitNetWork resultUrlArray = new UnitNetWork();
			LoadEffectManager.Instance.startConnect(0);

			resultUrlArray.StartNwCmdTutorialEndmix((NetworkManager.Result result) => {

				LoadEffectManager.Instance.endConnect();
				//終了フラグ折る
				if (result.Error != NetworkError.Retry)
				{
					m_NwTutorialCorect = true;
				}
			});
		}else{
			m_NwTutorialCorect = true;
		}

	}

	public override bool IsPostProcessing()
	{
		//通信待ちの間は終了扱いにしない
		return m_NwTutorialCorect == false;
	}

	/// <summary>
	/// ベースユニットの選択
	/// </summary>
	public void OnClickBaseUnit()
	{
		//リストメニューへと遷移する
		M_MainMenu.MenuChange(m_Menu_UnitListBase);
	}

	/// <summary>
	/// 素材のタッチ共通部分
	/// </summary>
	/// <param name="icon"></param>
	public void OnClickMatUnit(ListIcon2 icon)
	{
		// The picker receives the base unit and this list, and takes its own copy of the list.
		m_Menu_UnitListMat.GetComponent<SubMenu_DECK2_UnitMix1_Mat>().SetBaseUnit(m_BaseUnit, this.m_MatIconList);
		m_Menu_UnitListMat.GetComponent<SubMenuBase>().SetPrevMenu(m_SubMenu);
		M_MainMenu.MenuChange(m_Menu_UnitListMat);
	}

	/// <summary>
	/// 決定処理
	/// </summary>
	public void OnClickDecision()
	{
		// The warning panel is repositioned before it is checked; the tutorial skips the warning
		// entirely.
		m_SubMenu_Mix1_Warning.Reposition();
		if (IsTutorial)
		{
			GoToResult();
		}
		else
		{
			//警告確認
			if (m_SubMenu_Mix1_Warning.WarningNecessary())
			{
				//警告文を表示した後、ok押したら進む
				m_ListControlWarning.ViewSetWindow_In();
			}
			else
			{
				GoToResult();
			}
		}
	}

	/// <summary>
	/// 警告文からもどってくる用。ふつーに処理つなげた方が速いじゃんｗ
	/// </summary>
	public void OnClickGoToResult()
	{
		GoToResult();
	}
	public void GoToResult()
	{
		//ダブり防衛
		if (m_LoadActive)
		{
			return;
		}
		m_LoadActive = true;

		if (IsTutorial)
		{
			//通信行かずにエフェクト見せる
			m_Menu_MixEffect.GetComponent<SubMenu_DECK2_UnitMix1_Effect>().SetUnit(m_BaseUnit, m_MatIconList);
			M_MainMenu.MenuChange(m_Menu_MixEffect);
		}
		else
		{
			//通信始める
			UnitNetWork resultUrlArray = new UnitNetWork();
			LoadEffectManager.Instance.startConnect(0);

			// The request sends the base unit's used number, the materials and a literal 0. On
			// NoError the effect plays; any other error hides the tutorial view and clears the
			// guard so the player can try again.
			resultUrlArray.StartNwCmd_UnitMix(m_BaseUnit.M_UsedNo, this.m_MatIconList, 0/*expからのレアリティ*/, (NetworkManager.Result result) =>
			{
				LoadEffectManager.Instance.endConnect();

				if (result.Error == NetworkError.NoError)
				{
					m_Menu_MixEffect.GetComponent<SubMenu_DECK2_UnitMix1_Effect>().SetUnit(m_BaseUnit, this.m_MatIconList);
					M_MainMenu.MenuChange(m_Menu_MixEffect);
				}
				else
				{
					MenuTutorialControl.Instance.ViewOff();
					m_LoadActive = false;
				}
			});
		}
	}

	/// <summary>
	/// ベースユニットを受け取って、フレームに着用させる。内部でも受け取る
	/// </summary>
	/// <param name="unit"></param>
	public void SetBaseUnit(ListIcon2 unit)
	{
		// The base unit is removed from the materials before the redraw. Example: materials [A, B,
		// C] with new base B leave [A, C], which setMatrix then applies.
		m_BaseFrame.SetUnit(unit);
		m_BaseUnit = unit;

		//素材にベースが含まれていたら取り消す。ベースが被ってたら１つはベースとして自動で使うから。
		m_MatIconList.RemoveAll(n => n == m_BaseUnit.M_UsedNo);

		//状態保管した素材リストと照合して描画し直す かぶったらベースが素材リストごと初期化されるのをなんとかする
		List<string> save = new List<string>(this.m_MatIconList);
		setMatrix(save);
	}

	/// <summary>
	/// SubMenu_DECK2_UnitMix1_Matから素材更新情報を受け取る
	/// </summary>
	public void setMatrix(List<string> _SelectNo)
	{
		//素材数オーバー
		if (_SelectNo.Count > MIX_MAX)
		{
			// Too many materials only logs an error; the list is still applied below.
			Debug.LogError("選択　素材数　オーバー");
		}

		//基礎情報消えてる
		if(m_BaseUnit == null)
		{
			// Without a base unit nothing is updated, and the incoming list is dropped.
			Debug.LogWarning("ベース　未受け取り");
			return;
		}

		//フレーム表示更新
		m_MatFrame.SetUnit(_SelectNo);
		// Stores a copy, so later changes to the caller's list do not reach this one.
		m_MatIconList = new List<string>(_SelectNo);//素材リスト更新

		//警告処理に必要な処理
		m_SubMenu_Mix1_Warning.SetUnit(this.m_BaseUnit, this.m_MatIconList);

		//必要ゴールドと経験値更新
		M_Exp = CommonDataManager.Instance.Calc_Mix1_Exp(m_BaseUnit, _SelectNo);
		M_Money = CommonDataManager.Instance.Calc_Mix1_Money(m_BaseUnit, _SelectNo);

		//ラベルに適用
		m_ExpLabel.text = M_Exp.ToString();
		m_mixMoney.text = M_Money.ToString();

		//パッシブ取得の影響を受けるベースユニットに、こちらがキャッシュしてる情報を引き渡し、情報の表示を更新させる
		m_BaseFrame.PredictionUpdate(m_BaseUnit, _SelectNo);

		//ボタン見た目の更新
		ButtonWorning();
	}


	/// <summary>
	/// ステータス（フル）がとじられるときに通る処理。
	/// ステータス閉じられる条件は、２つ。
	/// １．ステータス自動で閉じられた時
	/// ２．待機アイコンの素材の部分を一時外ししたとき
	/// </summary>
	public void StetasDisableEvent(ListIcon2 icon)
	{
		// A material that became a favorite while its status was open is removed, and the frame,
		// totals and button are refreshed. The warning data is updated in every case.
		if(icon.FavoriteCheck)
		{
			//合成素材がお気に入り登録された場合、強制取り外し　素材設定をやり直す
			//リストから削除
			m_MatIconList.RemoveAll(n => n == icon.M_UsedNo);
			//表示リストから削除
			m_MatFrame.SetUnit(m_MatIconList);

			//必要ゴールドと経験値更新
			M_Exp = CommonDataManager.Instance.Calc_Mix1_Exp(m_BaseUnit, m_MatIconList);
			M_Money = CommonDataManager.Instance.Calc_Mix1_Money(m_BaseUnit, m_MatIconList);

			//ラベルに適用
			m_ExpLabel.text = M_Exp.ToString();
			m_mixMoney.text = M_Money.ToString();

			//ボタン見た目の更新
			ButtonWorning();
		}

		//警告処理に必要な処理
		m_SubMenu_Mix1_Warning.SetUnit(this.m_BaseUnit, this.m_MatIconList);
	}

	public void ButtonWorning()
	{
		// Cases are checked in order. An empty list disables the button. The tutorial enables it
		// regardless of coins. Coins below the cost disable it and start the coin tween, for
		// example a cost of 500 against 300 coins. Otherwise it is enabled.
		if(m_MatIconList.Count <= 0)
		{
			//まず選択しろって話で、これが見栄えアレならオフでいいと思う
			m_OK_ButtonCollider.enabled = false;
			m_OK_ButtonSprite.color = Color.gray;
			m_CoinCntTween.enabled = false;
			m_CoinCnt.color = Color.white;
		}else
		if(IsTutorial)
		{
			m_OK_ButtonCollider.enabled = true;
			m_OK_ButtonSprite.color = Color.white;
			m_CoinCntTween.enabled = false;
			m_CoinCnt.color = Color.white;
		}else 
		if (CommonDataManager.Instance.m_UserData.m_GameMonney < M_Money)
		{
			m_OK_ButtonCollider.enabled = false;
			m_OK_ButtonSprite.color = Color.gray;
			m_CoinCntTween.enabled = true;
		}else{
			m_OK_ButtonCollider.enabled = true;
			m_OK_ButtonSprite.color = Color.white;
			m_CoinCntTween.enabled = false;
			m_CoinCnt.color = Color.white;
		}
	}
	#region V4追加処理 - 素材表示初期化

	/// <summary>
	/// 素材選択の初期化(性格には強制再選択待ち)
	/// </summary>
	public void OnClickReset()
	{
		// Only the list is cleared; frames and labels keep their old contents until the next
		// setMatrix.
		m_MatIconList.Clear();
	}
	#endregion
}
