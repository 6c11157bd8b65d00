/*
 * Polls touches each frame and, when a press lands inside the button sprite's on-screen bounds,
 * runs the skill through the skill manager. A press counts only in the play phase, with no field
 * cards taken and no skill used since the last Reset. The sprite is tinted grey whenever any of
 * these conditions fails.
 */
using UnityEngine;

/// <summary>侍文字の起動ボタン処理</summary>
public class InGameSkillButton : SingletonMonoBehaviour<InGameSkillButton>
{
   //部分のハイライト.
   private SpriteRenderer spriteRenderer = null;
    //情報のクリック可不可.
    bool isEnableClick 
    {
        get
        {
            if (SingletonMonoBehaviour<InGameManager>.Instance.NowPhase != InGameManager.E_PHASE.PLAY )
            {
                return false;
            }
            //カードが場上にある場合.
            if (SingletonMonoBehaviour<InGameCardManager>.Instance.CurrentGetFieldCardNum > 0)
            {
                return false;
            }
            //カード使用中の場合
            return cnt_executeSkill == 0;
        }
    }

    Color color_onEnableClick = new Color(1.0f,1.0f,1.0f,1.0f);
    Color color_onDisableClick = new Color(0.4f,0.4f,0.4f,1.0f);

    // private
    private int cnt_executeSkill;

    //*******
    // Skill
    //*******
    private void Execute()
    {
        // Passes 0 to the skill manager's row-removal effect.
        SingletonMonoBehaviour<SkillManager>.Instance.PlayEffect_SkillRemoveOneRow(0);
    }

    // Use this for initialization
    void Start()
    {
        spriteRenderer = transform.GetComponent<SpriteRenderer>();
    }

    void OnClick()
    {
        LHDebug.Log("InGameSkillButton:: OnClick()");

        InGameManager.E_PHASE phase = SingletonMonoBehaviour<InGameManager>.Instance.NowPhase;
        switch( phase )
        {
        case InGameManager.E_PHASE.PLAY:
           // isEnableClick checks the phase again, along with field cards and earlier use.
           if (isEnableClick)
                {
                    cnt_executeSkill++;
                    Execute();
                }
            break;
        };
    }

    // Update is called once per frame
    void Update()
    {
        if (UITouchManager.GetMouseButtonDown(0))
        {
            if (IsTouch(UITouchManager.mousePosition))
            {
                OnClick();
            }
        }

        // The tint is refreshed every frame, so it follows phase and field card changes without
        // any events.
        if(isEnableClick)spriteRenderer.color = this.color_onEnableClick;
        else spriteRenderer.color = this.color_onDisableClick;
    }

    bool IsTouch(Vector2 pos)
    {
        // Moves the touch origin to the screen centre with y up: on a 1080x1920 screen, a touch at
        // (540, 960) becomes (0, 0).
        float x = pos.x - Screen.width * 0.5f;
        float y = -(-pos.y + Screen.height * 0.5f);

        // Treats world positions as pixels of the configured window size and scales them to the
        // camera viewport: a 1080-wide screen, a full-width camera and a 720-wide config give
        // rateX 1.5, so an object at x 100 is tested at 150.
        float rateX = Screen.width * Camera.main.rect.width / DataLoader.Config.windowSize.x;
        float rateY = Screen.height * Camera.main.rect.height / DataLoader.Config.windowSize.y;
        Vector3 center = gameObject.transform.position;
        center.x *= rateX;
        center.y *= rateY;
        // The x scale and the x ratio size both axes of the sprite bounds.
        float scale = gameObject.transform.localScale.x * rateX;
        // Without a sprite both corners are zero, so the strict comparisons never report a touch.
        Vector3 min = spriteRenderer.sprite != null ? center + spriteRenderer.sprite.bounds.min * scale : Vector3.zero;
        Vector3 max = spriteRenderer.sprite != null ? center + spriteRenderer.sprite.bounds.max * scale : Vector3.zero;

        return
            min.x < x && min.y < y &&
            max.x > x && max.y > y;
    }

    public void Reset(){
        cnt_executeSkill = 0;
    }
}
