/*
 * Holds which normal attack type applies, ONE by default or ALL.
 */
using UnityEngine;

public class ActiveSkillState
{
public NormalAttackType normalAttackType;	

	public ActiveSkillState()
	{
        normalAttackType =NormalAttackType.ONE ;
	}
	public enum NormalAttackType
	{
		ONE,
		ALL
	}
}
