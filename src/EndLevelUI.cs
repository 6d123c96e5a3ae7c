/*
 * Shows the end-of-level results panel and records the outcome in the saved player data.
 * Initialize is the entry point: it activates the panel, fills the step and RAM texts through
 * SetInfo and SetPins, animates the panel in with DOTween, then writes the level status and any
 * collectable to GameSession and saves. NextLevel and ToMenu both leave through SceneTransition
 * and load the new scene only in its close callback.
 */
using System;
using DG.Tweening;
using TMPro;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class EndLevelUI : MonoBehaviour
{
    [SerializeField] private TMP_Text txtCount;
    [SerializeField] private TMP_Text txtRAM;
    [SerializeField] private Image imgStar;
    [SerializeField] private GameObject btnNext;
    [SerializeField] private Image pinGlitch;
    [SerializeField] private Color negColor;
    [SerializeField] private Color posColor;
    [SerializeField] private RectTransform pnl;
    [SerializeField] private GameObject[] blocksForOff;

    public void Initialize()
    {
        gameObject.SetActive(true);
        // Scale starts at zero so DOScale grows the panel to full size over one second while it
        // tilts to 2 degrees.
        pnl.localScale = Vector2.zero;
        SetInfo();
        pnl.DORotate(new Vector3(0, 0, 2), 1);
        pnl.DOScale(1, 1);

        // The star needs the step count within RequiredCount and either no RAM limit (RequiredRAM
        // of 0) or a duration within it.
        if (AlgorithmManager.Instance.AlgorithmBlocks.Count <= GameManager.Instance.CurrentLevel.RequiredCount &&
            (GameManager.Instance.CurrentLevel.RequiredRAM == 0 ||
             GameManager.Instance.PlayerMoveDuration <= GameManager.Instance.CurrentLevel.RequiredRAM))
        {
            // Levels are indexed within their category as CurrentLevel minus three per category,
            // so level 7 in category 2 maps to index 1. Status 2 marks the star.
            GameSession.Instance.PlayerData
                .Categories[GameData.CurrentCategory].Levels[
                    GameData.CurrentLevel - GameData.CurrentCategory * 3].Status = 2;
            imgStar.color = posColor;
        }
        else if (GameSession.Instance.PlayerData
                     .Categories[GameData.CurrentCategory].Levels[
                         GameData.CurrentLevel - GameData.CurrentCategory * 3].Status < 2)
        {
            // Status 1 marks completion without the star; the check above keeps an earlier 2 from
            // being lowered.
            GameSession.Instance.PlayerData
                .Categories[GameData.CurrentCategory].Levels[
                    GameData.CurrentLevel - GameData.CurrentCategory * 3].Status = 1;
        }

        if (GameManager.Instance.CollectableReceived)
        {
            GameSession.Instance.PlayerData.GiveCollectable(GameManager.Instance.CurrentLevel.Collectable);
        }
        
        // Saving runs after both the status and the collectable are updated, so both changes are
        // included.
        GameSession.Instance.SaveData();
    }

    /// <summary>
    /// Метод для генерирования следующего уровня
    /// </summary>
    public void NextLevel()
    {
        FindFirstObjectByType<SceneTransition>().Close(()=>
        {
            // The level index advances only once the transition has closed, then the same scene is
            // reloaded for it.
            GameData.CurrentLevel++;
            SceneManager.LoadScene("SampleScene 3");
        });
    }
    

    /// <summary>
    /// Метод для возврата в главное меню
    /// </summary>
    public void ToMenu()
    {
        foreach (var g in blocksForOff)
        {
            g.SetActive(false);
        }

        FindFirstObjectByType<SceneTransition>().Close(()=>
        {
            SceneManager.LoadScene("Menu");
        });
    }

    /// <summary>
    /// Метод для отображения информации о уровне
    /// </summary>
    private void SetInfo()
    {
        // The next button is hidden on level indices 2, 5, 8 and so on, the last of each
        // three-level category.
        if ((GameData.CurrentLevel + 1) % 3 == 0)
        {
            btnNext.SetActive(false);
        }

        if (GameManager.Instance.IsRamEnabled)
        {
            // Duration shows up to two decimals, so 3.456 becomes 3.46.
            txtRAM.text = "RAM: " + GameManager.Instance.PlayerMoveDuration.ToString("0.##") + "с" +
                          " / " + GameManager.Instance.CurrentLevel.RequiredRAM +
                          "с";
            if (GameManager.Instance.PlayerMoveDuration <= GameManager.Instance.CurrentLevel.RequiredRAM)
            {
                txtRAM.color = posColor;
            }
            else
            {
                txtRAM.color = negColor;
            }
        }
        else
        {
            txtRAM.gameObject.SetActive(false);
        }

        txtCount.text =
            $"ШАГИ: {AlgorithmManager.Instance.AlgorithmBlocks.Count} / {GameManager.Instance.CurrentLevel.RequiredCount}";
        if (AlgorithmManager.Instance.AlgorithmBlocks.Count <= GameManager.Instance.CurrentLevel.RequiredCount)
        {
            txtCount.color = posColor;
        }
        else
        {
            txtCount.color = negColor;
        }

        SetPins();
    }
    
    private void SetPins()
    {
        // GameSession is checked first, so the pin is hidden when no session exists.
        if (GameSession.Instance && GameSession.Instance.PlayerData.GlitchInTeam)
        {
            pinGlitch.gameObject.SetActive(true);
        }
        else
        {
            pinGlitch.gameObject.SetActive(false);
        }
    }
}
