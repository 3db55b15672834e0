using System;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

// Each test plays the host's scene with its own PlayerPrefs file and reads what is printed.
public abstract class SceneTest : IDisposable
{
    protected readonly StringWriter output = new StringWriter();
    readonly string prefs = Path.GetTempFileName();

    protected SceneTest()
    {
        Console.SetOut(output);
        Scene.Load(prefs);
        Engine.Frame();
    }

    public void Dispose() { File.Delete(prefs); }

    protected static GameLogic Logic { get { return GameLogic.LinkOnObj; } }
    protected static ShopController Shop { get { return GameLogic.LinkOnObj.shopController; } }
    protected static PlayerController Player { get { return GameLogic.LinkOnObj.plController; } }

    // Saves, quits and starts again (what was printed is dropped); setup runs between Awake and the first frame.
    protected void Restart(Action setup = null)
    {
        PlayerPrefs.Save();
        Printed();
        Scene.Load(prefs);
        if (setup != null) setup();
        Engine.Frame();
    }

    // Saved progress, as a previous run would leave it.
    protected void Saved(params (string key, int value)[] values)
    {
        foreach (var v in values) PlayerPrefs.SetInt(v.key, v.value);
        Restart();
    }

    protected void Do(string command)
    {
        Assert.True(Program.Run(command.Split(' ')), command);
        Engine.Frame();
    }

    protected string Printed()
    {
        string text = output.ToString();
        output.GetStringBuilder().Clear();
        return text;
    }

    protected static int Screen()
    {
        return Array.FindIndex(Logic.objInterfaces, s => s.activeSelf);
    }

    // Moves all food away, and puts one piece at x, y.
    protected static GameObject FoodAt(float x, float y)
    {
        GameObject[] food = GameObject.FindGameObjectsWithTag("Food");
        foreach (GameObject f in food) f.transform.position = new Vector3(500, 500, 0);
        food[0].transform.position = new Vector3(x, y, 0);
        return food[0];
    }

    protected static GameObject[] Zones(string tag)
    {
        return GameObject.FindGameObjectsWithTag(tag);
    }

    // Plays until a zone turns deadly, then stands in it.
    protected void DieInZone()
    {
        for (int i = 0; i < 1000 && Zones("DeathZone").Length == 0; i++) Engine.Frame();
        Player.playerTransform.position = Zones("DeathZone").First().transform.position;
        Engine.Frame();
    }
}
