// Jobs of the screens that need only the engine and NGUI: input window, slider, option row, rune panel.
using UnityEngine;
using Xunit;

public class NguiScreenTests
{
	[Fact]
	public void EditWindowShowsItsTextsAndHandsTheInputToItsCallbackThenCloses()
	{
		var window = Scene.Root<EditWindow>();
		string fixedText = null;
		window.setCallback(text => fixedText = text);
		window.Title = "Name";
		window.MainText = "Enter a name";
		// The limit of 4 cuts the shown EditText to "Momo", yet the fix callback is asserted to
		// receive the full "Momonga".
		window.CharaLimit = 4;
		window.EditText = "Momonga";
		Scene.Frames(1);

		Assert.Equal("Name", window.m_titleLabel.text);
		Assert.Equal("Enter a name", window.m_textLabel.text);
		Assert.Equal("Momo", window.EditText);
		window.pushFixBtn();
		Scene.Frames(1);
		Assert.Equal("Momonga", fixedText);
		// Unity's overloaded equality makes a destroyed window compare equal to null, so this
		// checks that the fix button closed it.
		Assert.True(window == null);
	}

	[Fact]
	public void SliderLabelShowsTheValueBetweenItsBounds()
	{
		var slider = Scene.Root<UILabelSlider>();
		Scene.Frames(1);
		slider.SetSliderValue(5.5f);
		Scene.Frames(1);
		Assert.Equal(5.5f, slider.GetSliderValue(), 3);
		Assert.Equal("5.5", FindLabel(slider, "label_value").text);
		// The title is never set here, so "ほげ" comes from the component's own setup.
		Assert.Equal("ほげ", FindLabel(slider, "label_title").text);
	}

	static UILabel FindLabel(Component owner, string field)
	{
		// The name given is looked up as a child transform, not as a field.
		return owner.transform.Find(field).GetComponent<UILabel>();
	}

	[Fact]
	public void OptionRowShowsItsNameAndIconAndCallsBackWithItsMode()
	{
		var row = Scene.Root<OptionListItem>();
		int pushed = -1;
		row.setPushITemDel(id => pushed = id);
		row.setData(2, "Mission");
		Assert.Equal("Mission", row.m_OptionName.text);
		Assert.Equal("Mission", row.m_OptionNameShadow.text);
		Assert.Equal("UI_I_18", row.m_OptionIcon.spriteName);
		// Mode 2 shows icon UI_I_18 and the TitleSupport mode shows UI_I_15; the push reports the
		// id of the last setData, 5.
		row.setData(5, "Title support", OptionListItem.ListMode.TitleSupport);
		Assert.Equal("UI_I_15", row.m_OptionIcon.spriteName);
		row.pushItem();
		Assert.Equal(5, pushed);
	}

	[Fact]
	public void RunePanelOpensAndClosesWithItsScaleTweenOverGameTime()
	{
		var panel = Scene.Root<DeckRuneStatus>();
		var tween = panel.GetComponentInChildren<TweenScale>();
		// The tween is set to scale y from 0 to 1 over 0.5 s and disabled, so that only
		// RuneStatusON drives it; after 3 frames y is partway, and after 18 frames in all it is
		// fully open.
		tween.from = new Vector3(1f, 0f, 1f);
		tween.to = Vector3.one;
		tween.duration = 0.5f;
		tween.enabled = false;
		Scene.Frames(1);

		panel.RuneStatusON(3);
		Scene.Frames(3);
		Assert.InRange(tween.transform.localScale.y, 0.05f, 0.95f);
		Scene.Frames(15);
		Assert.Equal(1f, tween.transform.localScale.y);
		Assert.Equal(3, panel.m_windNo);
		panel.RuneStatusOFF();
		Scene.Frames(18);
		Assert.Equal(0f, tween.transform.localScale.y);
	}
}
