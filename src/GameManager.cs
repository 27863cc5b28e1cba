/*
 * Holds global game state. It restores the saved level on start, sets isStart on the first click
 * and cycles the saved level index when a level completes. It also drives the FPS readout and the
 * restart and next-level buttons.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class GameManager : MonoBehaviour
{
    public static GameManager instance;
    [HideInInspector]
    public bool isStart;
    [HideInInspector]
    public bool isGameComplete;
    [SerializeField]
    private bool isTesting = false;
    [SerializeField]
    private Text fpsText;
    private float hudRefreshRate = 1.0f;
    private float timer;

    void Awake()
    {
        Application.targetFrameRate = 60;
        if (instance == null)
        {
            instance = this;
        }
    }

    private void LoadLevel()
    {
        // PlayerPrefs.GetInt returns 0 when "Level" was never saved, so a fresh install stays in
        // or loads scene 0.
        if (SceneManager.GetActiveScene().buildIndex != PlayerPrefs.GetInt("Level"))
        {
            SceneManager.LoadScene(PlayerPrefs.GetInt("Level"));
        }
    }

    void Start()
    {
        // With isTesting set, the open scene is played as is instead of jumping to the saved
        // level.
        if (!isTesting)
        {
            LoadLevel();
        }
        isStart = false;
        isGameComplete = false;
    }

    void Update()
    {
        if (Input.GetMouseButtonDown(0) && !isStart)
        {
            isStart = true;
            UIManager.instance.GameStartUI();
        }

        FPS();
    }

    private void FPS()
    {
        if(Time.unscaledTime > timer)
        {
            // Instantaneous, truncated rate: a 0.0167 s frame gives 59.88, shown as 59, refreshed
            // once per hudRefreshRate seconds.
            int fps = (int)(1f / Time.unscaledDeltaTime);
            fpsText.text = "FPS: " + fps;
            timer = Time.unscaledTime + hudRefreshRate;
        }
        
    }

    public void GameComplete()
    {
        isGameComplete = true;
        //IF LAST LEVEL
        int currentLevel = PlayerPrefs.GetInt("Level");

        // Levels cycle through build indices 0 to 4: a saved 2 becomes 3, and a saved 4 wraps to
        // 0.
        if (currentLevel == 4)
        {
            currentLevel = 0;
        }
        else
        {
            currentLevel += 1;
        }
        PlayerPrefs.SetInt("Level", currentLevel);
        FrontCollider.instance.ThrowConfetti();
        UIManager.instance.GameCompleteUI();
    }

    public void NextLevelButton()
    {
        // Advances from the active scene's index rather than the saved value, with the same wrap
        // after 4.
        int currentScene = SceneManager.GetActiveScene().buildIndex;
        if(currentScene == 4)
        {
            currentScene = 0; //LAST LEVEL RESET THE INDEX TO 0
        }
        else
        {
            currentScene += 1;
        }
        SceneManager.LoadScene(currentScene);
    }

    public void RestartButton()
    {
        SceneManager.LoadScene(SceneManager.GetActiveScene().buildIndex);
    }
}
