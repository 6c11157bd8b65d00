/*
 * Asset that keeps one ScenarioMaster per chapter. GetScenarioDatas uses 1-based chapter ids, so
 * chapter 1 reads scenarios[0].
 */
using System.Collections.Generic;
using UnityEngine;

public class ScenarioData : ScriptableObject 
{
    public int ScenarioNum
    {
        get
        {
            return scenarios.Count;
        }
    }

    public List<ScenarioMaster> scenarios;

    public ScenarioMaster.Param[] GetScenarioDatas(int chapterId)
    {
        LHDebug.Log("chapterId " + chapterId + " this.scenarios.Count " + scenarios.Count);
        ScenarioMaster.Param[] ret = null;
        // Ids below 1 or above the list count are logged and return null, so callers must check
        // for null.
        if(chapterId >= 1 && scenarios.Count >= chapterId){
            ret = scenarios[chapterId-1].param.ToArray();
        }else{
            LHDebug.Log(string.Format("Out of range...chapterId:{0}",chapterId));
        }
        return ret;
    }
}
