using UnityEngine;

public class TipsAnim : MonoBehaviour
{
    // Start is called before the first frame update
    void Start()
    {
        
    }

    private void OnEnable()
    {
        print(" ~ on enable ~");

        GetComponent<DG.Tweening.DOTweenAnimation>().DORestart();
    }
   
}
