/*
 * Each scene's name as a string constant.
 */
using UnityEngine;

public class ScenesName
{
	public const string Boot = "Boot";
	public const string Title = "Title";
	public const string MainMenu = "MainMenu";
	public const string Quest = "Quest";
	public const string MultiPlay_Menu = "MultiPlay_Menu";
	public const string Game = "Game";
}
