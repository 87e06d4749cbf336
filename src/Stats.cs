/*
 * Holds one fighter's numbers and resolves its actions against a target. Each attack rolls
 * Random.Range(1, 20), giving 1 to 19, against the target's defence. A hit subtracts HP and adds
 * the damage to the attacker's aggro, which Combat uses to choose zombie targets. A target whose
 * HP falls below zero is removed from Combat's roster and destroyed. Update shows HP and
 * initiative on a child text each frame.
 */
using UnityEngine;
using UnityEngine.UI;

public class Stats : MonoBehaviour
{
    [SerializeField]
    public int maxHP;
    [SerializeField]
    public int currentHP;
    [SerializeField]
    public int baseDamage;
    [SerializeField]
    public int defence;
    [SerializeField]
    public int speed;
    [SerializeField]
    public int aggro;
    [SerializeField]
    public int initiative;
    /// <summary>
    /// Bonus defence from Block. Only Attack adds it to defence, and PlayerTurn clears it at the
    /// hero's next turn.
    /// </summary>
    public int tempDef;
    Text stats;

    int DamageRoll()
    {
        // The upper bound is exclusive, so baseDamage 6 deals 1 to 5.
        return Random.Range(1, baseDamage);
    }

    public void Attack(GameObject target)
    {
        int damageDealt = DamageRoll();
        if (Random.Range(1, 20) > target.GetComponent<Stats>().defence + target.GetComponent<Stats>().tempDef)
        {
            target.GetComponent<Stats>().currentHP -= damageDealt;
            aggro += damageDealt;
            Debug.Log(string.Format("{0} hits {1} for {2}", name, target.name, damageDealt));
            // Below zero, not at zero: a fighter left on exactly 0 HP stays in the fight.
            if (target.GetComponent<Stats>().currentHP < 0)
            {
                GameObject.Find("Combat").GetComponent<Combat>().characters.Remove(target);
                Destroy(target);
                Debug.Log(target.name + " dies");
            }
        }
        else
        {
            Debug.Log(name + " missed " + target.name);
        }
    }

    public void ShieldBash(GameObject target)
    {
        // Integer division halves the roll rounding down, so a roll of 1 deals 0.
        int damageDealt = DamageRoll()/2;
        if (Random.Range(1, 20) > target.GetComponent<Stats>().defence)
        {
            target.GetComponent<Stats>().currentHP -= damageDealt;
            // The −10 can push the target's initiative to zero or below, so it skips its remaining
            // turns until the next roll. A negative value also opens it to a full SneakAttack.
            target.GetComponent<Stats>().initiative -= 10;
            aggro += damageDealt;
            Debug.Log(string.Format("{0} bashes {1} for {2} and stuns it", name, target.name, damageDealt));
            if (target.GetComponent<Stats>().currentHP < 0)
            {
                GameObject.Find("Combat").GetComponent<Combat>().characters.Remove(target);
                Destroy(target);
                Debug.Log(target.name + " dies");
            }
        }
        else
        {
            Debug.Log(name + " missed " + target.name);
        }
    }

    public void SneakAttack(GameObject target)
    {
        // Full damage applies when this fighter has no aggro (before dealing any damage, or after
        // Hide) or the target's initiative is negative.
        if (aggro == 0 || target.GetComponent<Stats>().initiative < 0)
        {
            // baseDamage 6 gives 1–5 plus 6, that is 7 to 11.
            int damageDealt = DamageRoll()+baseDamage;
            // The +2 favours the sneak attack: against defence 10, a roll of 9 or more hits.
            if (Random.Range(1, 20) + 2 > target.GetComponent<Stats>().defence)
            {
                target.GetComponent<Stats>().currentHP -= damageDealt;
                aggro += damageDealt;
                Debug.Log(string.Format("{0} uses sneak attack {1} for {2}", name, target.name, damageDealt));
                if (target.GetComponent<Stats>().currentHP < 0)
                {
                    GameObject.Find("Combat").GetComponent<Combat>().characters.Remove(target);
                    Destroy(target);
                    Debug.Log(target.name + " dies");
                }
            }
            else
            {
                Debug.Log(name + " missed " + target.name);
            }
        }
        else
        {
            // The failed version still gets the +2 to hit but deals only half a normal roll.
            int damageDealt = DamageRoll()/2;
            if (Random.Range(1, 20) + 2 > target.GetComponent<Stats>().defence)
            {
                target.GetComponent<Stats>().currentHP -= damageDealt;
                aggro += damageDealt;
                Debug.Log(string.Format("{0} fails to sneak attack {1} dealing only {2}", name, target.name, damageDealt));
                if (target.GetComponent<Stats>().currentHP < 0)
                {
                    GameObject.Find("Combat").GetComponent<Combat>().characters.Remove(target);
                    Destroy(target);
                    Debug.Log(target.name + " dies");
                }
            }
            else
            {
                Debug.Log(name + " missed " + target.name);
            }
        }
    }

    public void Block()
    {
        // Adds rather than sets, but StartTurn zeroes it each turn, so one Block gives +2.
        tempDef += 2;
    }

    public void Hide()
    {
        aggro = 0;
    }

    void Start()
    {
        // Needs a child "Stats UI" with a "Text Stats" child holding a Text; Update writes to it
        // every frame.
        stats = transform.Find("Stats UI").transform.Find("Text Stats").gameObject.GetComponent<Text>();
    }

    // Update is called once per frame
    void Update()
    {
        stats.text = string.Format("HP: {0}/{1} initiative:{2}", currentHP, maxHP, initiative);
        
    }
}
