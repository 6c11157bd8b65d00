/*
 * Declares a separate type that derives from SkillMaster and adds no members, so its assets hold
 * exactly SkillMaster's data.
 */
using UnityEngine;

public class MomongaSkill_A_Master : SkillMaster
{
}
