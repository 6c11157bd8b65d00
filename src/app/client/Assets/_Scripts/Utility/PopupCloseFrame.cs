/*
 * A frame object that, when pressed, asks the main menu's current popup manager to close its
 * popup. A static accessor finds the single frame by its GameObject name and caches it. Reposition
 * moves the frame under a given parent.
 */
using UnityEngine;

public class PopupCloseFrame : MonoBehaviour {

    private static PopupCloseFrame _Instance;
    public static PopupCloseFrame Instance
    {
        get
        {

            // The scene is searched by name only while nothing is cached. The accessor returns
            // null if no object named "PopupCloseFrame" exists.
            if (_Instance == null)
            {
                GameObject obj = GameObject.Find("PopupCloseFrame");

                if (obj != null)
                {
                    _Instance = obj.GetComponent<PopupCloseFrame>();
                }
            }
            return _Instance;
        }

        private set
        {
            _Instance = value;
        }
    }

	void Awake()
	{

	}

	/// <summary>
	/// The pressed flag is not checked, so both the press and the release reach ClosePopUp whenever
	/// a popup manager is set.
	/// </summary>
	void OnPress (bool pressed)
	{
		if (SingletonMonoBehaviour<MainMenu>.Instance.nowPopupMan) {
			SingletonMonoBehaviour<MainMenu>.Instance.nowPopupMan.ClosePopUp();
		}
	}

    public static void Reposition(Transform parent)
    {
        // The world position is reset before reparenting, and assigning Transform.parent keeps the
        // world position. The frame therefore sits at the world origin with its local scale reset
        // to one.
        Instance.transform.position = Vector3.zero;
        Instance.transform.parent = parent;
        Instance.transform.localScale = Vector3.one;

    }
}
