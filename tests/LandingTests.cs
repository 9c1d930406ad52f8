// The landing mission: placing and landing the ship, defending it with the drone, won or lost.
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

/// <summary>
/// Each test opens its own Session, through Journey or directly, and disposes it when the test ends
/// through using.
/// </summary>
public class LandingTests
{
    [Fact]
    public void TheShipLandsOnAGreenSpotAndTheBugsComeForIt()
    {
        using Session s = Journey.Landed();
        // The drone is expected one unit above the landed ship, and the ship's position read here
        // is also the reference for the later move check.
        Vector3 ship = GameObject.Find("Ship").transform.position;
        Assert.Equal(ship + Vector3.up, GameObject.Find("Player").transform.position);
        Assert.Contains("text=\"Defend the ship\"", s.Show("Objective"));
        Assert.Contains("[controls]", s.Show("Controls"));
        // Six seconds give the spawner time to put bugs in the level; Active matches names by
        // prefix, so any cloned bug counts.
        s.Type("wait 6");
        Assert.NotEmpty(Journey.Active("Bug(Clone)"));

        // Dragging the move pad from (200, 200) to (300, 200) holds the stick to the right for a
        // second, which must carry the drone more than two units past the ship.
        s.Type("press MovePad 200 200", "move 300 200", "wait 1", "release");
        Assert.True(GameObject.Find("Player").transform.position.x > ship.x + 2);
        s.Type("wait 1");
        // The extra second lets the minimap refresh; the player mark must sit at world x times
        // minimapConstant, to three decimals, so x 5 with a constant of 2 puts the mark at 10.
        float scale = Journey.Find<Minimap>().minimapConstant;
        Assert.Equal(GameObject.Find("Player").transform.position.x * scale, ((RectTransform)GameObject.Find("PlayerMark").transform).anchoredPosition.x, 3);
        Transform marks = GameObject.Find("MinimapMarks").transform;
        // Each live bug needs some mark within 1.5 * 0.5 * scale + 0.5 of its scaled position:
        // 0.75 world units of drift between refreshes, plus half a unit of slack, so a scale of 4
        // allows 3.5.
        foreach (GameObject bug in Journey.Find<BugsSpawner>().activeBugs)
            Assert.Contains(marks.Cast<RectTransform>(), m => (m.anchoredPosition - (Vector2)(bug.transform.position * scale)).magnitude < 1.5f * 0.5f * scale + 0.5f); // refreshed twice a second
    }

    [Fact]
    public void ARedSpotRefusesTheLanding()
    {
        using Session s = Journey.NewGame();
        s.Type("click LandOnPlanetButton", "wait 2", "click PassTutorialButton");
        // Picks the first obstacle within 18 units of the centre on both axes; First throws when
        // there is none, which fails the test.
        Vector3 rock = GameObject.FindGameObjectsWithTag("Obstacle").Select(g => g.transform.position).First(p => Mathf.Abs(p.x) < 18 && Mathf.Abs(p.y) < 18);
        // The drag goes against the finger at 30 pixels a unit, as in Journey.Landed: a rock at
        // (3, -2) takes the finger from (640, 360) to (550, 420).
        s.Type("press MoveShipPanel 640 360", "move " + (640 - rock.x * 30) + " " + (360 - rock.y * 30), "release", "click LandShipButton", "wait 8");
        // A refused landing leaves the placement screen in its space! state and creates neither
        // the ship nor the drone.
        Assert.False(Journey.Find<ShipBlueprint>().canBeLanded);
        Assert.Contains("[menu,space!]", s.Show("LandShipScreen"));
        Assert.Null(GameObject.Find("Ship"));
        Assert.Null(GameObject.Find("Player"));
    }

    [Fact]
    public void ShotsKillABugIntoACorpseAndCountItsKillAndSample()
    {
        using Session s = Journey.Landed();
        BugsSpawner spawner = Journey.Find<BugsSpawner>();
        // The wait makes sure activeBugs holds a bug before element 0 is read.
        s.Type("wait 4");
        // At most 20 half-second bursts, each aimed again at the first bug's current position
        // because it moves, stopping at the first counted kill.
        for (int i = 0; i < 20 && spawner.bugsKilled == 0; i++)
            Journey.AimAt(s, spawner.activeBugs[0].transform.position, 0.5f);
        Assert.True(spawner.bugsKilled >= 1);
        // Samples are counted per kill, so two kills at 3 samples each must give 6.
        Assert.Equal(spawner.bugsKilled * spawner.bugSamplesAmount, spawner.samplesCollected);
        Assert.NotEmpty(Journey.Active("DeadBug"));
        Assert.True(Journey.Find<Weapon>().shotsFired > 0);
        Assert.Contains("AmmoCountText (1180, 340) text=\"" + Journey.Find<Weapon>().ammo + "\"", s.Show("Controls"));
        Assert.Contains("fill=", s.Show("RemainingBugsBar"));
    }

    [Fact]
    public void TheCameraComesBackToRestWhenTheShakingStops()
    {
        using Session s = Journey.Landed();
        CameraShake shake = Journey.Find<CameraShake>();
        // By AimJoystick's mapping in Journey.AimAt, the point (1280, 150) is the direction (1,
        // 0), so this fires to the right for a second.
        s.Type("press AimJoystick 1280 150", "wait 1", "release");
        // The loop waits at most 100 steps of 0.1 seconds, ten seconds in all, for the shake to
        // die out.
        for (int i = 0; i < 100 && shake.shake > 0; i++) s.Type("wait 0.1"); // hits and blasts nearby shake it too
        Assert.Equal(0f, shake.shake);
        Assert.Equal(Vector3.zero, shake.transform.localPosition);
        Assert.Equal(Quaternion.identity, shake.transform.rotation);
    }

    [Fact]
    public void ABiteLowersTheDronesHealth()
    {
        using Session s = Journey.Landed();
        PlayerHealth drone = Journey.Find<PlayerHealth>();
        // Moving left, from x 200 to 100, for 1.5 seconds and then waiting 2.5 seconds gives the
        // spawner time to have a bug.
        s.Type("press MovePad 200 200", "move 100 200", "wait 1.5", "release", "wait 2.5");
        GameObject bug = Journey.Find<BugsSpawner>().activeBugs[0];
        // Forcing the first bug's target onto the drone makes a bite within the next six seconds
        // likely, whatever the bug was heading for.
        bug.GetComponent<Bug>().target = drone.transform;
        s.Type("wait 6");
        Assert.True(drone.currentHealth < drone.maxHealth);
        // The format "0.##" drops trailing zeros, so a fill of 0.90 prints as "0.9", matching the
        // bar's own text.
        Assert.Contains("HealthBar (640, 20) fill=" + (drone.currentHealth / drone.maxHealth).ToString("0.##"), s.Show("HealthBar"));
    }

    [Fact]
    public void KillingAllBugsWinsTheLandingAndLeadsToTheMap()
    {
        using Session s = Journey.Landed();
        s.Type("click KillAllBugsButton", "wait 2");
        Assert.Contains("MissionResultsScreen (640, 360) [finished]", s.Show("MissionResultsScreen"));
        Assert.True(Journey.Find<MissionResults>().sucsesfullyDefended);
        s.Type("click GoToMapButton", "wait 3");
        Assert.Equal("MapScene", SceneManager.GetActiveScene().name);
        // The won landing leaves 280 metals with an income of 5, the same figures MapTests expects
        // on the first map.
        Assert.Contains("<resources metalsReserve=\"280\" metalsIncome=\"5\"", s.File("Save.xml"));
        Assert.Contains("text=\"1000\"", s.Show("SamplesText")); // the button's samples
    }

    [Fact]
    public void TheShipDestroyedLosesTheLandingBackToTheMenu()
    {
        using Session s = Journey.Landed();
        // Damage of 10000 is far above any health this test expects, so the ship is destroyed in
        // one hit.
        GameObject.Find("Ship").GetComponent<PlayerObjectHealth>().TakeDamage(10000);
        s.Type("wait 6");
        Assert.True(Journey.Find<MissionResults>().shipDestroyed);
        s.Type("click GoToMapButton", "wait 2");
        // Losing sends the player to the main menu without a save rather than to the map.
        Assert.Equal("MainMenu", SceneManager.GetActiveScene().name);
        Assert.Contains("[menuWithoutSave]", s.Show("MainMenu"));
        Assert.Contains("[finishedloading]", s.Show("LoadingScreen"));

        // The lost landing's results are gone: the next game's first fight is the one counted.
        Journey.Land(s);
        // Land writes a fresh won landing into the same Session, and Enter turns chunk (0, 0) into
        // a tap on the map panel relative to the camera.
        Journey.Enter(s, Vector3.zero);
        s.Type("click KillAllBugsButton", "wait 2", "click GoToMapButton", "wait 3");
        // chunksScripts is keyed by map position, so Vector3.zero reads the chunk that was just
        // entered and fought.
        Assert.Equal(0, Journey.Find<MapManager>().chunksScripts[Vector3.zero].bugsThreatLevel);
    }

    [Fact]
    public void TheDroneKilledLosesTheLandingBackToTheMenu()
    {
        using Session s = Journey.Landed();
        Journey.Find<PlayerHealth>().TakeDamage(10000);
        // The dead flag is checked before any wait, so the drone's death must be set by TakeDamage
        // itself.
        Assert.True(Journey.Find<DroneControl>().dead);
        s.Type("wait 2", "click GoToMapButton", "wait 2");
        Assert.Equal("MainMenu", SceneManager.GetActiveScene().name);
    }

    [Fact]
    public void PauseStopsTheMissionAndTheSliderSetsTheMusic()
    {
        using Session s = Journey.Landed();
        s.Type("click PauseButton");
        Assert.Contains("(paused)", s.Show());
        Assert.Contains("PausePanel (640, 360) [pause]", s.Show("PausePanel"));
        // The bug's position is taken while paused; two seconds later it must not have moved,
        // while the slider still changes the volume.
        Vector3 bug = Journey.Find<Bug>().transform.position;
        s.Type("slide MusicVolumeSlider 0.6", "wait 2");
        Assert.Equal(bug, Journey.Find<Bug>().transform.position);
        Assert.Equal(0.6f, Journey.Find<Settings>().musicVolume);
        Assert.Contains("volume=0.6", s.Show("Music"));
        s.Type("click ResumeButton");
        Assert.DoesNotContain("(paused)", s.Show());
    }
}
