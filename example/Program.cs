// Does the host's part: builds the splash scene and "scene" in code, loads the splash, reads one
// command a line (wait S, mouse X Y, click NAME, slider V) and prints the screen after each.
using System;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text;
using UnityEngine;
using UnityEngine.UI;

public static class Program
{
    /// <summary>
    /// One frame lasts 1/60 s, so "wait 1" runs 60 frames and "wait 0.02" rounds to a single frame.
    /// </summary>
    const float Step = 1 / 60f;

    public static void Main() => Run(Console.In, Console.Out);

    /// <summary>
    /// Reads until the input ends or a command has asked the game to quit, so no line after the
    /// quit is read and the output ends with the previous command's screen followed by "quit".
    /// </summary>
    public static void Run(TextReader input, TextWriter output)
    {
        Start();
        for (string line; !Engine.QuitRequested && (line = input.ReadLine()) != null;)
            output.Write(Command(line));
    }

    /// <summary>
    /// Must run before any command, because LoadScene finds the builders by name. The quit flag and
    /// mouse position are reset here because the engine's state is static and would otherwise carry
    /// over from an earlier run.
    /// </summary>
    public static void Start()
    {
        Engine.Scenes["splash"] = BuildSplash;
        Engine.Scenes["scene"] = BuildGame;
        Engine.QuitRequested = false;
        Input.mousePosition = new Vector3(420, 300, 0);
        Engine.LoadScene("splash");
    }

    static GameObject Make(string name, GameObject parent = null)
    {
        var o = new GameObject(name);
        // A null parent leaves the object at the root.
        o.transform.parent = parent?.transform;
        return o;
    }

    /// <summary>
    /// Each call makes a new object for one component, so a second component goes on through
    /// AddComponent on the returned component's gameObject.
    /// </summary>
    static T Add<T>(string name, GameObject parent = null) where T : Component, new() => Make(name, parent).AddComponent<T>();

    /// <summary>
    /// Runs while the engine is loading, so no Awake happens until every field below is assigned.
    /// The controller's Awake then finds both image groups and their sound sources already in
    /// place.
    /// </summary>
    static void BuildSplash()
    {
        Add<Camera>("Main Camera");
        var splash = Add<SplashController>("Splash");
        splash.img1 = Add<CanvasGroup>("Image 1");
        splash.img2 = Add<CanvasGroup>("Image 2");
        splash.as1 = splash.img1.gameObject.AddComponent<AudioSource>();
        splash.as2 = splash.img2.gameObject.AddComponent<AudioSource>();
    }

    static void BuildGame()
    {
        Add<Camera>("Main Camera");
        var game = Add<GameController>("GameController");
        game.StartColor = new Color(0.55f, 0.8f, 1f);
        game.EndColor = new Color(0.2f, 0.1f, 0.3f);
        game.UIColor = new Color(1f, 0.9f, 0.3f);
        game.UsesScore = true;
        var lemon = Add<Lemon>("Lemon");
        lemon.transform.position = new Vector2(0, 7);
        // The lemon and the controller share one body, so both read and move the same position.
        game.LemonRB = lemon.rb = lemon.gameObject.AddComponent<Rigidbody2D>();
        var neko = Add<Neko>("Neko");
        neko.rb = neko.gameObject.AddComponent<Rigidbody2D>();
        neko.rb.isKinematic = true;
        var countdown = Add<Countdown>("Countdown");
        // Adding the RectTransform replaces the object's Transform, which is what makes Screen
        // print the countdown's scale.
        countdown.rt = countdown.gameObject.AddComponent<RectTransform>();
        countdown.t = countdown.gameObject.AddComponent<Text>();
        game.GameStartFader = Add<GameStartFadeOut>("Fade-out overlay");
        // This CanvasGroup is what Screen prints as the overlay's alpha.
        game.GameStartFader.gameObject.AddComponent<CanvasGroup>();
        game.InstructionsScreen = Make("Instructions panel");
        game.TitleText = Add<Text>("Title", game.InstructionsScreen);
        game.InstructionsText = Add<Text>("Instructions", game.InstructionsScreen);
        game.CreditsText = Add<Text>("Credits", game.InstructionsScreen);
        game.GameButtons = Make("Game buttons");
        game.VolumeSlider = Add<Slider>("Volume slider");
        // Hidden at first, so Screen leaves it out until it is shown again.
        game.VolumeSlider.gameObject.SetActive(false);
        game.MusicAudio = Add<AudioSource>("Music");
        game.VictoryScreen = Make("Victory panel");
        game.GameOverScreen = Make("Game over panel");
        game.PauseScreen = Make("Pause panel");
        game.ScoreDisplay = Make("Score panel");
        var score = Add<ScoreDisplay>("Score", game.ScoreDisplay);
        // The score's Text sits on the Score object itself. The list holds every text that the
        // tests expect in UIColor.
        game.UIText.AddRange(new[] { game.TitleText, game.InstructionsText, game.CreditsText, countdown.t, score.gameObject.AddComponent<Text>() });
        // Indicators are numbered 1 to 10. In the tests, a drop leaves "Lemon indicator 10" off
        // the screen.
        for (int i = 1; i <= 10; i++)
        {
            var indicator = Add<LemonImg>("Lemon indicator " + i);
            indicator.LemonIndicatorNum = i;
            game.UIImages.Add(indicator.gameObject.AddComponent<Image>());
        }
    }

    public static string Command(string line)
    {
        // Repeated spaces give no empty words. A blank line gives none at all, so FirstOrDefault
        // returns null and the default case answers.
        string[] words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
        float number = 0;
        // Only the last word is parsed, using the invariant culture so a dot is always the decimal
        // separator. A bare "wait" is not numeric and is rejected.
        bool numeric = words.Length > 1 && float.TryParse(words[^1], NumberStyles.Float, CultureInfo.InvariantCulture, out number);
        // GetMethod with an empty type list finds only a public parameterless method of that exact
        // name. So "click Win" calls Win, and an unknown name leaves button null.
        MethodInfo button = words.Length == 2 ? typeof(GameController).GetMethod(words[1], Type.EmptyTypes) : null;
        switch (words.FirstOrDefault())
        {
            case "wait" when numeric:
                // The frame count is rounded: "wait 0.48" is 28.8 steps, so 29 frames, while "wait
                // 0.005" runs none yet still prints the screen.
                for (int i = 0; i < Math.Round(number / Step); i++)
                    Engine.Frame(Step);
                break;
            // Needs exactly two numbers: the second was parsed as number above, and the first is
            // parsed here.
            case "mouse" when numeric && words.Length == 3 && float.TryParse(words[1], NumberStyles.Float, CultureInfo.InvariantCulture, out float x):
                Input.mousePosition = new Vector3(x, number, 0);
                break;
            // A button or the slider acts within a frame, which then runs on.
            case "click" when button != null && GameController.obj != null:
                button.Invoke(GameController.obj, null);
                Engine.Frame(Step);
                break;
            case "slider" when numeric && GameController.obj != null:
                // The value is set first and the volume handler is then called by hand, so the
                // handler reads the new value.
                GameController.obj.VolumeSlider.value = number;
                GameController.obj.INPUT_SetVolume();
                Engine.Frame(Step);
                break;
            default:
                return "unknown command: " + line + "\n";
        }
        // After a quit the screen is not printed.
        return Engine.QuitRequested ? "quit\n" : Screen();
    }

    /// <summary>Each active object with its text, alpha, colour, position or scale; playing sounds; the camera's colour.</summary>
    static string Screen()
    {
        var screen = new StringBuilder();
        // ActiveObjects lists only objects active in the hierarchy, so a hidden panel drops out
        // together with its children.
        foreach (GameObject o in Engine.ActiveObjects())
            screen.AppendLine(o.name + (o.GetComponent<Text>() is Text text ? $" \"{text.text}\" {text.color}" : "")
                + (o.GetComponent<Image>() is Image image ? " " + image.color : "")
                + (o.GetComponent<CanvasGroup>() is CanvasGroup group ? " alpha " + F(group.alpha) : "")
                + (o.GetComponent<Rigidbody2D>() is Rigidbody2D body ? " at " + body.position : "")
                + (o.transform is RectTransform rect ? " scale " + F(rect.localScale.x) : "")
                + (o.GetComponent<AudioSource>() is AudioSource { isPlaying: true } sound ? " playing at volume " + F(sound.volume) : "")
                + (o.GetComponent<Camera>() is Camera camera ? " background " + camera.backgroundColor : ""));
        // Every screen ends with a "--" line.
        return screen.Append("--\n").ToString();
    }

    /// <summary>
    /// Uses two decimals in the invariant culture, so 0.3 prints as 0.30.
    /// </summary>
    static string F(float f) => f.ToString("0.00", CultureInfo.InvariantCulture);
}
