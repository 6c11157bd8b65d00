/*
 * Holds the leader or friend half of a parent's skill corrections; each instance takes an id from
 * the shared single_id counter, then increments it.
 */
using UnityEngine;

/// <summary>
/// リーダースキルパラメータ一時保存場所
/// </summary>
public class LeaderSkillCorrectionParamIn : LeaderSkillCorrectionParamBase
{
    public LeaderSkillCorrectionParamIn(bool isFriend, LeaderSkillCorrectionParam parent)
    {
        this.parent = parent;

        Init(isFriend, parent);
        this.id = single_id;
        single_id++;
    }
}
