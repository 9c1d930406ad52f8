// The player's way through the game, shared by the mission tests: a new game up to the landed
// ship, and a mission entered from the map.
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

public static class Journey
{
    public static T Find<T>() where T : Object { return Object.FindObjectOfType<T>(); }

    /// <summary>New game on that difficulty, up to the landing screen of the WorkScene.</summary>
    public static Session NewGame(int difficulty = 0)
    {
        Session s = new Session().Start();
        s.Type("wait 0.5", "click NewGameButton", "wait 1", "click Difficulty" + difficulty + "Button", "wait 3");
        Assert.Contains("LandShipScreen", s.Show("Canvas"));
        return s;
    }

    /// <summary>Drags the blueprint to the first green spot, lands and passes the tutorials.</summary>
    public static Session Landed(int difficulty = 0)
    {
        Session s = NewGame(difficulty);
        s.Type("click LandOnPlanetButton", "wait 2", "click PassTutorialButton");
        ShipBlueprint blueprint = Find<ShipBlueprint>();
        float levelSize = Find<LevelGenerator>().levelSize;
        // One-cell drags (30 pixels make a unit, the blueprint goes against the finger) walk a
        // widening square around the panel's centre, where the first press puts the blueprint.
        Vector3 cell = Vector3.zero;
        Vector3[] ways = { Vector3.right, Vector3.up, Vector3.left, Vector3.down };
        for (int side = 0; !blueprint.canBeLanded; side++)
            for (int i = 0; i <= side / 2 && !blueprint.canBeLanded; i++)
            {
                Vector3 way = ways[side % 4];
                cell += way;
                Assert.True(Mathf.Abs(cell.x) < levelSize && Mathf.Abs(cell.y) < levelSize, "no free landing spot in the level; the blueprint stood at " + blueprint.transform.position);
                s.Type("press MoveShipPanel 640 360", "move " + (640 - 30 * way.x) + " " + (360 - 30 * way.y), "release");
            }
        s.Type("click LandShipButton", "wait 9");
        for (int i = 0; i < 3; i++) s.Type("wait 1", "click PassTutorialButton");
        Assert.DoesNotContain("(paused)", s.Show());
        return s;
    }

    /// <summary>The map after a won landing.</summary>
    public static Session OnMap(int difficulty = 0)
    {
        Session s = Landed(difficulty);
        s.Type("click KillAllBugsButton", "wait 2", "click GoToMapButton", "wait 3", "click PassTutorialButton", "wait 0.5", "click PassTutorialButton");
        Assert.Equal("MapScene", UnityEngine.SceneManagement.SceneManager.GetActiveScene().name);
        return s;
    }

    /// <summary>What a won landing leaves behind (GameManager.NewGame, the landing chunk saved with
    /// those structures), then the map, its two tutorials passed: quicker than playing the landing.</summary>
    public static void Land(Session s, string landingStructures = "")
    {
        GameManager manager = Find<GameManager>();
        manager.newGame = true;
        manager.equipmentScript.equippedWeapon = "carabine";
        manager.equipmentScript.equippedSecondaryWeapon = "electricShocker";
        MissionResults results = manager.gameObject.AddComponent<MissionResults>();
        results.defend = true;
        results.chunkMetalsIncome = 5;
        results.sucsesfullyDefended = true;
        File.WriteAllText(Path.Combine(s.SaveFolder, "ChunkX1000Y1000.xml"),
            "<chunkSave><obstacles /><playerStructures>" + landingStructures + "</playerStructures><metalsSources /><flatRocks /></chunkSave>");
        SceneManager.LoadScene("MapScene");
        s.Type("wait 2", "click PassTutorialButton", "wait 0.5", "click PassTutorialButton", "wait 0.5");
    }

    /// <summary>The main menu, then the map as a won landing leaves it.</summary>
    public static Session Map(string landingStructures = "")
    {
        Session s = new Session().Start();
        Engine.Frame();
        Land(s, landingStructures);
        return s;
    }

    /// <summary>From the map, enters the chunk at that map position with the given panel's button.</summary>
    public static void Enter(Session s, Vector3 chunk, string button = "EnterAreaButton")
    {
        Camera map = Find<MapControlPanel>().mapCamera;
        Vector3 c = map.transform.position;
        float pixels = 360f / map.orthographicSize;
        s.Type("click MapControlPanel " + (640 + (chunk.x - c.x) * pixels) + " " + (360 + (chunk.y - c.y) * pixels), "wait 1.5", "click " + button, "wait 3");
    }

    /// <summary>Aims the joystick from the drone at the point and holds the trigger.</summary>
    public static void AimAt(Session s, Vector3 point, float seconds)
    {
        Vector3 d = (point - GameObject.Find("Player").transform.position).normalized;
        s.Type("press AimJoystick " + (1280 + (d.x - 1) * 150) + " " + ((d.y + 1) * 150), "wait " + seconds, "release");
    }

    public static GameObject[] Active(string prefix)
    {
        return Object.FindObjectsOfType<Transform>().Select(t => t.gameObject).Where(g => g.name.StartsWith(prefix)).ToArray();
    }
}
