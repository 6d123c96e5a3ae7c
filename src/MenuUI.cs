using TMPro;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class MenuUI : MonoBehaviour
{
    [SerializeField] private TMP_Text txtStars;
    [SerializeField] private Button[] levelButtons;
    [SerializeField] private Sprite[] statusSprites;

    public void Initialize()
    {
        txtStars.text = GameSession.Instance.GetStarsCount().ToString();

        for (int i = 0; i < levelButtons.Length; i++)
        {
            int id = i;
            int status = GameSession.Instance.PlayerData.Categories[id / 3].Levels[id % 3].Status;
            levelButtons[id].GetComponent<Image>().sprite = statusSprites[status];
            levelButtons[id].onClick.AddListener(() => StartLevel(id, status));
        }
    }

    private void StartLevel(int id, int status)
    {
        AudioManager.Instance.PlayClick();
        GameData.CurrentCategory = id / 3;
        GameData.CurrentLevel = id;
        GameData.IsFirstPlayLevel = status == 0;
        GameData.IsLearn = false;
        FindFirstObjectByType<SceneTransition>().Close(() => SceneManager.LoadScene("SampleScene 3"));
    }
}
