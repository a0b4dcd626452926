using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using ZalviRix;
using PixelCrushers.DialogueSystem;
using UnityEngine.SceneManagement;

public class TestConversationCtrl : MonoBehaviour
{
    public Button dialogueBtn;

    // Start is called before the first frame update
    void Start()
    {
        
    }

   public void ClickStartDialogue()
    {
        PixelCrushers.DialogueSystem.DialogueManager.StartConversation("qwe");
    }
  
}
