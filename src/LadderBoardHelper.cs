/*
 * Fetches the top leaderboard entries over HTTP, turns each pipe-separated line into a
 * LadderBoardRecord, and keeps them in static state shared by GameManager and LadderBoardLoader.
 * LoadRecords must run as a coroutine. When the download finishes, it parses the text, stores the
 * records and raises ScoreLoaded. EnoughPoints then compares Score.Instance.Points against the
 * last stored entry.
 */
using System;
using System.Collections;
using UnityEngine;

public static class LadderBoardHelper
{
    private static int recordsAmount = 10;
    private static LadderBoardRecord[] records;

    public static event EventHandler ScoreLoaded;

    public static LadderBoardRecord[] Records
    {
        get { return records; }
    }

    public static IEnumerator LoadRecords()
    {
        var www = new WWW("http://dreamlo.com/lb/YOUR_DREAMLO_PUBLIC_CODE/pipe/10");
        // Yielding the WWW resumes once the download is done. An empty body leaves records null,
        // and ScoreLoaded still fires.
        yield return www;
        string[] getRequest = GetRequest(www.text);
        records = GetRecords(getRequest);
        OnScoreLoaded();
    }

    public static bool EnoughPoints()
    {
        if (records == null)
        {
            return false;
        }

        ulong lastScore;
        // This reads index 9 and relies on GetRecords padding to ten entries; placeholder score
        // text fails TryParse and leaves 0, so any score above 0 takes an empty slot.
        ulong.TryParse(records[9].Score, out lastScore);
        if (Score.Instance.Points > lastScore)
        {
            return true;
        }

        return false;
    }

    private static string[] GetRequest(string request)
    {
        if (String.IsNullOrEmpty(request))
        {
            return null;
        }
        return request.Split('\n');
    }

    private static LadderBoardRecord[] GetRecords(string[] getRequest)
    {
        if (getRequest == null)
        {
            return null;
        }

        var recordsList = new System.Collections.Generic.List<LadderBoardRecord>();

        // Skips the last piece, which is the empty string after a trailing newline when the text
        // ends with one.
        for (int i = 0; i < getRequest.Length - 1; i++)
        {
            recordsList.Add(GetRecord(getRequest[i].Split('|')));
        }

        // If fewer than ten lines parse, the rest is padded: 7 parsed lines give 3 Empty entries.
        if (recordsList.Count < recordsAmount)
        {
            int emptyRecordsAmount = recordsAmount - recordsList.Count;
            for (int i = 0; i < emptyRecordsAmount; i++)
            {
                recordsList.Add(LadderBoardRecord.Empty);
            }
        }

        return recordsList.ToArray();
    }

    private static LadderBoardRecord GetRecord(string[] requestLine)
    {
        // Fields used are 0 name, 1 score, 4 date and 5 for LP; a line with an empty name becomes
        // Empty.
        if (String.IsNullOrEmpty(requestLine[0]))
        {
            return LadderBoardRecord.Empty;
        }

        string lp = GetLP(requestLine[5]);
        string date = GetDate(requestLine[4]);
        return new LadderBoardRecord(lp, requestLine[0], requestLine[1], date);
    }

    private static string GetDate(string dateTemp)
    {
        return DateTime.Parse(dateTemp, System.Globalization.CultureInfo.InvariantCulture).ToString("dd-MM-yyyy");
    }

    private static string GetLP(string lpTemp)
    {
        // Adds 1 and a period, so "0" becomes "1."; non-numeric text throws FormatException.
        return (int.Parse(lpTemp) + 1).ToString() + ".";
    }

    private static void OnScoreLoaded()
    {
        if (ScoreLoaded != null)
        {
            ScoreLoaded(null, EventArgs.Empty);
        }
    }
}
