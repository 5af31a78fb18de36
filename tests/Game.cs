using System;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Reflection;
using Microsoft.AspNetCore.Builder;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Each test is a fresh start of the game on scene 0, with a fresh leaderboard stand-in on a free
/// loopback port that the game reaches as its proxy.
/// </summary>
public abstract class Game : IDisposable
{
    protected readonly WebApplication board;

    protected Game()
    {
        board = LeaderboardServer.Create(new[] { "--urls", "http://127.0.0.1:0", "--Logging:LogLevel:Default=Warning" });
        board.StartAsync().Wait();
        HttpClient.DefaultProxy = new WebProxy(board.Urls.First());
        // The statics that a new run of the program starts without.
        typeof(LadderBoardHelper).GetField("records", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, null);
        typeof(LadderBoardLoader).GetField("reloaded", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, false);
        PlayerPrefs.DeleteAll();
        Time.timeScale = 1;
        Host.Start(1, 1920, 1080);
    }

    public void Dispose()
    {
        board.StopAsync().Wait();
    }

    protected static Player Player
    {
        get { return GameObject.FindWithTag("PizzaGuy").GetComponent<Player>(); }
    }

    protected static Spawner Spawner
    {
        get { return UnityEngine.Object.FindObjectsOfType<Spawner>()[0]; }
    }

    protected static T[] Items<T>() where T : NonPlayerGameObject
    {
        return UnityEngine.Object.FindObjectsOfType<T>();
    }

    /// <summary>
    /// Puts the item where the player is and runs the frames in which they meet.
    /// </summary>
    protected static void Meet(Component item)
    {
        item.transform.position = Player.transform.position;
        Host.Frames(3);
    }

    /// <summary>
    /// Spawns one more item from the spawner's prefab, as its pool does, and brings it to the player.
    /// </summary>
    protected static T Serve<T>(GameObject prefab) where T : NonPlayerGameObject
    {
        T item = UnityEngine.Object.Instantiate(prefab).GetComponent<T>();
        Meet(item);
        return item;
    }

    /// <summary>
    /// Holds the joystick left of its centre for half a second and checks that the player covers
    /// what that speed gives in the fixed steps of that time.
    /// </summary>
    protected static void AssertSpeed(float speed)
    {
        float start = Player.transform.position.x;
        Host.Run("touch 100 200");
        Host.Frames(29);
        Host.Run("lift");
        Assert.InRange(start - Player.transform.position.x, speed * 0.45f, speed * 0.52f);
    }

    protected static ulong Points
    {
        get { return GameManager.Instance.Points; }
    }

    /// <summary>
    /// Adds a row to the leaderboard through the game's own address.
    /// </summary>
    protected static void AddRow(string name, ulong score)
    {
        new WWW("http://dreamlo.com/lb/YOUR_PRIVATE_CODE/add/" + name + "/" + score);
    }

    /// <summary>
    /// Ends the round on a pizza at least as big as the player.
    /// </summary>
    protected static void Die()
    {
        Pizza pizza = Items<Pizza>()[0];
        pizza.transform.localScale = Player.transform.localScale * 2;
        Meet(pizza);
    }
}
