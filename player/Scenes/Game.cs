// The Game scene's root objects, as the Unity scene holds them.
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public static partial class PlayerScenes
{
	const string Cards = "InGameManager/Cards";

	/// <summary>Paths name, name0..name(count-1).</summary>
	static string[] Numbered(string path, int count)
	{
		return Enumerable.Range(0, count).Select(i => path + i).ToArray();
	}

	/// <summary>The inspector's curve of a card that cannot be taken: a short shake, right, left and back.</summary>
	static AnimationCurve Shake()
	{
		return new AnimationCurve(new Keyframe(0f, 0f), new Keyframe(0.05f, 1f), new Keyframe(0.15f, -1f), new Keyframe(0.2f, 0f));
	}

	/// <summary>The inspector's curves of the stock's shake when drawn from, or when it cannot be.</summary>
	static AnimationCurveCustom StockShake()
	{
		return new AnimationCurveCustom { curve = Shake(), curve2 = Shake() };
	}

	static SceneObject[] GameScene()
	{
		// the project's script execution order: the battle's sequence starts before the card table reads what it sets up
		EngineHost.SetExecutionOrder(typeof(InGameNetWorkManager), -200);
		EngineHost.SetExecutionOrder(typeof(InGameManager), -100);
		var objects = new List<SceneObject>
		{
			// the battle's managers, on one object as InGameManager requires them
			new SceneObject("InGameManager", typeof(InGameManager), typeof(ScenarioManager), typeof(PlayerStatusAilement), typeof(EnemySkillManager))
				// the story scenes: their rows (an asset), the balloon and the black screen
				.Set("m_ScenerioDatas", Resources.Load<ScenarioData>("ScenarioData")).Link("m_Balloon_", "Prefabs/ScenarioBalloon").Link("m_Black_", "Prefabs/ScenarioBlack")
				.Link("CardPosition_six", Numbered(Cards + "/Line", 6))
				.Link("SkillIcon", Numbered(Cards + "/SkillIcon", 6))
				.Link("pos_skillIcon_Under", Numbered(Cards + "/SkillIconUnder", 6))
				.Link("pos_skillIcon_Upper", Numbered(Cards + "/SkillIconUpper", 6))
				.Link("DrawCardPosition", Numbered(Cards + "/Draw", 1))
				.Link("EnemyIconPosition", Numbered(Cards + "/EnemyIcon", 5))
				.Link("EnemyFrontPosition_num1", Numbered(Cards + "/Enemy1_", 1))
				.Link("EnemyFrontPosition_num2", Numbered(Cards + "/Enemy2_", 2))
				.Link("EnemyFrontPosition_num3", Numbered(Cards + "/Enemy3_", 3))
				.Link("EnemyFrontPosition_num4", Numbered(Cards + "/Enemy4_", 4))
				.Link("EnemyFrontPosition_num5", Numbered(Cards + "/Enemy5_", 5))
				.Link("m_MultiBattle", "Prefabs/BattleSequence").Link("m_MultiHpBar_", "Prefabs/MultiPlayer_HpObject")
				.Link("gameResultFrame", "UI Root/GameResultFrame").Link("CardPrefab", "Prefabs/Card")
				.Set("curve_FieldCard_CannotGet", Shake()).Set("curve_CenterUIScaleDown", AnimationCurve.Linear(0f, 1f, 0.3f, 0f))
				.Set("stageDatas", ScriptableObject.CreateInstance<StageData>()).Link("stageDatas.baseEnemy", "Prefabs/Enemy"),
			// the main camera: a world unit is a pixel of the 640x1136 window, as the touch checks reckon
			new SceneObject("Main Camera", typeof(Camera)).Set("tag", "MainCamera").Set("orthographicSize", 568f),
			// effects, damage and sounds of the battle
			new SceneObject("EffectController", typeof(EffectController), typeof(BattleLogic), typeof(SoundEffectManager)).Link("m_InGameManager", "InGameManager")
				.Link("damageSprite", "Prefabs/DamageSprite").Link("realizeSprite", "Prefabs/RealizeSprite").Link("m_TotalDamageSprite", "Prefabs/TotalDamageSprite")
				.Link("m_Result", "UI Root/GameResultFrame")
				.Size("effectList.comboEffectStart", 2).Size("effectList.comboEffectLoop", 6).Size("effectList.comboEffectLightning", 2)
				.Size("effectList.att_magic_react", (int)CharaMaster.Element.MAX)
				.Size("effectList.stanbySkillReadyEffect", (int)CharaMaster.Element.MAX),
			// the prefabs the battle instantiates
			new SceneObject("Prefabs/Card", typeof(CardObject)).Link("faceCard", "Prefabs/Card/Face").Link("backCard", "Prefabs/Card/Back").Prefab()
				.Size("sprite_arabic", 13).Size("sprite_roman", 13).Size("sprite_kanji", 13).Size("sprite_stone", CardObject.NUM_STONECARDSPRITE),
			new SceneObject("Prefabs/Card/Face", typeof(SpriteRenderer)).Prefab(),
			new SceneObject("Prefabs/Card/Back", typeof(SpriteRenderer)).Prefab(),
			new SceneObject("Prefabs/Enemy", typeof(EnemySprite)).Link("render", "Prefabs/Enemy/Sprite").Prefab(),
			new SceneObject("Prefabs/Enemy/Sprite", typeof(SpriteRenderer)).Prefab(),
			new SceneObject("Prefabs/DamageSprite", typeof(DamageSprite)).Prefab(),
			new SceneObject("Prefabs/RealizeSprite", typeof(RealizeSprite)).Link("damageSprite", "Prefabs/DamageSprite").Prefab(),
			new SceneObject("Prefabs/TotalDamageSprite", typeof(TotalDamageSprite)).Prefab(),
			new SceneObject("Prefabs/BattleSequence", typeof(BattleSequence)).Prefab(),
			new SceneObject("Prefabs/MultiPlayer_HpObject", typeof(MultiPlayer_HpObject)).Prefab(),
			// the room connections a multiplay scene holds (found at run time, none here)
			new SceneObject("Prefabs/InGameNetWorkConnect", typeof(InGameNetWorkConnect)).Prefab(),
			new SceneObject("Prefabs/InGameNetWorkConnect_Battle", typeof(InGameNetWorkConnect_Battle)).Prefab(),
			new SceneObject("InGameTutorialManager", typeof(InGameTutorialManager)),
			// the room manager, offline in a single play
			new SceneObject("InGameNetWorkManager", typeof(InGameNetWorkManager))
				.Link("m_Connect", "Prefabs/InGameNetWorkConnect").Link("m_ConnectBattle", "Prefabs/InGameNetWorkConnect_Battle")
				.Link("m_MultiPlayer_HP", "Prefabs/MultiPlayer_HpObject"),
			new SceneObject("InGameLayoutStock", typeof(InGameLayoutStock), typeof(SpriteRenderer)).Set("curve_OnDraw", StockShake()).Set("curve_CanNotDraw", StockShake()),
			new SceneObject("EffectLoader", typeof(CybeVex.EffectLoader)),
			new SceneObject("UI Root", typeof(UIRoot)),
			new SceneObject("UI Root/InGameTimerUI", typeof(InGameTimerUI)).Link("obj_body", "UI Root/InGameTimerUI/Body").Link("obj_parts", "UI Root/InGameTimerUI/Body/Part")
				.Set("curve_TimerWindowMove", AnimationCurve.Linear(0f, 0f, 1f, 1f)),
			new SceneObject("UI Root/PlayerHpNum", typeof(PlayerHpNum)).Size("curHpSprites", 4).Size("maxHpSprites", 4).Size("numSprites", 10),
			new SceneObject("UI Root/WindowManager", typeof(WindowManager)),
			new SceneObject("UI Root/GameResultFrame", typeof(GameResultFrame), typeof(Animator))
				.Link("m_DropUnitWindowAnim", Result + "DropUnitWindow").Link("m_LvUpWindowAnim", Result + "LvUpWindow").Link("m_DropEfAnim", Result + "DropEffect")
				.Link("m_DropMomongaEfAnim", Result + "DropMomongaEffect").Link("m_DropItemWindowAnim", Result + "DropItemWindow").Link("animator_RankUP", Result + "RankUp"),
		};
		objects.AddRange(DebugWindow());
		objects.AddRange(AroundTheBattle());
		objects.AddRange(MultiBattle());
		objects.AddRange(IconManager());
		// each unit icon's type mark, a sprite of its own (hidden for an empty slot)
		foreach (string path in Numbered(Cards + "/SkillIcon", 6))
		{
			objects.Add(new SceneObject(path + "/Type", typeof(SpriteRenderer)));
			objects.Add(new SceneObject(path).Link("TypeRenderer", path + "/Type"));
		}
		foreach (string path in Numbered(Cards + "/Line", 6).Concat(Numbered(Cards + "/SkillIconUnder", 6)).Concat(Numbered(Cards + "/SkillIconUpper", 6))
			.Concat(Numbered(Cards + "/Draw", 1)).Concat(Numbered(Cards + "/EnemyIcon", 5))
			.Concat(Enumerable.Range(1, 5).SelectMany(n => Numbered(Cards + "/Enemy" + n + "_", n))))
			objects.Add(new SceneObject(path));
		foreach (string path in Numbered(Cards + "/SkillIcon", 6))
			objects.Add(new SceneObject(path, typeof(SkillIconObject), typeof(SpriteRenderer)));
		return objects.ToArray();
	}

	const string Result = "UI Root/GameResultFrame/";
	const string DebugWindowPath = "UI Root/DebugUI/EnemySkillCheck_Window";

	/// <summary>
	/// The battle's debug window (auto-play, skill checks), shown as InGameSettings says (under the UI, whence a multi battle lifts
	/// its panel): its toggles (UIToggle#0 to #3 of the scene: enemy skill check, next active skill, high speed, enemies' turn frozen),
	/// each calling its handler with itself, and its two skill id sliders with their label and slider.
	/// </summary>
	static IEnumerable<SceneObject> DebugWindow()
	{
		yield return new SceneObject(DebugWindowPath, typeof(EnemySkillCheck_Window)).Link("slider_enemySkillID", DebugWindowPath + "/EnemySkill").Link("slider_activeSkillID", DebugWindowPath + "/ActiveSkill");
		foreach (string handler in new[] { "ToggleEnemySkillCheckMode", "ToggleActiveSkill", "ToggleHighspeed", "ToggleFreezeEnemyTurn" })
			yield return new SceneObject(DebugWindowPath + "/" + handler, typeof(UIToggle))
				.Link("onChange.mTarget", DebugWindowPath).Set("onChange.mMethodName", handler).Link("onChange.mParameters", DebugWindowPath + "/" + handler);
		foreach (var slider in new[] { ("EnemySkill", typeof(EnemySkillCheck_SliderObject)), ("ActiveSkill", typeof(ActiveSkillCheck_SliderObject)) })
		{
			string path = DebugWindowPath + "/" + slider.Item1;
			yield return new SceneObject(path, slider.Item2).Link("label_skillID", path + "/Label").Link("slider_skillID", path + "/Slider");
			yield return new SceneObject(path + "/Label", typeof(UILabel));
			yield return new SceneObject(path + "/Slider", typeof(UISlider));
		}
	}

	/// <summary>
	/// Around the fight: the party's HP (an object of its own, kept past the scene), the story scenes' prefabs,
	/// the result screen's windows (each animator on a child), the timer dial's part (cloned round its body).
	/// </summary>
	static SceneObject[] AroundTheBattle()
	{
		return new[]
		{
			new SceneObject("DeckData", typeof(DeckData)),
			new SceneObject("Prefabs/ScenarioBalloon", typeof(ScenarioBalloonObject), typeof(UI2DSprite), typeof(TweenPosition)).Prefab(),
			new SceneObject("Prefabs/ScenarioBlack", typeof(ScenarioBlackObject), typeof(UI2DSprite)).Prefab(),
			new SceneObject(Result + "DropUnitWindow", typeof(Animator)),
			new SceneObject(Result + "LvUpWindow", typeof(Animator)),
			new SceneObject(Result + "LvUpWindow/Text", typeof(TextMesh)),
			// a unit of a kind not seen before: the drop clip's event opens its status view
			new SceneObject(Result + "DropEffect", typeof(Animator), typeof(StatusViewInAnimation)).Link("m_GameResultFrame", "UI Root/GameResultFrame")
				.Clip("Result_DropEF_2", 2f, (1f, "SetStatusViewInAnimation")),
			new SceneObject("UI Root/StetasView", typeof(StetasView)),
			// the dropped units' and items' icons laid on the result's windows (a unit of a new kind marked)
			new SceneObject("UI Root/GameResultFrame").Link("prefab_iconDrop_enemy", "Prefabs/DropEnemy").Link("prefab_iconDrop", "Prefabs/DropMomonga"),
			new SceneObject("Prefabs/DropEnemy", typeof(DropEnemyObject), typeof(SpriteRenderer)).Prefab(), new SceneObject("Prefabs/DropEnemy/New").Prefab(),
			new SceneObject("Prefabs/DropMomonga", typeof(DropMomongaObject), typeof(SpriteRenderer)).Prefab(),
			new SceneObject(Result + "DropMomongaEffect", typeof(Animator)),
			new SceneObject(Result + "DropItemWindow", typeof(Animator)),
			new SceneObject(Result + "RankUp", typeof(Animator)),
			new SceneObject("UI Root/InGameTimerUI/Body/Part/Sprite", typeof(UI2DSprite)),
			// the effects the battle moves or reads after calling them: a unit's attack flying to its target (one for each
			// element), the unit's cut-in with its attack number, a critical hit's (its animator waited for)
			new SceneObject("EffectController").Set("effectList", new EffectController.EffectList
			{
				att_magic_trajectory = Enumerable.Range(0, (int)CharaMaster.Element.MAX).Select(i => Effect("AttackLocus" + i)).ToArray(),
				attackUnitEffects = Effect("AttackUnit"),
				criticalMaster = Effect("CriticalMaster"),
			}),
			// what a defeated enemy drops (a unit's box, a momonga item, a coin box and its coins), flying to the HUD's counters
			new SceneObject("EffectController").Link("prefab_itemDropObject", "Prefabs/ItemDrop").Link("prefab_itemDropMomonga", "Prefabs/ItemDropMomonga")
				.Link("prefab_coinbox", "Prefabs/CoinBox"),
			Drop("Prefabs/ItemDrop"), new SceneObject("Prefabs/ItemDrop/Sprite", typeof(SpriteRenderer)).Prefab(),
			Drop("Prefabs/ItemDropMomonga"), new SceneObject("Prefabs/ItemDropMomonga/Sprite", typeof(SpriteRenderer)).Prefab(),
			Drop("Prefabs/CoinBox", typeof(Animator)),
			// the continue after a defeat, and the stone shop it opens when the stones are too few (the products' rows)
			new SceneObject("InGameManager").Link("m_Continue", "UI Root/ContinueMenu"),
			new SceneObject("UI Root/ContinueMenu", typeof(ContinueMenu)).Link("m_PurchaseWindowPrefs", "Prefabs/PurchaseWindow"),
			new SceneObject("Prefabs/PurchaseWindow", typeof(PurchaseWindow), typeof(UIPanel)).Link("m_ListItemPrefs", "Prefabs/PurchaseListItem").Prefab(),
			new SceneObject("Prefabs/PurchaseListItem", typeof(PurchaseListItem), typeof(BoxCollider)).Prefab(),
			// the game menu (give up, the sound settings window)
			new SceneObject("InGameManager").Link("m_GameMenu", "UI Root/GameMenu"),
			new SceneObject("UI Root/GameMenu", typeof(GameMenu)),
			new SceneObject("UI Root/InGameSoundVolumeWindow", typeof(InGameSoundVolumeWindow), typeof(Animation)).Link("m_GameMenu", "UI Root/GameMenu"),
			// the aura round each unit of a big attack, gone when its clip ends
			new SceneObject("InGameManager").Link("m_Icon_Unit_Combo_Aura", "Prefabs/UnitComboAura"),
			new SceneObject("Prefabs/UnitComboAura", typeof(Animation), typeof(AnimationDestructor)).Prefab(),
		};
	}

	/// <summary>A dropped item's prefab, with the inspector's curves of its flight.</summary>
	static SceneObject Drop(string path, params System.Type[] more)
	{
		return new SceneObject(path, new[] { typeof(ItemDropObject) }.Concat(more).ToArray()).Prefab()
			.Set("curveX_move", AnimationCurve.Linear(0f, 0f, 0.5f, 1f)).Set("curveY_move", AnimationCurve.EaseInOut(0f, 0f, 0.5f, 1f));
	}

	/// <summary>An effect asset of one prefab (art not here: a placeholder object that takes the components asked of it).</summary>
	static CybeVex.CompositeEffect Effect(string name)
	{
		var effect = ScriptableObject.CreateInstance<CybeVex.CompositeEffect>();
		effect.name = name;
		effect.effects = new List<CybeVex.CompositeEffect.BaseEffect> { new CybeVex.CompositeEffect.BaseEffect { baseObject = Resources.Load<GameObject>("Effects/" + name) } };
		return effect;
	}
}
