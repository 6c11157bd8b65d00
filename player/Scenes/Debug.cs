// The debug and sample scenes that hold more than their own root component: the managers they call,
// and the parent or children that their code reaches through the hierarchy.
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public static partial class PlayerScenes
{
	/// <summary>The debug and sample scenes with more roots than their own component, by scene name.</summary>
	public static Dictionary<string, SceneObject[]> DebugScenes()
	{
		// the project's script execution order: the battle debug window's sliders take their range from the masters
		// (their Start) before the window's Start resets them to their first skill
		EngineHost.SetExecutionOrder(typeof(EnemySkillCheck_SliderObject), -50);
		EngineHost.SetExecutionOrder(typeof(ActiveSkillCheck_SliderObject), -50);
		return new Dictionary<string, SceneObject[]>
		{
			{ "LoginSample", Roots(typeof(LoginSample), typeof(NetworkSetting)) },
			{ "SoundDemo", Roots(typeof(SoundDemo), typeof(CybeVex.SoundManager)) },
			{ "MapCreate", new[] {
				new SceneObject("UI Root", typeof(UIRoot)),
				new SceneObject("UI Root/MainMenu", typeof(MainMenu), typeof(Animation)).Link("m_Footer", "UI Root/MainMenu/Footer"),
				new SceneObject("UI Root/MainMenu/Footer", typeof(FooterCntrol)).Size("m_Mark", 5).Size("m_MarkNum", 5),
				// the main menu's status views (no momonga list: its icons are in the asset bundles of a login)
				new SceneObject("UI Root/MainMenu/StetasView", typeof(StetasView)),
				new SceneObject("UI Root/MainMenu/StetasMomonga", typeof(StetasMomonga)).Link("m_DeckMomoList", null),
				new SceneObject("UI Root/MapCreateManager", typeof(MapCreateManager)),
				new SceneObject("LoadEffectManager", typeof(LoadEffectManager)),
				// the lasting managers that the main menu's Start calls (Boot's, in the game)
				new SceneObject("NetworkManager", typeof(NetworkManager)),
				new SceneObject("NwErrorManager", typeof(NwErrorManager)),
				new SceneObject("SoundManager", typeof(CybeVex.SoundManager)),
				new SceneObject("TransitionManager", typeof(TransitionManager)),
				new SceneObject("CommonDataManager", typeof(CommonDataManager)) } },
			{ "InMainMenuDebugScreen", InMainMenuDebugScreenScene() },
		};
	}

	/// <summary>The main menu's debug screen: its six sliders.</summary>
	static SceneObject[] InMainMenuDebugScreenScene()
	{
		var sliders = Enumerable.Range(1, 6).Select(i => "InMainMenuDebugScreen/Slider" + i).ToArray();
		var objects = new List<SceneObject> { new SceneObject("InMainMenuDebugScreen", typeof(InMainMenuDebugScreen)).Link("uiLabelSlider", sliders) };
		objects.AddRange(sliders.Select(path => new SceneObject(path, typeof(UILabelSlider))));
		return objects.ToArray();
	}
}
