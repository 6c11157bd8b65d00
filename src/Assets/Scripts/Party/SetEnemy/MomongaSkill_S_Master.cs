using UnityEngine;

/** インゲームのスキルマスターのクラス.
 */
public class MomongaSkill_S_Master : StandBySkillMaster {

}
