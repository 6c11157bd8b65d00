using UnityEngine;
using MsgPack;

/// <summary>
/// NetworkConfigを継承して、プロジェクトに合わせて内容を書き換えます
/// </summary>
public class NwSampleConfig : NetworkConfig
{
    /// <summary>
    /// アセットバンドルを利用します
    /// </summary>
    public override bool IsAvailableAB { get { return true; } }

    /// <summary>
    /// マスターデータのアセットバンドルを利用していません
    /// </summary>
    public override bool IsAvailableMasterDataAB { get { return false; } }
}
