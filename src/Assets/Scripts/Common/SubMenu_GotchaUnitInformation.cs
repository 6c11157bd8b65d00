/*
 * Singleton screen for a unit obtained from a gacha. It holds labels for level, experience to the
 * next level, HP, ATK and DEF (each with up and cnt labels), leader skill, skill name,
 * description, level and count, and tribe.
 */
using UnityEngine;

/* ガチャで獲得した結果を表示 */
public class SubMenu_GotchaUnitInformation : SingletonMonoBehaviour<SubMenu_GotchaUnitInformation>
{
	/* ステータス注目個所 */
	public UILabel label_LV;
	public UILabel label_expNextLV;
	public UILabel label_HP;
	public UILabel label_HP_up;
	public UILabel label_HP_cnt;
	public UILabel label_ATK;
	public UILabel label_ATK_up;
	public UILabel label_ATK_cnt;
	public UILabel label_DEF;
	public UILabel label_DEF_up;
	public UILabel label_DEF_cnt;

    // リーダースキル・スキル
    public UILabel label_LeaderSkill_Name;
    public UILabel label_LeaderSkill_Description;
    public UILabel label_Skill_Name;
    public UILabel label_Skill_Description;
    public UILabel label_Skill_LV;
    public UILabel label_Skill_cnt;

    // タイプ
    public UILabel label_unitTribe;

    void Start()
    {

    }

    void Update()
    {
        
    }
}
