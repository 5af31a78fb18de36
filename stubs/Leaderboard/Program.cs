// Stand-in for the leaderboard web server, which can't be had here: it keeps the scores it is sent and
// lists the best, in the pipe format that the game reads. The game reaches it through http_proxy.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Microsoft.AspNetCore.Builder;
using Microsoft.AspNetCore.Http;

public static class LeaderboardServer
{
    /// <summary>
    /// Arguments as for any ASP.NET Core app, such as --urls http://127.0.0.1:5080.
    /// </summary>
    public static void Main(string[] args)
    {
        Create(args).Run();
    }

    /// <summary>
    /// Answers /lb/CODE/add/NAME/SCORE by storing the score, and /lb/CODE/pipe/N with the best N
    /// as lines of name|score|seconds|text|date|rank, highest first, rank from 0.
    /// </summary>
    public static WebApplication Create(string[] args)
    {
        WebApplication app = WebApplication.Create(args);
        List<(string name, ulong score, DateTime date)> scores = new List<(string, ulong, DateTime)>();
        app.Run(context =>
        {
            string[] parts = context.Request.Path.Value.Split('/');
            lock (scores)
            {
                if (parts.Length == 6 && parts[3] == "add" && ulong.TryParse(parts[5], out ulong score))
                {
                    scores.Add((parts[4], score, DateTime.Now));
                    return context.Response.WriteAsync("OK");
                }
                if (parts.Length == 5 && parts[3] == "pipe" && int.TryParse(parts[4], out int count))
                {
                    IEnumerable<string> lines = scores.OrderByDescending(s => s.score).Take(count)
                        .Select((s, rank) => $"{s.name}|{s.score}|0||{s.date.ToString("yyyy-MM-dd HH:mm:ss", System.Globalization.CultureInfo.InvariantCulture)}|{rank}\n");
                    return context.Response.WriteAsync(string.Concat(lines));
                }
            }
            context.Response.StatusCode = 404;
            return Task.CompletedTask;
        });
        return app;
    }
}
