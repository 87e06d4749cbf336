/*
 * Runs a turn-based fight between the scene's Knight, Thief and Zombie, plus extra zombie clones.
 * Start builds the hero, enemy and combined rosters and begins the first round. Each round rerolls
 * initiative for everyone. NextTurn then repeatedly picks the highest-initiative character:
 * zombies attack on their own, while a hero's turn goes to PlayerTurn, whose buttons later call
 * NextTurn again. Stats removes killed characters from the roster, and GameOver syncs the side
 * lists and loads scene 0 once one side is empty.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;


public class Combat : MonoBehaviour
{
    /// <summary>
    /// Every living fighter. Stats removes killed targets from it, and NextTurn sorts it in place
    /// on each call.
    /// </summary>
    public List<GameObject> characters = new List<GameObject>();

    [SerializeField]
    private int difficulty;
    GameObject knight;
    GameObject thief;
    GameObject zombie;
    List<GameObject> heroes = new List<GameObject>();
    public List<GameObject> enemies = new List<GameObject>();
    private int inactiveCharacterCounter;

    // Start is called before the first frame update
    void Start()
    {
        knight = GameObject.Find("Knight");
        heroes.Add(knight);
        thief = GameObject.Find("Thief");
        heroes.Add(thief);
        zombie = GameObject.Find("Zombie");
        enemies.Add(zombie);

        // Difficulty counts zombies in total: with 3 the loop adds clones at x+3 and x+6 beside
        // the original, and with 0 or 1 it adds none.
        for (int i = 1; i < difficulty; i++)
        {
            enemies.Add(Instantiate(zombie, new Vector3(zombie.transform.position.x + 3*i, zombie.transform.position.y, zombie.transform.position.z), Quaternion.identity));
        }

        characters.AddRange(heroes);
        characters.AddRange(enemies);
        Debug.Log(string.Format("number of heroes:{0}, number of enemies:{1}. Total characters:{2} ", heroes.Count, enemies.Count, characters.Count));
        RoundStart();
    }

    private void RoundStart()
    {
        // Runs before rerolling so deaths from the last round can end the fight before anyone acts
        // again.
        GameOver();
        inactiveCharacterCounter = 0;
        foreach (GameObject character in characters)
        {
            InitiativeRoll(character);
        }
        NextTurn();
    }

    private void InitiativeRoll(GameObject character)
    {
        // Random.Range with ints excludes its upper bound, so the roll is 1 to 9; speed 2 gives 3
        // to 11. At 11 the character still has 1 left after its first turn's −10, so it acts a
        // second time that round.
        character.GetComponent<Stats>().initiative = Random.Range(1, 10) + character.GetComponent<Stats>().speed;
    }

    private int sortByInitiative(GameObject c1, GameObject c2)
    {
        // Comparing c2 to c1 sorts in descending order, so characters[0] is the highest
        // initiative.
        return c2.GetComponent<Stats>().initiative.CompareTo(c1.GetComponent<Stats>().initiative);
    }

    private int sortByAggro(GameObject c1, GameObject c2)
    {
        return c2.GetComponent<Stats>().aggro.CompareTo(c1.GetComponent<Stats>().aggro);
    }

    public void NextTurn()
    {
        characters.Sort(sortByInitiative);
        GameObject actingCharacter = characters[0];
        // Zero or less means even the top character has used its turns, so the round is over.
        if (actingCharacter.GetComponent<Stats>().initiative > 0)
        {
            if (actingCharacter.name == "Zombie" || actingCharacter.name == "Zombie(Clone)")
            {
                actingCharacter.GetComponent<Stats>().Attack(ChooseHeroTarget(characters));
                // Each turn costs 10 initiative, which caps how often anyone acts in a round.
                actingCharacter.GetComponent<Stats>().initiative -= 10;
                GameOver();
                // Zombies act at once and recurse straight into the next turn unless the heroes have
                // lost; hero turns instead wait for a button press to call NextTurn.
                if (heroes.Count > 0)
                {
                    NextTurn();
                }
            }
            else
            {
                GameObject.Find("PlayerTurn").GetComponent<PlayerTurn>().StartTurn(actingCharacter);
                // Taken as soon as the controls open, before the player picks an action.
                actingCharacter.GetComponent<Stats>().initiative -= 10;
            }
        }
        else
        {
            inactiveCharacterCounter += 1;
            // Counts turns found inactive; a new round starts only while the count does not exceed the
            // number of fighters.
            if (inactiveCharacterCounter <= characters.Count)
            {
                RoundStart();
            }    
        }
    }

    GameObject ChooseHeroTarget(List<GameObject> characters)
    {
        // Zombies target the hero with the most aggro, which attacks raise and Hide resets. The
        // sort leaves the order of tied heroes unspecified.
        heroes.Sort(sortByAggro);
        return heroes[0];
    }

    int CheckGameEnd()
    {
        // The dead leave characters; they leave heroes and enemies here.
        heroes.RemoveAll(hero => !characters.Contains(hero));
        enemies.RemoveAll(enemy => !characters.Contains(enemy));
        // Loss is checked first, so if both sides are empty the result is a loss.
        if (heroes.Count == 0)
        {
            return 2; //loss
        }
        else if (enemies.Count == 0)
        {
            return 1; //win
        }
        else
        {
            return 0; //continue
        }
    }

    void GameOver()
    {
        switch (CheckGameEnd())
        {
            case 1:
                Debug.Log("Enemies have been defeated!");
                // Both outcomes return to scene 0.
                SceneManager.LoadScene(0);
                break;
            case 2:
                Debug.Log("Heroes have been defeated!");
                SceneManager.LoadScene(0);
                break;
        }
    }

    // Update is called once per frame
    void Update()
    {
        
    }
}
