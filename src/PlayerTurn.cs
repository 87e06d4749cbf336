/*
 * Holds a hero's turn open until the player acts. Combat calls StartTurn, which records the hero
 * and shows its controls. Buttons then set action (1 attack, 2 special, 3 defend) and target, and
 * PlayerAction carries out the chosen move, hides the controls and returns control to
 * Combat.NextTurn.
 */
using UnityEngine;

public class PlayerTurn : MonoBehaviour
{
    /// <summary>
    /// 0 means nothing chosen yet. It is reset at every StartTurn.
    /// </summary>
    public int action;
    public GameObject target;
    GameObject actingHero;

    void Start()
    {
        
    }

    public void StartTurn(GameObject hero)
    {
        actingHero = hero;
        action = 0;
        target = null;
        // A Block bonus is cleared here, so it protects the hero only until that hero's next turn.
        actingHero.GetComponent<Stats>().tempDef = 0;

        if (hero.name == "Knight")
        {
            hero.transform.Find("Knight Controls Canvas").gameObject.SetActive(true);
        }
        if (hero.name == "Thief")
        {
            hero.transform.Find("Thief Controls Canvas").gameObject.SetActive(true);
        }
    }

    /// <summary>
    /// Called by the defend button and by clicking a zombie. With action 0 it only logs, leaving
    /// the turn open so a later click can finish it.
    /// </summary>
    public void PlayerAction()
    {
        if (actingHero.name == "Knight")
        {
            switch (action)
            {
                case 1:
                    // Acts through the object found by name rather than actingHero. This is the
                    // same object while the names are unique.
                    GameObject.Find("Knight").GetComponent<Stats>().Attack(target);
                    actingHero.transform.Find("Knight Controls Canvas").gameObject.SetActive(false);
                    // Handing back to Combat after hiding the canvas keeps only one hero's
                    // controls visible at a time.
                    GameObject.Find("Combat").GetComponent<Combat>().NextTurn();
                    break;
                case 2:
                    GameObject.Find("Knight").GetComponent<Stats>().ShieldBash(target);
                    actingHero.transform.Find("Knight Controls Canvas").gameObject.SetActive(false);
                    GameObject.Find("Combat").GetComponent<Combat>().NextTurn();
                    break;
                case 3:
                    GameObject.Find("Knight").GetComponent<Stats>().Block();
                    actingHero.transform.Find("Knight Controls Canvas").gameObject.SetActive(false);
                    GameObject.Find("Combat").GetComponent<Combat>().NextTurn();
                    break;
                case 0:
                    Debug.Log("no action chosen");
                    break;
            }
        }
        else if (actingHero.name == "Thief")
        {
            switch (action)
            {
                case 1:
                    GameObject.Find("Thief").GetComponent<Stats>().Attack(target);
                    actingHero.transform.Find("Thief Controls Canvas").gameObject.SetActive(false);
                    GameObject.Find("Combat").GetComponent<Combat>().NextTurn();
                    break;
                case 2:
                    GameObject.Find("Thief").GetComponent<Stats>().SneakAttack(target);
                    actingHero.transform.Find("Thief Controls Canvas").gameObject.SetActive(false);
                    GameObject.Find("Combat").GetComponent<Combat>().NextTurn();
                    break;
                case 3:
                    // Hide drops aggro to 0, which steers zombie attacks to the Knight whenever it
                    // has any aggro, and readies a full SneakAttack.
                    GameObject.Find("Thief").GetComponent<Stats>().Hide();
                    actingHero.transform.Find("Thief Controls Canvas").gameObject.SetActive(false);
                    GameObject.Find("Combat").GetComponent<Combat>().NextTurn();
                    break;
                case 0:
                    Debug.Log("no action chosen");
                    break;
            }
        }
    }

    // Update is called once per frame
    void Update()
    {
        
    }
}
