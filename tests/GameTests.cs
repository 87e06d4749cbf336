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

    string ClickControl(string hero, string button) => Click(hero + "/" + hero + " Controls Canvas/" + button);

    static Stats Stats(string name) => GameObject.Find(name).GetComponent<Stats>();

    static Combat Combat() => GameObject.Find("Combat").GetComponent<Combat>();

    // The one hero whose controls show.
    static string Acting() => new[] { "Knight", "Thief" }.Single(hero => GameObject.Find(hero + " Controls Canvas") != null);

    void Pass()
    {
        string hero = Acting();
        ClickControl(hero, hero == "Knight" ? "Block" : "Hide");
    }

    void PassUntil(Func<bool> done)
    {
        for (int turns = 0; !done(); turns++)
        {
            Assert.True(turns < 60, "the battle did not get there");
            Pass();
        }
    }

    // Heroes are out of the zombies' reach unless a test says otherwise.
    void StartBattle(int difficulty)
    {
        Assert.Contains("1. Start", Host.Begin(difficulty));
        Click("Start");
        Stats("Knight").defence = Stats("Thief").defence = 100;
    }

    // Every zombie attack hits.
    static void HeroesInReach(int hp)
    {
        foreach (string hero in new[] { "Knight", "Thief" })
        {
            Stats(hero).defence = -100;
            Stats(hero).currentHP = hp;
        }
    }

    [Fact]
    public void StartLoadsTheBattleAndHandsOutTheFirstTurn()
    {
        StartBattle(2);
        Assert.Equal(4, Combat().characters.Count);
        Assert.Contains("Zombie(Clone)/Zombie Canvas/Zombie Button", screen);
        Assert.Contains(Acting() + " Controls Canvas", screen);
    }

    [Fact]
    public void KillingEveryZombieWinsAndReturnsToTheMenu()
    {
        StartBattle(2);
        Stats("Knight").defence = -100;
        Stats("Knight").currentHP = 0;
        Stats("Knight").aggro = 1000;
        PassUntil(() => GameObject.Find("Knight") == null);
        foreach (GameObject zombie in Combat().enemies)
        {
            zombie.GetComponent<Stats>().defence = -100;
            zombie.GetComponent<Stats>().currentHP = 0;
        }
        for (int turns = 0; Host.Buttons().Count > 1; turns++)
        {
            Assert.True(turns < 30);
            string zombie = Host.Buttons().Select(button => Host.Path(button.transform)).Last();
            ClickControl("Thief", zombie.StartsWith("Zombie") ? "Attack" : "Hide");
            if (zombie.StartsWith("Zombie"))
            {
                Click(zombie);
            }
        }
        Assert.Contains("log: Enemies have been defeated!", screen);
        Assert.EndsWith("1. Start\n", screen);
    }

    [Fact]
    public void LosingEveryHeroLosesOnceAndReturnsToTheMenu()
    {
        StartBattle(2);
        HeroesInReach(0);
        PassUntil(() => GameObject.Find("Combat") == null);
        Assert.Equal(2, screen.Split("Heroes have been defeated!").Length);
        Assert.DoesNotContain("Exception", screen);
        Assert.EndsWith("1. Start\n", screen);
    }
}
