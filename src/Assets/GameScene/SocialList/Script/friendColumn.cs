/*
 * Drives one row of the social friend lists. A caller fills it through setFriendStatus or
 * setFriendADVStatus and registers up to three callbacks. Taps forward the stored row index and
 * name, or the whole friend record, to those callbacks. toggleFollow sends a follow or unfollow
 * request. On success it flips IsFollow, relabels the button, then requests the follow counts and
 * fires the network-end callback only if that request also succeeds. Each request is wrapped by
 * the load effect's startConnect and endConnect.
 */
using UnityEngine;

public class FriendColumn : MonoBehaviour {
	/// <summary>
	/// The background tap receives the whole record, the action button receives row index and name,
	/// and the network-end callback receives nothing.
	/// </summary>
	public delegate void FriendColumnBgPushDel(CommonDataManager.cls_oneFriendData data);
	public delegate void FriendColumnPushBtnDel(int idx, string name);
	public delegate void FriendColumnNwEndDel();

	public enum ColumnType
	{
		FOLLOW_LIST,		// フォロー
		FOLLOWER_LIST,		// フォロワー
		SEARCH_LIST,		// 検索
		ADV_FOLLOW_LIST,	// アドベンチャーフォロー
	};

	public UILabel m_FollowBtnLabel;		// フォロー表記ラベル
	/// <summary>
	/// Set only by the two set methods; the tap and follow methods dereference it, so one of those
	/// must run first.
	/// </summary>
	private CommonDataManager.cls_oneFriendData m_data;
	public UILabel m_FriendName;			// 名前
	public UILabel m_FriendID;				// ID
	public UILabel m_LastLogin;				// 最終ログイン
	public UILabel m_FriendLevel;			// フレンドレベル
	public UISprite m_CharaSprite;			// キャラアイコンスプライト
	public UILabel m_CharaLevel;			// キャラレベル

	public ListIcon2 m_CharaIcon;			// アイコン

	public IconLongTap m_IconLT;			// ロングタップ
	private FriendColumnPushBtnDel m_push_del;
	private FriendColumnBgPushDel m_push_bg_del;
	private FriendColumnNwEndDel m_nw_end_del;

	public GameObject m_ActBtn;				// 操作ボタン
	public UILabel m_MidLeftLabel;			// 中央左表記
	public UILabel m_FriendType1;
	public UILabel m_FriendType2;
	public GameObject m_PointParent;

	private int m_index;
	/// <summary>
	/// Copied from the record at setup and afterwards changed only by successful follow requests;
	/// the record's own m_IsFollow is not updated.
	/// </summary>
	public bool IsFollow { get; set; }

	void Start () 
	{
	}
	public void setBtnPushDel(FriendColumnPushBtnDel del)
	{
		m_push_del = del;
	}
	public void setBgPushDel(FriendColumnBgPushDel del)
	{
		m_push_bg_del = del;
	}
	public void setNwEndDel(FriendColumnNwEndDel del)
	{
		m_nw_end_del = del;
	}
	/// <summary>
	/// Standard list row: last login as relative time, follow button text from IsFollow, and the
	/// card icon tagged with the row index.
	/// </summary>
	public void setFriendStatus(SubMenuBase parent, int idx, CommonDataManager.cls_oneFriendData data, ColumnType type = ColumnType.FOLLOW_LIST)
	{
		m_data = data;
		m_index = idx;
		m_FriendName.text = m_data.m_Name;
		m_FriendID.text = "ID: " + m_data.m_UserId;
		m_LastLogin.text = calcLastLoginTime(m_data.m_LastLogin);

		m_FriendLevel.text = m_data.m_LV.ToString();
		IsFollow = m_data.m_IsFollow;
		setBtnText();

		m_CharaIcon.SetCharaParam_Card(idx, m_data.m_Card, m_data.m_Card.M_UsedNo);
		m_IconLT.m_UserId = m_data.m_UserId;
	}
	public void setFriendADVStatus(int idx, CommonDataManager.cls_oneFriendData data)
	{
		m_data = data;
		m_index = idx;
		m_FriendName.text = m_data.m_Name;
		m_FriendID.text = "ID: " + m_data.m_UserId;
		IsFollow = m_data.m_IsFollow;
		// This layout reuses the last-login label to show helper points.
		m_LastLogin.text = string.Format(Localization.Get("Adventure_FriendSel_Point"), m_data.m_HelperPoint);
		// A point value of zero or less hides the point display.
		m_PointParent.SetActive(m_data.m_HelperPoint > 0);
		m_FriendLevel.text = m_data.m_LV.ToString();
		m_CharaIcon.SetCharaParam_Card(idx, m_data.m_Card, m_data.m_Card.M_UsedNo);
		m_IconLT.m_UserId = m_data.m_UserId;
		// This layout toggles type labels instead of setting the follow button text.
		setADVHelperText();
	}

	/// <summary>
	/// Picks the largest whole unit only. For example, 1 day 5 hours gives "1日前", 3 h 20 min gives
	/// "3時間前", and 45 s gives "0分前". The span is measured against local DateTime.Now.
	/// </summary>
	string calcLastLoginTime(System.DateTime time)
	{
		string ret = string.Empty;
		System.TimeSpan d = System.DateTime.Now - time;
		if (d.Days > 0)
		{
			ret = d.Days.ToString() + "日前";
		}
		else if (d.Hours > 0)
		{
			ret = d.Hours.ToString() + "時間前";
		}
		else
		{
			ret = d.Minutes.ToString() + "分前";
		}

		return ret;
	}

	void setCharaIcon(int charaID)
	{
		CharaMaster masterChara = DataLoader.GetMasterData<CharaMaster>();
		// charaID indexes the first sheet's list directly, with no range check.
		CharaMaster.Param charaParam = masterChara.sheets[0].list[charaID];

		// アイコン
		m_CharaSprite.spriteName = System.IO.Path.GetFileName(charaParam.iconTexName);		// 画像の切り替え

	}

	// タップしたキャラ使用
	public void pushActionBtn()
	{
		// Without a registered callback the tap does nothing.
		if (m_push_del != null)
		{
			m_push_del(m_index, m_data.m_Name);
		}
	}
	// フレンド情報開く
	public void pushActionBg()
	{
		LHDebug.Log("push bg Action Del");

		// At tutorial progress 6 the quest footer is re-enabled, if present, before the callback
		// runs.
		if (NetworkManager.Instance.Auth.TutorialProgress == 6)
		{
			if (QuestfooterControl.Instance != null)
			{
				QuestfooterControl.Instance.setFooterEnable(true);
			}
			LHDebug.LogWarning("push bg Action Del + NetworkManager.Instance.Auth.TutorialProgress");
		}


		if (m_push_bg_del != null)
		{
			m_push_bg_del(m_data);
		}
	}

	public void setIconDrawState(CommonDataManager.E_FRIEND_SORT_TYPE type)
	{
		CommonDataManager.E_SORT_TYPE iconSortType = CommonDataManager.E_SORT_TYPE.SORT_4_Level;
		// Cost, HP, attack and type each get their own icon draw mode; every other friend sort,
		// including rare, falls back to level.
		switch (type)
		{
		case CommonDataManager.E_FRIEND_SORT_TYPE.SORT_0_COST:
			iconSortType = CommonDataManager.E_SORT_TYPE.SORT_3_Cost;
			break;
		case CommonDataManager.E_FRIEND_SORT_TYPE.SORT_1_HP:
			iconSortType = CommonDataManager.E_SORT_TYPE.SORT_7_HP;
			break;
		case CommonDataManager.E_FRIEND_SORT_TYPE.SORT_2_Level:
			iconSortType = CommonDataManager.E_SORT_TYPE.SORT_4_Level;
			break;
		case CommonDataManager.E_FRIEND_SORT_TYPE.SORT_3_Rare:
			iconSortType = CommonDataManager.E_SORT_TYPE.SORT_4_Level;
			break;
		case CommonDataManager.E_FRIEND_SORT_TYPE.SORT_4_ATK:
			iconSortType = CommonDataManager.E_SORT_TYPE.SORT_8_Attack;
			break;
		case CommonDataManager.E_FRIEND_SORT_TYPE.SORT_5_Regist:
			iconSortType = CommonDataManager.E_SORT_TYPE.SORT_4_Level;
			break;
		case CommonDataManager.E_FRIEND_SORT_TYPE.SORT_6_Attr:
			iconSortType = CommonDataManager.E_SORT_TYPE.SORT_4_Level;
			break;
		case CommonDataManager.E_FRIEND_SORT_TYPE.SORT_7_Login:
			iconSortType = CommonDataManager.E_SORT_TYPE.SORT_4_Level;
			break;
		case CommonDataManager.E_FRIEND_SORT_TYPE.SORT_8_Type:
			iconSortType = CommonDataManager.E_SORT_TYPE.SORT_6_Type;
			break;
		case CommonDataManager.E_FRIEND_SORT_TYPE.SORT_9_FOLLOW:	// 未使用
			iconSortType = CommonDataManager.E_SORT_TYPE.SORT_4_Level;
			break;
		}
		m_CharaIcon.setDrawParam(iconSortType);

		// The new badge and favorite mark are cleared for every sort type.
		m_CharaIcon.M_NEW.gameObject.SetActive(false);
		m_CharaIcon.FavoriteCheck = false;
	}

	// トグルフォロー
	public void toggleFollow()
	{
		if (IsFollow)
		{
			connectFollowCancel();
		}
		else
		{
			connectFollowApply();
		}
	}

	void setBtnText()
	{
		string key = IsFollow ? "Friend_FollowRelease" : "Friend_Follow";

		m_FollowBtnLabel.text = Localization.Get(key);
	}

	void setHelperText()
	{
		string key = IsFollow ? "Adventure_FriendSel_Point_Follow" : "Adventure_FriendSel_Point_Helper";

		m_MidLeftLabel.text = Localization.Get(key);
	}

	void setADVHelperText()
	{
		// Exactly one of the two type labels is visible.
		m_FriendType1.gameObject.SetActive(!IsFollow);
		m_FriendType2.gameObject.SetActive(IsFollow);
	}

	void connectFollowApply()
	{
		FriendNetwork network = new FriendNetwork();
		// endConnect is the first step of the callback, so the load effect closes whatever the
		// result.
		SingletonMonoBehaviour<LoadEffectManager>.Instance.startConnect();

		network.StartNwCmdFriendApply(m_data.m_UserId, (NetworkManager.Result result) =>
		{
			SingletonMonoBehaviour<LoadEffectManager>.Instance.endConnect(null);

			// Only success and the follower limit are handled; any other error leaves IsFollow
			// unchanged and shows nothing here.
			if( result.Error == NetworkError.NoError )
			{
				IsFollow = true;
				setBtnText();
				connectReloadTopInfo();
			}
			else if( result.Error == NetworkError.FollowerCountMax )		// フォロワー上限対策
			{
				// The target friend's name is inserted into the localized limit message.
				string errStr = string.Format(Localization.Get("NwError_FollowerCountMax"), m_data.m_Name );
				SingletonMonoBehaviour<NwErrorManager>.Instance.setCommonErrorWindow(errStr, "フォロワー上限");

			}
		});
	}

	void connectFollowCancel()
	{
		FriendNetwork network = new FriendNetwork();
		SingletonMonoBehaviour<LoadEffectManager>.Instance.startConnect();
		// No failure branch here; on any error the row keeps its follow state.
		network.StartNwCmdFriendCancel(m_data.m_UserId, (NetworkManager.Result result) =>
		{
			SingletonMonoBehaviour<LoadEffectManager>.Instance.endConnect(null);
			if (result.Error == NetworkError.NoError)
			{
				IsFollow = false;
				setBtnText();
				// The counts request runs only after the follow state has changed successfully.
				connectReloadTopInfo();
			}
		});
	}

	// フレンドトップ側の情報を更新
	void connectReloadTopInfo()
	{
		FriendNetwork network = new FriendNetwork();
		SingletonMonoBehaviour<LoadEffectManager>.Instance.startConnect();
		// A second, nested request with its own load effect bracket; a failure here skips the
		// network-end callback, but the follow change already shown stays in place.
		network.StartNwCmdFriendFollowNum((NetworkManager.Result result) =>
		{
			SingletonMonoBehaviour<LoadEffectManager>.Instance.endConnect(null);
			if (result.Error == NetworkError.NoError)
			{
				if (m_nw_end_del != null)
				{
					m_nw_end_del();
				}
			}
		});
	}
}
