/*
 * Click target for a zombie. It makes the zombie the button sits under the target, then attempts
 * the chosen action.
 */
using UnityEngine;
using UnityEngine.UI;

public class ZombieButton : MonoBehaviour
{
    // Start is called before the first frame update
    void Start()
    {
        this.GetComponentInParent<Button>().onClick.AddListener(OnClick);
    }

    void OnClick()
    {
        // The grandparent of the button's object is taken as the zombie, so the button must sit
        // two levels below it.
        GameObject.Find("PlayerTurn").GetComponent<PlayerTurn>().target = transform.parent.parent.gameObject;
        Debug.Log("Zombie has been clicked");
        GameObject.Find("PlayerTurn").GetComponent<PlayerTurn>().PlayerAction();
    }

    void Update()
    {
        
    }
}
