using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class start : MonoBehaviour
{
    // Start is called before the first frame update
    void Start()
    {
        this.GetComponentInParent<Button>().onClick.AddListener(OnClick);
    }

    void OnClick()
    {
        // Scene 1 holds the battle.
        SceneManager.LoadScene(1);
    }
}
