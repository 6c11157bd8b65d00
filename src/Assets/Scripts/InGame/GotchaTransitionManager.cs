/*
 * Runs the gacha flow across screens. A top screen calls EnterDoGotcha, which hides the header and
 * footer, records the type and pull count, shows the DoGotcha screen and arms a tap; Update turns
 * that tap into the Rare or Friend coroutine. A single pull deducts the cost, then goes through
 * the effect screen, a tap, unit information, a tap and BackToTop. A multi pull deducts the cost
 * times the count, builds an icon grid with SetIcons and reveals it with OpenIcons, which detours
 * through the effect and information screens for icons that IsNewMonster flags. BackToTop
 * recomputes the remaining pulls and shows the matching top screen again.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class GotchaTransitionManager : SingletonMonoBehaviour<GotchaTransitionManager>
{

	/// <summary>
	/// Pull count for the next run. It is set by CalcTimeLeftGotcha_Friend (capped at 10), by
	/// EnterDoGotcha, or by the one-pull button.
	/// </summary>
	public int times_gotcha=0;
	
	// 残り何回できるか
	public int timeLeft_gotcha=0;
	
	public int point_friend=0;
	public int cost_friend=0;
	public bool unitFull=false;
	public int cost_money=0;
	
	public UILabel label_Number_FooterBtn3;
	public UILabel label_Number_ShopButton;
	public GameObject marker_Number_ShopButton;
		 
	/// <summary>
	/// Chooses both the coroutine that Update starts and the top screen that BackToTop returns to.
	/// </summary>
	public GotchaType type=GotchaType.Rare;
	 
	/// <summary>
	/// Only EnterDoGotcha arms this, and the first tap clears it, so one flow starts per entry.
	/// </summary>
	private bool waitForGotchaTap=false;
	
	// モンスターアイコン
	public Sprite hoge;
	public List<GotchaGetMonsterIcon> icons;
	public GameObject prefab_icon;
	public GameObject parent_icon;

	/* 各サブメニュー */
	SubMenu_FriendGotcha subMenu_FriendGotcha
	{
	    // These properties read each screen's static Instance on every access. The friend and
	    // result screens set theirs in Start, so before that these return null.
	    get {return SubMenu_FriendGotcha.Instance;}
	}

	SubMenu_RareGotcha subMenu_RareGotcha
	{
	    get {return SubMenu_RareGotcha.Instance;}
	}

	SubMenu_GotchaResultRoot subMenu_GotchaResultRoot
	{
	    get {return SubMenu_GotchaResultRoot.Instance;}
	}


	public enum GotchaType
	{
		Rare,
		Friend
	}

	/// <summary>
	/// cost_friend must be nonzero here, because point_friend / cost_friend is integer division and
	/// throws on zero.
	/// </summary>
	void Start() {
	    CalcTimeLeftGotcha_Friend();
	}
	
	void Update() {
	    if (waitForGotchaTap && UITouchManager.GetMouseButtonDown(0)) {
	    	waitForGotchaTap=false;
			if (type==GotchaType.Friend) {
				StartCoroutine(ExecGotcha_Friend());
			}
			else {
				StartCoroutine(ExecGotcha_Rare());
			}
		}
	}

    public void EnterDoGotcha(GotchaType gotchaType, int times_gotcha) {
	    waitForGotchaTap=true;
	    // Header and footer stay hidden until BackToTop shows them again.
	    SingletonMonoBehaviour<MainMenu>.Instance.SetHide_HeaderAndFooter(true);
	    type = gotchaType;
	    this.times_gotcha=times_gotcha;
        SingletonMonoBehaviour<MainMenu>.Instance.MenuChange(SubMenu_DoGotcha.Instance.gameObject);
    }


    protected IEnumerator ExecGotcha_Rare() {
        LHDebug.Log(times_gotcha + "連aガチャ");

        // A multi pull with, for example, cost_money 50 and 10 pulls subtracts 500 at once.
        // SetIcons and OpenIcons are started without waiting, so icons start revealing while the
        // result screen opens. StartCoroutine runs SetIcons up to its only yield at once, so the
        // list is complete before OpenIcons reads it.
        if (times_gotcha > 1) {
            // お金減らす
            SingletonMonoBehaviour<CommonDataManager>.Instance.m_UserData.m_WebMonney -= cost_money * times_gotcha;
            Header.Instance.m_WEB_MONEY.text = SingletonMonoBehaviour<CommonDataManager>.Instance.m_UserData.m_WebMonney.ToString("n0");

            // 獲得モンスターをセット
            StartCoroutine(SetIcons(times_gotcha));

            // エフェクト演出

        	StartCoroutine(OpenIcons());


            // 獲得モンスターを表示
            yield return StartCoroutine(SingletonMonoBehaviour<MainMenu>.Instance.MenuChange_(subMenu_GotchaResultRoot.gameObject));
        }
        else {
            // お金減らす
            SingletonMonoBehaviour<CommonDataManager>.Instance.m_UserData.m_WebMonney -= cost_money;


            // 獲得したモンスターのエフェクトを表示
            yield return StartCoroutine(SingletonMonoBehaviour<MainMenu>.Instance.MenuChange_(SubMenu_GotchaEffect.Instance.gameObject));
            yield return StartCoroutine(WaitForTap());
            // 獲得したモンスターの情報を表示
            yield return StartCoroutine(SingletonMonoBehaviour<MainMenu>.Instance.MenuChange_(SubMenu_GotchaUnitInformation.Instance.gameObject));
            yield return StartCoroutine(WaitForTap());
            // トップにバックする
            yield return StartCoroutine(BackToTop());
        }

    	yield return null;
    }

    protected IEnumerator ExecGotcha_Friend() {

    	// Unlike the rare path, this switches to the result screen first, then waits for the icon
    	// grid and a 0.3 second pause before the reveal.
    	if (times_gotcha>1) {
	        LHDebug.Log(times_gotcha + "連友情ガチャ");

	        // お金減らす
	        point_friend -= cost_friend * times_gotcha;

	        // 獲得モンスターを表示
	        yield return StartCoroutine(SingletonMonoBehaviour<MainMenu>.Instance.MenuChange_(subMenu_GotchaResultRoot.gameObject));

	        // 獲得モンスターをセット
            yield return StartCoroutine(SetIcons(times_gotcha));
	        yield return new WaitForSeconds(0.3f);

	        // エフェクト演出
	        	yield return StartCoroutine(OpenIcons());
        }
        else {
	        // お金減らす
            point_friend -= cost_friend;
            Header.Instance.m_WEB_MONEY.text = SingletonMonoBehaviour<CommonDataManager>.Instance.m_UserData.m_WebMonney.ToString("n0");

	        // 獲得したモンスターのエフェクトを表示
	        yield return StartCoroutine(SingletonMonoBehaviour<MainMenu>.Instance.MenuChange_(SubMenu_GotchaEffect.Instance.gameObject));
	        yield return StartCoroutine(WaitForTap());
	        // 獲得したモンスターの情報を表示
	        yield return StartCoroutine(SingletonMonoBehaviour<MainMenu>.Instance.MenuChange_(SubMenu_GotchaUnitInformation.Instance.gameObject));
	        yield return StartCoroutine(WaitForTap());
	        // トップにバックする
	        yield return StartCoroutine(BackToTop());

    	    SingletonMonoBehaviour<MainMenu>.Instance.SetHide_HeaderAndFooter(false);
        }
    }


    // タップ待ち
    public IEnumerator WaitForTap() {
        // Polls once per frame until a press. The extra yield ends the wait one frame after the
        // press, so the same press cannot also satisfy a WaitForTap chained right after.
        while (true) {
            if (UITouchManager.GetMouseButtonDown(0)) {
                break;
            }
            yield return null;
        }
        yield return null;
    }

    // トップに戻る
    public IEnumerator BackToTop() {
    	LHDebug.Log("BackToTop");
        if (type==GotchaType.Friend) {
	    	LHDebug.Log("BackToTop Friend");
            // Remaining pulls are recomputed before the top screen is reset and shown again.
            CalcTimeLeftGotcha_Friend();
            // UIを更新
            subMenu_FriendGotcha.Reset();
            yield return StartCoroutine(SingletonMonoBehaviour<MainMenu>.Instance.MenuChange_(subMenu_FriendGotcha.gameObject));
        }
        else if (type==GotchaType.Rare) {
	    	LHDebug.Log("BackToTop Rare");
            CalcTimeLeftGotcha_Rare();
            // UI更新
            subMenu_RareGotcha.Reset();
            yield return StartCoroutine(SingletonMonoBehaviour<MainMenu>.Instance.MenuChange_(subMenu_RareGotcha.gameObject));
        }
	    SingletonMonoBehaviour<MainMenu>.Instance.SetHide_HeaderAndFooter(false);
    }


    public void CalcTimeLeftGotcha() {
        if (type==GotchaType.Rare) {
            CalcTimeLeftGotcha_Rare();
        }
        else {
            CalcTimeLeftGotcha_Friend();
        }
    }

    public void CalcTimeLeftGotcha_Rare() {
        // Only timeLeft_gotcha changes here; the friend version also updates times_gotcha and the
        // shop badge.
        timeLeft_gotcha=Mathf.FloorToInt(SingletonMonoBehaviour<CommonDataManager>.Instance.m_UserData.m_WebMonney / cost_money);
    }

    public void CalcTimeLeftGotcha_Friend() {
    	// Integer division already truncates. With cost 10, 25 points give 2 pulls left,
    	// times_gotcha min(10, 2) = 2 and a badge of "2"; 120 points give 12 left but a batch of
    	// 10.
    	timeLeft_gotcha = Mathf.FloorToInt(point_friend / cost_friend);
    	times_gotcha=Mathf.Min(10, timeLeft_gotcha);
    	label_Number_ShopButton.text=timeLeft_gotcha.ToString();

    	// The badge marker is hidden when no pull is affordable.
    	if (timeLeft_gotcha==0) {
    		marker_Number_ShopButton.SetActive(false);
    	}
    	else {
    		marker_Number_ShopButton.SetActive(true);
    	}
    }

    /// <summary>
    /// OpenIcons passes icon indexes, so only the first two revealed icons take the effect detour.
    /// </summary>
    bool IsNewMonster(int id) {
        // 新カード制限外
        if (id==0 || id==1) return true;
        return false;
    }

    /// <summary>
    /// Pacing counts the icons since the last detour: the first 5 wait 0.23 s each, the 6th to 12th
    /// 0.12 s, and later ones 0.06 s. A detour resets the counter, so with icons 0 and 1 new, icons
    /// 2 to 6 wait 0.23 s and icons 7 onward wait 0.12 s.
    /// </summary>
    public IEnumerator OpenIcons() {
        var cnt_OpenIconWithoutABreak=0;
        for (int a=0; a<icons.Count; a++) {
            cnt_OpenIconWithoutABreak++;
            LHDebug.Log("loop(icon)" + a);
                LHDebug.Log("ほげY");

            if (cnt_OpenIconWithoutABreak > 12) {
                LHDebug.Log("Quick2");

                yield return new WaitForSeconds(0.06f);
            }
            else if (cnt_OpenIconWithoutABreak > 5) {
                LHDebug.Log("Quick1");
                
                yield return new WaitForSeconds(0.12f);
            }
            else {
                yield return new WaitForSeconds(0.23f);
            }

            icons[a].uiSpriteMonster.sprite2D = hoge;

            if (IsNewMonster(a)) {
                cnt_OpenIconWithoutABreak=0;

                yield return new WaitForSeconds(0.3f);

                SubMenu_GotchaEffect.Instance.Set(icons[a].uiSpriteMonster.sprite2D);

                // final is true for the last icon, so the detour ends at the top screen instead of
                // returning to the result grid.
                yield return StartCoroutine(GotoGotchaEffect(a==icons.Count-1));
            }
        }

        yield return null;

        yield return StartCoroutine(WaitForTap());

        yield return StartCoroutine(BackToTop());
    }

    /// <summary>
    /// Shows the effect screen, waits for a tap, shows unit information, waits for a tap, then goes
    /// back to the top or the result grid. A 0.1 s pause follows before OpenIcons continues.
    /// </summary>
    IEnumerator GotoGotchaEffect(bool final=false) {
        yield return StartCoroutine(SingletonMonoBehaviour<MainMenu>.Instance.MenuChange_(SubMenu_GotchaEffect.Instance.gameObject));
        yield return StartCoroutine(WaitForTap());
        yield return StartCoroutine(SingletonMonoBehaviour<MainMenu>.Instance.MenuChange_(SubMenu_GotchaUnitInformation.Instance.gameObject));
        yield return StartCoroutine(WaitForTap());
        LHDebug.Log("ほげZ");

        if (final) {
            LHDebug.Log("ほげZ2");
            yield return StartCoroutine(BackToTop());
        }
        else {
            LHDebug.Log("ほげZ-2");
            yield return StartCoroutine(SingletonMonoBehaviour<MainMenu>.Instance.MenuChange_(subMenu_GotchaResultRoot.gameObject));
        }
        yield return new WaitForSeconds(0.1f);
    }

    /// <summary>
    /// Destroys each icon object and empties the list so that SetIcons builds from nothing.
    /// </summary>
    void CleanListIcons() {
        for(int a=0; a<icons.Count; a++) {
            GameObject.Destroy(icons[a].gameObject);
        }
        icons.Clear();
    }

    // アイコンをセット
    public IEnumerator SetIcons(int num_icon) {
        // The template is switched on so that AddChild clones come out active, and switched off
        // again afterwards so that the template itself stays hidden.
        prefab_icon.SetActive(true);
        if (icons==null) {
            icons = new List<GotchaGetMonsterIcon>(); // 一応初期化
        }
        else {
            CleanListIcons();
        }

        int n_x;
        float d=0.15f;
        n_x=6;
        for(int a=0; a<num_icon; a++) {
            var obj=NGUITools.AddChild(parent_icon, prefab_icon);
            obj.transform.position=prefab_icon.transform.position;

            // Six columns spaced 0.15 world units from the template's position: icon 8 lands at
            // column 2, row 1, offset (0.30, -0.15).
            var x=a%n_x;
            var y=a/n_x;
            obj.transform.position+=new Vector3(d*x, -d*y, 0);

            icons.Add(obj.GetComponent<GotchaGetMonsterIcon>());
        }

        prefab_icon.SetActive(false);

        yield return null;
    }
}
