/*
 * Debug GUI submenu for follow and follower commands, using the NwSampleMain on the same
 * GameObject for requests, the busy flag and result recording. Each Start method sets IsBusy, and
 * its paired Completed callback records the result and clears the flag. Apply, cancel and search
 * take the user id typed into the text field. The lists that OnGUILabel prints are filled only
 * through the public Add and Clear methods.
 */
using UnityEngine;
using System.Collections.Generic;

public class NwSampleFriend : MonoBehaviour
{
    private NwSampleMain sample;
    private string tmpUserId = string.Empty;
    private List<FriendInfo> followInfos = new List<FriendInfo>();
    private List<FriendInfo> followerInfos = new List<FriendInfo>();
    private int sortId = 0;
    /// <summary>
    /// Sent as the follower list offset. It starts at zero, and this class does not change it.
    /// </summary>
    private int offset;
    /// <summary>
    /// Holds only the user id of one entry in the follow or follower list.
    /// </summary>
    private class FriendInfo
    {
        public string userId;

        public FriendInfo(string userId)
        {
            this.userId = userId;
        }
    }

    public void ClearFriendInfo()
    {
        followInfos.Clear();
        followerInfos.Clear();
    }

    public void AddFollowInfo(string userId)
    {
        followInfos.Add(new FriendInfo(userId));
    }

    public void AddFollowerInfo(string userId)
    {
        followerInfos.Add(new FriendInfo(userId));
    }

    void Start()
    {
        sample = this.gameObject.GetComponent<NwSampleMain>();
    }

    private void StartNwCmdFriendFollowNum()
    {
        sample.IsBusy = true;
        NwCmdFriendFollowNum cmd = new NwCmdFriendFollowNum();
        sample.GetNetworkManager().Request(cmd, NwCmdFriendFollowNumCompleted);
    }

    private void NwCmdFriendFollowNumCompleted(NetworkManager.Result result)
    {
        sample.SetVariable(result);
        sample.IsBusy = false;
    }

    private void StartNwCmdFriendFollowList()
    {
        sample.IsBusy = true;
        // The follow list always requests from offset 0, while the follower list sends the offset
        // field.
        NwCmdFriendFollowList cmd = new NwCmdFriendFollowList(sortId, 0);
        sample.GetNetworkManager().Request(cmd, NwCmdFriendFollowListCompleted);
    }

    private void NwCmdFriendFollowListCompleted(NetworkManager.Result result)
    {
        sample.SetVariable(result);
        sample.IsBusy = false;
    }

    private void StartNwCmdFriendFollowerList()
    {
        sample.IsBusy = true;
        NwCmdFriendFollowerList cmd = new NwCmdFriendFollowerList(sortId, offset);
        sample.GetNetworkManager().Request(cmd, NwCmdFriendFollowerListCompleted);
    }

    private void NwCmdFriendFollowerListCompleted(NetworkManager.Result result)
    {
        sample.SetVariable(result);
        sample.IsBusy = false;
    }

    private void StartNwCmdFriendApply(string userId)
    {
        sample.IsBusy = true;
        NwCmdFriendApply cmd = new NwCmdFriendApply(userId);
        sample.GetNetworkManager().Request(cmd, NwCmdFriendApplyCompleted);
    }

    private void NwCmdFriendApplyCompleted(NetworkManager.Result result)
    {
        sample.SetVariable(result);
        sample.IsBusy = false;
    }

    private void StartNwCmdFriendCancel(string userId)
    {
        sample.IsBusy = true;
        NwCmdFriendCancel cmd = new NwCmdFriendCancel(userId);
        sample.GetNetworkManager().Request(cmd, NwCmdFriendCancelCompleted);
    }

    private void NwCmdFriendCancelCompleted(NetworkManager.Result result)
    {
        sample.SetVariable(result);
        sample.IsBusy = false;
    }

    private void StartNwCmdFriendSearch(string userId)
    {
        sample.IsBusy = true;
        NwCmdFriendSearch cmd = new NwCmdFriendSearch(userId);
        sample.GetNetworkManager().Request(cmd, NwCmdFriendSearchCompleted);
    }

    private void NwCmdFriendSearchCompleted(NetworkManager.Result result)
    {
        sample.SetVariable(result);
        sample.IsBusy = false;
    }

    /// <summary>
    /// Prints both lists through LabelSub, then prints the follow count and ids once more with the
    /// same joining.
    /// </summary>
    public void OnGUILabel()
    {
        LabelSub("follow", followInfos);
        LabelSub("follower", followerInfos);
        GUILayout.Label("follow.Count: " + followInfos.Count);
        if (followInfos.Count > 0) {
            string work = "(";
            foreach (FriendInfo info in followInfos) {
                work += info.userId + ",";
            }
            work = work.Substring(0, work.Length - 1);
            GUILayout.Label(work + ")");
        }
    }

    /// <summary>
    /// Appends each id with a trailing comma, then cuts the last character, e.g. ids 12 and 34 give
    /// (12,34, and then (12,34). The Count check skips the id line for an empty list, which would
    /// otherwise print only a closing bracket.
    /// </summary>
    private void LabelSub(string title, List<FriendInfo> infos)
    {
        GUILayout.Label(title + ".Count: " + infos.Count);
        if (infos.Count > 0) {
            string work = "(";
            foreach (FriendInfo info in infos) {
                work += info.userId + ",";
            }
            work = work.Substring(0, work.Length - 1);
            GUILayout.Label(work + ")");
        }
    }

    public void OnGUIFriend()
    {
        sample.BeginSubMenu();
        GUILayout.Label("ユーザーIDを入力");
        // The second argument is the maximum text length, here sample.buttonHeight cast to int.
        // The typed id is kept in tmpUserId across frames.
        tmpUserId = GUILayout.TextField(tmpUserId, (int)sample.buttonHeight);
        sample.SetSpace(2f);
        sample.SetButton("フォロー・フォロワー数取得", delegate () { StartNwCmdFriendFollowNum(); });
        sample.SetButton("フォローリスト取得", delegate () { StartNwCmdFriendFollowList(); });
        sample.SetButton("フォロワーーリスト取得", delegate () { StartNwCmdFriendFollowerList(); });
        sample.SetButton("フォロー申請", delegate () { StartNwCmdFriendApply(tmpUserId); });
        sample.SetButton("フォロー解除", delegate () { StartNwCmdFriendCancel(tmpUserId); });
        sample.SetButton("ユーザーID検索", delegate () { StartNwCmdFriendSearch(tmpUserId); });
        sample.EndSubMenu(delegate () { });
    }
}
