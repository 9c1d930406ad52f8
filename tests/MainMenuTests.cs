// The main menu: opening the game, the settings and the panels, a new game, and the settings file.
using System;
using System.IO;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

/// <summary>
/// Each test builds its own Session, and some restart it with Start to check what survives on disk.
/// </summary>
public class MainMenuTests
{
    [Fact]
    public void OpeningWithoutASaveShowsTheMenuWithoutContinueAndWritesDefaultSettings()
    {
        using Session s = new Session().Start();
        s.Type("wait 0.5");
        Assert.Contains("MainMenu (640, 360) [menuWithoutSave]", s.Show("MainMenu"));
        Assert.Contains("Music (0, 0) playing BackgroundMusic/1", s.Show("Music"));
        // The whole settings file is compared, so a change in attribute order or defaults fails
        // here.
        Assert.Equal("<settingsSave deadBugsDetails=\"True\" musicVolume=\"0.25\" />", s.File("Settings.xml"));

        // A minimal "<save />" is enough to switch the menu to its Continue layout once the same
        // Session is started again.
        File.WriteAllText(Path.Combine(s.SaveFolder, "Save.xml"), "<save />");
        s.Start();
        s.Type("wait 0.5");
        Assert.Contains("MainMenu (640, 360) [menuWithSave]", s.Show("MainMenu"));
    }

    [Fact]
    public void SettingsAreSavedOnCloseAndAppliedOnTheNextStart()
    {
        using Session s = new Session().Start();
        s.Type("wait 0.5", "click SettingsButton", "wait 1");
        Assert.Contains("SettingsPanel (640, 360) [settings]", s.Show("SettingsPanel"));
        Assert.Contains("DeadBugsDetailCheck", s.Show("SettingsPanel"));
        // The toggle removes the check mark at once and the slider changes the music at once, but
        // the settings file is checked only after the panel closes.
        s.Type("click DeadBugsDetailToggle", "slide MusicVolumeSlider 0.3");
        Assert.DoesNotContain("DeadBugsDetailCheck", s.Show("SettingsPanel"));
        Assert.Contains("volume=0.3", s.Show("Music"));
        s.Type("click CloseSettingsButton", "wait 1");
        Assert.Contains("[menuWithoutSave]", s.Show("MainMenu"));
        Assert.DoesNotContain("[settings]", s.Show("SettingsPanel"));
        Assert.Equal("<settingsSave deadBugsDetails=\"False\" musicVolume=\"0.3\" />", s.File("Settings.xml"));

        // Restarting reads the settings file back, so the slider and the toggle show what was
        // saved.
        s.Start();
        s.Type("wait 0.5", "click SettingsButton", "wait 1");
        Assert.Contains("MusicVolumeSlider (640, 460) value=0.3", s.Show("SettingsPanel"));
        Assert.DoesNotContain("DeadBugsDetailCheck", s.Show("SettingsPanel"));
        Assert.False(Journey.Find<Settings>().detailedDeadBugs);
    }

    [Fact]
    public void ThePanelsOpenAndCloseAndTheirTextsFollowTheSliders()
    {
        using Session s = new Session().Start();
        s.Type("wait 0.5", "click NewGameButton", "wait 1");
        Assert.Contains("ChooseDifficulty (640, 360) [choose]", s.Show("ChooseDifficulty"));
        s.Type("click CloseChooseDifficultyButton", "wait 1");
        Assert.DoesNotContain("[choose]", s.Show("ChooseDifficulty"));
        Assert.Contains("[menuWithoutSave]", s.Show("MainMenu"));
        // The slider values must appear as text: 3 for the planet size and 5 for the bugs spread.
        s.Type("click LaunchSettingsButton", "slide PlanetSizeSlider 3", "slide BugsSpreadSlider 5");
        Assert.Contains("LaunchSettings (640, 360) [menu]", s.Show("LaunchSettings"));
        Assert.Contains("PlanetSizeText (800, 460) text=\"3\"", s.Show("LaunchSettings"));
        Assert.Contains("BugsSpreadText (800, 400) text=\"5\"", s.Show("LaunchSettings"));
        s.Type("click CloseLaunchSettingsButton");
        Assert.DoesNotContain("[menu]", s.Show("LaunchSettings"));
    }

    [Fact]
    public void TheStoreLinkPrintsItsAddressAndExitEndsTheGame()
    {
        using Session s = new Session().Start();
        // Console.Out is swapped for a StringWriter to capture the printed OpenURL line, and
        // finally puts it back even when the click throws.
        TextWriter console = Console.Out;
        StringWriter printed = new StringWriter();
        Console.SetOut(printed);
        try { s.Type("click StoreButton"); } finally { Console.SetOut(console); }
        Assert.StartsWith("OpenURL https://play.google.com/store/apps/details?id=", printed.ToString());
        // QuitRequested is checked false first, so only the exit button can set it.
        Assert.False(Engine.QuitRequested);
        s.Type("click ExitGameButton");
        Assert.True(Engine.QuitRequested);
    }

    [Fact]
    public void ANewGameDeletesOldSavesAndStartsTheLandingOnItsDifficulty()
    {
        // Difficulty 2 must give the drone 100 - 2 * 2 = 96 health.
        const int difficulty = 2;
        using Session s = new Session();
        File.WriteAllText(Path.Combine(s.SaveFolder, "Save.xml"), "<save />");
        File.WriteAllText(Path.Combine(s.SaveFolder, "ChunkX0Y1.xml"), "<chunkSave />");
        s.Start();
        s.Type("wait 0.5", "click NewGameButton", "wait 1", "click Difficulty" + difficulty + "Button", "wait 1.5");
        // After 1.5 seconds the loading screen is still starting, and another 1.5 seconds reaches
        // the WorkScene with the old files deleted.
        Assert.Contains("LoadingScreen (640, 360) [startloading]", s.Show("LoadingScreen"));
        s.Type("wait 1.5");
        Assert.False(s.Exists("Save.xml"));
        Assert.False(s.Exists("ChunkX0Y1.xml"));
        Assert.Equal("WorkScene", SceneManager.GetActiveScene().name);
        Assert.Equal(difficulty, Journey.Find<GameManager>().difficulty);
        Assert.Equal(100 - 2 * difficulty, Journey.Find<LandShipScript>().player.GetComponent<PlayerHealth>().maxHealth);
    }

    [Fact]
    public void LoadSettingsWritesDefaultsForAMissingFileAndReadsAnExistingOne()
    {
        using Session s = new Session();
        // A bare object named GameManager carries only SaveSystem and Settings, and a frame runs
        // before LoadSettings is called.
        GameObject go = new GameObject("GameManager");
        SaveSystem save = go.AddComponent<SaveSystem>();
        Settings settings = go.AddComponent<Settings>();
        Engine.Frame();
        save.LoadSettings();
        Assert.True(settings.detailedDeadBugs);
        Assert.Equal(0.25f, settings.musicVolume);
        Assert.Contains("musicVolume=\"0.25\"", s.File("Settings.xml"));

        // Overwriting the file and loading again shows that existing values replace the defaults.
        File.WriteAllText(Path.Combine(s.SaveFolder, "Settings.xml"), "<settingsSave deadBugsDetails=\"False\" musicVolume=\"0.8\" />");
        save.LoadSettings();
        Assert.False(settings.detailedDeadBugs);
        Assert.Equal(0.8f, settings.musicVolume);
    }
}
