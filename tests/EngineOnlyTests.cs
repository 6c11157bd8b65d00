// Jobs of the files that need only the engine: the secure value, a master's lookup, the battle's number cut-in.
using System.Linq;
using UnityEngine;
using Xunit;

public class EngineOnlyTests
{
	[Fact]
	public void SecureIntGivesBackWhatWasSet()
	{
		// Round trip of SecureInt: Get must return exactly what Set stored. A negative value and a
		// large positive one are both tried, so the sign and the higher bits must survive.
		var value = new MemoryPatch.SecureInt();
		value.Set(-98765);
		Assert.Equal(-98765, value.Get());
		value.Set(0xABCDEF);
		Assert.Equal(0xABCDEF, value.Get());
	}

	[Fact]
	public void StageMasterListsTheSetEnemiesAndTheLevelOfEachWave()
	{
		// Only slots 1, 3 and 10 are set. GetEnemyIDs is expected to skip the unset slots and keep
		// slot order, which gives 11, 13, 20.
		var stage = new StageMaster.Param { enemyID1 = 11, enemyID3 = 13, enemyID10 = 20, enemyLv_Wave1 = 1, enemyLv_Wave2 = 2, enemyLv_Wave3 = 3 };
		Assert.Equal(new[] { 11, 13, 20 }, stage.GetEnemyIDs());
		// Wave 4 has no level of its own, so it is expected to reuse wave 3's level, 3.
		Assert.Equal(new[] { 1, 2, 3, 3 }, new[] { stage.GetEnemyLevel(1), stage.GetEnemyLevel(2), stage.GetEnemyLevel(3), stage.GetEnemyLevel(4) });
	}

	[Fact]
	public void CutInCountsTheAttackUpOverGameTimeAndShowsItsDigits()
	{
		Scene.Fresh();
		var digits = new Sprite[10];
		for (int i = 0; i < digits.Length; i++)
			digits[i] = new Sprite { name = i.ToString() };
		var numbers = new GameObject("number").AddComponent<CutinNumberObject>();
		numbers.numSprites = digits;
		numbers.curHpSprites = new SpriteRenderer[4];
		for (int i = 0; i < numbers.curHpSprites.Length; i++)
			numbers.curHpSprites[i] = new GameObject("digit" + i).AddComponent<SpriteRenderer>();
		var cutIn = new GameObject("cutin").AddComponent<InGameCutIN>();
		cutIn.numberObject_ATK = numbers;
		// One frame lets the new components start before the count begins.
		Scene.Frames(1);

		cutIn.SetBaseATK(100);
		cutIn.StartCoroutine(cutIn.SetATKUP_Combo(1.5f, 0.3f));
		Scene.Frames(4);
		// After four frames the shown value lies strictly between the base 100 and the target 150
		// (100 × 1.5), so it rises over game time.
		Assert.InRange(numbers.GetNumber(), 101, 149);
		Scene.Frames(10);

		Assert.Equal(150, numbers.GetNumber());
		// Three digits fill four renderers, so the leading renderer is turned off and the other
		// three show the sprites named 1, 5 and 0.
		Assert.False(numbers.curHpSprites[0].enabled);
		Assert.Equal(new[] { "1", "5", "0" }, new[] { 1, 2, 3 }.Select(i => numbers.curHpSprites[i].sprite.name).ToArray());
	}
}
