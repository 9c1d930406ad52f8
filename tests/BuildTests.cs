// The building mission: the outpost first, a mining site on a metals source, the income on the map,
// the chunk saved and loaded again, and the rules it rests on (metals, power, requirement).
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

public class BuildTests
{
    /// <summary>The map after a won landing, its tutorials passed; chunk (0, 0) cleared, with two metals sources.</summary>
    static Session Map()
    {
        Session s = Journey.Map();
        Chunk cleared = Object.FindObjectOfType<MapManager>().chunksScripts[Vector3.zero];
        cleared.bugsThreatLevel = 0; // as a won fight leaves it
        cleared.metalsAmount = 2;
        return s;
    }

    static GameManager Manager() { return GameObject.Find("GameManager").GetComponent<GameManager>(); }

    static readonly Vector3 LandingZone = new Vector3(0, -1, 0);

    /// <summary>Taps the chunk (the landing zone, or the cleared one at the origin) and builds in it.</summary>
    static void Enter(Session s, Vector3 chunk)
    {
        Journey.Enter(s, chunk, "BuildOnChunkButton");
        Assert.StartsWith("scene WorkScene", s.Show());
        Assert.Null(Journey.Find<InitializePlayerScript>()); // its Start ran through, though the drone is hidden
        s.Type("wait 2", "click PassTutorialButton");
    }

    /// <summary>Drags the build screen so that the blueprint moves by (dx, dy) units.</summary>
    static void Drag(Session s, float dx, float dy)
    {
        s.Type("press BlueprintMovePanel 640 360", "move " + (640 - 50 * dx) + " " + (360 - 50 * dy), "release");
    }

    /// <summary>The metals source farthest from the outpost at the centre.</summary>
    static Vector2 Source(Session s)
    {
        return Regex.Matches(s.Show(), @"\nMetalsSource \((-?\d+), (-?\d+)\)")
            .Select(m => new Vector2(float.Parse(m.Groups[1].Value), float.Parse(m.Groups[2].Value)))
            .OrderBy(v => -v.magnitude).First();
    }

    /// <summary>The outpost the cleared chunk asks for first, then a mining site on a metals source.</summary>
    static Vector2 OutpostAndMine(Session s)
    {
        Enter(s, Vector3.zero);
        Assert.Contains("BuildScreen (640, 360) [buildoptions]", s.Show("BuildScreen"));
        Assert.Contains("OutpostBlueprint(Clone) (0, 0)", s.Show());
        s.Type("click BuildButton", "wait 1.5");
        Assert.Contains("Outpost (0, 0) health=300", s.Show());
        Assert.Contains("text=\"180\"", s.Show("MetalsText"));
        Assert.Contains("text=\"5(5)\"", s.Show("PowerText"));
        Assert.Contains("Building2Tutorial", s.Show("Canvas"));
        s.Type("click PassTutorialButton", "click ProductionCategoryButton", "click MiningSiteButton");

        Vector2 source = Source(s);
        Drag(s, source.x + 1, source.y); // one unit off the source: refused
        s.Type("click BuildButton", "wait 0.5");
        Assert.Contains("text=\"180\"", s.Show("MetalsText"));
        Assert.DoesNotContain("MiningSite (", s.Show());

        Drag(s, -1, 0);
        s.Type("click BuildButton", "wait 0.5");
        Assert.Contains("MiningSite (" + source.x + ", " + source.y + ") health=150", s.Show());
        Assert.Contains("text=\"145\"", s.Show("MetalsText"));
        Assert.Contains("text=\"5(2)\"", s.Show("PowerText"));
        s.Type("click BuildingFinishedButton", "wait 1.5");
        return source;
    }

    [Fact]
    public void OutpostThenMiningSiteGiveTheChunkItsIncomeOnTheMap()
    {
        using Session s = Map();
        OutpostAndMine(s);

        Assert.StartsWith("scene MapScene", s.Show());
        string screen = s.Show("MapScreen");
        Assert.Contains("MetalsIncomeText (200, 690) text=\"+15\"", screen);
        Assert.Contains("MetalsText (100, 690) text=\"150\"", screen); // 145, and a day of the old income
        Assert.Contains("OutpostOnChunk(Clone) (0, 0)", s.Show("MapManager"));
        string save = s.File("Save.xml");
        Assert.Contains("<metalsProductionChunk x=\"0\" y=\"0\" metalsProduction=\"10\"", save);
        Assert.Matches("<chunk x=\"0\" y=\"0\" [^>]*outpost=\"True\" [^>]*visited=\"True\"", save);
        Assert.Contains("building=\"True\" building2=\"True\"", save);
    }

    [Fact]
    public void AVisitedChunkIsSavedOnLeavingAndLoadedOnEntering()
    {
        using Session s = Map();
        Vector2 source = OutpostAndMine(s);
        Assert.Contains("<playerStructure x=\"0\" y=\"0\" name=\"Outpost\" />", s.File("ChunkX0Y0.xml"));

        s.Type("wait 2", "click PassTutorialButton"); // the map's third tutorial, after a mission at (0, 0)
        Enter(s, Vector3.zero);
        string scene = s.Show();
        Assert.Contains("BuildScreen (640, 360) [categories]", scene); // no second outpost asked for
        Assert.DoesNotContain("Blueprint(Clone)", scene);
        Assert.Contains("\nOutpost (0, 0) health=300", scene);
        Assert.Contains("\nMiningSite (" + source.x + ", " + source.y + ") health=150", scene);
        Assert.Contains("\nMetalsSource (" + source.x + ", " + source.y + ")", scene);
        Assert.Contains("text=\"5(2)\"", s.Show("PowerText"));
        Assert.Contains("text=\"150\"", s.Show("MetalsText"));
    }

    [Fact]
    public void BelowThePriceNothingIsPlaced()
    {
        using Session s = Map();
        Manager().metalsReserve = 40;
        Enter(s, LandingZone); // the landing zone: visited, so entered for free
        s.Type("click EnergyCategoryButton", "click SolarStationButton");
        Assert.Contains("notEnoughMetals!", s.Show("BuildScreen"));
        Assert.DoesNotContain("SolarStationBlueprint", s.Show());
        Assert.Contains("text=\"40\"", s.Show("MetalsText"));
    }

    [Fact]
    public void PowerBeyondProductionIsRefusedUntilASolarStationStands()
    {
        using Session s = Map();
        Enter(s, LandingZone);
        s.Type("click ProductionCategoryButton", "click MiningSiteButton");
        Assert.Contains("notEnoughPower!", s.Show("BuildScreen"));
        Assert.DoesNotContain("MiningSiteBlueprint", s.Show());
        Assert.Contains("EnergyTutorial", s.Show("Canvas"));
        Assert.Contains("(paused)", s.Show());

        s.Type("click PassTutorialButton", "click ReturnToCategoriesButton", "click EnergyCategoryButton", "click SolarStationButton", "click BuildButton");
        Assert.Contains("text=\"5(5)\"", s.Show("PowerText"));
        s.Type("click MiningSiteButton");
        Assert.Contains("MiningSiteBlueprint(Clone)", s.Show());
        s.Type("click CancelBuildButton", "click BuildingFinishedButton", "wait 1.5");
        Assert.Contains("energy=\"True\"", s.File("Save.xml")); // the energy tutorial shows once
        Assert.Contains("name=\"SolarStation\"", s.File("ChunkX0Y-1.xml"));
    }
}
