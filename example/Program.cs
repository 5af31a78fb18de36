// The host's part, which the engine would do: builds scene 0 "Main" and scene 1 (the leaderboard) from the
// real components with their inspector values, runs the frames, takes typed touches, clicks and text, and
// prints the screen as text.
using System;
using System.Linq;
using System.Reflection;
using System.Text;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public static class Host
{
    private static readonly Vector2 Sprite = new Vector2(100, 100);

    static Host()
    {
        Engine.AddScene("Main", BuildMain);
        Engine.AddScene("LadderBoard", BuildLadderBoard);
    }

    /// <summary>
    /// Arguments: a seed, then a screen width and height, all optional.
    /// </summary>
    public static void Main(string[] args)
    {
        int seed = args.Length > 0 ? int.Parse(args[0]) : Environment.TickCount;
        Start(seed, args.Length > 2 ? int.Parse(args[1]) : 1920, args.Length > 2 ? int.Parse(args[2]) : 1080);
        Console.Write(Print());
        string line;
        while ((line = Console.ReadLine()) != null)
        {
            Console.Write(Run(line));
        }
        // The engine saves PlayerPrefs when the program quits.
        PlayerPrefs.Save();
    }

    /// <summary>
    /// Loads scene 0 and runs the frame that builds and starts it.
    /// </summary>
    public static void Start(int seed, int width, int height)
    {
        UnityEngine.Random.InitState(seed);
        Screen.SetResolution(width, height, true);
        SceneManager.LoadScene(0);
        Frames(1);
    }

    /// <summary>
    /// Runs one typed command and returns the screen after it. Every command but frames is
    /// followed by one frame.
    /// </summary>
    public static string Run(string line)
    {
        string[] words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
        switch (words.FirstOrDefault())
        {
            case "frames":
                Frames(int.Parse(words[1]));
                return Print();
            case "touch":
                Engine.Touch(new Vector2(float.Parse(words[1]), float.Parse(words[2])), TouchPhase.Began);
                break;
            case "move":
                Engine.Touch(new Vector2(float.Parse(words[1]), float.Parse(words[2])), TouchPhase.Moved);
                break;
            case "lift":
                if (Input.touchCount > 0)
                {
                    Engine.Touch(Input.GetTouch(0).position, TouchPhase.Ended);
                }
                break;
            case "click":
                Button button = UnityEngine.Object.FindObjectsOfType<Button>().FirstOrDefault(b => b.gameObject.name == words.ElementAtOrDefault(1));
                if (button == null || !button.interactable)
                {
                    return "no button to press by that name\n";
                }
                button.onClick.Invoke();
                break;
            case "type":
                InputField field = UnityEngine.Object.FindObjectsOfType<InputField>().FirstOrDefault();
                if (field == null)
                {
                    return "no input field open\n";
                }
                field.text = line.Trim().Substring(4).Trim();
                break;
            default:
                return "commands: frames N, touch X Y, move X Y, lift, click NAME, type TEXT\n";
        }
        Frames(1);
        return Print();
    }

    public static void Frames(int count)
    {
        for (int i = 0; i < count; i++)
        {
            Engine.Frame();
        }
    }

    /// <summary>
    /// The screen as text: labels (those of one parent on one line), buttons, open panels, the
    /// input field, the player and the items.
    /// </summary>
    public static string Print()
    {
        StringBuilder screen = new StringBuilder();
        foreach (IGrouping<Transform, Text> line in UnityEngine.Object.FindObjectsOfType<Text>().GroupBy(t => t.transform.parent ?? t.transform))
        {
            screen.AppendLine("label: " + string.Join(" | ", line.Select(t => t.text)));
        }
        screen.AppendLine("buttons: " + string.Join(", ", UnityEngine.Object.FindObjectsOfType<Button>().Select(b => b.gameObject.name + (b.interactable ? "" : " (off)"))));
        foreach (Image panel in UnityEngine.Object.FindObjectsOfType<Image>())
        {
            screen.AppendLine("panel: " + panel.gameObject.name);
        }
        foreach (InputField field in UnityEngine.Object.FindObjectsOfType<InputField>())
        {
            screen.AppendLine("field: " + field.text);
        }
        GameObject player = GameObject.FindWithTag("PizzaGuy");
        if (player != null)
        {
            Vector3 angles = player.transform.rotation.eulerAngles;
            screen.AppendLine($"player: at {At(player.transform)} scale {player.transform.localScale.x:0.000} rotation ({angles.x}, {angles.y}, {angles.z})");
        }
        foreach (NonPlayerGameObject item in UnityEngine.Object.FindObjectsOfType<NonPlayerGameObject>())
        {
            screen.AppendLine($"item: {item.tag} at {At(item.transform)} scale {item.transform.localScale.x:0.000}");
        }
        return screen.ToString();
    }

    private static string At(Transform transform)
    {
        return $"({transform.position.x:0}, {transform.position.y:0})";
    }

    private static void BuildMain()
    {
        GameObject camera = new GameObject("Main Camera") { tag = "MainCamera" };
        camera.AddComponent<Camera>().orthographicSize = 540;
        camera.AddComponent<AspecFixer>();

        // The joystick sits bottom left, at screen pixel (200, 200) on a 1920x1080 screen; the
        // touch area covers the screen.
        GameObject joystick = Area("Joystick", 8, new Vector3(-760, -340), new Vector3(300, 300, 1));
        Area("TouchArea", 9, new Vector3(0, 0), new Vector3(2000, 1200, 1));
        Border(BorderLocation.TOP, new Vector3(0, 540), new Vector2(1920, 20));
        Border(BorderLocation.BOT, new Vector3(0, -540), new Vector2(1920, 20));
        // The left border stands inside x -850, where DisableOnOutOfBounds switches items off.
        Border(BorderLocation.LEFT, new Vector3(-830, 0), new Vector2(20, 1080));
        Border(BorderLocation.RIGHT, new Vector3(960, 0), new Vector2(20, 1080));

        Spawner spawner = new GameObject("Spawner").AddComponent<Spawner>();
        spawner.pizzaSlice = Item<Pizza>("Pizza", 1).gameObject;
        AngryPizza angryPizza = Item<AngryPizza>("AngryPizza", 1);
        angryPizza.pointsForAngryPizza = 50;
        angryPizza.fixedSpeed = 150;
        spawner.angryPizza = angryPizza.gameObject;
        DietCoke dietCoke = Item<DietCoke>("DietCoke", 0.3f);
        dietCoke.pointsForDietCoke = 10;
        dietCoke.fixedSpeed = 200;
        spawner.dietCoke = dietCoke.gameObject;
        Laxative laxative = Item<Laxative>("Laxative", 0.3f);
        laxative.pointsForLaxative = 10;
        laxative.fixedSpeed = 250;
        spawner.laxative = laxative.gameObject;
        Medicine medicine = Item<Medicine>("Medicine", 0.3f);
        medicine.GetComponent<Collider2D>().isTrigger = false;
        medicine.gameObject.AddComponent<DisableOnPlaterHit>();
        medicine.pointsForMedicine = 100;
        medicine.fixedSpeed = 150;
        medicine.changeDirectionTime = 2;
        spawner.medicine = medicine.gameObject;
        Boots boots = Item<Boots>("PowerUp", 0.3f);
        Set(boots, "_speedBonus", 100f);
        spawner.boots = boots.gameObject;
        spawner.fish = Item<Fish>("PowerUp", 0.3f).gameObject;
        Points points = Item<Points>("PowerUp", 0.3f);
        Set(points, "_bonusPoints", 5);
        spawner.points = points.gameObject;
        Stomach stomach = Item<Stomach>("PowerUp", 0.3f);
        Set(stomach, "_additionalScale", new Vector3(0.1f, 0.1f));
        spawner.stomach = stomach.gameObject;

        GameObject player = new GameObject("PizzaGuy") { tag = "PizzaGuy" };
        player.transform.position = new Vector3(-400, 0);
        player.transform.localScale = new Vector3(0.4f, 0.4f, 1);
        player.AddComponent<SpriteRenderer>().size = Sprite;
        player.AddComponent<Rigidbody2D>();
        player.AddComponent<Collider2D>().size = Sprite;
        PlayerMovement movement = player.AddComponent<PlayerMovement>();
        movement.VJ = joystick.transform;
        movement.vjMask = 1 << 8;
        movement.touchMask = 1 << 9;
        movement.regularSpeed = 250;
        movement.angryPizzaSpeed = 120;
        Player eater = player.AddComponent<Player>();
        eater.spawner = spawner;
        eater.regularScale = new Vector3(0.4f, 0.4f, 1);
        eater.angryPizzaScale = new Vector3(0.3f, 0.3f, 1);
        eater.scalePerPixel = 0.001f;
        eater.growPerPizzaInPixels = 20;
        eater.shrinkPerDietCokeInpixels = 20;
        eater.laxativeShrinkPercent = 0.25f;
        player.AddComponent<RotateSprite>();

        GameManager manager = new GameObject("GameManager").AddComponent<GameManager>();
        manager.spawner = spawner;
        manager.timeBetweenSpawns = 1.5f;
        manager.angryPizzaSpawnAmount = 3;
        manager.pointsText = Label("Score", "Score: 0");
        manager.pbText = Label("PB", "PB: 0");
        manager.startButton = MakeButton("Start", manager.StartGame);
        manager.howToPlayButton = MakeButton("HowToPlay", manager.OnHowToPlayClick);
        manager.pauseButton = MakeButton("Pause", manager.TogglePause, false);
        manager.restartButton = MakeButton("Restart", manager.Restart, false);
        manager.ladderBoardButton = MakeButton("Leaderboard", manager.ShowLadderBoard, false);
        manager.gameOverPanel = Panel("GameOver");
        manager.howToPlayPanel = Panel("HowToPlay panel");
        MakeButton("Close", manager.OnCloseHowtoPlayClick).transform.SetParent(manager.howToPlayPanel.transform);
        foreach (PowerType power in Enum.GetValues<PowerType>())
        {
            Button button = MakeButton(power.ToString(), power == PowerType.UTI ? eater.UseUti : null);
            button.interactable = false;
            button.gameObject.tag = "powerUpGUI";
            Set(button.gameObject.AddComponent<PowerUpGuI>(), "_power", power);
        }
    }

    private static void BuildLadderBoard()
    {
        GameObject row = Engine.Prefab("Row");
        row.AddComponent<ScoreDisplayPanel>();
        foreach (string tag in new[] { "lp", "name", "score", "date" })
        {
            Text cell = Label(tag, "");
            cell.gameObject.tag = tag;
            cell.transform.SetParent(row.transform);
        }
        ScoreDisplayObjectPooler pooler = new GameObject("Pooler").AddComponent<ScoreDisplayObjectPooler>();
        Set(pooler, "scoreDisplay", row);
        Set(pooler, "amount", 10);

        Image namePanel = Panel("Name panel");
        GameObject field = new GameObject("Name");
        field.AddComponent<InputField>();
        field.transform.SetParent(namePanel.transform);
        Button ok = MakeButton("OK", null);
        ok.transform.SetParent(namePanel.transform);
        InputPanel inputPanel = namePanel.gameObject.AddComponent<InputPanel>();
        ok.onClick.AddListener(inputPanel.OnOkClick);

        LadderBoardLoader loader = new GameObject("Loader").AddComponent<LadderBoardLoader>();
        Set(loader, "displayPanel", new GameObject("Board").transform);
        Set(loader, "recordPanelPrefab", row);
        Set(loader, "objectPooler", pooler);
        Set(loader, "inputPanel", namePanel.gameObject);
        Set(inputPanel, "loader", loader);
        MakeButton("Refresh", loader.RefreshLadderBoard);
        MakeButton("Close", loader.CloseLadderBoard);
    }

    private static GameObject Area(string name, int layer, Vector3 position, Vector3 size)
    {
        GameObject area = new GameObject(name) { layer = layer };
        area.transform.position = position;
        area.AddComponent<BoxCollider>().size = size;
        return area;
    }

    private static void Border(BorderLocation location, Vector3 position, Vector2 size)
    {
        GameObject border = new GameObject(location + " border") { tag = "Border" };
        border.transform.position = position;
        border.AddComponent<Collider2D>().size = size;
        Set(border.AddComponent<Border>(), "location", location);
    }

    /// <summary>
    /// A prefab of a scrolling item with its script, a placeholder sprite, a body and a trigger.
    /// </summary>
    private static T Item<T>(string tag, float scale) where T : NonPlayerGameObject, new()
    {
        GameObject item = Engine.Prefab(typeof(T).Name);
        item.tag = tag;
        item.transform.localScale = new Vector3(scale, scale, 1);
        item.AddComponent<SpriteRenderer>().size = Sprite;
        item.AddComponent<Rigidbody2D>();
        Collider2D collider = item.AddComponent<Collider2D>();
        collider.size = Sprite;
        collider.isTrigger = true;
        item.AddComponent<DisableOnOutOfBounds>();
        T script = item.AddComponent<T>();
        script.nonPlayerStats = new NonPlayerStats();
        return script;
    }

    private static Text Label(string name, string text)
    {
        Text label = new GameObject(name).AddComponent<Text>();
        label.text = text;
        return label;
    }

    private static Button MakeButton(string name, Action click, bool active = true)
    {
        GameObject button = new GameObject(name);
        button.SetActive(active);
        Button component = button.AddComponent<Button>();
        component.onClick.AddListener(click);
        return component;
    }

    private static Image Panel(string name)
    {
        GameObject panel = new GameObject(name);
        panel.SetActive(false);
        return panel.AddComponent<Image>();
    }

    /// <summary>
    /// Sets a serialized private field, as the inspector does.
    /// </summary>
    private static void Set(object target, string field, object value)
    {
        target.GetType().GetField(field, BindingFlags.Instance | BindingFlags.NonPublic).SetValue(target, value);
    }
}
