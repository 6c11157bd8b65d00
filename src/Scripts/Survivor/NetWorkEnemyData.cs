/*
 * Plain data holder for one enemy: HP, skill, state, an alive flag and two five-slot ailment
 * arrays that start zeroed.
 */
using UnityEngine;
using System.Collections.Generic;	// List<T> のため

//敵のデータ 
public class NetWorkEnemyData{
	public int m_Hp = 0;
	public int m_SkillId = 0;
	public int m_State = 0;
	public bool m_IsAlive = false;
	public int[] m_StatusAilement = new int[5];
	public int[] m_StatusAilementTrun = new int[5];

    public NetWorkEnemyData()
    {

    }
}
