/*
 * Shows the current level's requirements (step count, RAM, collectable) beside the player's live
 * values. Initialize must run first: it copies the RAM toggle from GameManager into
 * EnablePlayerDuration, and UpdateValues and UpdateStatuses check that flag before writing any RAM
 * text. Initialize ends by calling both update methods, so the panel is filled as soon as it is
 * set up.
 */
using UnityEngine;
using TMPro;
using UnityEngine.UI;

public class AlgorithmInfoUI : MonoBehaviour
{
    public bool EnablePlayerDuration;

    [SerializeField] private DynamicGridContainer algorithmBlocksContainer;

    [SerializeField] private GameObject pnlAlgorithmSteps;
    [SerializeField] private GameObject pnlPlayerDuration;

    [SerializeField] private TMP_Text txtReqAlgorithmSteps;
    [SerializeField] private TMP_Text txtReqPlayerDuration;

    [SerializeField] private Image collectable;

    [SerializeField] private TMP_Text txtStatusAlgorithmSteps;
    [SerializeField] private TMP_Text txtStatusPlayerDuration;

    [SerializeField] private TMP_Text txtPlayerDuration;

    public void Initialize()
    {
        EnablePlayerDuration = GameManager.Instance.IsRamEnabled;
        // With RAM off for the level, the RAM panel, its status text and its requirement text are
        // all hidden.
        pnlPlayerDuration.SetActive(EnablePlayerDuration);
        txtStatusPlayerDuration.gameObject.SetActive(EnablePlayerDuration);
        txtReqPlayerDuration.gameObject.SetActive(EnablePlayerDuration);

        // The required step count also sets how many hover slots the block container shows.
        algorithmBlocksContainer.SetHoverCount(GameManager.Instance.CurrentLevel.RequiredCount);
        txtReqAlgorithmSteps.text = $"ШАГИ: {GameManager.Instance.CurrentLevel.RequiredCount}";
        txtReqPlayerDuration.text = $"RAM: {GameManager.Instance.CurrentLevel.RequiredRAM}";

        if (GameManager.Instance.CurrentLevel.Collectable != null)
        {
            collectable.gameObject.SetActive(true);
            collectable.sprite = GameManager.Instance.CurrentLevel.Collectable.Icon;
            // The icon starts black, and SetCollectableStatus(true) is what turns it white.
            SetCollectableStatus(false);
        }
        else collectable.gameObject.SetActive(false);

        UpdateValues();
        UpdateStatuses();
    }

    public void UpdateValues()
    {
        if (EnablePlayerDuration)
            txtPlayerDuration.text = $"{GameManager.Instance.PlayerMoveDuration:0.##}с";
    }

    public void UpdateStatuses()
    {
        txtStatusAlgorithmSteps.text = $"ШАГИ: {AlgorithmManager.Instance.AlgorithmBlocks.Count}";
        
        if (EnablePlayerDuration)
            txtStatusPlayerDuration.text = $"RAM: {GameManager.Instance.PlayerMoveDuration + AlgorithmManager.Instance.GetAllRam():0.##}с";
    }

    public void SetCollectableStatus(bool on)
    {
        if (on) collectable.color = Color.white;
        else collectable.color = Color.black;
    }
}
