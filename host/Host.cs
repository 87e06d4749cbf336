// The console host: does the engine's part of loading the game's two scenes and taking the player's
// clicks. It prints each frame's screen; the player types a button's number to click it.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Text;
using UnityEngine;
using UnityEngine.UI;

public static class Host
{
    static int difficulty;

    public static void Main(string[] args)
    {
        Console.Write(Begin(args.Length > 0 ? int.Parse(args[0]) : 2));
        for (string line; (line = Console.ReadLine()) != null;)
        {
            Console.Write(int.TryParse(line, out int number) && number >= 1 && number <= Buttons().Count ? Click(number) : "Type a button's number.\n");
        }
    }

    /// <summary>Registers the scenes, with the battle's difficulty, and starts in the menu.</summary>
    public static string Begin(int battleDifficulty)
    {
        difficulty = battleDifficulty;
        Engine.Scenes.Clear();
        Engine.Scenes.Add(Menu);
        Engine.Scenes.Add(Battle);
        Engine.Load(0);
        return Play(null);
    }

    /// <summary>Clicks the button of this number on the screen.</summary>
    public static string Click(int number)
    {
        return Play(Buttons()[number - 1]);
    }

    /// <summary>The buttons that can be clicked now.</summary>
    public static List<Button> Buttons()
    {
        return Engine.Active<Button>();
    }

    public static string Path(Transform transform)
    {
        return transform.parent == null ? transform.name : Path(transform.parent) + "/" + transform.name;
    }

    // Runs the frame of the click, and the first frame of a scene it loads, then prints the screen.
    static string Play(Button click)
    {
        var log = new StringBuilder();
        for (bool loaded = true; loaded; click = null)
        {
            loaded = Engine.Frame(click);
            log.Append(GUILayout.Shown.LastOrDefault());
        }
        var screen = new StringBuilder("\n");
        foreach (Text text in Engine.Active<Text>())
        {
            screen.AppendLine(text.transform.parent.parent.name + ": " + text.text);
        }
        foreach (string line in log.ToString().Split('\n', StringSplitOptions.RemoveEmptyEntries))
        {
            screen.AppendLine("log: " + line);
        }
        List<Button> buttons = Buttons();
        for (int i = 0; i < buttons.Count; i++)
        {
            screen.AppendLine(string.Format("{0}. {1}", i + 1, Path(buttons[i].transform)));
        }
        return screen.ToString();
    }

    static void Menu()
    {
        MakeButton("Start", null).AddComponent<start>();
    }

    static void Battle()
    {
        Combat combat = Make("Combat").AddComponent<Combat>();
        typeof(Combat).GetField("difficulty", BindingFlags.Instance | BindingFlags.NonPublic).SetValue(combat, difficulty);
        Make("PlayerTurn").AddComponent<PlayerTurn>();
        Make("Log").AddComponent<MyLog>();
        Controls(Fighter("Knight", -6, 15, 7), "Sword Attack", "Shield Bash", "Block");
        Controls(Fighter("Thief", -3, 10, 5), "Attack", "Sneak Attack", "Hide");
        MakeButton("Zombie Button", Make("Zombie Canvas", Fighter("Zombie", 3, 10, 6))).AddComponent<ZombieButton>();
    }

    static GameObject Fighter(string name, float x, int hp, int defence)
    {
        GameObject fighter = Make(name);
        fighter.transform.position = new Vector3(x, 0, 0);
        Stats stats = fighter.AddComponent<Stats>();
        stats.maxHP = stats.currentHP = hp;
        stats.baseDamage = 6;
        stats.defence = defence;
        stats.speed = 2;
        Make("Text Stats", Make("Stats UI", fighter)).AddComponent<Text>();
        return fighter;
    }

    // A hero's hidden controls: attack, special and defence buttons.
    static void Controls(GameObject hero, string attack, string special, string defence)
    {
        GameObject canvas = Make(hero.name + " Controls Canvas", hero, false);
        MakeButton(attack, canvas).AddComponent<SwordAttack>();
        MakeButton(special, canvas).AddComponent<SpecialAttackButton>();
        MakeButton(defence, canvas).AddComponent<DefenceButton>();
    }

    static GameObject MakeButton(string name, GameObject parent)
    {
        GameObject button = Make(name, parent);
        button.AddComponent<Button>();
        return button;
    }

    static GameObject Make(string name, GameObject parent = null, bool active = true)
    {
        var made = new GameObject(name);
        made.SetActive(active);
        made.transform.parent = parent?.transform;
        return made;
    }
}
