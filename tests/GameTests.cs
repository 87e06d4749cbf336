using System;
using System.Linq;
using UnityEngine;
using Xunit;

// The engine's state is static: one battle at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

// Each test plays the host's own scenes by clicking their buttons.
public class GameTests
{
    string screen = "";

    string Click(string path)
    {
        int index = Host.Buttons().FindIndex(button => Host.Path(button.transform) == path);
        Assert.True(index >= 0, path + " is not shown");
        string shown = Host.Click(index + 1);
        screen += shown;
        return shown;
    }

    static Stats Stats(string name) => GameObject.Find(name).GetComponent<Stats>();

    static Combat Combat() => GameObject.Find("Combat").GetComponent<Combat>();

    // The one hero whose controls show.
    static string Acting() => new[] { "Knight", "Thief" }.Single(hero => GameObject.Find(hero + " Controls Canvas") != null);

    // Heroes are out of the zombies' reach unless a test says otherwise.
    void StartBattle(int difficulty)
    {
        Assert.Contains("1. Start", Host.Begin(difficulty));
        Click("Start");
        Stats("Knight").defence = Stats("Thief").defence = 100;
    }

    [Fact]
    public void StartLoadsTheBattleAndHandsOutTheFirstTurn()
    {
        StartBattle(2);
        Assert.Equal(4, Combat().characters.Count);
        Assert.Contains("Zombie(Clone)/Zombie Canvas/Zombie Button", screen);
        Assert.Contains(Acting() + " Controls Canvas", screen);
    }
}
