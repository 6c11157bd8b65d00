/*
 * Shows a pulled card's illustration with a rarity label. Coroutines fade to that image, wait for
 * a tap, and then hand over to the shared StetasView detail screen until it closes. Call setData
 * before either coroutine. openAnim runs the full fade sequence, while openAnimNonFade goes
 * straight to the detail view. IsStop is the shared wait flag: each step sets it true, and a fade
 * callback or detail-view close event clears it. pushActionBtn sets IsTouch, which releases the
 * tap wait.
 */
using UnityEngine;
using System.Collections;

public class GachaDetailEffect : MonoBehaviour
{
    [SerializeField]
    private UI2DSprite m_CharaSprite;

    [SerializeField]
    private UILabel m_RareRankText;

    [SerializeField]
    private UIButton m_ActionBtn;

    [SerializeField]
    private GameObject m_BG;

    private StetasView m_DetailView;

    private CommonDataManager.cls_OneCardData m_Card;

    public bool IsOpen { get; private set; }

    public bool IsTouch { get; private set; }

    public bool IsStop { get; private set; }

    private void Awake()
    {
        if (m_DetailView == null)
        {
            // The shared detail view instance is used by both coroutines.
            m_DetailView = StetasView.Instance;
        }

        // The background stays hidden until openAnim's first fade, or until setData with
        // is_non_fade.
        m_BG.SetActive(false);
    }

    /// <summary>
    ///　設定
    /// </summary>
    /// <param name="card"></param>
    public void setData(CommonDataManager.cls_OneCardData card, bool is_non_fade = false)
    {
        m_Card = card;

        Sprite sp = null;
        // The image comes from an asset bundle when the config enables bundles, otherwise from
        // resources, using the card's texture name either way.
        if (NetworkManager.Instance.Config.IsAvailableAB)
        {
            sp = AssetBundleHelper.Instance.LoadCommonUnitIllust<Sprite>(m_Card.M_unitTexName);
        }
        else
        {
            sp = ResourceManager.LoadSprite(m_Card.M_unitTexName);
        }

        m_CharaSprite.nextSprite = sp;
        // Sized to the texture's pixel dimensions.
        m_CharaSprite.SetDimensions(sp.texture.width, sp.texture.height);
        setRareRankText();

        // Shows the background at once, as openAnim would after its first fade.
        if (is_non_fade)
        {
            m_BG.SetActive(true);
        }

        // Resets every flag so the next coroutine starts clean.
        IsOpen = false;
        IsTouch = false;
        IsStop = false;
    }

    /// <summary>
    /// レア度をセットする
    /// </summary>
    private void setRareRankText()
    {
        m_RareRankText.gameObject.SetActive(true);
        // Only rarities 3 to 5 get a label; any other rarity hides it.
        switch (m_Card.M_Rera)
        {
            case CharaMaster.Rare.Rare_3:
                m_RareRankText.text = "レア";
                break;
            case CharaMaster.Rare.Rare_4:
                m_RareRankText.text = "激レア";
                break;
            case CharaMaster.Rare.Rare_5:
                m_RareRankText.text = "超激レア";
                break;
            default:
                m_RareRankText.gameObject.SetActive(false);
                break;
        }
    }

    /// <summary>
    /// フェード処理
    /// </summary>
    /// <returns></returns>
    public IEnumerator openAnim()
    {
        IsStop = false;
        IsOpen = true;

        // 黒から白へ変更
        IsStop = true;
        MainMenu.Instance.FadeOut_White(0.3f, () =>
        {
            IsStop = false;
        });

        while (IsStop)
        {
            yield return null;
        }

        // The background is switched on while the screen is fully white.
        m_BG.SetActive(true);

        // 白から透明へ
        IsStop = true;
        MainMenu.Instance.FadeIn_White(0.3f, () =>
        {
            IsStop = false;
        });

        while (IsStop)
        {
            yield return null;
        }

        // タッチ待ち
        while (!IsTouch)
        {
            // Waits for pushActionBtn. Only setData clears IsTouch.
            yield return null;
        }

        // 透明から黒へ
        IsStop = true;
        MainMenu.Instance.FadeOut_Black(0.3f, () =>
        {
            IsStop = false;
        });

        while (IsStop)
        {
            yield return null;
        }

        m_BG.SetActive(false);
        // Subscribed before the fade-in, so closing the detail view clears IsStop.
        m_DetailView.CloseEvent += this.cbManyDetailCloseEvent;

        IsStop = true;
        MainMenu.Instance.FadeIn_Black(0.3f, () =>
        {
            IsStop = false;
        });

        while (IsStop)
        {
            yield return null;
        }

        // Held until cbManyDetailCloseEvent reports the detail view closed.
        IsStop = true;

        while (IsStop)
        {
            yield return null;
        }

        // Unsubscribed so later closes do not touch this object.
        m_DetailView.CloseEvent -= this.cbManyDetailCloseEvent;

        IsOpen = false;
    }

    /// <summary>
    /// フェード処理：レアガチャ1回用
    /// </summary>
    /// <returns></returns>
    public IEnumerator openAnimNonFade()
    {
        IsStop = false;
        IsOpen = true;

        m_BG.SetActive(false);
        // Same wait pattern as openAnim, using the one-draw close handler.
        m_DetailView.CloseEvent += this.cbOneDetailCloseEvent;

        IsStop = true;
        MainMenu.Instance.FadeIn_Black(0.3f, () =>
        {
            IsStop = false;
        });

        while (IsStop)
        {
            yield return null;
        }

        IsStop = true;

        while (IsStop)
        {
            yield return null;
        }

        m_DetailView.CloseEvent -= this.cbOneDetailCloseEvent;

        IsOpen = false;
    }

    /// <summary>
    /// 下の画面の画像を見えないようにする
    /// </summary>
    public void hideDetailWindow()
    {
        m_DetailView.gameObject.SetActive(false);
    }

    /// <summary>
    /// バトル詳細画面が閉じた
    /// </summary>
    /// <param name="icon"></param>
    private void cbManyDetailCloseEvent(ListIcon2 icon)
    {
        IsStop = false;
    }

    /// <summary>
    /// バトル詳細画面が閉じた
    /// </summary>
    /// <param name="icon"></param>
    private void cbOneDetailCloseEvent(ListIcon2 icon)
    {
        // Re-activates the view that hideDetailWindow deactivated.
        m_DetailView.gameObject.SetActive(true);
        IsStop = false;
    }

    /// <summary>
    /// 画面をタッチした。
    /// </summary>
    public void pushActionBtn()
    {
        IsTouch = true;
    }
}
