using UnityEngine;
using UnityEngine.UI;

public class SpecialAttackButton : MonoBehaviour
{
    // Start is called before the first frame update
    void Start()
    {
        this.GetComponentInParent<Button>().onClick.AddListener(OnClick);
    }

    void OnClick()
    {
        // Only records the choice; the move happens when a target zombie is clicked.
        GameObject.Find("PlayerTurn").GetComponent<PlayerTurn>().action = 2;
    }

    void Update()
    {
        
    }
}
