/*
 * Defend button: it sets action 3 and runs PlayerAction at once, because Block and Hide need no
 * target.
 */
using UnityEngine;
using UnityEngine.UI;

public class DefenceButton : MonoBehaviour
{
    // Start is called before the first frame update
    void Start()
    {
        this.GetComponentInParent<Button>().onClick.AddListener(OnClick);
    }

    void OnClick()
    {
        GameObject.Find("PlayerTurn").GetComponent<PlayerTurn>().action = 3;
        GameObject.Find("PlayerTurn").GetComponent<PlayerTurn>().PlayerAction();
    }

    void Update()
    {
        
    }
}
