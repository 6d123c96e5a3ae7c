/*
 * Steps the player through a tutorial of block panels, each NextStep call hiding the previous
 * panel and showing the next, and shows a final panel when GameManager reports the level complete.
 */
using UnityEngine;

public class GameLearnUI : MonoBehaviour
{
    [SerializeField] private NotificationMessage onEndLearnMessage;
    [SerializeField] private GameObject btnPlay;
    [SerializeField] private GameObject startDialogue;
    [SerializeField] private GameObject[] blockPanels;
    [SerializeField] private GameObject endBlockPanel;
    [SerializeField] private string[] blockDescription;

    private int currentStep = 0;

    public void StartLearn()
    {
        startDialogue.SetActive(true);
        btnPlay.SetActive(false);
        // ShowEnd stays subscribed until OnDestroy removes it.
        GameManager.Instance.OnCompleteLevel += ShowEnd;
        
    }

    private void OnDestroy()
    {
        GameManager.Instance.OnCompleteLevel -= ShowEnd;
    }

    public void NextStep()
    {
        if (currentStep < blockPanels.Length)
        {
            if (currentStep != 0)
            {
                blockPanels[currentStep - 1].SetActive(false);
            }
            blockPanels[currentStep].SetActive(true);
            // The play button comes back on the fourth panel.
            if (currentStep == 3)
            {
                btnPlay.SetActive(true);
            }
        }
        else
        {
            // Reached after every panel has been shown, for example on the sixth call with five
            // panels: the last one is hidden, the end message appears and learn mode is turned
            // off.
            blockPanels[currentStep - 1].SetActive(false);
            FindFirstObjectByType<NotificationManager>().ShowCustomMessage(onEndLearnMessage);
            GameData.IsLearn = false;
        }
        currentStep++;
    }

    private void ShowEnd()
    {
        endBlockPanel.SetActive(true);
    }
}
