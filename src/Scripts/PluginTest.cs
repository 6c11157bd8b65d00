/*
 * Creates a Java object through Unity's Android bridge, calls its static "getString" method and
 * hands the result to PluginManager.SetClipBoard.
 */
using UnityEngine;

public class PluginTest
{
    private static AndroidJavaObject android;

    public PluginTest()
    {
    }

    public static bool IsPlayingMusic()
    {
        return false;
    }

    public static void AndroidTest()
    {
        string str = "empty";
        PluginTest.android = new AndroidJavaObject("jp.android.unity.plugin1.PluginTest", new object[0]);
        str = PluginTest.android.CallStatic<string>("getString", new object[0]);
        PluginManager.SetClipBoard(str);
    }
}
