/*
 * Shows and hides a menu panel by playing its legacy Animation clip forward or in reverse from
 * coroutines, and calls an optional callback when the clip finishes. MenuIn re-collects the child
 * NGUI widgets and marks them changed every frame while the clip plays. MenuOut parks the panel at
 * local position (1000, 1000) after its callback.
 */
using UnityEngine;
using System.Collections;

public class SubMenu : MonoBehaviour {

	private UI2DSprite button;

	public SubMenu m_prev_Menu;
    UIWidget[] m_widgets;

	void Awake()
	{
        ColectedWidget();
	}

	void Start () {
	
	}

	public void MenuActive()
	{
		this.gameObject.SetActive(true);
	}

	public void MenuNegative()
	{
		this.gameObject.SetActive(false);
	}

    public IEnumerator MenuIn(System.Action endEvent)
    {
        // Both coroutines exit at once if the clip is already playing, so a call made during a
        // transition does nothing and its callback never runs.
        if( IsMenuMove() ) yield break;
		
        this.gameObject.SetActive(true);
        ColectedWidget();
        AnimationUtil.NormalOrderPlay( this.gameObject.animation );
        
        while( IsMenuMove() )
        {
            WiditUpdate();
            yield return null;
            
        }
        WiditUpdate();
		if (endEvent != null) endEvent();
    }

    public IEnumerator MenuOut(System.Action endEvent)
    {
        if( IsMenuMove() ) yield break;
        AnimationUtil.ReversePlay( this.gameObject.animation );

        while( IsMenuMove() ) {
            yield return null;
        }
        if (endEvent != null) endEvent();
        this.gameObject.transform.localPosition = new Vector3(1000, 1000, 0);
    }


    public bool IsMenuMove() {
        if ( this.gameObject.animation.IsPlaying(
                this.gameObject.animation.clip.name ) ) {
            return true;
        }
        return false;
    }

    private void ColectedWidget() {
        m_widgets = this.GetComponentsInChildren<UIWidget>();
    }
    public void WiditUpdate()
    {
            foreach (UIWidget widget in m_widgets) {
                widget.MarkAsChanged();
            }
    }
}
