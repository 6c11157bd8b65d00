/*
 * Holds process-wide static state: an active skill ID, a continue flag that starts false, and an
 * NwDataAdSDK reference set through SetNwDataAdSDK.
 */
using UnityEngine;
using Mobage.Core.Base.Common;
using Mobage.Ad;

public class KpiBattle
{
    public static int ActiveSkillId { get; set; }
    public static bool IsContinued = false;
    public static NwDataAdSDK nwdataAdSdk;

    public static void SetNwDataAdSDK(NwDataAdSDK data){
        nwdataAdSdk = data;
    }

}
