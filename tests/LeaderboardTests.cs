/*
 * Runs whole rounds against the local leaderboard server that Game starts, then checks the printed
 * rows, buttons and name panel. Rows are seeded over HTTP with FillBoard or AddRow before the
 * round starts. EndRoundWithDietCoke scores 10 and then loses, so it beats a board that holds only
 * zeros. Each test starts from Game's fresh state and a fresh server.
 */
using System;
using System.Globalization;
using System.Text.RegularExpressions;
using UnityEngine;
using Xunit;

/// <summary>
/// Job 14's hand-off and jobs 17 to 20: scene 1 as the host builds it, with the leaderboard stand-in.
/// </summary>
public class LeaderboardTests : Game
{
    /// <summary>
    /// Fixed once, when the class loads, in the culture of that moment; the calendar test below
    /// builds its own expected date after it switches culture.
    /// </summary>
    private static readonly string Today = DateTime.Now.ToString("dd-MM-yyyy");

    /// <summary>
    /// Ten rows of 0, so that any score above 0 beats the tenth.
    /// </summary>
    private static void FillBoard()
    {
        for (int i = 0; i < 10; i++)
        {
            // With all ten scores equal, the tests expect p0 in row 1 and p9 in row 10, which is
            // the order they were added in.
            AddRow("p" + i, 0);
        }
    }

    private static string EndRoundWithDietCoke()
    {
        Host.Run("click Start");
        // The test expects a diet coke to score 10, so the round ends on 10, which is above the
        // tenth row's 0.
        Serve<DietCoke>(Spawner.dietCoke);
        Die();
        // A single frame after the loss is expected to bring up the board and the name panel.
        return Host.Run("frames 1");
    }

    [Fact]
    public void AScoreAboveTheTenthRowOpensTheBoardWithTheSavedName()
    {
        FillBoard();
        PlayerPrefs.SetString("name", "Zed");
        string screen = EndRoundWithDietCoke();
        Assert.Contains("label: 1. | p0 | 0 | " + Today + "\n", screen);
        // The field is expected to show the name saved under "name", so the player does not have
        // to type it again.
        Assert.Contains("buttons: OK, Refresh, Close\npanel: Name panel\nfield: Zed\n", screen);
    }

    [Fact]
    public void ADeviceOnAnotherCalendarStillReadsTheServerDates()
    {
        CultureInfo device = CultureInfo.CurrentCulture;
        // CurrentCulture belongs to the thread and tests here run one at a time, so the finally
        // block must restore it before the next test starts.
        CultureInfo.CurrentCulture = new CultureInfo("ar-SA");
        try
        {
            FillBoard();
            string screen = EndRoundWithDietCoke();
            // Formatted after the switch, so the expected date uses the device culture's own
            // calendar and not the Today string.
            Assert.Contains("label: 1. | p0 | 0 | " + DateTime.Now.ToString("dd-MM-yyyy") + "\n", screen);
            Assert.Contains("panel: Name panel\n", screen);
        }
        finally
        {
            CultureInfo.CurrentCulture = device;
        }
    }

    [Fact]
    public void AScoreThatTiesTheTenthRowOpensTheBoardOnlyByItsButton()
    {
        FillBoard();
        Host.Run("click Start");
        Die();
        // A score of 0 only ties the tenth row, so the game-over panel shows instead of the board.
        Assert.Contains("panel: GameOver\n", Host.Run("frames 5"));
        string screen = Host.Run("click Leaderboard");
        // Without a qualifying score, OK is left out and no name is asked for.
        Assert.Contains("label: 10. | p9 | 0 | " + Today + "\nbuttons: Refresh, Close\n", screen);
        Assert.DoesNotContain("Name panel", screen);
    }

    [Fact]
    public void TheBoardShowsTheFetchedRowsPaddedToTen()
    {
        AddRow("ann", 30);
        AddRow("bob", 20);
        Host.Run("click Start");
        Die();
        string screen = Host.Run("click Leaderboard");
        // Two fetched rows are followed by placeholder rows ranked 0 to fill the ten slots.
        Assert.Contains($"label: 1. | ann | 30 | {Today}\nlabel: 2. | bob | 20 | {Today}\nlabel: 0. | Name | Score | dd-mm-yyyy\n", screen);
        // Ten slots minus the two fetched rows gives 8 placeholders.
        Assert.Equal(8, Regex.Matches(screen, "label: 0. ").Count);
    }

    [Fact]
    public async System.Threading.Tasks.Task WithTheServerDownTheBoardShowsPlaceholderRows()
    {
        // The game's requests go through the proxy set to this server, so once it stops every
        // fetch fails.
        await board.StopAsync();
        Host.Run("click Start");
        Die();
        string screen = Host.Run("click Leaderboard");
        Assert.Equal(10, Regex.Matches(screen, "label: 0. \\| Name \\| Score \\| dd-mm-yyyy\n").Count);
    }

    [Fact]
    public void OkSendsTheCleanedNameAndShowsItsRow()
    {
        FillBoard();
        Assert.Contains("field: Enter Name\n", EndRoundWithDietCoke());
        // The typed text is expected to become "Anne ONeil-2": the hyphen, the digit and the inner
        // space stay, while the marks and the trailing space go.
        Host.Run("type !Ann!e O'Neil-2 ?");
        // OK turns off as soon as the name is sent, which blocks a second submit.
        Assert.Contains("buttons: OK (off), Refresh, Close\n", Host.Run("click OK"));
        string screen = Host.Run("frames 2");
        Assert.Contains($"label: 1. | Anne ONeil-2 | 10 | {Today}\n", screen);
        Assert.DoesNotContain("Name panel", screen);
        Assert.Equal("Anne ONeil-2", PlayerPrefs.GetString("name"));
        // The score is expected to be reset once the name has been sent.
        Assert.Equal(0UL, global::Score.Instance.Points);
    }

    [Fact]
    public void RefreshFetchesAgainWithoutReopeningTheNamePanel()
    {
        FillBoard();
        EndRoundWithDietCoke();
        // This row is added after the board opened, so it can only appear through Refresh.
        AddRow("late", 99);
        Host.Run("click Refresh");
        string screen = Host.Run("frames 1");
        Assert.Contains($"label: 1. | late | 99 | {Today}\n", screen);
        Assert.DoesNotContain("Name panel", screen);
    }

    [Fact]
    public void CloseGoesBackToTheGame()
    {
        Host.Run("click Start");
        Die();
        Host.Run("click Leaderboard");
        Assert.Contains("label: Score: 0\nlabel: PB: 0\nbuttons: Start, HowToPlay,", Host.Run("click Close"));
    }
}
