/*
 * Limits the slider's skill IDs to 1 through the first skill sheet's last list index.
 */
using UnityEngine;

public class ActiveSkillCheck_SliderObject : SkillCheckSliderObjectBase {

    SkillMaster sMaster = DataLoader.GetMasterData<SkillMaster>();

    protected override void Init() {
        minSkillID = 1;
        maxSkillID = sMaster.sheets[0].list.Count - 1;
    }
}
