/*
 * The main menu, the sound manager and GameManager's states: start and quit, one SFX_Manager across
 * scenes, pause and resume, losing by falling and the buttons of the lose panel.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

/// <summary>
/// Each test loads a scene through Load with seed 1 and then runs frames itself. Printed() is
/// called once before a click to throw away what loading wrote, so the next Printed() holds only
/// what the click caused.
/// </summary>
public class GameManagerTests : Play
{
    [Fact]
    public void StartButtonLoadsGameplayAfterTheClick()
    {
        Load(0);
        Printed();
        Click(() => Active<MainMenuCanvas>().StartButton());
        Assert.Contains("plays Click once", Printed());

        // The click frame plus ten more still leave scene 0 active, and three further frames reach
        // scene 1, so the load comes some frames after the click rather than at once.
        Engine.Frames(10);
        Assert.Equal(0, SceneManager.GetActiveScene().buildIndex);
        Engine.Frames(3);
        Assert.Equal(1, SceneManager.GetActiveScene().buildIndex);
        Assert.Equal(GameManager.GameStatus.Gaming, GameManager.instance.gameStatus);
    }

    [Fact]
    public void ExitButonClicksAndQuits()
    {
        Load(0);
        Printed();
        Click(() => Active<MainMenuCanvas>().ExitButon());

        Assert.Contains("plays Click once", Printed());
        // QuitRequested is set by Application.Quit, which this button must reach in the same click
        // frame.
        Assert.True(Engine.QuitRequested);
    }

    [Fact]
    public void OneSoundManagerKeepsTheThemeAndRefusesAWrongIndex()
    {
        Load(0);
        Click(() => Active<MainMenuCanvas>().StartButton());
        Engine.Frames(15);

        // After the move from scene 0 to scene 1, only one SFX_Manager remains.
        Assert.Single(Object.FindObjectsOfType(typeof(SFX_Manager)));
        Assert.True(SFX_Manager.instance.GetMusicAudioSource().isPlaying);
        // Printed() has not been called in this test, so it holds everything since loading.
        // Splitting on the phrase gives 2 pieces when "plays Theme" occurs exactly once, so the
        // scene change does not start the theme again.
        Assert.Equal(2, Printed().Split("plays Theme").Length);

        // Index 3 is refused with only a warning. Trim removes the newline that WriteLine adds.
        SFX_Manager.instance.PlaySound(3);
        Assert.Equal("[warning] Wrong sound index", Printed().Trim());
    }

    [Fact]
    public void EscapePausesAndResumes()
    {
        Load(1);
        Engine.Press(KeyCode.Escape);
        Engine.Frame();
        // pausedAt is read after the Escape frame. Time.time staying equal to it through ten more
        // frames shows that time stands still while paused.
        float pausedAt = Time.time;
        Engine.Frames(10);

        Assert.Equal(GameManager.GameStatus.Paused, GameManager.instance.gameStatus);
        Assert.NotNull(GameObject.Find("PausePanel"));
        Assert.Null(GameObject.Find("InGamePanel"));
        Assert.Equal(pausedAt, Time.time);
        Assert.Equal(0.2f, SFX_Manager.instance.GetMusicAudioSource().volume);

        Engine.Press(KeyCode.Escape);
        // A second Escape resumes within two frames, and time moves on again.
        Engine.Frames(2);
        Assert.Equal(GameManager.GameStatus.Gaming, GameManager.instance.gameStatus);
        Assert.NotNull(GameObject.Find("InGamePanel"));
        Assert.True(Time.time > pausedAt);
    }

    [Theory]
    [InlineData("QuickRestartButton", 1)]
    [InlineData("PlayAgainButton", 1)]
    [InlineData("MainMenuButton", 0)]
    public void FallingOffTheCrossLosesAndTheButtonsLoadARunningScene(string button, int scene)
    {
        Load(1);
        var player = GameObject.Find("Player");
        // Holding both axes at 1 moves the player diagonally until its Rigidbody's gravity is
        // switched on. The axes are then released, and up to 400 frames are allowed for the fall
        // to end in Lose.
        Engine.Hold("Horizontal", 1);
        Engine.Hold("Vertical", 1);
        RunUntil(() => player.GetComponent<Rigidbody>().useGravity, 200);
        Engine.Hold("Horizontal", 0);
        Engine.Hold("Vertical", 0);
        RunUntil(() => GameManager.instance.gameStatus == GameManager.GameStatus.Lose, 400);

        Assert.True(player.transform.position.y < -2.5f);
        Assert.False(player.activeSelf);
        Assert.NotNull(GameObject.Find("LosePanel"));
        Assert.Equal(0, Time.timeScale);

        // Reflection calls the public GameManager method named by the theory's data, inside a
        // click frame. Each button must then load its scene with timeScale back at 1, though the
        // lose panel left it at 0.
        Click(() => typeof(GameManager).GetMethod(button).Invoke(GameManager.instance, null));
        Engine.Frames(2);
        Assert.Equal(scene, SceneManager.GetActiveScene().buildIndex);
        Assert.Equal(1, Time.timeScale);
    }
}
