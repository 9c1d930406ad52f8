// The map scene: the new map after the landing, Continue, selecting chunks, passing days,
// research, the drone configuration, the pause panel and the way back to the menu.
using System.IO;
using System.Text.RegularExpressions;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

public class MapTests
{
    /// <summary>
    /// Looks the manager up by object name to change its resources directly.
    /// </summary>
    static GameManager Manager() { return GameObject.Find("GameManager").GetComponent<GameManager>(); }

    /// <summary>
    /// Lazily matches from "&lt;name" followed by a space or "&gt;" up to the first "&lt;/name&gt;"
    /// or "/&gt;"; the "[ &gt;]" keeps "&lt;dates" from matching "date".
    /// </summary>
    static string Element(string xml, string name) { return Regex.Match(xml, "<" + name + "[ >][\\s\\S]*?(</" + name + ">|/>)").Value; }

    [Fact]
    public void WonLandingGeneratesTheMapWith280MetalsOnDayOneAndSavesIt()
    {
        using Session s = Journey.Map();
        string map = s.Show("MapManager");
        // Four sand chunks, the ship on (0, -1), and (0, 2) hidden past the radar while (0, 1) is
        // shown.
        Assert.Equal(4, Regex.Matches(map, "SandChunk").Count);
        Assert.Contains("ShipOnChunk (0, -1)", map);
        Assert.Contains("BlackSquare (0, 2)", map); // beyond the ship's radar
        Assert.DoesNotContain("BlackSquare (0, 1)", map);
        // The swarm's threat text sits on the hidden chunk (0, 2).
        Assert.Contains("ThreatLevelText (0, 2) text=\"2\"", s.Show("BugsSwarm(Clone)"));
        string screen = s.Show("MapScreen");
        Assert.Contains("MetalsText (100, 690) text=\"280\"", screen);
        Assert.Contains("MetalsIncomeText (200, 690) text=\"+5\"", screen);
        Assert.Contains("text=\"Day 1\"", screen);
        Assert.DoesNotContain("(paused)", s.Show());

        string save = s.File("Save.xml");
        Assert.Contains("<resources metalsReserve=\"280\" metalsIncome=\"5\"", save);
        Assert.Contains("<date>1</date>", save);
        Assert.Contains("contaminatedChunks=\"3\"", save);
        // The landing chunk file ChunkX1000Y1000 is consumed and saved again under the ship's
        // chunk name.
        Assert.True(s.Exists("ChunkX0Y-1.xml"));
        Assert.False(s.Exists("ChunkX1000Y1000.xml"));
    }

    [Fact]
    public void ContinueRebuildsTheMapFromTheSave()
    {
        using Session s = Journey.Map();
        // One day passes before returning to the menu; 2.1 seconds covers the loading.
        s.Type("click SkipDayButton", "click PauseButton", "click ReturnToMenuButton", "wait 2.1");
        Assert.Contains("MainMenu (640, 360) [menuWithSave]", s.Show("MainMenu"));

        s.Type("click ContinueButton", "wait 1.1");
        Assert.StartsWith("scene MapScene", s.Show());
        Assert.Equal(4, Regex.Matches(s.Show("MapManager"), "SandChunk").Count);
        // 285 is 280 plus one day's income of 5.
        Assert.Contains("text=\"285\"", s.Show("MetalsText"));
        Assert.Contains("text=\"Day 2\"", s.Show("DayText"));
        Assert.Contains("ShipOnChunk (0, -1)", s.Show("MapManager"));
    }

    [Fact]
    public void AFreshSaveLoadsBackTheSameChunksAndResources()
    {
        using Session s = Journey.Map();
        // The samples are set directly, so the round trip must carry a value the map never
        // produced itself.
        Manager().samplesReserve = 12;
        s.Type("click PauseButton", "click ReturnToMenuButton", "wait 2.1");
        string saved = s.File("Save.xml");

        s.Type("click ContinueButton", "wait 1.1"); // the map saves again once loaded
        string loaded = s.File("Save.xml");
        // Six sections of the save must match element by element between the save written on
        // leaving and the one written after Continue.
        foreach (string name in new[] { "chunks", "resources", "date", "metalsProductionChunks", "technologies", "equipment" })
            Assert.Equal(Element(saved, name), Element(loaded, name));
        Assert.Contains("text=\"12\"", s.Show("SamplesText"));
        Assert.Contains("text=\"Day 1\"", s.Show("DayText"));
    }

    [Fact]
    public void TappingAChunkShowsItsPanelAndTappingOffTheMapHidesThem()
    {
        using Session s = Journey.Map(); // the camera is on the ship, 90 pixels a chunk
        // 450 is 90 pixels, one chunk, above the centre, so the tap selects (0, 0), just north of
        // the ship's chunk (0, -1).
        s.Type("click MapControlPanel 640 450");
        Assert.Contains("[enterarea]", s.Show("MapScreen"));
        Assert.Contains("SelectedChunkImage (0, 0)", s.Show("SelectedChunkImage"));

        // The centre is the ship's own chunk, which opens the build panel instead of entering.
        s.Type("click MapControlPanel 640 360", "wait 1.1");
        Assert.Contains("MapScreen (640, 360) [buildinarea]", s.Show("MapScreen"));

        // 630 is 270 pixels, three chunks, up, reaching the hidden (0, 2), which leaves the build
        // panel in place.
        s.Type("click MapControlPanel 640 630"); // hidden under its black square
        Assert.Contains("[buildinarea]", s.Show("MapScreen"));

        // 540 pixels left is six chunks off, outside the map, which hides every panel and leaves
        // only the screen line.
        s.Type("click MapControlPanel 100 360");
        Assert.Contains("MapScreen (640, 360)\n", s.Show("MapScreen").Replace("\r", ""));

        // Dragging 90 pixels down moves the camera one chunk up, from (0, -1) to (0, 0): it goes
        // against the finger.
        s.Type("press MapControlPanel 640 360", "move 640 270", "release");
        Assert.Contains("CameraPoint (0, 0", s.Show("CameraPoint"));
    }

    [Fact]
    public void ADayAddsTheIncomeAndMovesTheSwarm()
    {
        using Session s = Journey.Map();
        s.Type("click SkipDayButton");
        Assert.Contains("text=\"Day 2\"", s.Show("DayText"));
        Assert.Contains("text=\"285\"", s.Show("MetalsText"));
        s.Type("click SkipDayButton");
        // The swarm starts on (0, 2) and is on (0, 1) two days later.
        Assert.Contains("BugsSwarm(Clone) (0, 1)", s.Show("BugsSwarm(Clone)"));
        Assert.Contains("text=\"Day 3\"", s.Show("DayText"));
    }

    [Fact]
    public void ADayTurnsSamplesIntoScienceUpToTheResearchRate()
    {
        using Session s = Journey.Map();
        GameManager manager = Manager();
        // With 40 samples and a rate of 30, the first day turns 30 into science and leaves 10, and
        // the second turns those 10, giving 40 and 0.
        manager.samplesReserve = 40;
        manager.scienceResearch = 30;
        s.Type("click SkipDayButton");
        Assert.Contains("text=\"30\"", s.Show("ScienceText"));
        Assert.Contains("text=\"10\"", s.Show("SamplesText"));
        s.Type("click SkipDayButton");
        Assert.Contains("text=\"40\"", s.Show("ScienceText"));
        Assert.Contains("text=\"0\"", s.Show("SamplesText"));
    }

    [Fact]
    public void NoDayPassesWhileAChunkIsUnderAttack()
    {
        using Session s = Journey.Map();
        s.Type("click SkipDayButton", "click SkipDayButton", "click SkipDayButton"); // the swarm reaches (0, 0)
        Assert.Contains("AttackOnPlayerChunk (0, 0)", s.Show("AttackOnPlayerChunk"));
        Assert.Contains("text=\"Day 4\"", s.Show("DayText"));

        // The refused day adds nothing: 295 is 280 plus the three days already passed at 5.
        s.Type("click SkipDayButton");
        Assert.Contains("text=\"Day 4\"", s.Show("DayText"));
        Assert.Contains("text=\"295\"", s.Show("MetalsText"));
        Assert.Contains("CameraPoint (0, 0)", s.Show("CameraPoint")); // moved to the attacked chunk

        // The camera is now on (0, 0), so the centre taps the attacked chunk and offers its
        // defence.
        s.Type("click MapControlPanel 640 360");
        Assert.Contains("[defendarea]", s.Show("MapScreen"));
        s.Type("click MapControlPanel 100 360");
        Assert.DoesNotContain("defendarea", s.Show("MapScreen"));
    }

    [Fact]
    public void ResearchWithEnoughSciencePaysAndHidesTheTechnology()
    {
        using Session s = Journey.Map();
        // Minigun research takes 200 of the 260, leaving 60 and removing its button, while 199 in
        // the next test is refused.
        Manager().scienceReserve = 260;
        s.Type("click OpenResearchButton", "click MinigunResearch");
        string screen = s.Show("ResearchScreen");
        Assert.Contains("[research]", screen);
        Assert.Contains("scienceReserveText (400, 600) text=\"60\"", screen);
        Assert.DoesNotContain("MinigunResearch", screen);
        Assert.Contains("GranadeLauncherResearch", screen);

        s.Type("click CloseResearchButton");
        Assert.Contains("text=\"60\"", s.Show("ScienceText"));
    }

    [Fact]
    public void ResearchBelowItsCostDoesNothing()
    {
        using Session s = Journey.Map();
        Manager().scienceReserve = 199;
        s.Type("click OpenResearchButton", "click MinigunResearch");
        Assert.Contains("MinigunResearch", s.Show("ResearchList"));
        Assert.Contains("text=\"199\"", s.Show("scienceReserveText"));
        Assert.False(GameObject.Find("GameManager").GetComponent<ResearchScript>().tech["Minigun"].researched);
    }

    [Fact]
    public void EquippingAResearchedWeaponIsSaved()
    {
        using Session s = Journey.Map();
        // Before any research the Minigun is not offered, and the carabine set by Journey.Land is
        // shown.
        s.Type("click DroneConfigureButton");
        Assert.DoesNotContain("MinigunEquip", s.Show("EquipmentList"));
        Assert.Contains("WeaponName (400, 540) text=\"carabine\"", s.Show("DroneConfigureScreen"));

        Manager().scienceReserve = 200;
        s.Type("click CloseDroneConfigureButton", "click OpenResearchButton", "click MinigunResearch", "click CloseResearchButton",
            "click DroneConfigureButton", "click MinigunEquip", "click CloseDroneConfigureButton");
        // Only the main weapon changes; the secondary weapon stays as Land set it.
        Assert.Contains("equippedWeapon=\"Minigun\" equippedSecondaryWeapon=\"electricShocker\"", s.File("Save.xml"));
        Assert.DoesNotContain("[configure]", s.Show("DroneConfigureScreen"));
    }

    [Fact]
    public void PauseSetsTheMusicVolumeAndReturnsToTheMenuSaved()
    {
        using Session s = Journey.Map();
        // The metals are set directly so that the save written on return can be recognised.
        Manager().metalsReserve = 333;
        s.Type("click PauseButton");
        Assert.Contains("PausePanel (640, 360) [pause]", s.Show("PausePanel"));
        // The pause slider starts at 0.25, the default music volume written with the settings.
        Assert.Contains("value=0.25", s.Show("MusicVolumeSlider"));
        s.Type("slide MusicVolumeSlider 0.6");
        Assert.Contains("volume=0.6", s.Show("Music"));

        s.Type("click ReturnToMenuButton");
        Assert.Contains("[startloading]", s.Show("LoadingScreen"));
        s.Type("wait 2.1");
        Assert.StartsWith("scene MainMenu", s.Show());
        Assert.Contains("metalsReserve=\"333\"", s.File("Save.xml"));
    }

    [Fact]
    public void ASecondNewGameInOneRunGetsAFreshMap()
    {
        using Session s = Journey.Map();
        Manager().scienceReserve = 200;
        // Researching the Minigun before going back makes the fresh map's research list show
        // whether it was reset.
        s.Type("click OpenResearchButton", "click MinigunResearch", "click CloseResearchButton",
            "click PauseButton", "click ReturnToMenuButton", "wait 2.1");
        // Land starts over on the same Session; the map must be rebuilt with 4 sand chunks and 280
        // metals.
        Journey.Land(s);
        Assert.Equal(4, Regex.Matches(s.Show("MapManager"), "SandChunk").Count);
        Assert.Contains("text=\"280\"", s.Show("MetalsText"));
        Assert.Contains("MinigunResearch", s.Show("ResearchList")); // research starts over
    }
}
