/*
 * Row in a multiplayer vote list. Init stores a user id and shows the player name. When a network
 * manager exists and play is online, OnCheck publishes that stored id as the manager's
 * VotingUserId; otherwise it does nothing.
 */
using UnityEngine;

public class MultiCheckBox : MonoBehaviour 
{
    public UILabel                                                  m_PlayerNameLabel;                  // 

    /// <summary>
    /// Stays empty until Init; OnCheck forwards whatever is stored here.
    /// </summary>
    string                                                          m_UserId = string.Empty;


    void Awake()
    {
    }

    // Use this for initialization
    void Start()
    {
    }
    
    // Update is called once per frame
    void Update()
    {
        // オフラインならスルー
        if (SingletonMonoBehaviour<InGameNetWorkManager>.Instance != null && !SingletonMonoBehaviour<InGameNetWorkManager>.Instance.IsOfflineMode())
        {
        }
    }
    
    public void Init(string name, string userId)
    {
        m_UserId = userId;
        m_PlayerNameLabel.text = name;
    }
    

    /// <summary>
    /// 投票(no、yes)終了
    /// </summary>
    public void OnCheck()
    {
        if ( SingletonMonoBehaviour<InGameNetWorkManager>.Instance != null && !SingletonMonoBehaviour<InGameNetWorkManager>.Instance.IsOfflineMode ())
        {
            SingletonMonoBehaviour<InGameNetWorkManager>.Instance.VotingUserId = m_UserId;
        }
    }
}
