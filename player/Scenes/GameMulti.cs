// The Game scene's multiplay part, as the Unity scene holds it beside the single play's objects: the room's
// connection in the battle (found by name; its Awake marks the room manager as in battle), the places of the
// players' attacks, a player's attack with its card icons, the players' info (a Resources prefab that
// PhotonNetwork.Instantiate makes) and the boost balls' effects (each of one effect object, as the game's effect assets).
using System.Collections.Generic;
using CybeVex;
using UnityEngine;

public static partial class PlayerScenes
{
	static SceneObject[] MultiBattle()
	{
		return new[]
		{
			new SceneObject("InGameNetWorkConnect_Battle", typeof(InGameNetWorkConnect_Battle)),
			new SceneObject("InGameManager").Size("m_BattleLayout", 4),
			new SceneObject("Prefabs/BattleSequence").Size("m_Icon", 6),
			// each player's six cards: five units and the momonga
			new SceneObject("Resources/PlayerInfo", typeof(MultiPlay_PlayerInfo), typeof(PhotonView)).Prefab().Size("m_CardDatas", 6),
			// a boost card's ball (attack, other, recovery) goes to its unit's icon
			new SceneObject("EffectController").Set("effectList.boostBall", new[] { Effect("boostBall0"), Effect("boostBall1"), Effect("boostBall2") }),
		};
	}
}
