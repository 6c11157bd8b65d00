/*
 * Shows one playing card as a sprite and lets callers pick its main image: a numbered sprite in
 * one of three styles, a boost sprite, the joker, or a character icon. It can lay a face card
 * (chain, stone, lock or back) over the top and hit-test a screen point against the sprite. The
 * sign animation runs on animatorCardSign. StopAnimator_CardSign freezes the animator, cancels any
 * pending delayed play and switches it to "Hold". The two play methods then start "FieldCardSign"
 * again, either after InGameCardManager's wait time or after a given delay.
 */
using UnityEngine;
using DebugMethods;
using System.Collections;

[RequireComponent(typeof(SpriteRenderer))]
public class CardObject : MonoBehaviour
{
    public enum FaceCardType
    {
        NONE,
        CHAIN,
        STONE,
        LOCK,
        BACK,
    }

    public enum TextureType
    {
        ArabicNumber,
        RomanNumber,
        Kanji,
    }

    private const int NUMBER_MAX = 13;

    public static readonly Vector3 DEFAULT_POSITION_BACKCARD = new Vector3(0, 23f, 0.1f);

    private const float DEFAULT_SPEED_ANIMATOR = 1f;
    public const int NUM_STONECARDSPRITE = 3;

    private SpriteRenderer _spriteRenderer;
    /// <summary>
    /// Fetches the SpriteRenderer on first read and caches it, so it works even before Awake
    /// assigns it.
    /// </summary>
    public SpriteRenderer spriteRenderer
    {
        set {_spriteRenderer = value; }
        get{
            if (_spriteRenderer == null)
            {
                _spriteRenderer = GetComponent<SpriteRenderer>();
                return _spriteRenderer;
            }
            else
            {
                return _spriteRenderer;
            }
        }
    }
    public int Number { get; protected set; }

    public GameObject blackBoard;
    public SpriteRenderer renderer_Jewel;
    public Animator animatorCardSign;

    [Header("カードの表のカード")]
    public SpriteRenderer faceCard;

    [Header("カードの裏のカード")]
    public SpriteRenderer backCard;

    [SerializeField]
    [Header("ジョーカー")]
    private Sprite sprite_joker;

    [SerializeField]
    [Header("石")]
    private Sprite[] sprite_stone;

    [SerializeField]
    [Header("鎖(カード用)")]
    private Sprite sprite_chain_medium;

    [SerializeField]
    [Header("鎖(ユニットアイコン用)")]
    private Sprite sprite_chain_small;

    [Header("鍵")]
    [SerializeField]
    private Sprite sprite_lock;

    [SerializeField]
    [Header("カード裏")]
    private Sprite sprite_back;

    [SerializeField]
    [Header("数字テクスチャ")]
    private Sprite[] sprite_arabic;

    [SerializeField]
    private Sprite[] sprite_roman;

    [SerializeField]
    private Sprite[] sprite_kanji;
    
    [SerializeField]
    private Sprite[] spriteCards_Boost = new Sprite[NUMBER_MAX];

    /// <summary>
    /// Any running sign animation is stopped first, so repeated calls restart the wait instead of
    /// stacking delayed plays.
    /// </summary>
    public void WaitFor_PlayAnimator()
    {
        StopAnimator_CardSign();

        StartCoroutine("_WaitFor_PlayAnimator");
    }

    public void SetSortingOrder(int sortingOrder)
    {
    }

    public void StopAnimator_CardSign()
    {
        animatorCardSign.Play("FieldCardSign");
        animatorCardSign.speed = 0f;

        // Stopping by string name cancels only the coroutine that WaitFor_PlayAnimator started by
        // name, not ones started with an IEnumerator by PlayAnimator_CardSign.
        StopCoroutine("_WaitFor_PlayAnimator");

        _StopAnimator_CardSign();

        // Resets the scale, which the animation may have changed while it was stopped mid-clip.
        this.transform.localScale = Vector3.one;
    }

    public void PlayAnimator_CardGet()
    {
        animatorCardSign.speed = DEFAULT_SPEED_ANIMATOR;
        animatorCardSign.Play("FieldCardGet");
    }
    private IEnumerator _WaitFor_PlayAnimator()
    {
        // The delay is read from InGameCardManager.Instance when the coroutine starts, so that
        // singleton must exist by then.
        yield return new WaitForSeconds(InGameCardManager.Instance.time_WaitCardSign);

        PlayAnimator_CardSign();
    }
    public void PlayAnimator_CardSign(float waitTime = 0.0f)
    {
        StartCoroutine(_PlayAnimator_CardSign(waitTime));
    }
    private IEnumerator _PlayAnimator_CardSign(float waitTime = 0.0f)
    {
        // Stops any current sign animation before waiting, so the clip starts clean once the delay
        // ends; with a waitTime of 0 it still yields once.
        StopAnimator_CardSign();

        yield return new WaitForSeconds(waitTime);

        animatorCardSign.speed = DEFAULT_SPEED_ANIMATOR;
        animatorCardSign.Play("FieldCardSign");
    }
    private void _StopAnimator_CardSign()
    {
        animatorCardSign.Play("Hold");
    }

    public void SetColor( Color c )
    {
        spriteRenderer.color = c;
    }
    
    private void Awake()
    {
        // Runs the stop routine at start-up so every card begins in the "Hold" state;
        // animatorCardSign must already be assigned in the Inspector.
        StopAnimator_CardSign();
        spriteRenderer = GetComponent<SpriteRenderer>();
    }

    public void SetCardInfo(int number, TextureType type = 0)
    {
        Number = number;
        // The jewel overlay is hidden for plain numbered cards.
        renderer_Jewel.enabled = false;

        SetTexture(Number, type);
    }

    public void SetCardInfo_Boost( int number, CardData unit ){

        Number = number;
        // The boost ball sprite is chosen from the unit's standby skill type but stays hidden
        // until renderer_Jewel.enabled is set true.
        renderer_Jewel.enabled = false;
        renderer_Jewel.sprite = EffectController.Instance.GetSpriteBoostBall(unit.StandBySkillParam.type);

        SetTexture_Boost(Number);
    }


    public void SetCardInfo_Joker()
    {
        spriteRenderer.sprite = sprite_joker;
    }


    public void SetCardInfo_Character(InGameCardManager.CardInfo info)
    {
        CharaMaster character = DataLoader.GetMasterData<CharaMaster>();
        MomongaMaster momonga = DataLoader.GetMasterData<MomongaMaster>();

        Sprite sprite = null;

        // The load path depends on IsAvailableAB: asset bundles if it is set, ResourceManager
        // otherwise. Momonga units read the MomongaMaster sheet in the bundle path but
        // info.LCParam.CharaParam in the resource path.
        if ( NetworkManager.Instance.Config.IsAvailableAB )
        {
            if (info.LCParam.m_IsMomonga)
            {
                sprite = AssetBundleHelper.Instance.LoadGameUnitIcon<Sprite>(momonga.sheets[0].list[info.id_chara].iconTexName);
            }else{
            
                // info.id_chara is an index into sheets[0].list, not a key, so it must be within
                // that list's range.
                sprite = AssetBundleHelper.Instance.LoadGameUnitIcon<Sprite>(character.sheets[0].list[info.id_chara].iconTexName);
            }
        }else{

            if ( info.LCParam.m_IsMomonga )
            {
                sprite = ResourceManager.LoadSprite( info.LCParam.CharaParam.iconTexName );
            }else{
                sprite = ResourceManager.LoadSprite( character.sheets[0].list[info.id_chara].iconTexName ); 
            }
        }

        gameObject.GetComponent<SpriteRenderer>().sprite = sprite;    
    }

    public void SetTexture(int num = 1, TextureType type = 0)
    {
        Sprite sprite = null;

        // num is 1-based: num 1 uses index 0 and num 13 uses index 12. A num outside the array
        // throws IndexOutOfRangeException, and a type outside the enum leaves sprite null, which
        // clears the image.
        switch (type)
        {
            case TextureType.ArabicNumber:
                sprite = sprite_arabic[num - 1];
                break;

            case TextureType.RomanNumber:
                sprite = sprite_roman[num - 1];
                break;

            case TextureType.Kanji:
                sprite = sprite_kanji[num - 1];
                break;
        }

        gameObject.GetComponent<SpriteRenderer>().sprite = sprite;
    }

    public void SetTexture_Boost(int num = 1)
    {
        // Same 1-based indexing as SetTexture. The array starts at NUMBER_MAX (13) entries, but
        // its serialized contents decide the real length.
        Sprite sprite = spriteCards_Boost[num - 1];

        gameObject.GetComponent<SpriteRenderer>().sprite = sprite;
    }


    public void SetTexture(Sprite sprite)
    {
        this.GetComponent<SpriteRenderer>().sprite = sprite;
    }

    /// <summary>
    /// このアイコンにタッチしているか
    /// posは座標。マウス座標 or 指の座標を想定。
    /// カメラの設定を考慮して、タッチしているか否かを計算する。
    /// </summary>
    public bool IsTouch(Vector2 pos)
    {
        GameObject go = this.gameObject;

        Vector3 screenNaturePos = new Vector3();
        // Moves the origin to the screen centre. For a 1280x720 screen, pos (640,360) becomes
        // (0,0), and y simplifies to pos.y - height/2.
        screenNaturePos.x = pos.x - Screen.width * 0.5f;
        screenNaturePos.y = -(-pos.y + Screen.height * 0.5f);

        // Screen pixels per configured window unit. For example, 1280 pixels wide with a full
        // viewport and a windowSize.x of 640 gives rateX = 2.
        float rateX = Screen.width * Camera.main.rect.width / DataLoader.Config.windowSize.x;
        float rateY = Screen.height * Camera.main.rect.height / DataLoader.Config.windowSize.y;

        var renderer = go.renderer as SpriteRenderer;
        Vector3 gPos = go.transform.position;
        gPos.x *= rateX;
        gPos.y *= rateY;

        // The x scale also scales the y bounds, so the hit area follows a uniformly scaled sprite.
        float scaleX = go.transform.localScale.x *rateX;

        //▲【描画開始位置(左上)】
        var min = gPos + renderer.sprite.bounds.min * scaleX;

        //▲【描画終了位置(右下)】
        var max = gPos + renderer.sprite.bounds.max * scaleX;

        // The comparisons are strict, so a point exactly on the sprite's edge does not count as a
        // touch.
        return (min.x < screenNaturePos.x && min.y < screenNaturePos.y && max.x > screenNaturePos.x && max.y > screenNaturePos.y);
    }

    /// <summary>
    /// カード表に表示されるカードを決める
    /// typeがnullの場合は、戻る
    /// </summary>
    public void SetFaceCard(
        CardObject.FaceCardType? type = null,
        bool isUnit = false,
        int index = 0)
    {
        // Rotation is reset even when type is null, which makes a null call a way to just
        // straighten the face card.
        faceCard.transform.rotation = Quaternion.identity;

        if (type == null)
        {
            return;
        }

        switch (type)
        {
            case FaceCardType.NONE:
                // Only the sprite is cleared; the face card object keeps its current active state.
                faceCard.sprite = null;
                break;

            case FaceCardType.CHAIN:
                if (isUnit)
                {
                    faceCard.gameObject.SetActive(true);
                    faceCard.sprite = sprite_chain_small;
                    LHDebug.LogWarning("鎖テクスチャ　ローカルy座標変更");
                    // Only this branch moves the face card, and no other branch puts it back, so
                    // it keeps this y offset after later calls.
                    faceCard.transform.localPosition = new Vector3(0, -17f, 0);
                }
                else
                {
                    faceCard.gameObject.SetActive(true);
                    faceCard.sprite = sprite_chain_medium;
                }
                break;

            case FaceCardType.STONE:
                if (isUnit)
                {
                    faceCard.sprite = null;
                }
                else
                {
                    faceCard.gameObject.SetActive(true);
                    // index selects one of the stone sprites and must be within sprite_stone's
                    // length.
                    faceCard.sprite = sprite_stone[index];
                }
                break;

            case FaceCardType.LOCK:
                if (isUnit)
                {
                    faceCard.sprite = null;
                }
                else
                {
                    faceCard.gameObject.SetActive(true);
                    faceCard.sprite = sprite_lock;
                }
                break;

            case FaceCardType.BACK:
                if (isUnit)
                {
                    faceCard.sprite = null;
                }
                else
                {
                    faceCard.gameObject.SetActive(true);
                    faceCard.sprite = sprite_back;
                }
                break;

            default:
                Debug.LogError("不正なtype");
                break;
        }
    }
}
