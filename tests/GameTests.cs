/*
 * Drives the host's menu and battle scenes through Host.Begin and Host.Click, then checks the
 * game's fighters, turns and log against the returned screens and the Stats and Combat components.
 * Buttons are clicked by their hierarchy path. Every screen a click returns is appended to the
 * screen field, and Move empties that field so its checks see only one move. Stats, Combat and
 * Acting look objects up with GameObject.Find, which sees only active objects, so each test calls
 * StartBattle first. For the same reason, the plain name Zombie reaches only the scene's own
 * zombie and not its clones.
 */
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
        // Host numbers buttons from 1 in the order Buttons returns them, so the index found here
        // is shifted by one before the click.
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
        // Block and Hide take no zombie target, so one click ends the acting hero's turn.
        ClickControl(hero, hero == "Knight" ? "Block" : "Hide");
    }

    void PassUntil(Func<bool> done)
    {
        // done is checked before each pass, so nothing is clicked when it already holds; 60 passes
        // bound a battle that never gets there.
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

    // Plays the hero's move, on the scene zombie if it needs a target, with the other hero to act next.
    void Move(string hero, string button, bool onZombie = true, int zombieInitiative = 0)
    {
        PassUntil(() => Acting() == hero);
        string other = hero == "Knight" ? "Thief" : "Knight";
        // With this hero at 0, the other at 5 and the zombies at zombieInitiative (0 by default),
        // the other hero is expected to act next, as the end of this method asserts.
        Stats(hero).initiative = 0;
        Stats(other).initiative = 5;
        Combat().enemies.ForEach(zombie => zombie.GetComponent<Stats>().initiative = zombieInitiative);
        // Emptied so that the check for no action chosen covers only this move's clicks.
        screen = "";
        ClickControl(hero, button);
        if (onZombie)
        {
            Click("Zombie/Zombie Canvas/Zombie Button");
        }
        Assert.Equal(other, Acting());
        Assert.DoesNotContain("no action chosen", screen);
    }

    [Fact]
    public void StartLoadsTheBattleAndHandsOutTheFirstTurn()
    {
        StartBattle(2);
        // Difficulty 2 gives two zombies, the scene's own and one clone, beside the two heroes.
        Assert.Equal(4, Combat().characters.Count);
        Assert.Contains("Zombie(Clone)/Zombie Canvas/Zombie Button", screen);
        Assert.Contains(Acting() + " Controls Canvas", screen);
    }

    [Fact]
    public void SetUpClonesTheZombieUntilDifficulty()
    {
        StartBattle(3);
        var enemies = Combat().enemies;
        Assert.Equal(3, enemies.Count);
        for (int i = 1; i < 3; i++)
        {
            Assert.Equal("Zombie(Clone)", enemies[i].name);
            // Each clone is expected 3 further along x than the one before; with the first at 3
            // that gives 6 and 9.
            Assert.Equal(enemies[0].transform.position.x + 3 * i, enemies[i].transform.position.x);
        }
        Assert.Contains("number of heroes:2, number of enemies:3. Total characters:5", screen);
    }

    [Fact]
    public void EachRoundEveryoneRollsAndTheHighestActsAndPays10()
    {
        StartBattle(2);
        Stats("Knight").speed = 100;
        Stats("Thief").speed = 50;
        Combat().enemies.ForEach(zombie => zombie.GetComponent<Stats>().speed = -100);
        // Rolls are 1-9 + speed; the Knight, highest, has acted once.
        void Rolled()
        {
            Assert.Equal("Knight", Acting());
            Assert.InRange(Stats("Knight").initiative, 91, 99);
            Assert.InRange(Stats("Thief").initiative, 51, 59);
            Combat().enemies.ForEach(zombie => Assert.InRange(zombie.GetComponent<Stats>().initiative, -99, -91));
        }
        // The rolls made before the speeds were set came from speed 2, so the first Knight
        // initiative above 50 marks a round rolled with the new speeds.
        PassUntil(() => Stats("Knight").initiative > 50);
        Rolled();
        for (int rounds = 0; rounds < 6; )
        {
            int knight = Stats("Knight").initiative, thief = Stats("Thief").initiative;
            string acting = Acting();
            // The acting hero's value is read after it paid 10 on taking the turn, so adding 10
            // back must reach the higher hero value.
            int paid = Stats(acting).initiative;
            Assert.True(paid + 10 >= Math.Max(knight, thief));
            Pass();
            bool newRound = Stats("Knight").initiative > knight;
            // A new round, seen as the Knight's initiative rising, is expected exactly when both
            // heroes had dropped to 0 or below.
            Assert.Equal(knight <= 0 && thief <= 0, newRound);
            if (newRound)
            {
                Rolled();
                rounds++;
            }
            else if (Acting() == acting)
            {
                // A hero acting twice in a row pays another 10, e.g. 95 then 85.
                Assert.Equal(paid - 10, Stats(acting).initiative);
            }
        }
    }

    [Fact]
    public void ZombiesAttackTheHeroWithMostAggro()
    {
        StartBattle(2);
        HeroesInReach(1000);
        // Once the Knight's aggro is raised to 1, the Thief's HP is expected to stay untouched
        // when the first hit lands.
        Stats("Knight").aggro = 1;
        PassUntil(() => Stats("Knight").currentHP < 1000);
        Assert.Equal(1000, Stats("Thief").currentHP);
        Assert.Contains(" hits Knight for ", screen);
        Assert.NotNull(Acting());
        // Once the Knight has fallen, the zombies turn on the Thief.
        Stats("Knight").currentHP = 0;
        PassUntil(() => Stats("Thief").currentHP < 1000);
    }

    [Fact]
    public void AHerosTurnShowsOnlyItsControlsAndClearsItsBlock()
    {
        StartBattle(2);
        PassUntil(() => Acting() == "Knight");
        Pass();
        PassUntil(() => Acting() == "Knight");
        // The Block from the Knight's previous turn (tempDef 2, per KnightsMoves) is expected to
        // be gone when its next turn starts.
        Assert.Equal(0, Stats("Knight").tempDef);
    }

    [Fact]
    public void KnightsMoves()
    {
        StartBattle(2);
        Stats zombie = Stats("Zombie");
        // Defence -100 makes every hit land and 1000 HP keeps the zombie alive, so each move's
        // damage can be read off its HP.
        zombie.defence = -100;
        zombie.currentHP = 1000;
        Move("Knight", "Sword Attack");
        int hit = 1000 - zombie.currentHP;
        Assert.InRange(hit, 1, 5);
        Assert.Equal(hit, Stats("Knight").aggro);
        Move("Knight", "Shield Bash");
        int bash = 1000 - hit - zombie.currentHP;
        Assert.InRange(bash, 0, 2);
        Assert.Equal(-10, zombie.initiative);
        Assert.Equal(hit + bash, Stats("Knight").aggro);
        Move("Knight", "Block", onZombie: false);
        Assert.Equal(2, Stats("Knight").tempDef);
    }

    [Fact]
    public void ThiefsMoves()
    {
        StartBattle(2);
        Stats zombie = Stats("Zombie"), thief = Stats("Thief");
        zombie.defence = -100;
        zombie.currentHP = 1000;
        int hp = 1000;
        // Checks the damage dealt since the last call, then moves the baseline to the current HP.
        void Dealt(int least, int most)
        {
            Assert.InRange(hp - zombie.currentHP, least, most);
            hp = zombie.currentHP;
        }
        Move("Thief", "Attack");
        Dealt(1, 5);
        Assert.Equal(1000 - hp, thief.aggro);
        Move("Thief", "Sneak Attack");
        Dealt(0, 2);
        // The same Sneak Attack is expected to deal 7 to 11 when the zombie's initiative is -1
        // rather than 0, against the Thief's 0 set by Move.
        Move("Thief", "Sneak Attack", zombieInitiative: -1);
        Dealt(7, 11);
        Move("Thief", "Hide", onZombie: false);
        Assert.Equal(0, thief.aggro);
        // After Hide clears the aggro, Sneak Attack is expected to deal 7 to 11 even with the
        // zombie at initiative 0.
        Move("Thief", "Sneak Attack");
        Dealt(7, 11);
    }

    [Fact]
    public void AZombieClickWithNoMoveKeepsTheTurnOpen()
    {
        StartBattle(2);
        foreach (string hero in new[] { "Knight", "Thief" })
        {
            PassUntil(() => Acting() == hero);
            int initiative = Stats(hero).initiative;
            // Clicking a zombie with no move chosen must log no action chosen and leave the turn
            // and the initiative as they were.
            Assert.Contains("log: no action chosen\n1. ", Click("Zombie/Zombie Canvas/Zombie Button"));
            Assert.Equal(hero, Acting());
            Assert.Equal(initiative, Stats(hero).initiative);
        }
    }

    [Fact]
    public void AFighterDiesBelowZeroHP()
    {
        StartBattle(2);
        Stats("Knight").baseDamage = 2;
        Stats zombie = Stats("Zombie");
        zombie.defence = -100;
        // With baseDamage 2 and every hit landing, the zombie at 1 HP is expected to reach exactly
        // 0 and stay in the fight; only the second hit, taking it below 0, removes it.
        zombie.currentHP = 1;
        Move("Knight", "Sword Attack");
        Assert.Equal(0, zombie.currentHP);
        Assert.Contains(zombie.gameObject, Combat().characters);
        Move("Knight", "Sword Attack");
        Assert.DoesNotContain(zombie.gameObject, Combat().characters);
        Assert.Null(GameObject.Find("Zombie"));
        Assert.Contains("log: Zombie dies", screen);
    }

    [Fact]
    public void KillingEveryZombieWinsAndReturnsToTheMenu()
    {
        StartBattle(2);
        // A defenceless Knight at 0 HP with aggro 1000 draws the zombies' attacks until it is
        // gone.
        Stats("Knight").defence = -100;
        Stats("Knight").currentHP = 0;
        Stats("Knight").aggro = 1000;
        PassUntil(() => GameObject.Find("Knight") == null);
        foreach (GameObject zombie in Combat().enemies)
        {
            zombie.GetComponent<Stats>().defence = -100;
            zombie.GetComponent<Stats>().currentHP = 0;
        }
        // Objects are listed in creation order, so a cloned zombie's button comes after the
        // Thief's controls. The last button is therefore a zombie's while any zombie shows;
        // otherwise the Thief hides to pass. The loop ends when only the menu's Start is left.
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
        // Splitting on the message gives two parts only when it appears exactly once.
        Assert.Equal(2, screen.Split("Heroes have been defeated!").Length);
        Assert.DoesNotContain("Exception", screen);
        Assert.EndsWith("1. Start\n", screen);
    }

    [Fact]
    public void StatsTextShowsEachFightersOwnValues()
    {
        StartBattle(2);
        var fighters = Combat().characters.Select(fighter => fighter.GetComponent<Stats>()).ToList();
        for (int i = 0; i < fighters.Count; i++)
        {
            // A different HP for each fighter shows whether each text reads its own fighter's
            // Stats.
            fighters[i].currentHP = i;
        }
        Pass();
        foreach (Stats fighter in fighters)
        {
            Assert.Equal(string.Format("HP: {0}/{1} initiative:{2}", fighter.currentHP, fighter.maxHP, fighter.initiative),
                fighter.transform.Find("Stats UI").Find("Text Stats").GetComponent<UnityEngine.UI.Text>().text);
        }
    }

    [Fact]
    public void MyLogShowsEveryMessageAndAnExceptionsStackTrace()
    {
        StartBattle(2);
        string expected = "";
        // Builds what MyLog is expected to show: each message on a new line, with the stack trace
        // after an exception.
        Application.LogCallback record = (message, stackTrace, type) =>
            expected += "\n" + message + (type == LogType.Exception ? "\n" + stackTrace : "");
        Application.logMessageReceived += record;
        string hero = Acting();
        Click("Zombie/Zombie Canvas/Zombie Button");
        // With PlayerTurn inactive, the attack's click is expected to throw a
        // NullReferenceException in OnClick, which the engine catches and raises as an exception
        // log.
        GameObject.Find("PlayerTurn").SetActive(false);
        ClickControl(hero, hero == "Knight" ? "Sword Attack" : "Attack");
        Application.logMessageReceived -= record;
        Assert.Contains("NullReferenceException", expected);
        Assert.Contains("OnClick", expected);
        // GUILayout.Shown holds only the last frame's labels, so MyLog's single label must end
        // with everything recorded.
        Assert.EndsWith(expected, GUILayout.Shown.Single());
    }
}
