/*
 * Starts a round and plays scene 0 through Host commands and frames, then reads positions, scales,
 * points and the printed screen. Items, Serve and Meet from Game bring each item type up against
 * the player to check its effect. Some private values, such as an item's speed, are read by
 * reflection. Many checks rely on the player starting at scale 0.4 and on item counts taken just
 * after Start.
 */
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

/// <summary>
/// Jobs 1 to 16: scene 0 as the host builds it, played through clicks, touches and frames.
/// </summary>
public class MainSceneTests : Game
{
    [Fact]
    public void OpeningShowsZeroScoreAndTheSavedBest()
    {
        // Game clears PlayerPrefs, so the best starts at 0.
        Assert.Contains("label: Score: 0\nlabel: PB: 0\n", Host.Print());
        PlayerPrefs.SetString("pb", "42");
        // Reloading the scene makes it read the saved "pb" again.
        SceneManager.LoadScene(0);
        Assert.Contains("label: PB: 42\n", Host.Run("frames 1"));
    }

    [Fact]
    public void StartingARoundSpawnsAtOnceThenOnTime()
    {
        // Set to 0 first to prove that Start puts time back to 1.
        Time.timeScale = 0;
        string screen = Host.Run("click Start");
        Assert.Equal(1, Time.timeScale);
        Assert.Contains("buttons: Pause, Restart, BOOTS (off)", screen);
        // Four pizzas and eight spawns, then the first spawn and pizza of the timed loop.
        Assert.Equal(14, Items<NonPlayerGameObject>().Length);
        // At least the four pizzas and the timed one; the spawns may add more.
        Assert.True(Items<Pizza>().Length >= 5);
        Host.Frames(85);
        Assert.Equal(14, Items<NonPlayerGameObject>().Length);
        Host.Frames(5);
        // The next timed pair arrives between the 85th and the 90th frame after Start.
        Assert.Equal(16, Items<NonPlayerGameObject>().Length);
    }

    [Fact]
    public void ItemsScrollLeftAndAreReusedPastTheEdge()
    {
        Host.Run("click Start");
        Pizza pizza = Items<Pizza>()[0];
        NonPlayerStats stats = pizza.nonPlayerStats;
        // The speed field is private, so it is read by reflection.
        int speed = (int)typeof(NonPlayerGameObject).GetField("speed", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(pizza);
        Assert.InRange(pizza.transform.position.y, stats.lowerBound, stats.upperBound);
        // A spawned pizza scales close to the player's 0.4, between 0.35 and 0.45.
        Assert.InRange(pizza.transform.localScale.x, 0.35f, 0.45f);
        // Points are Size times speed times 0.0001, truncated toward zero; a Size of 5000 at speed
        // 100 gives 50.
        Assert.Equal((int)(pizza.Size * speed * 0.0001), pizza.Points);
        float x = pizza.transform.position.x;
        Host.Frames(50);
        // In 50 frames the pizza is expected to cover 0.8 to 0.86 of its speed; at speed 100 that
        // is 80 to 86 units.
        Assert.InRange(x - pizza.transform.position.x, speed * 0.8f, speed * 0.86f);

        // Moved past the left edge, the pizza is deactivated for reuse within a frame and brought
        // back at x 100 to 600 within 90 frames.
        pizza.transform.position = new Vector3(-851, 0);
        Host.Frames(1);
        Assert.False(pizza.gameObject.activeInHierarchy);
        Host.Frames(90);
        Assert.True(pizza.gameObject.activeInHierarchy);
        Assert.InRange(pizza.transform.position.x, 100, 600);
    }

    [Fact]
    public void TouchesSteerThePlayerAndTheSpriteFacesTheWay()
    {
        Vector3 start = Player.transform.position;
        // The point (100, 200) is the joystick, left of its centre, so the player moves left and
        // its y stays the same.
        Host.Run("touch 100 200");
        Host.Frames(30);
        Assert.True(Player.transform.position.x < start.x - 100);
        Assert.Equal(start.y, Player.transform.position.y);
        // Moving left turns the sprite 180 degrees about y; lifting turns it back.
        Assert.Equal(Quaternion.Euler(0, 180, 0), Player.transform.rotation);

        Host.Run("lift");
        Vector3 stopped = Player.transform.position;
        Host.Frames(10);
        Assert.Equal(stopped.x, Player.transform.position.x);
        Assert.Equal(Quaternion.Euler(0, 0, 0), Player.transform.rotation);

        // The touch area: the player heads for the touched point, here straight above it.
        Host.Run($"touch {stopped.x + 960} 1000");
        Host.Frames(30);
        Host.Run("lift");
        // Compared to two decimal places, since the move toward the point is a float path.
        Assert.Equal(stopped.x, Player.transform.position.x, 2);
        Assert.True(Player.transform.position.y > 100);
    }

    [Fact]
    public void EatingASmallerPizzaScoresAndGrows()
    {
        Host.Run("click Start");
        Pizza pizza = Items<Pizza>().First(p => p.Size < Player.Size);
        Meet(pizza);
        Assert.False(pizza.gameObject.activeInHierarchy);
        Assert.Equal((ulong)pizza.Points, Points);
        Assert.Contains($"label: Score: {pizza.Points}\n", Host.Print());
        // Eating the pizza grows the player from 0.4 to 0.42.
        Assert.Equal(0.42f, Player.transform.localScale.x, 4);
    }

    [Fact]
    public void DietCokeScoresAndShrinksByPixels()
    {
        Host.Run("click Start");
        DietCoke coke = Serve<DietCoke>(Spawner.dietCoke);
        Assert.False(coke.gameObject.activeInHierarchy);
        Assert.Equal(10UL, Points);
        // The diet coke takes 0.4 down to 0.38.
        Assert.Equal(0.38f, Player.transform.localScale.x, 4);
    }

    [Fact]
    public void LaxativeScoresAndShrinksByAPercent()
    {
        Host.Run("click Start");
        Serve<Laxative>(Spawner.laxative);
        Assert.Equal(10UL, Points);
        Assert.Equal(0.3f, Player.transform.localScale.x, 4);
    }

    [Fact]
    public void AngryPizzaSpawnsMedicineAndPizzasAndChangesThePlayer()
    {
        Host.Run("click Start");
        int before = Items<NonPlayerGameObject>().Length;
        Serve<AngryPizza>(Spawner.angryPizza);
        Assert.Equal(50UL, Points);
        Assert.Single(Items<Medicine>());
        // Before was counted ahead of Serve, so these 4 are everything the serve leaves active,
        // the medicine included.
        Assert.Equal(before + 4, Items<NonPlayerGameObject>().Length);
        Assert.Equal(0.3f, Player.transform.localScale.x);
        // A sick player is expected to run at 120, against the 250 that a cure restores.
        AssertSpeed(120);
    }

    [Fact]
    public void MedicineWandersTurnsAtBordersAndCuresWhenBumped()
    {
        Host.Run("click Start");
        Serve<AngryPizza>(Spawner.angryPizza);
        Medicine medicine = Items<Medicine>()[0];
        Rigidbody2D body = medicine.GetComponent<Rigidbody2D>();
        Assert.InRange(body.position.x, -10, 10);
        Vector2 heading = body.velocity;
        Host.Frames(130);
        Assert.NotEqual(heading, body.velocity);

        foreach (Border border in Object.FindObjectsOfType<Border>())
        {
            Vector2 at = border.transform.position;
            body.position = at;
            Host.Frames(3);
            // A negative dot product of the velocity with the border's position means the medicine
            // is heading back toward the centre; the border's name labels a failure.
            Assert.True(body.velocity.x * at.x + body.velocity.y * at.y < 0, border.BorderLocation.ToString());
            // Moved back to the centre so that each border is tested from a clean start.
            body.position = Vector2.zero;
            Host.Frames(3);
        }

        ulong score = Points;
        Meet(medicine);
        Assert.Equal(score + 100, Points);
        // The cure is expected to clear every active item and set the scale back to 0.4.
        Assert.Empty(Items<NonPlayerGameObject>());
        Assert.Equal(0.4f, Player.transform.localScale.x);
        AssertSpeed(250);
    }

    [Fact]
    public void PowerUpsTakeEffectAndLightTheirButtons()
    {
        Host.Run("click Start");
        Serve<Boots>(Spawner.boots);
        Serve<Stomach>(Spawner.stomach);
        Serve<Points>(Spawner.points);
        Serve<Fish>(Spawner.fish);
        Assert.Contains("BOOTS, STOMACH, UTI, POINTS\n", Host.Print());
        // Boots raise the speed from 250 to 350.
        AssertSpeed(350);
        Serve<Laxative>(Spawner.laxative);
        // With the points power-up, the laxative's 10 becomes 15.
        Assert.Equal(15UL, Points);
        Serve<AngryPizza>(Spawner.angryPizza);
        Meet(Items<Medicine>()[0]);
        // With these power-ups the cure is expected to leave 0.5, not the plain 0.4.
        Assert.Equal(0.5f, Player.transform.localScale.x, 4);
    }

    [Fact]
    public void APowerUpTakenTwiceCountsOnce()
    {
        Host.Run("click Start");
        Serve<Boots>(Spawner.boots);
        Serve<Boots>(Spawner.boots);
        Serve<Points>(Spawner.points);
        Serve<Points>(Spawner.points);
        Serve<DietCoke>(Spawner.dietCoke);
        // The diet coke's 10 times 1.5 gives 15; a second power-up of the same kind would give
        // 22.5 if it stacked.
        Assert.Equal(15UL, Points);
        AssertSpeed(350);
    }

    [Fact]
    public void UtiClearsTheBoardForPointsAndGrowth()
    {
        Host.Run("click Start");
        Serve<Fish>(Spawner.fish);
        NonPlayerGameObject[] items = Items<NonPlayerGameObject>();
        int points = items.Sum(i => i.Points);
        string screen = Host.Run("click UTI");
        Assert.Empty(Items<NonPlayerGameObject>());
        Assert.Equal((ulong)points, Points);
        // Each cleared item adds 0.001 to the scale; 20 items take 0.4 to 0.42.
        Assert.Equal(0.4f + items.Length * 0.001f, Player.transform.localScale.x, 4);
        Assert.Contains("UTI (off)", screen);
    }

    [Fact]
    public void UtiWithoutAFishDoesNothing()
    {
        Host.Run("click Start");
        // No fish means no UTI button, so UseUti is called directly to check that it does nothing.
        Assert.Equal("no button to press by that name\n", Host.Run("click UTI"));
        Player.UseUti();
        // 14 is the count right after Start, which is unchanged.
        Assert.Equal(14, Items<NonPlayerGameObject>().Length);
        Assert.Equal(0UL, Points);
        Assert.Equal(0.4f, Player.transform.localScale.x);
    }

    [Fact]
    public void PauseStopsTimeUntilPressedAgain()
    {
        Host.Run("click Start");
        Pizza pizza = Items<Pizza>()[0];
        Host.Run("click Pause");
        float x = pizza.transform.position.x;
        Host.Frames(30);
        Assert.Equal(0, Time.timeScale);
        Assert.Equal(x, pizza.transform.position.x);
        Host.Run("click Pause");
        Host.Frames(30);
        Assert.True(pizza.transform.position.x < x);
    }

    [Fact]
    public void RestartLoadsTheSceneAfresh()
    {
        Host.Run("click Start");
        Serve<DietCoke>(Spawner.dietCoke);
        GameManager first = GameManager.Instance;
        string screen = Host.Run("click Restart");
        // The old manager was destroyed by the reload, so it compares equal to null.
        Assert.True(first == null);
        Assert.NotNull(GameManager.Instance);
        Assert.Contains("label: Score: 0\nlabel: PB: 0\nbuttons: Start, HowToPlay,", screen);
        Assert.Empty(Items<NonPlayerGameObject>());
    }

    [Fact]
    public void GameOverStopsTheRoundAndSavesTheBest()
    {
        Host.Run("click Start");
        Serve<DietCoke>(Spawner.dietCoke);
        Die();
        string screen = Host.Run("frames 100");
        Assert.Equal(0, Time.timeScale);
        // The round's 10 beats the cleared best of 0 and is saved as a string.
        Assert.Contains("label: PB: 10\nbuttons: Restart, Leaderboard, BOOTS (off)", screen);
        Assert.Contains("panel: GameOver\n", screen);
        Assert.Equal("10", PlayerPrefs.GetString("pb"));
        int count = Items<NonPlayerGameObject>().Length;
        Time.timeScale = 1;
        Host.Frames(100);
        // Once time runs again, nothing new spawns after game over; items may only scroll away.
        Assert.InRange(Items<NonPlayerGameObject>().Length, 0, count);
    }

    [Fact]
    public void ABestIsReplacedOnlyByAHigherScore()
    {
        PlayerPrefs.SetString("pb", "20");
        Host.Run("click Start");
        Serve<DietCoke>(Spawner.dietCoke);
        Die();
        // 10 does not beat the saved 20, so the best stays.
        Assert.Contains("label: PB: 20\n", Host.Print());
        Host.Run("click Restart");
        Host.Run("click Start");
        Serve<AngryPizza>(Spawner.angryPizza);
        Die();
        // The angry pizza's 50 beats 20 and replaces it.
        Assert.Equal("50", PlayerPrefs.GetString("pb"));
    }

    [Fact]
    public void APizzaOfTheSameSizeEndsTheRound()
    {
        Host.Run("click Start");
        Pizza pizza = Items<Pizza>()[0];
        pizza.transform.localScale = Player.transform.localScale;
        Meet(pizza);
        // A pizza of equal size is not eaten and ends the round.
        Assert.True(pizza.gameObject.activeInHierarchy);
        Assert.Contains("panel: GameOver\n", Host.Print());
    }

    [Fact]
    public void HowToPlayOpensAndCloses()
    {
        Assert.Contains("panel: HowToPlay panel\n", Host.Run("click HowToPlay"));
        // Close is expected to hide every panel.
        Assert.DoesNotContain("panel:", Host.Run("click Close"));
    }

    [Fact]
    public void A16By10ScreenWidensTheView()
    {
        // For 1080 pixels of height, the size is 540, half of that height.
        Assert.Equal(540, Camera.main.orthographicSize);
        Host.Start(1, 1920, 1200);
        // A 16:10 screen of 1920 by 1200 is expected to give 550.
        Assert.Equal(550, Camera.main.orthographicSize);
    }
}
