/*
 * Shows the friend list a player picks a partner from before the confirm screen. PreProcess first
 * applies tutorial rules that can replace or trim the shared friend list in CommonDataManager. It
 * then points m_datas at that same list, calls sortADVFriendSort, and builds a pool of at most
 * LineMax row buttons. Scrolling reuses that pool: updateBtnDatas rebinds row i to data item top+i
 * and moves it to that item's position, while m_isListUpdate blocks rebinding during a rebuild.
 * Tapping a row's background stores the friend's index and data in the shared friend data and
 * opens the confirm menu with this screen's background sprite.
 */
using UnityEngine;
using System.Collections.Generic;

	public class SubMenu_ADV3_Friend : FriendListBase
	{	
		[SerializeField] 
		private UI2DSprite m_BG;
		private Sprite m_BGSp;
		/// <summary>
		/// True while PreProcess rebuilds the list or cbScrollEnd refreshes it; updateBtnDatas
		/// returns immediately while it is set.
		/// </summary>
		private bool m_isListUpdate = false;
		[SerializeField] 
		private GameObject m_TouchGuidePrefs;
		
		
		
		protected override void Awake()
		{
			base.Awake();
			MenuLink<SubMenu_ADV2_Stega>();
			
		}
		
		protected override void Start()
		{
			base.Start();
			
			
		}
		
		
		
		public override void PreProcess()
		{
			// Raised before any rebuilding so scroll callbacks fired during base.PreProcess or
			// createList do not rebind rows; it is cleared again at the end of this method.
			m_isListUpdate = true;
			base.PreProcess();
			
			LHDebug.Log("Call PreProcessing");
			MenuLink<SubMenu_ADV2_Stega>();
			SingletonMonoBehaviour<CommonDataManager>.Instance.m_SystemData.IsSkillTutorial = false;
			// Tutorial setup must run before m_datas is read below, because each tutorial branch
			// can replace or trim the shared friend list. Progress below 14 goes to setTutorial;
			// at 14 or more, area 4 with stage master id 13 goes to the skill tutorial and
			// everything else to the helper tutorial.
			if(SingletonMonoBehaviour<NetworkManager>.Instance.Auth.TutorialProgress <14)
			{
				
				setTutorial();
			}
			if(SingletonMonoBehaviour<NetworkManager>.Instance.Auth.TutorialProgress >=14 )
			{
				if(SingletonMonoBehaviour<CommonDataManager>.Instance.m_StageData.m_SelectArea == 4 && SingletonMonoBehaviour<CommonDataManager>.Instance.m_StageData.m_SelectStageMasterId == 13)
				{
					setSkillTutorial();
				}else
				{
					setHelperTutorial();
				}
			}
			
			
			
			// At this point m_datas references the manager's list itself, so row indices match the
			// indices pushBgSelect later finds in M_FriendDataS.
			m_datas = SingletonMonoBehaviour<CommonDataManager>.Instance.m_FriendData.M_FriendDataS;
			m_ListDatas = m_datas;
			
			sortADVFriendSort();
	

			m_ExScrollView.Reset();
			createList();
			m_scrollView.ResetPosition();
			
			m_isListUpdate = false;
			SingletonMonoBehaviour<QuestfooterControl>.Instance.setScrollText(6);
		}
		
		
		public override void PostProcess()
		{
			base.PostProcess();
		}
		
		
		public override void InitButtons(int stageNo)
		{
			
		}
		public void setBG(Sprite sp)
		{
			LHDebug.LogWarning(sp.name);
			m_BGSp = sp;
			m_BG.nextSprite = m_BGSp;
		}
		
		
		/// <summary>
		/// Clears old buttons and creates one row per visible line, capped by the data count: with
		/// LineMax 6 and 3 friends the loop breaks at i = 3 and builds 3 rows. Row i sits at y =
		/// -cellHeight * i, for example -300 for i = 3 with a 100-unit cell.
		/// </summary>
		public void createList()
		{
			DereatBtns();
			m_sel_idx = 0;
			m_listLineMax = m_ExScrollView.LineMax;
			
			m_ExScrollView.AllLineMax = m_datas.Count;

			
			
			for(int i = 0;i < m_listLineMax;i++)
			{
				if(i >= m_ExScrollView.AllLineMax)
				{
					break;
				}
				
				m_btns.Add (NGUITools.AddChild(m_buttonGrid, m_stageButtonPrefab));
				FriendColumn fc  = m_btns[i].GetComponent<FriendColumn>();
				fc.gameObject.transform.localPosition = new Vector3(0, - m_ExScrollView.m_ScrollGrid.cellHeight * Mathf.Floor(i) , 0);
				
				
				fc.setFriendADVStatus(i,m_datas[i]);
				
				
				fc.setBgPushDel(pushBgSelect);
	
			}
			
			
			changeADVIconDrawState();
		}
		protected override void forceListUpdate()
		{
			updateList(m_ExScrollView.CurTopIndex);
		}
		
		
		protected void updateBtnDatas(int top)
		{
			
			// Skipped while a rebuild is flagged; see cbScrollEnd.
			if(m_isListUpdate) return;
			
			int dataIdx = 0;
			// Rebinds the pooled rows to a window starting at top: with 8 rows, top 5 and 10
			// friends, rows 0 to 4 show friends 5 to 9, the loop stops at index 10, and rows 5 to
			// 7 keep their old contents.
			for(int i = 0;i < m_btns.Count; i++)
			{
				
				dataIdx = i + top;
				
				if(dataIdx >= m_ExScrollView.AllLineMax) break;
				
				
				FriendColumn fc  = m_btns[i].GetComponent<FriendColumn>();
				// Rows move to the data item's slot rather than their pool slot, so the scroll
				// view shows each one at -cellHeight * dataIdx.
				fc.gameObject.transform.localPosition = new Vector3(0, - m_ExScrollView.m_ScrollGrid.cellHeight * Mathf.Floor(dataIdx) , 0);
				
				
				fc.setFriendADVStatus(dataIdx,m_datas[dataIdx]);
				fc.setBgPushDel(pushBgSelect);
				
			}
			changeADVIconDrawState();
			m_scrollView.UpdateScrollbars();
			
		}
		
		protected void updateList(int top)
		{
			
			// Rebinds first, then refreshes AllLineMax from the current count and clears the
			// rebuild flag.
			updateBtnDatas(top);
			
			m_ExScrollView.AllLineMax = m_datas.Count;
			
			m_isListUpdate = false;
			
		}
		
		public override void cbScrollListUpdate(int top,int end)
		{
			LHDebug.Log(string.Format("Call Friend2_ ScrollUpdate top:{0}  end:{1}",top,end));
			updateBtnDatas(top);
			
		}
		
		public override void SelectButton(GameObject obj)
		{
			
			// obj.name must parse as an integer; int.Parse throws FormatException otherwise.
			SingletonMonoBehaviour<CommonDataManager>.Instance.m_FriendData.M_selectFriendNo = int.Parse(obj.name);
			
			LHDebug.Log("MenuChange" + obj.name);
			M_MainMenu.MenuChange(m_NextSubMenu.gameObject);
			
			
		}
		
		
		
		void pushBgSelect(CommonDataManager.cls_oneFriendData data)
		{
			
			List<CommonDataManager.cls_oneFriendData> tmpFriendList = SingletonMonoBehaviour<CommonDataManager>.Instance.m_FriendData.M_FriendDataS;
			// Finds the tapped entry by reference rather than by value, so two friends with equal
			// fields stay distinct; idx is -1 if the entry is not in the shared list.
			int idx = tmpFriendList.FindIndex(
				(obj) => 
				{ 
					return (object)obj == (object)data;
				});
			
			SingletonMonoBehaviour<CommonDataManager>.Instance.m_FriendData.M_selectFriendNo = idx;
			SingletonMonoBehaviour<CommonDataManager>.Instance.m_FriendData.M_selectFriendData = data;
			
			// Hands over whatever sprite setBG last stored, or null if setBG was never called.
			m_NextSubMenu.GetComponent<SubMenu_ADV4_Confirm>().setBG(m_BGSp);
			M_MainMenu.MenuChange(m_NextSubMenu.gameObject);
			return;
			
		}
		
		
		/// <summary>
		/// Steps 6 and 13 both show QUEST_SELECT_3 and replace the whole friend list with the
		/// single M_TutorialFriend, so the list built afterwards has exactly one row.
		/// </summary>
		void setTutorial()
		{
			LHDebug.LogWarning("Tutorial Progress:" + SingletonMonoBehaviour<NetworkManager>.Instance.Auth.TutorialProgress.ToString());
			switch(SingletonMonoBehaviour<NetworkManager>.Instance.Auth.TutorialProgress)
			{
			case 6://Goto BATTLE_1
				
				SingletonMonoBehaviour<MenuTutorialControl>.Instance.SetTutorial("QUEST_SELECT_3");
				SingletonMonoBehaviour<CommonDataManager>.Instance.m_FriendData.M_FriendDataS.Clear();
				SingletonMonoBehaviour<CommonDataManager>.Instance.m_FriendData.M_FriendDataS.Add(SingletonMonoBehaviour<CommonDataManager>.Instance.m_FriendData.M_TutorialFriend);
				
				break;
			case 13://Goto BATTLE_BOOST
				SingletonMonoBehaviour<MenuTutorialControl>.Instance.SetTutorial("QUEST_SELECT_3");
				SingletonMonoBehaviour<CommonDataManager>.Instance.m_FriendData.M_FriendDataS.Clear();
				SingletonMonoBehaviour<CommonDataManager>.Instance.m_FriendData.M_FriendDataS.Add(SingletonMonoBehaviour<CommonDataManager>.Instance.m_FriendData.M_TutorialFriend);
			break;
			
			case 19://Skill_Top
				// Shows QUEST_SELECT_5 and trims the list to its first four friends.
				SingletonMonoBehaviour<MenuTutorialControl>.Instance.SetTutorial("QUEST_SELECT_5");
				setTutorialHelperMask();
				break;
				

			}
		}
		/// <summary>
		/// Copies the stage array into a List only to use Find. It matches the area against
		/// m_SelectArea and the stage against m_SelectStage, and returns the default value when
		/// nothing matches.
		/// </summary>
		NwDataDungeonNormalStage getSelectStageData()
		{
			List<NwDataDungeonNormalStage> tmp_list = new List<NwDataDungeonNormalStage>(SingletonMonoBehaviour<CommonDataManager>.Instance.m_StageData.m_NormalStage_DATA);
			return tmp_list.Find(n=>{return 
				n._01 == SingletonMonoBehaviour<CommonDataManager>.Instance.m_StageData.m_SelectArea 
				&& n._02 == SingletonMonoBehaviour<CommonDataManager>.Instance.m_StageData.m_SelectStage;});
		}
		
		
		void setSkillTutorial()
		{
			NwDataDungeonNormalStage data = getSelectStageData();
			// Only a stage whose _06 is 1 starts the skill tutorial; the confirm screen reads the
			// same field as isNewStage and clears it after the dungeon starts. PreProcess reset
			// IsSkillTutorial to false, so it is true only when this branch runs.
			if(data._06 == 1)
			{
				SingletonMonoBehaviour<MenuTutorialControl>.Instance.SetTutorial("QUEST_SKILL");
				SingletonMonoBehaviour<CommonDataManager>.Instance.m_FriendData.M_FriendDataS.Clear();
				SingletonMonoBehaviour<CommonDataManager>.Instance.m_FriendData.M_FriendDataS.Add(SingletonMonoBehaviour<CommonDataManager>.Instance.m_FriendData.M_TutorialFriend);
				SingletonMonoBehaviour<CommonDataManager>.Instance.m_SystemData.IsSkillTutorial = true;
			}
			
			
		}
		
		
		void setHelperTutorial()
		{
			if( !SingletonMonoBehaviour<CommonDataManager>.Instance.m_SystemData.IsTutorialHelper)
			{
				SingletonMonoBehaviour<MenuTutorialControl>.Instance.SetTutorial("QUEST_SELECT_5");
				setTutorialHelperMask();
			}
		}
		
		
		void  setTutorialHelperMask()
		{
			List<CommonDataManager.cls_oneFriendData> tmpDatas =new List<CommonDataManager.cls_oneFriendData>();
			
			// Keeps at most the first four friends: 10 entries become 4, 2 stay 2, and an empty
			// list stays empty. The copy is taken before Clear because Clear empties the same list
			// being read.
			for(int i = 0; i < 4 && i < SingletonMonoBehaviour<CommonDataManager>.Instance.m_FriendData.M_FriendDataS.Count; i++)
			{
				tmpDatas.Add( SingletonMonoBehaviour<CommonDataManager>.Instance.m_FriendData.M_FriendDataS[i]);
			}
			
			SingletonMonoBehaviour<CommonDataManager>.Instance.m_FriendData.M_FriendDataS.Clear();
			SingletonMonoBehaviour<CommonDataManager>.Instance.m_FriendData.M_FriendDataS.AddRange(tmpDatas);
			
		}

		public override void cbScrollEnd(int top,int end)
		{
			// Because the flag is set before updateList, updateBtnDatas returns at once here. This
			// call therefore only refreshes AllLineMax and clears the flag; rebinding while
			// scrolling comes from cbScrollListUpdate.
			if(m_isListUpdate == false)
			{
				m_isListUpdate = true;
				updateList(top);
			}
		}
	}
