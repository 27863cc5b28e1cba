/*
 * Owns the game's canvases and feedback text. It sets the starting visibility, swaps canvases at
 * game start and completion, shows a random win or lose message, and counts perfect hits.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using TMPro;

public class UIManager : MonoBehaviour
{
    public static UIManager instance;
    [Header("Accuracy Bar")]
    [SerializeField]
    private GameObject accuracyBarCanvas;
    [Header("Live Game Elements")]
    [SerializeField]
    private GameObject liveGameCanvas;
    [Header("Game Over Elements")]
    [SerializeField]
    private GameObject gameOverCanvas;
    [Header("Game Start Elements")]
    [SerializeField]
    private GameObject gameStartCanvas;

    private int perfectCounter;
    [SerializeField]
    private GameObject perfectCounterGO;
    [SerializeField]
    private Animator perfectCounterAnim;
    [SerializeField]
    private TextMeshProUGUI perfectCounterText;

    [Header("Hit Text")]
    [SerializeField]
    private Text hitText;
    [SerializeField]
    private Animator hitTextAnim;
    [SerializeField]
    private String[] loseHitTextStrings;
    [SerializeField]
    private String[] winHitTextStrings;


    private void Awake()
    {
        if(instance == null)
        {
            instance = this;
        }
    }

    void Start()
    {
        // At start, only the start and accuracy-bar canvases are visible.
        perfectCounterGO.SetActive(false);
        liveGameCanvas.SetActive(false);
        gameOverCanvas.SetActive(false);
        gameStartCanvas.SetActive(true);
        accuracyBarCanvas.SetActive(true);
    }

    public void GameStartUI()
    {
        liveGameCanvas.SetActive(true);
        gameStartCanvas.SetActive(false);
    }

    public void GameCompleteUI()
    {
        // The accuracy bar stays up during play and is hidden only here, at game end.
        liveGameCanvas.SetActive(false);
        accuracyBarCanvas.SetActive(false);
        gameOverCanvas.SetActive(true);
    }

    public void LoseText()
    {
        // Integer Range excludes the upper bound, so three strings give index 0, 1 or 2, while an
        // empty array leaves nothing to index and fails.
        int index = UnityEngine.Random.Range(0, loseHitTextStrings.Length);
        hitText.text = loseHitTextStrings[index];
        hitTextAnim.SetTrigger("Hit");
    }

    public void WinText()
    {
        int index = UnityEngine.Random.Range(0, winHitTextStrings.Length);
        hitText.text = winHitTextStrings[index];
        hitTextAnim.SetTrigger("Hit");
    }

    public void IncreasePerfectCounter()
    {
        // The counter display appears on the first perfect hit and then stays on.
        if (!perfectCounterGO.activeInHierarchy)
        {
            perfectCounterGO.SetActive(true);
        }
        perfectCounterAnim.SetTrigger("PerfectBig");
        perfectCounter++;
        // Shown as a multiplier, so the third perfect hit reads "x3".
        perfectCounterText.text = "x" + perfectCounter.ToString();
    }
}
