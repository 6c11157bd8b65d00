/*
 * Turns mouse or touch input into static press, drag, pinch and release events keyed by a touch
 * index: 0 for the mouse, the finger id for touches. With the mouse, Update advances a small state
 * machine over TouchState. When touches exist, it handles each Unity touch phase directly instead.
 * touchPositions keeps the last position of each index so drags can report a delta. A static
 * override lets DoClick fake a two-frame left click, and a debug RandomTouch coroutine can drive
 * the left button automatically. Pinch amounts are the change in a two-point distance between
 * samples.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class UITouchManager : SingletonMonoBehaviour<UITouchManager>
{

	/// <summary>
	/// While true, the static mouse accessors below answer button 0 and the position from the fake
	/// fields instead of Input. Other buttons always read Input.
	/// </summary>
	static bool isOverride = false;
	
	static Vector3		_mousePosition = Vector3.zero;		static public Vector3 mousePosition	{ get { return isOverride ? _mousePosition : Input.mousePosition;	} }
	
	static bool			_MouseButtonDown = false;
	static bool			_MouseButtonUp = false;
	static bool			_MouseButton = false;
	
	public static bool GetMouseButtonDown( int button )
	{
		if( isOverride && button == 0 )
			return _MouseButtonDown;
		return Input.GetMouseButtonDown( button );
	}
	public static bool GetMouseButtonUp( int button )
	{
		if( isOverride && button == 0 )
			return _MouseButtonUp;
		return Input.GetMouseButtonUp( button );
	}
	public static bool GetMouseButton( int button )
	{
		if( isOverride && button == 0 )
			return _MouseButton;
		return Input.GetMouseButton( button );
	}
	
	/// <summary>
	/// Converts the position with Helper.ScreenToGamePoint before faking the click, whereas
	/// DoClick_ScreenPosition passes its position through unchanged.
	/// </summary>
	public static void DoClick_GamePosition( Vector3 gamePosition )
	{
		CoroutineManager.Start( DoClick( Helper.ScreenToGamePoint( gamePosition ) ) );
	}
	public static void DoClick_ScreenPosition( Vector3 screenPosition )
	{
		Debug.LogError( "DoClick : " + screenPosition );
		CoroutineManager.Start( DoClick( screenPosition ) );
	}
	
	/// <summary>
	/// Fakes one left click over two frames. The first frame reports down and held, the next
	/// reports up, and after that the override ends and real input is read again.
	/// </summary>
	private static IEnumerator DoClick( Vector3 screenPosition )
	{
		_mousePosition		= screenPosition;
		
		isOverride			= true;
		
		_MouseButtonDown	= true;
		_MouseButton		= true;
		_MouseButtonUp		= false;
		
		yield return null;
		
		_MouseButtonDown	= false;
		_MouseButton		= false;
		_MouseButtonUp		= true;
		
		yield return null;
		
		isOverride			= false;
	}

    // タップ時に使用されている、カメラ空間の位置
    Dictionary<int, Vector2> touchPositions = new Dictionary<int, Vector2>();

    public enum TouchState
    {
        None,
        Wait,
        TouchOne,
        TouchTwo,
        TouchMultiple,
    }
    private TouchState currState;
    /// <summary>
    /// Write-only switch. False sets state None, which makes Update return early; true always
    /// restarts from Wait, dropping any gesture in progress.
    /// </summary>
    public bool SetEnabled
    {
        set
        {
            currState = value ? TouchState.Wait : TouchState.None;
        }
    }

    public bool isTouchEnabled = true;
    /// <summary>
    /// Copied into currState in Awake. Setting it to None starts with input off until SetEnabled or
    /// UnblockInput turns it on.
    /// </summary>
    public TouchState InitState = TouchState.Wait;
    /// <summary>
    /// Last distance passed to UpdateTouchTwo. It is kept across gestures, so the first sample of a
    /// new pinch is compared with the final distance of the previous one.
    /// </summary>
    private float touchTwoDiffDist;
    public static event System.Action<int, Vector2> pressEvent;
    public static event System.Action<int, Vector2, Vector2> dragEvent;
    public static event System.Action<float> pinchEvent;
    public static event System.Action<int> releaseEvent;

    void Awake()
    {
        currState = InitState;

        // Starts the RandomTouch driver only when the card manager's debug setting asks for it.
        if (SingletonMonoBehaviour<InGameManager>.Instance != null && SingletonMonoBehaviour<InGameCardManager>.Instance.debugSetting.isRandomTouch)
        {
            StartCoroutine(RandomTouch.Update());
        }
    }

    private void Update()
    {
        if (!isTouchEnabled || currState == TouchState.None)
        {
            return;
        }

        // Touch input takes precedence: while any finger is down, the mouse state machine is not
        // advanced.
        if (Input.touchCount > 0)
            UpdateInputTouch();
        else
            UpdateInputMouse();
    }

    /// <summary>
    /// Clears every subscriber of the static events, including UIManager, which only subscribes
    /// again in its OnEnable.
    /// </summary>
    public void ResetAllCallback()
    {
        pressEvent = null;
        dragEvent = null;
        pinchEvent = null;
        releaseEvent = null;
    }

    public class RandomTouch
    {
        public static bool left_up = false;
        public static bool right_up = false;

        public static bool left_down = false;
        public static bool right_down = false;
        public static Vector3 position =  Vector3.zero;

        private static float left = 50;
        private static float right = 750;
        private static float top = -700;
        private static float bottom = -1000;
        /// <summary>
        /// Debug loop that speeds game time up twelvefold. In the scene named Game, it repeatedly
        /// picks a random point and toggles left_down and left_up to fake a tap there. The x
        /// coordinate snaps to steps of (750 - 50) / 6 from 50, so a step of 3 gives 50 + 350 =
        /// 400. The y coordinate is drawn between -1000 and -700, then Helper.ScreenToGamePoint
        /// converts the point.
        /// </summary>
        public static IEnumerator Update()
        {

            Time.timeScale = 12;

            while (true)
            {

                yield return null;
                if (SingletonMonoBehaviour<InGameManager>.Instance.NowPhase != InGameManager.E_PHASE.PLAY)
                {
                }
                if (Application.loadedLevelName.Equals("Game"))
                {
                    Vector2 pos = new Vector2(left + (right - left) / 6 * UserRandom.Range(0, 6), UserRandom.Range(bottom, top));
                    pos = Helper.ScreenToGamePoint(new Vector2(pos.x, pos.y));

                    position = new Vector3(pos.x, pos.y, 0);
                    if (SingletonMonoBehaviour<InGameManager>.Instance.NowPhase != InGameManager.E_PHASE.PLAY)
                    {
                        yield return new WaitForSeconds(0.5f);
                    }
                    left_down = true;
                    left_up = false;
                    yield return null;
                    // WaitForSeconds runs on scaled time, so at timeScale 12 this 0.2 second hold
                    // lasts about a sixtieth of a real second.
                    yield return new WaitForSeconds(0.2f);
                    left_down = false;
                    left_up = true;
                }
            }
        }
    }

    public void UpdateInputMouse()
    {
        // The auto path replaces only the left button with the RandomTouch flags; the right-button
        // pinch still reads the real mouse.
        if (SingletonMonoBehaviour<InGameCardManager>.Instance != null && SingletonMonoBehaviour<InGameCardManager>.Instance.debugSetting.isRandomTouch)
        {
            UpdateInputMouse_AutoRandomTouch();
        }
        else
        {
            UpdateInputMouse_Normal();
        }
    }

    private void UpdateInputMouse_Normal()
    {
        switch (currState)
        {
            case TouchState.Wait:
                if (GetMouseButtonDown(0))
                {
                    // The press position is taken from the override-aware mousePosition, so a
                    // DoClick press lands at its faked point.
                    if (!touchPositions.ContainsKey(0))
                    {
                        touchPositions.Add(0, mousePosition);
                    }
                    if (pressEvent != null)
                    {
                        pressEvent(0, touchPositions[0]);
                    }
                    currState = TouchState.TouchOne;
                }
                else if (GetMouseButtonDown(1))
                {
                    var dist = Mathf.Sqrt(Input.mousePosition.x * Input.mousePosition.x + Input.mousePosition.y * Input.mousePosition.y);
                    UpdateTouchTwo(dist);
                    currState = TouchState.TouchTwo;
                }
                break;
            case TouchState.TouchOne:
                if (GetMouseButtonUp(0))
                {
                    touchPositions.Remove(0);
                    if (releaseEvent != null)
                    {
                        releaseEvent(0);
                    }
                    currState = TouchState.Wait;
                }
                else if (GetMouseButtonDown(1))
                {
                    var dist = Mathf.Sqrt(Input.mousePosition.x * Input.mousePosition.x + Input.mousePosition.y * Input.mousePosition.y);
                    UpdateTouchTwo(dist);
                    currState = TouchState.TouchTwo;
                }
                else
                {
                    // Every frame the left button stays down counts as a drag, with a zero delta
                    // when the mouse has not moved. The delta is measured from the position stored
                    // last frame and is read from Input directly, not through the override.
                    var pos = (Vector2)Input.mousePosition;
                    if (dragEvent != null)
                    {
                        dragEvent(0, pos, pos - touchPositions[0]);
                    }
                    touchPositions[0] = pos;
                }
                break;
            case TouchState.TouchTwo:
                // Releasing the right button ends the pinch and sends a release for index 0.
                if (GetMouseButtonUp(1))
                {
                    if (releaseEvent != null)
                    {
                        releaseEvent(0);
                    }
                    currState = TouchState.Wait;
                }
                else
                {
                    var dist = Mathf.Sqrt(Input.mousePosition.x * Input.mousePosition.x + Input.mousePosition.y * Input.mousePosition.y);
                    UpdateTouchTwo(dist);
                }
                break;
        }
    }

    private void UpdateInputMouse_AutoRandomTouch()
    {
        switch (currState)
        {
            case TouchState.Wait:
                // Same flow as the normal mouse path, but press and release follow
                // RandomTouch.left_down and left_up, and the press uses RandomTouch.position.
                if (RandomTouch.left_down)
                {
                    if (!touchPositions.ContainsKey(0))
                    {
                       touchPositions.Add(0, RandomTouch.position);
                    }

                    if (pressEvent != null)
                    {
                        pressEvent(0, touchPositions[0]);
                    }
                    currState = TouchState.TouchOne;
                }
                else if (GetMouseButtonDown(1))
                {
                    var dist = Mathf.Sqrt(Input.mousePosition.x * Input.mousePosition.x + Input.mousePosition.y * Input.mousePosition.y);
                    UpdateTouchTwo(dist);
                    currState = TouchState.TouchTwo;
                }
                break;
            case TouchState.TouchOne:
                if (RandomTouch.left_up)
                {
                    touchPositions.Remove(0);
                    if (releaseEvent != null)
                    {
                        releaseEvent(0);
                    }
                    currState = TouchState.Wait;
                }
                else if (GetMouseButtonDown(1))
                {
                    var dist = Mathf.Sqrt(Input.mousePosition.x * Input.mousePosition.x + Input.mousePosition.y * Input.mousePosition.y);
                    UpdateTouchTwo(dist);
                    currState = TouchState.TouchTwo;
                }
                else
                {
                    var pos = (Vector2)Input.mousePosition;
                    if (dragEvent != null)
                    {
                        dragEvent(0, pos, pos - touchPositions[0]);
                    }
                    touchPositions[0] = pos;
                }
                break;
            case TouchState.TouchTwo:
                if (GetMouseButtonUp(1))
                {
                    if (releaseEvent != null)
                    {
                        releaseEvent(0);
                    }
                    currState = TouchState.Wait;
                }
                else
                {
                    var dist = Mathf.Sqrt(Input.mousePosition.x * Input.mousePosition.x + Input.mousePosition.y * Input.mousePosition.y);
                    UpdateTouchTwo(dist);
                }
                break;
        }
    }

    /// <summary>
    /// Relies on each finger id being reported as Began before Moved, Stationary or Ended. Began
    /// inserts the id with Dictionary.Add, and the other phases read or remove that entry.
    /// </summary>
    public void UpdateInputTouch()
    {
        foreach (Touch touch in Input.touches)
        {
            switch (touch.phase)
            {
                case TouchPhase.Began:
                    touchPositions.Add(touch.fingerId, touch.position);
                    if (pressEvent != null)
                    {
                        pressEvent(touch.fingerId, touchPositions[touch.fingerId]);
                    }
                    break;
                case TouchPhase.Moved:
                    var pos = touch.position;
                    if (dragEvent != null)
                    {
                        dragEvent(touch.fingerId, pos, pos - touchPositions[touch.fingerId]);
                    }
                    touchPositions[touch.fingerId] = pos;
                    break;
                // A finger that has not moved still produces a drag with zero delta each frame,
                // which UIManager treats as a hold.
                case TouchPhase.Stationary:
                    if (dragEvent != null)
                    {
                        dragEvent(touch.fingerId, touchPositions[touch.fingerId], Vector2.zero);
                    }
                    break;
                case TouchPhase.Ended:
                case TouchPhase.Canceled:
                    touchPositions.Remove(touch.fingerId);
                    if (releaseEvent != null)
                    {
                        releaseEvent(touch.fingerId);
                    }
                    break;
            }
        }

        // A pinch is computed only when exactly two fingers are tracked after this frame's
        // updates; with three or more, no pinch is reported.
        if (touchPositions.Count == 2)
        {
            var touchs = new List<Vector2>();
            foreach (Vector2 pos in touchPositions.Values)
            {
                touchs.Add(pos);
            }
            UpdateTouchTwo(touchs);
        }
    }

    /// <summary>
    /// Counts nested blocks. Blocking sets the state to None at once, and the last UnblockInput
    /// restarts from Wait. An UnblockInput with no earlier BlockInput also re-enables input.
    /// </summary>
    int lockCount = 0;
    public void BlockInput()
    {
        SetEnabled = false;
        lockCount++;
    }
    public void UnblockInput()
    {
        if (lockCount > 0)
        {
            lockCount--;
        }
        if (lockCount <= 0)
        {
            SetEnabled = true;
        }
    }

    /// <summary>
    /// Overwrites both list entries in place with Helper.GameToScreenPoint of each point and feeds
    /// their Euclidean distance to the float overload. The list must hold at least two points.
    /// </summary>
    public void UpdateTouchTwo(List<Vector2> touchPos)
    {
        touchPos[0] = Helper.GameToScreenPoint(touchPos[0]);
        touchPos[1] = Helper.GameToScreenPoint(touchPos[1]);

        float wx = touchPos[0].x - touchPos[1].x;
        float wy = touchPos[0].y - touchPos[1].y;
        float diffDist = Mathf.Sqrt(wx * wx + wy * wy);
        UpdateTouchTwo(diffDist);
    }

    /// <summary>
    /// Reports the signed change since the last sample: a previous distance of 100 and a new one of
    /// 130 fires pinchEvent(30), while an equal distance fires nothing. The stored value is updated
    /// even when there are no subscribers.
    /// </summary>
    public void UpdateTouchTwo(float diffDist)
    {
        if (touchTwoDiffDist != diffDist && pinchEvent != null)
        {
            pinchEvent(diffDist - touchTwoDiffDist);
        }

        touchTwoDiffDist = diffDist;
    }


}
