/*
 * Limits the enemy skill debug slider to ids from 1 up to the last index of the enemy skill master
 * list.
 */
using UnityEngine;

public class EnemySkillCheck_SliderObject : SkillCheckSliderObjectBase 
{
	private EnemySkillMaster esMaster;

	protected override void Init()
	{
		this.esMaster = DataLoader.GetMasterData<EnemySkillMaster>();
		this.minSkillID = 1;
		this.maxSkillID = esMaster.param.Count - 1;
	}

}
