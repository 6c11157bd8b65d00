/*
 * Holds just two integers, an ID and a level, both defaulting to zero.
 */
using UnityEngine;

//発動メンバーだけ送ればいいからシンプルで行こうぜ 
public class NetWorkSpecialeCardData {

	public int m_Id;		//スタンバイスキルのID 
	public int m_Lv;
}
