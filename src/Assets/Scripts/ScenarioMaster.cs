using UnityEngine;
using System.Collections.Generic;

public class ScenarioMaster : ScriptableObject
{
	/// <summary>
	/// Unlike most other masters, this one keeps a single flat list with no sheets. scenarioId
	/// groups the rows and id identifies each row.
	/// </summary>
	public List<Param> param = new List<Param>();

	/// <summary>
	/// sheet
	/// </summary>	
	[System.Serializable]
	public class Param
	{
		public int id;
		public int scenarioId;
		public string text;
		public CHARA chara;
		public EMOTION emotion;
		public EMOTIONMARK emotionMark;
		public BALLOON balloonType;
		public TRANSITION transition;
		public POSITION position;
		public INSERT insert;
		/// <summary>
		/// Stored as an enum, not a raw index. INDEX_1 to INDEX_3 are serialized as 4, 5 and 6.
		/// </summary>
		public BGM bgmIndex;
	}

	/// 吹き出しタイプ
	public enum BALLOON{
		NONE,	/// 吹き出しなし
		NORMAL,	/// 通常
		JAGG,	/// ギザギザ
		NARRATION,	/// ナレーション
	}
	/// BGMタイプ
	public enum BGM{
		NONE,	/// なし
		STOP,	/// 停止
		BATTLE,	/// バトル
		BATTLE_LAST,	/// ラスト
		INDEX_1,	/// 直接指定
		INDEX_2,	/// 直接指定
		INDEX_3,	/// 直接指定
	}
	/// キャラタイプ
	public enum CHARA{
		/// <summary>
		/// NONE takes 0, so each CHARAn is stored as n. For example, CHARA3 is 3.
		/// </summary>
		NONE,	/// キャラが居ない
		CHARA1,	/// キャラ1
		CHARA2,	/// キャラ2
		CHARA3,	/// キャラ3
		CHARA4, /// キャラ4
		CHARA5, /// キャラ5
		CHARA6, /// キャラ6
		CHARA7, /// キャラ7
		CHARA8, /// キャラ8
	}
	/// 表情タイプ
	public enum EMOTION{
		NONE,	/// なし
		NORMAL,	/// 通常
		ANGER,	/// 怒り
		JOY,	/// 喜び
		SADNESS,	/// 悲しみ
		SURPRISE,	/// 驚き
		SHY,	/// 照れ
		INTEREST,	/// 関心
		PAIN,	/// 焦り
		IMPATIENCE,	/// 苛立ち
		DEFORMED, /// デフォルメ顔
		TRICK, /// トリック顔
		STUPEFIED, /// 放心顔
		BUFFOONERY, /// 戯れ顔
	}
	/// 表情アクションタイプ
	public enum EMOTIONMARK{
		NONE,	/// なし
		JOY,	/// 喜び
		ANGER,	/// 怒り
		SADNESS,	/// 悲しみ
	}
	/// 挿入アクション
	public enum INSERT{
		NONE,	/// なし
		START,	/// テキスト前
		START_START,	/// テキスト前の前
		START_END,	/// テキスト前の後
		END,	/// テキスト後
		END_START,	/// テキスト後の前
		END_END,	/// テキスト後の後
		MIDDLE,	/// テキスト中
	}
	/// キャラ位置
	public enum POSITION{
		NONE,	/// なし
		CENTER,	/// 中央
		RIGHT,	/// 右
		LEFT,	/// 左
	}
	/// トランジション・演出タイプ
	public enum TRANSITION{
		NONE,	/// なし
		NORMAL_IN,	/// 中心から表示
		NORMAL_OUT,	/// 中心へ移動して表示終了
		BLACK,	/// 黒へ
		BLACK_OUT,	/// 黒から
		WHITEOUT,	/// 白へ
		ALPHA_IN,	/// アルファ変化 
		DOWN_OUT,	/// 下へ移動して表示終了
		NORMAL_OUT_SLOW,	/// 中心へ移動して表示終了・ゆっくり
		DOWN_OUT_SLOW,	/// 下へ移動して表示終了・ゆっくり
	}	

	
}
