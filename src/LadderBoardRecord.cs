/// <summary>
/// One leaderboard row with every field kept as display text; only EnoughPoints parses Score as a
/// number.
/// </summary>
public class LadderBoardRecord
{
    /// <summary>
    /// A single shared placeholder instance whose setters are public, so any change shows wherever
    /// Empty is used.
    /// </summary>
    private static LadderBoardRecord empty
        = new LadderBoardRecord { LP = "0.", Name = "Name", Score = "Score", Date = "dd-mm-yyyy" };

    public LadderBoardRecord()
    {

    }

    public LadderBoardRecord(string lp, string name, string score, string date)
    {
        LP = lp;
        Name = name;
        Score = score;
        Date = date;
    }

    public static LadderBoardRecord Empty
    {
        get
        {
            return empty;
        }
    }

    public string LP { get; set; }

    public string Name { get; set; }

    public string Score { get; set; }

    public string Date { get; set; }
}
