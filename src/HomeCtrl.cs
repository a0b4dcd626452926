using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class HomeCtrl : MonoBehaviour
{
    public Button demoBtn;

    public Button gameplayTestBtn;


    // Start is called before the first frame update
    void Start()
    {
        demoBtn.onClick.AddListener(DemoClick);

        gameplayTestBtn.onClick.AddListener(GameplayTextClick);
    }


    public void DemoClick()
    {
        SceneManager.LoadScene(1);
    }

    public void GameplayTextClick()
    {
        SceneManager.LoadScene(2);
    }
}
