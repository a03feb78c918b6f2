/*
 * Base class whose constructor runs before each derived test constructor, and so before each test.
 * Console output goes to a fresh writer per test, which Said reads back. Parallel runs are
 * disabled because the statics, the scene list and the console are shared by the whole process.
 */
using System;
using System.IO;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

// Each test starts from empty PlayerPrefs and the scripts' static state as at the game's first start.
public abstract class SceneTest
{
    protected static readonly Vector2 Hidden = new Vector2(10000, 10000);
    protected StringWriter output = new StringWriter();

    protected SceneTest()
    {
        // Clears only the loaded values; the file on disk keeps its lines until Save is called.
        PlayerPrefs.DeleteAll();
        GlavniMeni.bSplash = false;
        BtnClick.bEnabled = true;
        ClickCounter.clicks = 0;
        Interfejs.SelectedRoom = 0;
        Application.loadedLevelName = "";
        Console.SetOut(output);
    }

    protected string Said { get { return output.ToString(); } }

    protected static Vector2 Position(string name)
    {
        return GameObject.Find(name).GetComponent<RectTransform>().anchoredPosition;
    }

    protected static Image Img(string name)
    {
        return GameObject.Find(name).GetComponent<Image>();
    }
}
