/*
 * Fills the leaderboard scene with one pooled row per record under displayPanel, or with
 * placeholder rows when nothing was fetched. Records come from LadderBoardHelper's static state.
 * If the last game's score qualifies, the name input panel is shown once. Refreshing fetches again
 * and reloads scene 1, whose Start redraws the rows.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class LadderBoardLoader : MonoBehaviour
{
    [SerializeField]
    private Transform displayPanel;
    [SerializeField]
    private GameObject recordPanelPrefab;
    [SerializeField]
    private ScoreDisplayObjectPooler objectPooler;
    [SerializeField]
    private GameObject inputPanel;

    /// <summary>
    /// Static so it outlives the scene reloads done by RefreshLadderBoard, which keeps the input
    /// panel from reopening on each refresh.
    /// </summary>
    private static bool reloaded = false;

    private void Start()
    {
        LoadWWWScores();
    }

    public void CloseLadderBoard()
    {
        objectPooler.DisableAll();
        // Cleared so the next game's qualifying score can show the input panel again.
        reloaded = false;
        SceneManager.LoadScene("Main");
    }

    public void RefreshLadderBoard()
    {
        LadderBoardHelper.ScoreLoaded += LadderBoardHelper_ScoreLoaded;
        StartCoroutine(LadderBoardHelper.LoadRecords());
    }

    private void OnDestroy()
    {
        // A load cut short by leaving the scene never raises ScoreLoaded, so the handler goes here.
        LadderBoardHelper.ScoreLoaded -= LadderBoardHelper_ScoreLoaded;
    }

    private void LadderBoardHelper_ScoreLoaded(object sender, System.EventArgs e)
    {
        // Unsubscribes before reloading so the handler runs once per refresh.
        LadderBoardHelper.ScoreLoaded -= LadderBoardHelper_ScoreLoaded;
        SceneManager.LoadScene(1);
    }

    private void LoadWWWScores()
    {
        if (LadderBoardHelper.Records == null)
        {
            LoadEmptyLadderBoard();
        }
        else
        {
            if (LadderBoardHelper.EnoughPoints() && !reloaded)
            {
                NewLadderBoardRecord();
                reloaded = true;
            }
            LoadNotEmptyLadderBoard(LadderBoardHelper.Records);
        }
    }

    private void NewLadderBoardRecord()
    {
        ToggleInputPanel(true);
    }

    private void ToggleInputPanel(bool toggle)
    {
        inputPanel.SetActive(toggle);
    }

    private void LoadNotEmptyLadderBoard(LadderBoardRecord[] records)
    {
        for (int i = 0; i < records.Length; i++)
        {
            GameObject displayRecordObj = objectPooler.GetObject(records[i]);
            displayRecordObj.transform.SetParent(displayPanel.transform);
            displayRecordObj.SetActive(true);
        }
    }

    private void LoadEmptyLadderBoard()
    {
        // The number of placeholder rows is the pooler's Amount, not ten.
        for (int i = 0; i < objectPooler.Amount; i++)
        {
            GameObject displayRecordObj = objectPooler.GetObject(LadderBoardRecord.Empty);
            displayRecordObj.transform.SetParent(displayPanel.transform);
            displayRecordObj.SetActive(true);
        }
    }
}
