/*
 * Drives the game only through Program.Command, as the host's input would, and checks the returned
 * screen, the captured console and the controller's fields. The constructor gives each test a
 * fresh start: no stored preferences, console output captured, the last controller forgotten and
 * the splash scene loaded. Game() skips the splash by loading the game scene and running one
 * frame. Play() then closes the instructions and waits out the countdown. Every wait is rounded to
 * 1/60 s frames, as Command does.
 */
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

// One class: the engine's state is static, so the tests run one after another.
public class GameTests
{
    /// <summary>
    /// Receives everything written to the console, including Debug.Log and OpenURL lines, once
    /// SetOut has run.
    /// </summary>
    readonly StringWriter console = new StringWriter();

    public GameTests()
    {
        // A volume stored by an earlier test would change what this one sees. File.Delete does
        // nothing when the file is absent.
        File.Delete(PlayerPrefs.File);
        System.Console.SetOut(console);
        // Without this, the controller's static reference would still point at the previous test's
        // game.
        GameController.obj = null;
        Program.Start();
    }

    /// <summary>
    /// Runs every command in order and returns only the output of the last one.
    /// </summary>
    static string Run(params string[] commands) => commands.Select(Program.Command).ToList().Last();

    /// <summary>
    /// Loads the game scene directly, skipping the splash. One frame of 0.02 s lets the behaviours
    /// run Start and a first Update.
    /// </summary>
    static GameController Game()
    {
        Engine.LoadScene("scene");
        Run("wait 0.02");
        return GameController.obj;
    }

    /// <summary>
    /// The click runs one frame and "wait 3.05" runs 183 more, enough for the countdown to end and
    /// play to begin. The drop test passes "mouse 10 10" instead.
    /// </summary>
    static GameController Play(string mouse = "mouse 420 300")
    {
        GameController game = Game();
        Run(mouse, "click INPUT_CloseInstructions", "wait 3.05");
        return game;
    }

    [Fact]
    public void SplashFadesItsImagesAtTheStoredVolumeThenLoadsTheScene()
    {
        PlayerPrefs.SetFloat("Volume", 0.3f);
        // Sixty frames into the splash, the first image is half faded and its sound plays at the
        // stored 0.3.
        Assert.Contains("Image 1 alpha 0.50 playing at volume 0.30", Run("wait 1"));
        Assert.Contains("Image 2 alpha 0.08 playing at volume 0.30", Run("wait 4"));
        // At 15.4 s no controller exists yet; 0.2 s later the game scene is showing.
        Run("wait 10.4");
        Assert.Null(GameController.obj);
        Assert.Contains("Instructions panel", Run("wait 0.2"));
    }

    [Fact]
    public void SceneOpensOnTheInstructionsWithItsColoursVolumeAndFrozenLemon()
    {
        PlayerPrefs.SetFloat("Volume", 0.6f);
        GameController game = Game();
        string screen = Run("wait 1");
        // The "Select Music" line comes from Debug.Log and is read from the captured console.
        Assert.Contains("Select Music", console.ToString());
        Assert.Contains("Fade-out overlay alpha 0.08", screen);
        Assert.Contains("Title \"Neko Lemon\"", screen);
        Assert.Contains("Credits \"This game was made by", screen);
        Assert.Equal(game.StartColor, Camera.main.backgroundColor);
        Assert.All(game.UIImages, i => Assert.Equal(game.UIColor, i.color));
        Assert.All(game.UIText, t => Assert.Equal(game.UIColor, t.color));
        Assert.Equal(0.6f, game.MusicAudio.volume);
        Assert.Equal(0.6f, game.VolumeSlider.value);
        Assert.Contains("Lemon at (0.00, 7.00)", screen);
        // By 1.2 s the overlay has faded out and is no longer active.
        Assert.DoesNotContain("Fade-out overlay", Run("wait 0.2"));
    }

    [Fact]
    public void ClosingTheInstructionsCountsDownThenThePlayStartsAndTheLemonFalls()
    {
        GameController game = Game();
        // The click frame plus 29 frames of waiting show the first count at three-quarter scale in
        // the UI colour.
        Assert.Contains("Countdown \"3\" RGBA(1.000, 0.900, 0.300, 1.000) scale 0.75", Run("click INPUT_CloseInstructions", "wait 0.48"));
        Assert.Contains("Countdown \"2\"", Run("wait 1"));
        Assert.Contains("Countdown \"1\"", Run("wait 1.45"));
        Assert.Equal(GameStates.PREGAME, game.GameState);
        string screen = Run("wait 0.1");
        Assert.Equal(GameStates.PLAYING, game.GameState);
        Assert.DoesNotContain("Countdown", screen);
        Assert.True(game.LemonRB.position.y < 7);
    }

    [Fact]
    public void NekoFollowsTheMouse()
    {
        Game();
        // Before the instructions close, the neko stays at the origin whatever the mouse does.
        // After they close, it moves to where the mouse points.
        Assert.Contains("Neko at (0.00, 0.00)", Run("mouse 620 100", "wait 0.1"));
        Assert.Contains("Neko at (5.00, -5.00)", Run("click INPUT_CloseInstructions", "wait 0.1"));
    }

    [Fact]
    public void ABounceOnTheNekoScoresOnceAndPausesItsPhysics()
    {
        GameController game = Play();
        Rigidbody2D neko = Object.FindObjectsOfType(typeof(Neko)).Cast<Neko>().Single().rb;
        // Waits at most 120 one-frame steps for the first bounce.
        for (int frame = 0; game.Score == 0 && frame < 120; frame++)
            Run("wait 0.02");
        // The neko's body stays unsimulated for the bounce frame and the next one. Three frames
        // later it is back on, the score reads 1 and the lemon is rising.
        Assert.False(neko.simulated);
        Run("wait 0.02");
        Assert.False(neko.simulated);
        Assert.Contains("Score \"1\"", Run("wait 0.05"));
        Assert.True(neko.simulated);
        Assert.True(game.LemonRB.velocity.y > 0);
    }

    [Fact]
    public void ADropRespawnsTheLemonCostsOneAndDarkensTheBackground()
    {
        GameController game = Play("mouse 10 10");
        string screen = Run("wait 1.8");
        Assert.Equal(9, game.LemonsLeft);
        Assert.DoesNotContain("Lemon indicator 10", screen);
        Assert.True(game.LemonRB.position.y > 6);
        Assert.True(Camera.main.backgroundColor.r < game.StartColor.r);
    }

    [Fact]
    public void DropsArePastTheEdgesAndTheLastOneEndsTheGame()
    {
        GameController game = Game();
        Transform lemon = game.LemonRB.transform;
        // Just inside the left and bottom edges nothing is lost. Then 10.5 on x and -7.5 on y each
        // count as a drop, leaving 8.
        lemon.position = new Vector2(-10.49f, -7.49f);
        Run("wait 0.02");
        Assert.Equal(10, game.LemonsLeft);
        lemon.position = new Vector2(10.5f, 0);
        Run("wait 0.02");
        lemon.position = new Vector2(0, -7.5f);
        Run("wait 0.02");
        Assert.Equal(8, game.LemonsLeft);
        // With one lemon left, the next drop ends the game and the lemon leaves the screen.
        game.LemonsLeft = 1;
        lemon.position = new Vector2(0, -8);
        string screen = Run("wait 0.05");
        Assert.Equal(GameStates.LOSE, game.GameState);
        Assert.Contains("Game over panel", screen);
        Assert.DoesNotContain("Lemon at", screen);
    }

    [Fact]
    public void PauseStopsTimeAndUnpauseRunsItAgain()
    {
        GameController game = Play();
        string screen = Run("click INPUT_PauseGame");
        Vector2 lemon = game.LemonRB.position;
        Assert.Contains("Pause panel", screen);
        Assert.Equal(lemon, game.LemonRB.position);
        // Unpausing and waiting 0.1 s more let the lemon move again.
        Assert.DoesNotContain("Pause panel", Run("click INPUT_UnpauseGame", "wait 0.1"));
        Assert.NotEqual(lemon, game.LemonRB.position);
        // Pausing and unpausing during the countdown must still leave the lemon free to fall once
        // the countdown ends.
        game = Game();
        Run("click INPUT_CloseInstructions", "click INPUT_PauseGame", "click INPUT_UnpauseGame", "wait 3.1");
        Assert.False(game.LemonRB.isKinematic);
    }

    [Fact]
    public void ReopeningTheInstructionsMidGameReturnsToPlay()
    {
        GameController game = Play();
        Assert.Contains("Instructions panel", Run("click INPUT_OpenInstructions"));
        Run("click INPUT_CloseInstructions");
        Assert.Equal(GameStates.PLAYING, game.GameState);
    }

    [Fact]
    public void TheVolumeSliderSetsEverySourceAndIsStoredForTheNextLoad()
    {
        GameController game = Game();
        Assert.Contains("Volume slider", Run("click INPUT_ToggleVolumeSlider", "slider 0.4"));
        Assert.Equal(0.4f, game.MusicAudio.volume);
        Assert.DoesNotContain("Volume slider", Run("click INPUT_ToggleVolumeSlider"));
        // Reloading the scene reads the volume back from the stored preferences.
        Assert.Equal(0.4f, Game().MusicAudio.volume);
        Assert.Equal(0.4f, PlayerPrefs.GetFloat("Volume", 1));
    }

    [Fact]
    public void MuteHidesTheInstructions()
    {
        GameController game = Game();
        Assert.DoesNotContain("Instructions panel", Run("click INPUT_ToggleMute"));
        Assert.Equal(GameStates.INSTRUCTIONS, game.GameState);
    }

    [Fact]
    public void RestartReloadsTheSceneWithTimeRunning()
    {
        GameController game = Play();
        Run("click INPUT_PauseGame", "click INPUT_Restart");
        Assert.NotSame(game, GameController.obj);
        Assert.Equal(1, Time.timeScale);
        Assert.Contains("Lemon at (0.00, 7.00)", Run("wait 0.1"));
        Assert.Equal(0, GameController.obj.Score);
    }

    [Fact]
    public void QuitEndsTheRun()
    {
        var output = new StringWriter();
        // 15.6 s is long enough for the splash to hand over to the game scene, whose quit button
        // then ends the run before the last line is read.
        Program.Run(new StringReader("wait 15.6\nclick INPUT_QuitGame\nwait 1\n"), output);
        Assert.EndsWith("--\nquit\n", output.ToString());
    }

    [Fact]
    public void LinkButtonsOpenTheirAddresses()
    {
        Game();
        Run("click INPUT_OpenTwitter", "click INPUT_OpenRenvaVel", "click INPUT_OpenJam");
        // This engine's OpenURL prints the three addresses in the order of the clicks.
        Assert.Contains("OpenURL https://twitter.com/ExampleStudioGames\nOpenURL http://studio.example/\nOpenURL http://onehourgamejam.com/\n", console.ToString());
    }

    [Fact]
    public void WinShowsTheVictoryPanel()
    {
        Game();
        Assert.Contains("Victory panel", Run("click Win"));
    }

    [Fact]
    public void WithoutScoringTheScorePanelHides()
    {
        // Turning scoring off after Start and running one frame hides the score panel.
        Game().UsesScore = false;
        Assert.DoesNotContain("Score panel", Run("wait 0.02"));
    }
}
