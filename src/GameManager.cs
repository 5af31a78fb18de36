/*
 * Runs a round from start to game over, and other code reaches it through the static Instance.
 * StartGame unfreezes time, seeds the board and spawns through Spawner on a timer. Player calls
 * back into it to add points, toggle power-up buttons, start the angry-pizza wave, clear the board
 * or end the game. Every points change is mirrored into Score.Instance and the score text. Game
 * over freezes time, keeps the best score under the pb key in PlayerPrefs and fetches leaderboard
 * records, switching to scene 1 if the score qualifies.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class GameManager : MonoBehaviour
{
    public Text pbText;
    public Spawner spawner;
    public Text pointsText;
    public Image gameOverPanel;

    public Button ladderBoardButton;

    public Button startButton;
    public Button restartButton;
    public Button pauseButton;
    public Button howToPlayButton;
    public Image howToPlayPanel;

    public float timeBetweenSpawns;
    public int angryPizzaSpawnAmount;

    /// <summary>
    /// Set in Awake; a second GameManager destroys its own object.
    /// </summary>
    private static GameManager _instance;
    private ulong _points;
    private Dictionary<PowerType, Button> powerupButtons;

    private int startingAmount = 8;
    private bool pasued;
    private Text pauseText;

    public static GameManager Instance
    {
        get
        {
            return _instance;
        }
    }
    public ulong Points
    {
        get
        {
            return _points;
        }

        set
        {
            // Player adds points with +=, which runs this setter, so Score.Instance and the score
            // text stay in step with _points.
            _points = value;
            Score.Instance.Points = _points;
            pointsText.text = "Score: " + Points.ToString();
        }
    }

    private void Awake()
    {
        if (_instance != null && _instance != this)
        {
            Destroy(gameObject);
        }
        _instance = this;
    }

    private void Start()
    {
        // The button lookup must exist before any power-up is collected, because
        // TogglePowerUpButton indexes it directly.
        pauseText = pauseButton.gameObject.GetComponentInChildren<Text>();
        powerupButtons = InitPowerButtons();
        Score.Instance.Points = 0;
        SetPbText();
    }

    public void StartGame()
    {
        Time.timeScale = 1;
        startButton.gameObject.SetActive(false);
        pauseButton.gameObject.SetActive(true);
        restartButton.gameObject.SetActive(true);
        SpawnStartingObjects();
        // This runs until GameOver's StopAllCoroutines. WaitForSeconds uses scaled time, so a
        // pause also halts spawning.
        StartCoroutine(SpawningCoroutine());
        howToPlayButton.gameObject.SetActive(false);
    }

    public void TogglePowerUpButton(PowerType powerType, bool toggle)
    {
        // Throws KeyNotFoundException if no powerUpGUI object declared this power type.
        powerupButtons[powerType].interactable = toggle;
    }

    public void GameOver()
    {
        StopAllCoroutines();
        StopGame();
        gameOverPanel.gameObject.SetActive(true);
        pauseButton.gameObject.SetActive(false);
        ladderBoardButton.gameObject.SetActive(true);
        // SavePB runs before SetPbText so the label shows a score beaten this round.
        SavePB();
        SetPbText();

        StartCoroutine(DisplayLadderBoard());
    }

    public void TogglePause()
    {
        if (!pasued)
        {
            Time.timeScale = 0;
        }
        else
        {
            Time.timeScale = 1;
        }
        pasued = !pasued;
    }

    public void Restart()
    {
        // Destroying this object also runs OnDestroy, which drops any leaderboard handler still
        // waiting.
        Destroy(gameObject);
        SceneManager.LoadScene(0);
    }

    public void TriggerAngryPizza()
    {
        // One medicine plus angryPizzaSpawnAmount pizzas; for example, 5 gives six Spawner calls.
        spawner.SpawnMedicine();
        for (int i = 0; i < angryPizzaSpawnAmount; i++)
        {
            spawner.SpawnPizza();
        }
    }

    public void ClearBoard()
    {
        spawner.DisableAllSpawns();
    }

    public void ShowLadderBoard()
    {
        SceneManager.LoadScene(1);
    }

    public void OnHowToPlayClick()
    {
        howToPlayPanel.gameObject.SetActive(true);
    }

    public void OnCloseHowtoPlayClick()
    {
        howToPlayPanel.gameObject.SetActive(false);
    }

    private void StopGame()
    {
        pasued = true;
        Time.timeScale = 0;
    }

    private IEnumerator SpawningCoroutine()
    {
        while (true)
        {
            spawner.Spawn();
            spawner.SpawnPizza();
            yield return new WaitForSeconds(timeBetweenSpawns);
        }
    }

    private void SpawnStartingObjects()
    {
        // With startingAmount 8, each even i adds a pizza, giving four SpawnPizza and eight Spawn
        // calls.
        for (int i = 0; i < startingAmount; i++)
        {
            if (i % 2 == 0)
            {
                spawner.SpawnPizza();
            }
            spawner.Spawn();
        }
    }

    private Dictionary<PowerType, Button> InitPowerButtons()
    {
        Dictionary<PowerType, Button> buttons = new Dictionary<PowerType, Button>();
        // Each tagged object needs a PowerUpGuI and a Button, and a repeated power type makes Add
        // throw ArgumentException.
        GameObject[] powerGUIs = GameObject.FindGameObjectsWithTag("powerUpGUI");
        for (int i = 0; i < powerGUIs.Length; i++)
        {
            PowerType powerType = powerGUIs[i].GetComponent<PowerUpGuI>().Power;
            Button button = powerGUIs[i].GetComponent<Button>();
            buttons.Add(powerType, button);
        }
        return buttons;
    }

    private void SetPbText()
    {
        if (PlayerPrefs.HasKey("pb"))
        {
            pbText.text = "PB: " + PlayerPrefs.GetString("pb");
            return;
        }
        pbText.text = "PB: 0";
    }

    private void SavePB()
    {
        // Keeps the higher score: a stored 120 with Points 150 writes 150, while Points 90 leaves
        // 120. A stored value that is not a ulong makes ulong.Parse throw.
        if (!PlayerPrefs.HasKey("pb"))
        {
            PlayerPrefs.SetString("pb", Points.ToString());
        }
        else
        {
            ulong pb_value = ulong.Parse(PlayerPrefs.GetString("pb"));
            if (pb_value < Points)
            {
                PlayerPrefs.SetString("pb", Points.ToString());
            }
        }
        PlayerPrefs.Save();
    }

    private IEnumerator DisplayLadderBoard()
    {
        LadderBoardHelper.ScoreLoaded += LadderBoardHelper_ScoreLoaded;
        StartCoroutine(LadderBoardHelper.LoadRecords());
        // This is a realtime wait because timeScale is 0 after StopGame, and a scaled wait would
        // never finish.
        yield return new WaitForSecondsRealtime(2f);
    }

    private void OnDestroy()
    {
        // A load cut short by Restart or the leaderboard button never raises ScoreLoaded, so the
        // handler goes here.
        LadderBoardHelper.ScoreLoaded -= LadderBoardHelper_ScoreLoaded;
    }

    private void LadderBoardHelper_ScoreLoaded(object sender, System.EventArgs e)
    {
        LadderBoardHelper.ScoreLoaded -= LadderBoardHelper_ScoreLoaded;
        // Loads the leaderboard scene only when the score beats the tenth record; otherwise the
        // game-over panel stays.
        if (LadderBoardHelper.EnoughPoints())
        {
            SceneManager.LoadScene(1);
        }
    }
}
