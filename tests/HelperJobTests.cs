// Jobs that the game's shared helpers (TweenData, CoroutineManager, Helper.WaitAction) bring to completion.
using CybeVex;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

public class HelperJobTests
{
	[Fact]
	public void DamageNumberShowsItsDigitsThenFadesOutAndRemovesItself()
	{
		// Digit sprites are named after their digits so that the shown number can be read back.
		var damage = Scene.Root<TotalDamageSprite>();
		for (int i = 0; i < 10; i++)
			damage.damageSprites_Normal[i] = new Sprite { name = i.ToString() };
		Scene.Frames(1);

		damage.Play(Vector3.zero, 305, 4);
		// Only the direct children count as digits; the base sprite and the total damage sprite
		// are left out.
		var digits = damage.GetComponentsInChildren<SpriteRenderer>().Where(r => r.transform.parent == damage.transform && r != damage.baseSprites && r != damage.m_TotalDamageSprite).ToArray();
		Assert.Equal(new[] { "3", "0", "5" }, digits.Select(d => d.sprite.name).ToArray());
		// 305 has three digits, spaced 40 apart and centred on 0, so they sit at -40, 0 and 40.
		Assert.Equal(new[] { -40f, 0f, 40f }, digits.Select(d => d.transform.localPosition.x).ToArray());

		Scene.Frames(45);
		// Midway through the fade the alpha lies partly between full and none.
		Assert.InRange(digits[0].color.a, 0.1f, 0.9f);
		Scene.Frames(20);
		// The fade ends with the object destroyed, which Unity's == reports as null.
		Assert.True(damage == null);
		Assert.Equal(0f, digits[0].color.a);
	}

	[Fact]
	public void CompositeEffectStartsItsPartsAfterTheirDelayAndCallsBackAfterItsTime()
	{
		Scene.Fresh();
		var part = new GameObject("spark");
		part.AddComponent<ParticleSystem>().loop = true;
		var effect = ScriptableObject.CreateInstance<CompositeEffect>();
		effect.effectTime = 0.5f;
		// The part waits 0.2 before it starts, inside an effect lasting 0.5.
		effect.effects = new List<CompositeEffect.BaseEffect> { new CompositeEffect.BaseEffect { baseObject = part, delayTime = 0.2f, pos = new Vector3(1f, 2f, 0f) } };
		var target = new GameObject("target").transform;
		var loader = target.gameObject.AddComponent<EffectLoader>();
		bool finished = false;

		// Call returns the parts it made, each parented to the target at its own offset.
		GameObject[] made = loader.Call(effect, target, () => finished = true);
		var particle = made[0].GetComponent<ParticleSystem>();
		Assert.Equal(target, made[0].transform.parent);
		Assert.Equal(new Vector3(1f, 2f, 0f), made[0].transform.localPosition);
		Scene.Frames(3);
		// The part does not play while its delay lasts.
		Assert.False(particle.isPlaying);
		Scene.Frames(5);
		Assert.True(particle.isPlaying);
		Assert.False(finished);
		Scene.Frames(10);
		// The callback runs only after the effect time, well after the part started.
		Assert.True(finished);
	}
}
