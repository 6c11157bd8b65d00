/*
 * Plain data holder of support modifiers: down and up each have an integer bit field and a float
 * value, plus six-slot element arrays, twelve-slot type arrays and a normal attack cut rate.
 */
using UnityEngine;


public class NetWorkStandbySkillData {

	public int m_SupportTypeDownBit = 0;
	public float m_SupportDownValue = 0.0f;
	public int m_SupportTypeUpBit = 0;
	public float m_SupportUpValue = 0.0f;
	
	public int m_SupportElementDownBit = 0;
	public float[] m_SupportElementDownValue = new float[6];
	public int m_SupportElementUpBit = 0;
	public float[] m_SupportElementUpValue = new float[6];

	public float[] m_SupportTypeDownValue = new float[12];
	public float[] m_SupportTypeUpValue = new float[12];

	public float m_normalAttackCutRate = 0.0f;
}
