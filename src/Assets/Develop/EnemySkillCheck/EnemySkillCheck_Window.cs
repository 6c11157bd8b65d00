/*
 * Debug window that lets a tester choose the next enemy skill and active skill, freeze enemy turns
 * and speed up time. Start records the starting scale, turns enemy skill check mode off, resets
 * both sliders and closes the window, then hides the parent when settings disable the debug UI.
 * Battle code calls GetEnemySkillID to take the chosen enemy skill. The toggle handlers write
 * flags into InGameCardManager's debugSetting, and while active skill check is on, Update copies
 * slider changes into the current cards. Open and Close only change the scale, so the object stays
 * active and Update keeps running.
 */
using UnityEngine;

public class EnemySkillCheck_Window : SingletonMonoBehaviour<EnemySkillCheck_Window> 
{
	[Header("スライダー")]
	[SerializeField] private EnemySkillCheck_SliderObject slider_enemySkillID;
	[SerializeField] private ActiveSkillCheck_SliderObject slider_activeSkillID;
	public GameObject inOptionWindow;
    public GameObject button_Open;
	private Vector3 firstScale;

	[Header("カード取り放題チェックボックス")]
	public UIToggle toggle_InfiniteCard;

    [Header("オートプレイチェックボックス")]
    public UIToggle toggle_AutoPlay;

    private bool isOpen;



    // -----------------------------
    // Start/Awake
    // -----------------------------

    //オンライン時のデバッグUIの位置
    static readonly Vector3 POSITION_DEBUG_UI_MULTI = new Vector3(-229.0625f, 473, 0);


    private void Start()
	{
        //オンライン時はデバッグUI親子構造反転と、画面内に収まるように位置修正（勝手に作ったデバッグUIに対応するため）
        if (InGameNetWorkManager.IsMulti())
        {
            Transform parent = this.transform.parent;
            // Moves the parent up one level so it hangs from its former grandparent.
            parent.parent = parent.parent.parent;//親子構造反転

            parent.localPosition = POSITION_DEBUG_UI_MULTI;
        }

		// This must be read before Close sets the scale to zero, or Open would restore a zero
		// scale.
		this.firstScale = this.transform.localScale;

		EnemySkillCheckMode_OFF();

		this.slider_enemySkillID.Reset();
		this.slider_activeSkillID.Reset();

		Close();
        
        
        //オンライン時かどうか判断して表示を行う
        
        if (InGameNetWorkManager.IsMulti())
        {
            if (!InGameSettingsManager.GetInstance().isShowDebugUI_Multi)
            {
                // Deactivating the parent also stops this component's Update.
                this.transform.parent.gameObject.SetActive(false);
            }
        }
        else
        {
            if (!InGameSettingsManager.GetInstance().isShowDebugUI_Single)
            {
                this.transform.parent.gameObject.SetActive(false);
            }
        }
	}




	// -----------------------------
	// スライダー
	// -----------------------------

	/// <summary>
	/// 敵スキルのスライダーからスキルidを返す
	/// </summary>
	/// <returns>The enemy skill ID.</returns>
	public int GetEnemySkillID()
	{
		EnemySkillMaster esMaster = DataLoader.GetMasterData<EnemySkillMaster>();

		int skillID = this.slider_enemySkillID.GetSkillID();
		// The current id is what gets returned. The next id is only what the slider advances to.
		int nextSkillID = this.slider_enemySkillID.GetNextSkillID();

		//次に出るスキルが未使用なら、パスする
		while(esMaster.param[nextSkillID].isNotUsed == true)
		{
			Debug.LogWarning("未使用id="+nextSkillID);

			// Wraps past the end, e.g. with min 1 and max 10, an unused id 10 steps to 11, which
			// is over 10, so it becomes 1.
			nextSkillID++;
			if(nextSkillID > this.slider_enemySkillID.maxSkillID)
			{
				nextSkillID = this.slider_enemySkillID.minSkillID;
			}
		}

		// The slider now shows the next usable id, so the following call returns it.
		this.slider_enemySkillID.SetSliderValue(nextSkillID);

		return skillID;
	}
	
	/// <summary>
	/// 次のアクティブスキルのインクリメントを待つ
	/// </summary>
	public void WaitForIncrement_ActiveSkillID()
	{
		this.isWaitActiveSkillIncrement = true;
	}

	/// <summary>
	/// 次のアクティブスキルのidインクリメント
	/// </summary>
	public void Increment_ActiveSkillID()
	{
		this.slider_activeSkillID.Increment();
	}



	// -----------------------------
	// トグルのweb発火関数
	// -----------------------------

	private void EnemySkillCheckMode_ON()
	{
		SingletonMonoBehaviour<InGameCardManager>.Instance.debugSetting.isCheckEnemySkill = true;

		// When no enemies are present, the check flag is still set and only the turn reset is
		// skipped.
		if(SingletonMonoBehaviour<StageManager>.Instance.CurEnemyDatas.Count == 0)
		{
			return;
		}
		
		for(int i = 0; i < SingletonMonoBehaviour<StageManager>.Instance.CurEnemyDatas.Count; i++)
		{
			//敵スキル発動がわかるように、現在ターンを1にセット
			SingletonMonoBehaviour<StageManager>.Instance.CurEnemyDatas[i].SetTurn(1,true);
		}
	}

	private void EnemySkillCheckMode_OFF()
	{
        // Returns without touching the flag when no InGameCardManager instance exists.
        if (SingletonMonoBehaviour<InGameCardManager>.Instance == null)
        {
            return;
        }
		SingletonMonoBehaviour<InGameCardManager>.Instance.debugSetting.isCheckEnemySkill = false;
	}
	

	// 次アクティブスキルを変更
	public void ToggleActiveSkill(UIToggle toggle)
	{
		if(toggle.value)
		{
			SingletonMonoBehaviour<InGameCardManager>.Instance.debugSetting.isCheckActiveSkill = true;
		}
		else
		{
			SingletonMonoBehaviour<InGameCardManager>.Instance.debugSetting.isCheckActiveSkill = false;

			SkillMaster masterSkill = DataLoader.GetMasterData<SkillMaster>();

			foreach(CardData cardData in SingletonMonoBehaviour<SkillManager>.Instance.GetCurCardDatas(false))
			{
				// Turning the override off gives each current card its character's own active
				// skill back, undoing what SyncActiveSkill assigned.
				cardData.SkillParam = masterSkill.sheets[0].list[cardData.CharaParam.id_activeSkill];
			}
			SingletonMonoBehaviour<InGameManager>.Instance.InitSkillOverlaid();
		}
	}


	public bool isWaitActiveSkillIncrement;
	/// <summary>
	/// -1 makes the first sync differ from any non-negative slider id, so the slider's skill gets
	/// applied.
	/// </summary>
	int lastActiveSkillID = -1;

	private void Update()
	{
		if(SingletonMonoBehaviour<InGameCardManager>.Instance.debugSetting.isCheckActiveSkill == true)
		{
			SyncActiveSkill();
		}
	}

	private void SyncActiveSkill()
	{
		SkillMaster masterSkill = DataLoader.GetMasterData<SkillMaster>();

		int skillID = this.slider_activeSkillID.GetSkillID();

		//スキルidがシンクロ前と違うなら、それは次アクティブスキルのスライダーが変更されたと分かる
		if(this.lastActiveSkillID != skillID)
		{
			this.lastActiveSkillID = skillID;

			// The slider's id indexes the first sheet's list directly.
			SkillMaster.Param param = masterSkill.sheets[0].list[skillID];
			foreach(CardData cardData in SingletonMonoBehaviour<SkillManager>.Instance.GetCurCardDatas(false))
			{
				cardData.SkillParam = param;
			}
			//カウントダウン制限も変更後のスキルで持ち直す
			SingletonMonoBehaviour<InGameManager>.Instance.InitSkillOverlaid();
		}
	}


	public void ToggleEnemySkillCheckMode(UIToggle toggle)
	{
		if(toggle.value == true)
		{
			EnemySkillCheckMode_ON();
		}
		else
		{
			EnemySkillCheckMode_OFF();
		}
	}


	public void ToggleHighspeed(UIToggle toggle)
	{
		if(toggle.value)
		{
			// This scales all scaled time, so animations and timers run 3.5 times as fast. 1.0
			// restores normal speed.
			Time.timeScale = 3.5f;
		}
		else
		{
			Time.timeScale = 1.0f;
		}
	}
	
	public void ToggleFreezeEnemyTurn(UIToggle toggle)
	{
		if(toggle.value == true)
		{
			SingletonMonoBehaviour<InGameCardManager>.Instance.debugSetting.isFreezeEnemyTurn = true;
		}
		else
		{
			SingletonMonoBehaviour<InGameCardManager>.Instance.debugSetting.isFreezeEnemyTurn = false;
		}
	}

	public void Refresh()
	{
	}


	// -----------------------------
	// 表示・非表示
	// -----------------------------

	public void OpenAndClose()
	{
		if(this.isOpen == true)
		{
			Close();
		}
		else
		{
			Open();
		}
	}

	private void Open()
	{
		this.isOpen = true;

		// The window reappears at the scale recorded in Start.
		this.transform.localScale = this.firstScale;

        if (InGameNetWorkManager.IsMulti())
        {

        }
        else
        {
            // In single player the option window is hidden while this window is open and shown
            // again by Close. In multiplayer it is left alone.
            inOptionWindow.SetActive(false);
        }
	}

	private void Close()
	{
		this.isOpen = false;

		this.transform.localScale = Vector3.zero;

        if (InGameNetWorkManager.IsMulti())
        {

        }
        else
        {
            inOptionWindow.SetActive(true);
        }
	}
}
