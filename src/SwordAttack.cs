using UnityEngine;
using UnityEngine.UI;

public class SwordAttack : MonoBehaviour
{
    // Start is called before the first frame update
    void Start()
    {
        // Only sets action 1; the attack happens when a zombie is clicked.
        this.GetComponentInParent<Button>().onClick.AddListener(OnClick);
    }
        
    void OnClick()
    {
        GameObject.Find("PlayerTurn").GetComponent<PlayerTurn>().action = 1;
    }

    void Update()
    {
        
    }
}
