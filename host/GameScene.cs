// The engine's part that the scripts need: builds their scene, runs its frames and takes typed commands.
using System;
using System.IO;
using System.Linq;
using TMPro;
using UnityEngine;
using UnityEngine.AI;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class GameScene
{
    /// <summary>
    /// Printed in place of a status line whenever Do rejects a line, so a wrong name or wrong count
    /// of numbers gets this help back.
    /// </summary>
    public const string Commands = "commands: start | exit | move H V | turn X | wait S | feed | heal";

    public MenuPlay Menu;
    public ExitButton ExitButton;
    /// <summary>
    /// Field initializers run inside the constructor, after Load has emptied the scene, so these
    /// objects register in the fresh scene; the menu starts shown and the game-over panel and feed
    /// button start hidden.
    /// </summary>
    public GameObject MenuPanel = new GameObject(), GameOverPanel = Hidden(), FeedButton = Hidden();
    public Slider HpBar = new GameObject().AddComponent<Slider>(), HungerBar = new GameObject().AddComponent<Slider>();
    public Transform Player = new GameObject().transform, Fox = new GameObject().transform;
    public PlayerHP PlayerHP;
    public Animator PlayerAnimator, FoxAnimator;
    public AudioSource Steps, Hits;
    public FeedingSystem FeedingSystem;
    public FruitsCounter FruitsCounter;

    public static void Main() => Run(Console.In);

    /// <summary>Loads the scene, then runs one command a line until the input ends or the game quits.</summary>
    public static void Run(TextReader input)
    {
        var scene = Load();
        string line;
        // isQuitting is tested before ReadLine, so once exit sets it no further line is consumed;
        // with the input jump, exit, start, the start line is never read.
        while (!Application.isQuitting && (line = input.ReadLine()) != null)
        {
            Console.WriteLine(scene.Do(line) ? scene.Status() : Commands);
        }
    }

    /// <summary>Builds the scene from an empty one.</summary>
    public static GameScene Load()
    {
        // NewScene must come first: it clears the static object list, clock and axes, and the
        // constructor then adds every object to that list.
        SceneManager.NewScene();
        return new GameScene();
    }

    // The scripts' fields are filled as a scene fills them.
    private GameScene()
    {
        var canvas = new GameObject();
        Menu = canvas.AddComponent<MenuPlay>();
        // Public fields are set directly; Fill sets the rest by name, and a name that does not
        // match a field makes GetField return null, so SetValue throws.
        Menu.menuPanel = MenuPanel;
        ExitButton = canvas.AddComponent<ExitButton>();

        var player = Player.gameObject;
        player.AddComponent<CharacterController>();
        PlayerAnimator = player.AddComponent<Animator>();
        // The player holds two AudioSources and GetComponent would return only the first, so each
        // script is handed its own source explicitly.
        Steps = player.AddComponent<AudioSource>();
        Hits = player.AddComponent<AudioSource>();
        var move = player.AddComponent<PlayerMove>();
        move.speed = 5f;
        move.audioSource = Steps;
        SceneManager.Fill(move, "animator", PlayerAnimator);
        PlayerHP = player.AddComponent<PlayerHP>();
        PlayerHP.MaxHp = 10;
        PlayerHP.HpBar = HpBar;
        PlayerHP.audioSource = Hits;
        SceneManager.Fill(PlayerHP, "GameOverPanel", GameOverPanel);
        player.AddComponent<Interactions>();

        Fox.position = new Vector3(0, 0, -5);
        Fox.gameObject.AddComponent<NavMeshAgent>();
        FoxAnimator = Fox.gameObject.AddComponent<Animator>();
        var foxAI = Fox.gameObject.AddComponent<FoxAI>();
        foxAI.Player = Player;
        foxAI.FeedButton = FeedButton;
        SceneManager.Fill(foxAI, "animator", FoxAnimator);

        var systems = new GameObject();
        // FruitsCounter shares this object with an AudioSource, which is where the pickup test
        // looks for its sound.
        systems.AddComponent<AudioSource>();
        FruitsCounter = systems.AddComponent<FruitsCounter>();
        FruitsCounter.FruitsText = new GameObject().AddComponent<TextMeshProUGUI>();
        FruitsCounter.FruitsText.text = "0";
        FeedingSystem = systems.AddComponent<FeedingSystem>();
        SceneManager.Fill(FeedingSystem, "HungerBar", HungerBar);

        var ground = new GameObject();
        // Placed at -10 with a size of 20, the terrain spans -10 to 10 on x and z, the range the
        // spawn test checks.
        ground.transform.position = new Vector3(-10, 0, -10);
        var terrain = ground.AddComponent<Terrain>();
        terrain.terrainData = new TerrainData { size = new Vector3(20, 0, 20) };
        var fruit = new GameObject { tag = "Fruits" };
        fruit.AddComponent<Collider>().isTrigger = true;
        // The template is taken out of the scene, so it runs no frames, touches nothing and is not
        // counted as a fruit on the ground; Instantiate still copies its tag and collider.
        SceneManager.Objects.Remove(fruit);
        var spawner = ground.AddComponent<FruitsSpawner>();
        SceneManager.Fill(spawner, "terrain", terrain);
        SceneManager.Fill(spawner, "fruits", new[] { fruit });
    }

    private static GameObject Hidden()
    {
        var panel = new GameObject();
        panel.SetActive(false);
        return panel;
    }

    /// <summary>Carries out one command; false when it is not one.</summary>
    public bool Do(string command)
    {
        // Repeated spaces are dropped; an empty line leaves no words, so the switch sees a null
        // name and the line is rejected.
        var words = command.Split(' ', StringSplitOptions.RemoveEmptyEntries);
        // Every word after the first must parse as a number, or the whole line is rejected.
        var numbers = words.Skip(1).Select(w => float.TryParse(w, out float n) ? n : float.NaN).ToArray();
        if (numbers.Any(float.IsNaN))
        {
            return false;
        }
        // Matching on name and argument count together rejects, for example, move 1 or start 2.
        switch ((words.FirstOrDefault(), numbers.Length))
        {
            case ("start", 0):
                Menu.StartGame();
                return true;
            case ("exit", 0):
                ExitButton.Exit();
                return true;
            case ("move", 2):
                // Axes stay set after the command, so movement goes on through later waits until
                // move 0 0.
                Input.Axes["Horizontal"] = numbers[0];
                Input.Axes["Vertical"] = numbers[1];
                return true;
            case ("turn", 1):
                Input.Axes["Mouse X"] = numbers[0];
                return true;
            case ("wait", 1):
                // Frames of 0.02 s, 50 per second: wait 3.5 runs 175 frames, while wait 0.01
                // rounds to 0 and a negative time runs none.
                for (int frame = (int)MathF.Round(numbers[0] * 50); frame > 0; frame--)
                {
                    SceneManager.RunFrame(0.02f);
                }
                return true;
            case ("feed", 0):
                // Like a button, feeding only works while the feed button is shown; otherwise the
                // command is still accepted and does nothing.
                if (FeedButton.activeSelf)
                {
                    FeedingSystem.Feed();
                }
                return true;
            case ("heal", 0):
                PlayerHP.AddHp();
                return true;
        }
        return false;
    }

    public string Status()
    {
        // Lists the active panels in this fixed order; the test of exit expects only menu.
        var shown = new[] { ("menu", MenuPanel), ("feed", FeedButton), ("game over", GameOverPanel) }
            .Where(p => p.Item2.activeSelf).Select(p => p.Item1);
        // on ground counts Fruits-tagged objects still in the scene, so picked-up fruit and the
        // removed template are left out.
        return $"t={Time.time:F2} hp={HpBar.value}/{HpBar.maxValue} hunger={HungerBar.value}/{HungerBar.maxValue}"
            + $" fruits={FruitsCounter.FruitsText.text} on ground={SceneManager.Objects.Count(o => o.tag == "Fruits")}"
            + $" player={Player.position} fox={Fox.position} sit={FoxAnimator.GetBool("Is sit")}"
            + $" attacking={FoxAnimator.GetBool("Is attacking")} shown: {string.Join(", ", shown)}";
    }
}
