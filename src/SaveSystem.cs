/*
 * Persists game state as XML files under Unity's persistent data folder and rebuilds scene objects
 * from them. Save.xml holds map-wide state: progress counters, difficulty, map chunks, swarms,
 * hives, production chunks, resources, day, map size, tutorial flags, equipment and research. Each
 * visited chunk's contents go to a separate ChunkX{x}Y{y}.xml named from the manager's entered
 * chunk coordinates, and Settings.xml holds options. Save methods gather data by finding
 * components and tagged objects in the current scene, while load methods instantiate prefabs from
 * Resources and write the parsed values back into components. SaveEquipment, SaveResearch and the
 * build branch of SaveChunk read Save.xml, change one part and rewrite it, so SaveGame must have
 * written it before they run.
 */
using System;
using System.IO;
using System.Xml.Linq;
using UnityEngine;

/// <summary>
/// Start calls DontDestroyOnLoad on this component, which keeps its GameObject alive across scene
/// loads, so the same instance and its path stay available after the scene changes.
/// </summary>
public class SaveSystem : MonoBehaviour {

    /// <summary>
    /// Base folder for every file name built below; each name is appended with a leading slash.
    /// Start and CheckSaves both overwrite it with Application.persistentDataPath, so a value set
    /// elsewhere does not survive those calls.
    /// </summary>
    public string path;
    /// <summary>
    /// SaveGame, LoadGame, SaveChunk and LoadChunk dereference this for resources, difficulty, day,
    /// entered chunk coordinates and the continueGame flag, so it has to be assigned before any of
    /// them run.
    /// </summary>
    public GameManager manager;

    void Start() {
        path = Application.persistentDataPath;
        DontDestroyOnLoad(this);
    }

    /// <summary>
    /// Rebuilds Save.xml from scratch. The old file is removed before anything is gathered, so the
    /// file exists again only after every section below has been built and the final write
    /// succeeds. Each section finds its source objects in the scene, so all of them must be present
    /// when this runs.
    /// </summary>
    public void SaveGame() {
        if (File.Exists(path + "/Save.xml")) {
            File.Delete(path + "/Save.xml");
        }

        //game save file cration
        XElement save = new XElement("save");

        //game progress and stats
        var gameProgress = GameObject.Find("GameProgress").GetComponent<GameProgress>();
        // Values are written with ToString, and LoadGame reads them back by attribute name with
        // int.Parse, so the attribute order in the element doesn't matter and may differ from the
        // order of these lines.
        XAttribute conchunks = new XAttribute("contaminatedChunks", gameProgress.contaminatedChunks.ToString());
        XAttribute killbugs = new XAttribute("killedBugs", gameProgress.bugsKilled.ToString());
        XAttribute killarmbugs = new XAttribute("killedArmoredBugs", gameProgress.armoredBugsKilled.ToString());
        XAttribute shots = new XAttribute("shotsFired", gameProgress.shotsFired.ToString());
        XAttribute samples = new XAttribute("samplesCollected", gameProgress.samplesCollected.ToString());
        XElement gameProgressXML = new XElement("gameProgress", conchunks, killbugs, killarmbugs, samples, shots);
        save.Add(gameProgressXML);

        //game difficulty
        XAttribute diffic = new XAttribute("difficulty", manager.difficulty.ToString());
        // Difficulty sits alone in a "game" element and is read back in LoadGame as an int.
        XElement gameDifficulty = new XElement("game", diffic);
        save.Add(gameDifficulty);

        //chunks creation
        Chunk[] chunks = FindObjectsOfType<Chunk>();
        // Each Chunk in the scene is stored with its world x and y. LoadGame instantiates the
        // chunk at that position and also uses the same position as the key that hives, swarms and
        // production chunks later look their chunk up by.
        XElement chunksXML = new XElement("chunks");
        for (int i = 0; i < chunks.Length; i++) {

            // Only x and y are stored; on load every chunk is placed with z set to 0.
            XAttribute x = new XAttribute("x", chunks[i].gameObject.transform.position.x.ToString());
            XAttribute y = new XAttribute("y", chunks[i].gameObject.transform.position.y.ToString());
            XAttribute rocksAmount = new XAttribute("rocksAmount", chunks[i].rocksAmount.ToString());
            XAttribute rockAreasAverageSize = new XAttribute("rockAreasAverageSize", chunks[i].rockAreasAverageSize.ToString());
            XAttribute bugsThreatLevel = new XAttribute("bugsThreatLevel", chunks[i].bugsThreatLevel.ToString());
            XAttribute neuronsAmount = new XAttribute("neuronsAmount", chunks[i].neuronsAmount.ToString());
            XAttribute hivesAmount = new XAttribute("hivesAmount", chunks[i].hivesAmount.ToString());
            XAttribute outpost = new XAttribute("outpost", chunks[i].outpost.ToString());
            XAttribute landingZone = new XAttribute("landingZone", chunks[i].landingZone.ToString());
            XAttribute visited = new XAttribute("visited", chunks[i].visited.ToString());
            XAttribute metalsAmount = new XAttribute("metalsAmount", chunks[i].metalsAmount.ToString());
            XElement chunk = new XElement("chunk", x, y, rocksAmount, rockAreasAverageSize, bugsThreatLevel, outpost, landingZone, neuronsAmount, hivesAmount, visited, metalsAmount);
            chunksXML.Add(chunk);
        }
        save.Add(chunksXML);

        //bugs swarms
        XElement swarmsXML = new XElement("bugsSwarms");
        BugsSwarm[] swarms = FindObjectsOfType<BugsSwarm>();
        // The swarm's own currentPosition field is saved rather than its transform; on load the
        // swarm is placed at that point and registered on the chunk at that exact position, so it
        // must match a saved chunk position.
        foreach (var swarm in swarms) {
            XAttribute threatLevel = new XAttribute("threatLevel", swarm.threatLevel.ToString());
            XAttribute targetPositionX = new XAttribute("targetX", swarm.targetPosition.x.ToString());
            XAttribute targetPositionY = new XAttribute("targetY", swarm.targetPosition.y.ToString());
            // Attack direction is written for every swarm, but LoadGame reads it only for swarms
            // whose attackChunk flag is true.
            XAttribute attackDirectionX = new XAttribute("attackDirectionX", swarm.attackDirection.x.ToString());
            XAttribute attackDirectionY = new XAttribute("attackDirectionY", swarm.attackDirection.y.ToString());
            XAttribute nextWaypointX = new XAttribute("nextWaypointX", swarm.nextWaypoint.x.ToString());
            XAttribute nextWaypointY = new XAttribute("nextWaypointY", swarm.nextWaypoint.y.ToString());
            XAttribute currentPositionX = new XAttribute("currentPositionX", swarm.currentPosition.x.ToString());
            XAttribute currentPositionY = new XAttribute("currentPositionY", swarm.currentPosition.y.ToString());
            XAttribute refreshTargetTimer = new XAttribute("refreshTargetTimer", swarm.refreshTargetTimer.ToString());
            XAttribute attackChunk = new XAttribute("attackChunk", swarm.attackChunk.ToString());
            XElement swarmXML = new XElement("bugsSwarm", attackDirectionX, attackDirectionY, attackChunk, threatLevel, targetPositionX, targetPositionY, nextWaypointX, nextWaypointY, currentPositionX, currentPositionY, refreshTargetTimer);
            swarmsXML.Add(swarmXML);
        }
        save.Add(swarmsXML);

        //hives on map
        XElement hivesOnMapXML = new XElement("hivesOnMap");
        HiveOnMap[] hivesOnMap = FindObjectsOfType<HiveOnMap>();
        // Each hive's world position must equal a saved chunk position, because LoadGame parents
        // the recreated hive to the chunk object found at that position.
        foreach (var hive in hivesOnMap) {
            XAttribute x = new XAttribute("x", hive.transform.position.x.ToString());
            XAttribute y = new XAttribute("y", hive.transform.position.y.ToString());
            XAttribute age = new XAttribute("age", hive.age.ToString());
            XAttribute daysToSwarm = new XAttribute("daysToSwarm", hive.daysToSwarm.ToString());
            XElement hiveOnMapXML = new XElement("hiveOnMap", x, y, age, daysToSwarm);
            hivesOnMapXML.Add(hiveOnMapXML);
        }
        save.Add(hivesOnMapXML);

        //player production chunks 
        XElement productionChunksXML = new XElement("metalsProductionChunks");
        ProductionChunk[] productionChunks = FindObjectsOfType<ProductionChunk>();
        // LoadGame adds a new ProductionChunk to the chunk object found at the saved position, so
        // the object carrying this component must sit exactly at a saved chunk position.
        for (int i = 0; i < productionChunks.Length; i++) {
            XAttribute x = new XAttribute("x", productionChunks[i].transform.position.x.ToString());
            XAttribute y = new XAttribute("y", productionChunks[i].transform.position.y.ToString());
            XAttribute metalsProduction = new XAttribute("metalsProduction", productionChunks[i].metalsProduction.ToString());
            XAttribute scienceProduction = new XAttribute("scienceProduction", productionChunks[i].scienceProduction.ToString());
            XElement productionChunkXML = new XElement("metalsProductionChunk", x, y, metalsProduction, scienceProduction);
            productionChunksXML.Add(productionChunkXML);
        }
        save.Add(productionChunksXML);

        //player resources
        XAttribute metalsReserve = new XAttribute("metalsReserve", manager.metalsReserve.ToString());
        // metalsIncome and scienceResearch are written every time, but LoadGame restores them only
        // when manager.continueGame is true.
        XAttribute metalsIncome = new XAttribute("metalsIncome", manager.metalsIncome.ToString());
        XAttribute samplesReserve = new XAttribute("samplesReserve", manager.samplesReserve.ToString());
        XAttribute scienceReserve = new XAttribute("scienceReserve", manager.scienceReserve.ToString());
        XAttribute scienceResearch = new XAttribute("scienceResearch", manager.scienceResearch.ToString());
        XElement resources = new XElement("resources", metalsReserve, metalsIncome, samplesReserve, scienceReserve, scienceResearch);
        save.Add(resources);

        //date
        XElement date = new XElement("date", manager.day.ToString());
        // The day is stored as element text rather than an attribute, and LoadGame reads it with
        // save.Element("date").Value; map size below is stored the same way.
        save.Add(date);

        //map size
        XElement mapSize = new XElement("mapSize", FindObjectOfType<MapControlPanel>().mapSize.ToString());
        // Map size is read from the scene's MapControlPanel, which must exist at save time.
        save.Add(mapSize);

        //tutorial
        var tutorial = FindObjectOfType<Tutorial>();
        // Flags are written as bool.ToString output ("True" or "False"), which bool.Parse in
        // LoadGame accepts.
        XAttribute inGameOverall = new XAttribute("inGameOverall", tutorial.inGameOverall.ToString());
        XAttribute inGameSecondaryWeapon = new XAttribute("inGameSecondaryWeapon", tutorial.inGameSecondaryWeapon.ToString());
        XAttribute inGameMinimap = new XAttribute("inGameMinimap", tutorial.inGameMinimap.ToString());
        XAttribute mapOverall = new XAttribute("mapOverall", tutorial.mapOverall.ToString());
        XAttribute map2Overall = new XAttribute("map2Overall", tutorial.map2Overall.ToString());
        XAttribute map3Overall = new XAttribute("map3Overall", tutorial.map3Overall.ToString());
        XAttribute building = new XAttribute("building", tutorial.building.ToString());
        XAttribute building2 = new XAttribute("building2", tutorial.building2.ToString());
        XAttribute landShip = new XAttribute("landShip", tutorial.landship.ToString());
        XAttribute energy = new XAttribute("energy", tutorial.energy.ToString());
        XElement tutorialXML = new XElement("tutorial", energy, inGameOverall, landShip, inGameSecondaryWeapon, inGameMinimap, mapOverall, map2Overall, map3Overall, building, building2);
        save.Add(tutorialXML);

        //equipmant
        var equipment = FindObjectOfType<EquipmentScript>();
        // Weapon names are stored as raw strings without ToString; the XAttribute constructor
        // throws ArgumentNullException if either of them is null.
        XAttribute equippedWeapon = new XAttribute("equippedWeapon", equipment.equippedWeapon);
        XAttribute equippedSecondaryWeapon = new XAttribute("equippedSecondaryWeapon", equipment.equippedSecondaryWeapon);
        XElement equipmentXML = new XElement("equipment", equippedWeapon, equippedSecondaryWeapon);
        save.Add(equipmentXML);

        //technologies research state
        var researchScript = FindObjectOfType<ResearchScript>();
        XElement technologiesXML = new XElement("technologies");
        // One techElement per dictionary entry, keyed by name. LoadGame rebuilds the dictionary
        // from these elements, so their order doesn't matter. SaveResearch builds this same
        // element independently, so a change to the format here needs the same change there.
        foreach (var technologieName in researchScript.tech.Keys) {
            XAttribute techName = new XAttribute("techName", technologieName);
            XAttribute researched = new XAttribute("researched", researchScript.tech[technologieName].researched.ToString());
            XAttribute researchCost = new XAttribute("researchCost", researchScript.tech[technologieName].researchCost.ToString());
            XElement technologie = new XElement("techElement", researched, researchCost, techName);
            technologiesXML.Add(technologie);
        }
        save.Add(technologiesXML);

        //save creation
        File.WriteAllText(path + "/Save.xml", save.ToString());
        print("game saved");
    }

    /// <summary>
    /// Nothing happens when Save.xml is missing. Otherwise sections are restored in a fixed order:
    /// chunks come first, because hives, swarms and production sources look up chunk objects by
    /// position in map.chunks and map.chunksScripts. A missing element or attribute makes Element
    /// or Attribute return null, and reading .Value on it throws, which stops the load partway with
    /// earlier sections already applied.
    /// </summary>
    public void LoadGame() {

        if (File.Exists(path + "/Save.xml")) {
            //nacitani do int, float, XML etc.
            XElement save = XDocument.Parse(File.ReadAllText(path + "/Save.xml")).Element("save");
            // This MapManager is the parent of every recreated chunk and owns the position-keyed
            // chunk lookups that later sections use.
            var map = FindObjectOfType<MapManager>();

            //chunks
            XElement chunksXML = save.Element("chunks");
            // Each chunk is instantiated from the SandChunk prefab at its saved position under the
            // map object, and its fields are then overwritten from the attributes.
            foreach (XElement chunkXML in chunksXML.Elements("chunk")) {
                float x = float.Parse(chunkXML.Attribute("x").Value);
                float y = float.Parse(chunkXML.Attribute("y").Value);
                var chunk = Instantiate(Resources.Load<GameObject>("SandChunk"), new Vector3(x, y, 0f), Quaternion.identity, map.transform).GetComponent<Chunk>();

                chunk.rocksAmount = int.Parse(chunkXML.Attribute("rocksAmount").Value);
                chunk.rockAreasAverageSize = float.Parse(chunkXML.Attribute("rockAreasAverageSize").Value);
                chunk.bugsThreatLevel = int.Parse(chunkXML.Attribute("bugsThreatLevel").Value);
                chunk.neuronsAmount = int.Parse(chunkXML.Attribute("neuronsAmount").Value);
                chunk.hivesAmount = int.Parse(chunkXML.Attribute("hivesAmount").Value);
                chunk.metalsAmount = int.Parse(chunkXML.Attribute("metalsAmount").Value);
                chunk.landingZone = bool.Parse(chunkXML.Attribute("landingZone").Value);
                chunk.outpost = bool.Parse(chunkXML.Attribute("outpost").Value);
                chunk.visited = bool.Parse(chunkXML.Attribute("visited").Value);

                // Decoration choice: a chunk with any metals gets the metals source prefab and no
                // rocks. Otherwise rocks are bucketed, for example rocksAmount 3 gets
                // RocksOnChunk1, 7 gets RocksOnChunk2 and 12 gets RocksOnChunk3, while anything
                // above 15 gets no rocks object.
                if (chunk.metalsAmount == 0) {
                    if (chunk.rocksAmount <= 5) {
                        Instantiate(Resources.Load<GameObject>("OnChunkObjects/RocksOnChunk1"), chunk.gameObject.transform).transform.localPosition = Vector3.zero;
                    }
                    else if (chunk.rocksAmount <= 10) {
                        Instantiate(Resources.Load<GameObject>("OnChunkObjects/RocksOnChunk2"), chunk.gameObject.transform).transform.localPosition = Vector3.zero;
                    }
                    else if (chunk.rocksAmount <= 15) {
                        Instantiate(Resources.Load<GameObject>("OnChunkObjects/RocksOnChunk3"), chunk.gameObject.transform).transform.localPosition = Vector3.zero;
                    }
                }
                else {
                    Instantiate(Resources.Load<GameObject>("OnChunkObjects/MetalsSourceOnChunk"), chunk.gameObject.transform).transform.localPosition = Vector3.zero;
                }

                // Levels 1 to 5 load the ThreatLevel1 to ThreatLevel5 images. Levels 6 to 8 map to
                // hive neuron prefabs 1 to 3 by subtracting 5, for example level 7 loads
                // HiveNeuronsOnChunk2. Level 0, or anything outside 1 to 8, leaves bugsThreatImage
                // unassigned.
                if (chunk.bugsThreatLevel >= 1 && chunk.bugsThreatLevel <= 5) {
                    chunk.bugsThreatImage = Instantiate(Resources.Load<GameObject>("ThreatLevels/ThreatLevel" + chunk.bugsThreatLevel.ToString()), chunk.transform);
                    chunk.bugsThreatImage.transform.localPosition = Vector3.zero;
                } 
                else if (chunk.bugsThreatLevel >= 6 && chunk.bugsThreatLevel <= 8) {
                    chunk.bugsThreatImage = Instantiate(Resources.Load<GameObject>("OnChunkObjects/HiveNeuronsOnChunk" + (chunk.bugsThreatLevel - 5).ToString()), chunk.transform);
                    chunk.bugsThreatImage.transform.localPosition = Vector3.zero;
                }

                if (chunk.landingZone == true) {
                    var starterShip = Instantiate(Resources.Load<GameObject>("OnChunkObjects/ShipOnChunk"), chunk.transform);
                    starterShip.transform.localPosition = Vector3.zero;
                    // Instantiate appends "(Clone)" to the name, so it is reset here;
                    // ResaveStartChunk finds this object with GameObject.Find("ShipOnChunk").
                    starterShip.name = "ShipOnChunk";
                }

                if (chunk.outpost == true) {
                    var outpostOnChunk = Instantiate(Resources.Load<GameObject>("OnChunkObjects/OutpostOnChunk"), chunk.transform);
                    outpostOnChunk.transform.localPosition = Vector3.zero;
                    // Renamed for the same reason, so the outpost carries the plain prefab name
                    // instead of the clone suffix.
                    outpostOnChunk.name = "OutpostOnChunk";        
                }

                // Both lookups are keyed by the position with z set to 0. Later sections rebuild
                // the key from their own saved x and y, so those values must parse back to exactly
                // these coordinates for the lookup to find the chunk.
                map.chunks.Add(new Vector3(x, y, 0f), chunk.gameObject);
                map.chunksScripts.Add(new Vector3(x, y, 0f), chunk);
            }
            // Found by exact object name, so an object called GameProgress must exist in the
            // loaded scene.
            GameProgress gameProgress = GameObject.Find("GameProgress").GetComponent<GameProgress>();
            gameProgress.contaminatedChunks = int.Parse(save.Element("gameProgress").Attribute("contaminatedChunks").Value);
            gameProgress.shotsFired = int.Parse(save.Element("gameProgress").Attribute("shotsFired").Value);
            gameProgress.bugsKilled = int.Parse(save.Element("gameProgress").Attribute("killedBugs").Value);
            gameProgress.armoredBugsKilled = int.Parse(save.Element("gameProgress").Attribute("killedArmoredBugs").Value);
            gameProgress.samplesCollected = int.Parse(save.Element("gameProgress").Attribute("samplesCollected").Value);

            manager.difficulty = int.Parse(save.Element("game").Attribute("difficulty").Value);

            //hives map
            foreach (XElement hiveOnMapXML in save.Element("hivesOnMap").Elements("hiveOnMap")) {
                float x = float.Parse(hiveOnMapXML.Attribute("x").Value);
                float y = float.Parse(hiveOnMapXML.Attribute("y").Value);
                int age = int.Parse(hiveOnMapXML.Attribute("age").Value);
                int daysToSwarm = int.Parse(hiveOnMapXML.Attribute("daysToSwarm").Value);
                // The hive is placed at its own saved position but parented to the chunk object
                // stored under that same position in map.chunks.
                var hiveOnMap = Instantiate(Resources.Load<GameObject>("OnChunkObjects/HiveOnChunk"), new Vector3(x, y, 0f), Quaternion.identity, map.chunks[new Vector3(x, y, 0f)].transform).GetComponent<HiveOnMap>();
                // The name is reset to the plain prefab name, dropping the clone suffix.
                hiveOnMap.gameObject.name = "HiveOnChunk";

                hiveOnMap.age = age;
                hiveOnMap.daysToSwarm = daysToSwarm;
            }

            //bugs swarms
            foreach (XElement swarmXML in save.Element("bugsSwarms").Elements("bugsSwarm")) {
                float currentPositionX = float.Parse(swarmXML.Attribute("currentPositionX").Value);
                float currentPositionY = float.Parse(swarmXML.Attribute("currentPositionY").Value);
                Vector3 currentPosition = new Vector3(currentPositionX, currentPositionY, 0f);
                // Swarms are instantiated at their saved current position with no parent.
                var swarm = Instantiate(Resources.Load<GameObject>("Enemies/BugsSwarm"), currentPosition, Quaternion.identity).GetComponent<BugsSwarm>();

                int threatLevel = int.Parse(swarmXML.Attribute("threatLevel").Value);
                int refreshTargetTimer = int.Parse(swarmXML.Attribute("refreshTargetTimer").Value);
                float targetPositionX = float.Parse(swarmXML.Attribute("targetX").Value);
                float targetPositionY = float.Parse(swarmXML.Attribute("targetY").Value);

                // The swarm is registered on the chunk it currently sits on, keyed by
                // currentPosition.
                map.chunksScripts[currentPosition].bugsSwarm = swarm;
                swarm.targetPosition = new Vector3(targetPositionX, targetPositionY, 0f);
                swarm.attackChunk = bool.Parse(swarmXML.Attribute("attackChunk").Value);
                // Only an attacking swarm restores its attack direction. It also copies its threat
                // level onto the target chunk, marks that chunk as under attack and places the
                // attack marker at the target position, which must be a saved chunk position.
                if (swarm.attackChunk == true) {
                    Vector3 targetPosition = new Vector3(targetPositionX, targetPositionY, 0f);
                    float attackDirectionX = float.Parse(swarmXML.Attribute("attackDirectionX").Value);
                    float attackDirectionY = float.Parse(swarmXML.Attribute("attackDirectionY").Value);
                    swarm.attackDirection = new Vector3(attackDirectionX, attackDirectionY, 0f);
                    map.chunksScripts[targetPosition].bugsThreatLevel = threatLevel;
                    map.chunksScripts[targetPosition].underAttack = true;
                    swarm.attackImage = Instantiate(Resources.Load<GameObject>("AttackOnPlayerChunk"), targetPosition, Quaternion.identity);
                    swarm.attackImage.name = "AttackOnPlayerChunk";
                }

                swarm.currentPosition = currentPosition;
                // The saved level goes through SetThreatLevel rather than a direct field
                // assignment.
                swarm.SetThreatLevel(threatLevel);
                swarm.refreshTargetTimer = refreshTargetTimer;
                swarm.mapManager = map;
                // Called after every field above has been set; the saved nextWaypoint attributes
                // are not read, so the waypoint comes from this call.
                swarm.CalculateNextWaypoint();
            }

            //production sources
            var productionChunksXML = save.Element("metalsProductionChunks");
            foreach (var XMLchunk in productionChunksXML.Elements("metalsProductionChunk")) {
                float x = float.Parse(XMLchunk.Attribute("x").Value);
                float y = float.Parse(XMLchunk.Attribute("y").Value);
                int metalsProduction = int.Parse(XMLchunk.Attribute("metalsProduction").Value);
                int scienceProduction = int.Parse(XMLchunk.Attribute("scienceProduction").Value);
                // Production state is restored by adding a fresh ProductionChunk component to the
                // chunk object at the saved position, which is why the chunks section has to run
                // first.
                var productionChunk = map.chunks[new Vector3(x, y, 0f)].AddComponent<ProductionChunk>();
                productionChunk.metalsProduction = metalsProduction;
                productionChunk.scienceProduction = scienceProduction;
            }

            //player resources
            FindObjectOfType<MapControlPanel>().mapSize = int.Parse(save.Element("mapSize").Value);
            manager.metalsReserve = int.Parse(save.Element("resources").Attribute("metalsReserve").Value);
            manager.samplesReserve = int.Parse(save.Element("resources").Attribute("samplesReserve").Value);
            manager.scienceReserve = int.Parse(save.Element("resources").Attribute("scienceReserve").Value);
            // The three reserves are always restored. Income and research are taken from the file
            // only when continuing a game; otherwise those manager fields keep their current
            // values.
            if (manager.continueGame == true) {
                manager.metalsIncome = int.Parse(save.Element("resources").Attribute("metalsIncome").Value);
                manager.scienceResearch = int.Parse(save.Element("resources").Attribute("scienceResearch").Value); 
            }
            // The resources tab is refreshed only after the reserves have been set, so it shows
            // the loaded values.
            manager.mapUIManager.UpdateResourcesTab();

            //date
            manager.day = int.Parse(save.Element("date").Value);
            // The day button is initialized after manager.day has been restored.
            FindObjectOfType<SkipDayButton>().Initialize(manager);

            //tutorial
            var tutorial = FindObjectOfType<Tutorial>();
            var tutorialXML = save.Element("tutorial");
            tutorial.inGameOverall = bool.Parse(tutorialXML.Attribute("inGameOverall").Value);
            tutorial.inGameSecondaryWeapon = bool.Parse(tutorialXML.Attribute("inGameSecondaryWeapon").Value);
            tutorial.inGameMinimap = bool.Parse(tutorialXML.Attribute("inGameMinimap").Value);
            tutorial.mapOverall = bool.Parse(tutorialXML.Attribute("mapOverall").Value);
            tutorial.map2Overall = bool.Parse(tutorialXML.Attribute("map2Overall").Value);
            tutorial.map3Overall = bool.Parse(tutorialXML.Attribute("map3Overall").Value);
            tutorial.building = bool.Parse(tutorialXML.Attribute("building").Value);
            tutorial.building2 = bool.Parse(tutorialXML.Attribute("building2").Value);
            tutorial.landship = bool.Parse(tutorialXML.Attribute("landShip").Value);
            tutorial.energy = bool.Parse(tutorialXML.Attribute("energy").Value);

            //equipment
            var equipment = FindObjectOfType<EquipmentScript>();
            var equipmentXML = save.Element("equipment");
            equipment.equippedWeapon = equipmentXML.Attribute("equippedWeapon").Value;
            equipment.equippedSecondaryWeapon = equipmentXML.Attribute("equippedSecondaryWeapon").Value;

            //technologies research state
            var researchScript = FindObjectOfType<ResearchScript>();
            // The research dictionary is cleared and refilled only from the file, so any
            // technology not present in Save.xml is missing after the load.
            researchScript.tech.Clear();
            //technologiesXML
            var technologiesXML = save.Element("technologies");
            foreach (var techXML in technologiesXML.Elements("techElement")) {
                var techName = techXML.Attribute("techName").Value;
                bool techResearched = bool.Parse(techXML.Attribute("researched").Value);
                int techResearchCost = int.Parse(techXML.Attribute("researchCost").Value);
                researchScript.tech.Add(techName, new Technologie(techResearched, techResearchCost));
            }

            print("game loaded");
        }
    }

    //chunk saving

    public void SaveChunk() {
        // Writes the current scene's tagged objects to the file for
        // manager.enteredChunkCoordinates; for example, coordinates (3, -2) give ChunkX3Y-2.xml.
        // The name is rebuilt from ToString at every use, so LoadChunk finds the file only while
        // the entered coordinates are the same.
        if (File.Exists(path + "/ChunkX" + manager.enteredChunkCoordinates.x.ToString() + "Y" + manager.enteredChunkCoordinates.y.ToString() + ".xml")) {
            File.Delete(path + "/ChunkX" + manager.enteredChunkCoordinates.x.ToString() + "Y" + manager.enteredChunkCoordinates.y.ToString() + ".xml");
        }

        XElement save = new XElement("chunkSave");


        // Objects are gathered by tag across the whole scene, whatever their parent. Each keeps
        // only x, y and its GameObject name, and LoadChunk uses that name as the Resources path to
        // recreate obstacles.
        GameObject[] obstaclesOnChunk = GameObject.FindGameObjectsWithTag("Obstacle"); //obstacles save
        XElement obstaclesXML = new XElement("obstacles");
        for (int i = 0; i < obstaclesOnChunk.Length; i++) {
            XAttribute x = new XAttribute("x", obstaclesOnChunk[i].transform.position.x.ToString());
            XAttribute y = new XAttribute("y", obstaclesOnChunk[i].transform.position.y.ToString());
            XAttribute name = new XAttribute("name", obstaclesOnChunk[i].name);
            XElement obstacle = new XElement("obstacle", x, y, name);
            obstaclesXML.Add(obstacle);
        }
        save.Add(obstaclesXML);

        // LoadChunk reloads these from the PlayerStructures/ folder in Resources plus this name,
        // so each structure's name must be its prefab name there.
        GameObject[] playerStructuresOnChunk = GameObject.FindGameObjectsWithTag("PlayerObject"); //player structures save
        XElement playerStructuresXML = new XElement("playerStructures");
        for (int i = 0; i < playerStructuresOnChunk.Length; i++) {
            XAttribute x = new XAttribute("x", playerStructuresOnChunk[i].transform.position.x.ToString());
            XAttribute y = new XAttribute("y", playerStructuresOnChunk[i].transform.position.y.ToString());
            XAttribute name = new XAttribute("name", playerStructuresOnChunk[i].name);
            XElement playerStructure = new XElement("playerStructure", x, y, name);
            playerStructuresXML.Add(playerStructure);
        }
        save.Add(playerStructuresXML);

        // The name is stored, but LoadChunk always instantiates the MetalsSource prefab and only
        // applies the saved name to it.
        GameObject[] metalsSourcesOnChunk = GameObject.FindGameObjectsWithTag("Resource"); //metals sources save
        XElement metalsSourcesXML = new XElement("metalsSources");
        for (int i = 0; i < metalsSourcesOnChunk.Length; i++) {
            XAttribute x = new XAttribute("x", metalsSourcesOnChunk[i].transform.position.x.ToString());
            XAttribute y = new XAttribute("y", metalsSourcesOnChunk[i].transform.position.y.ToString());
            XAttribute name = new XAttribute("name", metalsSourcesOnChunk[i].name);
            XElement metalsSource = new XElement("metalsSource", x, y, name);
            metalsSourcesXML.Add(metalsSource);
        }
        save.Add(metalsSourcesXML);

        // Flat rocks, like obstacles, are recreated by loading the saved name as a Resources path.
        GameObject[] flatRocksOnChunk = GameObject.FindGameObjectsWithTag("FlatRock"); //flat rocks save
        XElement flatRocksXML = new XElement("flatRocks");
        for (int i = 0; i < flatRocksOnChunk.Length; i++) {
            XAttribute x = new XAttribute("x", flatRocksOnChunk[i].transform.position.x.ToString());
            XAttribute y = new XAttribute("y", flatRocksOnChunk[i].transform.position.y.ToString());
            XAttribute name = new XAttribute("name", flatRocksOnChunk[i].name);
            XElement flatRock = new XElement("flatRock", x, y, name);
            flatRocksXML.Add(flatRock);
        }
        save.Add(flatRocksXML);

        // The whole chunk file is written in one call under the same name that was deleted above.
        File.WriteAllText(path + "/ChunkX" + manager.enteredChunkCoordinates.x.ToString() + "Y" + manager.enteredChunkCoordinates.y.ToString() + ".xml", save.ToString());

        // When MissionResults.build is set, Save.xml is also patched with the new metal reserve
        // and the building and energy tutorial flags, and everything else in it is left as it was. This
        // step reads Save.xml, so that file must already exist.
        if (gameObject.GetComponent<MissionResults>().build == true) {
            // The main save is parsed into memory before the file is deleted, so its content is
            // kept and rewritten with only the three attributes below changed.
            XElement mainSave = XDocument.Parse(File.ReadAllText(path + "/Save.xml")).Element("save");
            File.Delete(path + "/Save.xml");

            mainSave.Element("resources").Attribute("metalsReserve").SetValue(manager.metalsReserve.ToString());

            // The Tutorial component is taken from the manager's own GameObject here, not found by
            // type as in SaveGame.
            var tutorial = manager.gameObject.GetComponent<Tutorial>();
            mainSave.Element("tutorial").Attribute("building").SetValue(tutorial.building.ToString());
            mainSave.Element("tutorial").Attribute("building2").SetValue(tutorial.building2.ToString());
            mainSave.Element("tutorial").Attribute("energy").SetValue(tutorial.energy.ToString());
            File.WriteAllText(path + "/Save.xml", mainSave.ToString());
        }

        print("chunk saved");
    }

    public void LoadChunk() {
        // When no file exists for the entered coordinates, nothing is created and the scene keeps
        // what it already has.
        if (File.Exists(path + "/ChunkX" + manager.enteredChunkCoordinates.x.ToString() + "Y" + manager.enteredChunkCoordinates.y.ToString() + ".xml")) {

            // The minimap is needed because player structures and metals sources are marked on it
            // as they are created.
            var minimap = FindObjectOfType<Minimap>();

            XElement save = XDocument.Parse(File.ReadAllText(path + "/ChunkX" + manager.enteredChunkCoordinates.x.ToString() + "Y" + manager.enteredChunkCoordinates.y.ToString() + ".xml")).Element("chunkSave");

            XElement obstaclesXML = save.Element("obstacles");
            foreach (XElement obstacle in obstaclesXML.Elements("obstacle")) {
                string name = obstacle.Attribute("name").Value;
                float x = float.Parse(obstacle.Attribute("x").Value);
                float y = float.Parse(obstacle.Attribute("y").Value);

                // The saved name doubles as the Resources path, so it must name a prefab relative
                // to a Resources folder. Resetting the name afterwards removes the clone suffix,
                // so a later SaveChunk writes the same path again.
                var obstacleObject = Instantiate(Resources.Load<GameObject>(name), new Vector3(x, y, 0f), Quaternion.identity);
                obstacleObject.name = name;
            }

            XElement playerStructuresXML = save.Element("playerStructures");
            foreach (XElement playerStructure in playerStructuresXML.Elements("playerStructure")) {
                string name = playerStructure.Attribute("name").Value;
                float x = float.Parse(playerStructure.Attribute("x").Value);
                float y = float.Parse(playerStructure.Attribute("y").Value);

                // Structures load from the PlayerStructures/ folder; the object keeps the bare
                // name, which SaveChunk writes back unchanged.
                var playerStructureObject = Instantiate(Resources.Load<GameObject>("PlayerStructures/" + name), new Vector3(x, y, 0f), Quaternion.identity);
                playerStructureObject.name = name;

                minimap.MarkPlayerStructure(playerStructureObject); 
            }

            XElement metalsSourcesXML = save.Element("metalsSources");
            foreach (XElement metalsSource in metalsSourcesXML.Elements("metalsSource")) {
                string name = metalsSource.Attribute("name").Value;
                float x = float.Parse(metalsSource.Attribute("x").Value);
                float y = float.Parse(metalsSource.Attribute("y").Value);

                // Every metals source uses the same prefab; the saved name is applied only as the
                // object's name.
                var source = Instantiate(Resources.Load<GameObject>("MetalsSource"), new Vector3(x, y, 0f), Quaternion.identity);
                source.name = name;

                // The minimap is marked with the source's position rather than the object itself.
                minimap.MarkMetalsSourceOnMap(source.transform.position);
            }

            XElement flatRocksXML = save.Element("flatRocks");
            foreach (XElement flatRock in flatRocksXML.Elements("flatRock")) {
                string name = flatRock.Attribute("name").Value;
                float x = float.Parse(flatRock.Attribute("x").Value);
                float y = float.Parse(flatRock.Attribute("y").Value);

                var flatRockObject = Instantiate(Resources.Load<GameObject>(name), new Vector3(x, y, 0f), Quaternion.identity);
                flatRockObject.name = name;
            }

        }

        // This runs whether or not a chunk file was found.
        print("chunk loaded");
    }

    public void ResaveStartChunk() {
        // Moves the chunk file saved under the fixed coordinates 1000, 1000 to the name for the
        // position of the object called ShipOnChunk; for example, a ship at (4, 7) gives
        // ChunkX4Y7.xml. The content is parsed and rewritten unchanged, and that object must exist
        // whenever the source file does.
        if (File.Exists(path + "/ChunkX1000Y1000.xml")) {
            Vector3 newChunkCoordinates = GameObject.Find("ShipOnChunk").transform.position;
            XElement saveFile = XDocument.Parse(File.ReadAllText(path + "/ChunkX1000Y1000.xml")).Element("chunkSave");
            File.WriteAllText(path + "/ChunkX" + newChunkCoordinates.x.ToString() + "Y" + newChunkCoordinates.y.ToString() + ".xml", saveFile.ToString());
            File.Delete(path + "/ChunkX1000Y1000.xml");
        }
    }

    //saves deleting
    public bool CheckSaves() { //zjisti, jestli existuji saves
        // Path is refreshed here so the check works before Start has run. Only the main save is
        // checked; chunk files don't count.
        path = Application.persistentDataPath;
        if (File.Exists(path + "/Save.xml")) {
            return true;
        }
        else { return false; }
    }

    public void DeleteSaves() {

        //main save
        if (File.Exists(path + "/Save.xml")) {
            File.Delete(path + "/Save.xml");
        }

        //chunks saves
        for (int i = -50; i < 50; i++) {
            for (int j = -50; j < 50; j++) {
                if (File.Exists(path + "/ChunkX" + i.ToString() + "Y" + j.ToString() + ".xml")) {
                    File.Delete(path + "/ChunkX" + i.ToString() + "Y" + j.ToString() + ".xml");
                }
            }
        }
    }

    //settings

    public void SaveSettings() {
        // Settings.xml holds only the dead bug detail flag and the music volume, stored as two
        // attributes on one element.
        if (File.Exists(path + "/Settings.xml")) {
            File.Delete(path + "/Settings.xml");
        }

        var settings = FindObjectOfType<Settings>();
        XAttribute deadBugDetails = new XAttribute("deadBugsDetails", settings.detailedDeadBugs.ToString());
        XAttribute musicVolume = new XAttribute("musicVolume", settings.musicVolume.ToString());
        XElement settingsSave = new XElement("settingsSave", deadBugDetails, musicVolume);

        File.WriteAllText(path + "/Settings.xml", settingsSave.ToString());
    }

    public void LoadSettings() {
        // When no settings file exists, defaults are applied (detailed dead bugs on, volume 0.25)
        // and written out, so the next call takes this first branch instead.
        if (File.Exists(path + "/Settings.xml")) {
            XElement settings = XDocument.Parse(File.ReadAllText(path + "/Settings.xml")).Element("settingsSave");
            Settings settingsScript = FindObjectOfType<Settings>();
            bool detailedDeadBugs = bool.Parse(settings.Attribute("deadBugsDetails").Value);
            float musicVolume = float.Parse(settings.Attribute("musicVolume").Value);
            settingsScript.detailedDeadBugs = detailedDeadBugs;
            settingsScript.musicVolume = musicVolume;
        }
        else {
            var settingsScript = FindObjectOfType<Settings>();
            settingsScript.detailedDeadBugs = true;
            settingsScript.musicVolume = 0.25f;
            // true.ToString gives "True", the same form SaveSettings writes and bool.Parse reads
            // back.
            XAttribute deadBugDetails = new XAttribute("deadBugsDetails", true.ToString());
            XAttribute musicVolume = new XAttribute("musicVolume", 0.25f.ToString());
            XElement settingsSave = new XElement("settingsSave", deadBugDetails, musicVolume);

            File.WriteAllText(path + "/Settings.xml", settingsSave.ToString());
        }
    }

    public void RemovePlayerStructuresFromChunkSave(Vector3 coordinate) {
        // Empties the playerStructures element in the given chunk's file but keeps the element
        // itself, so LoadChunk still finds it and simply creates no structures; other sections
        // stay as saved. If the file is missing, nothing changes.
        if (File.Exists(path + "/ChunkX" + coordinate.x.ToString() + "Y" + coordinate.y.ToString() + ".xml")) {
            XElement save = XDocument.Parse(File.ReadAllText(path + "/ChunkX" + coordinate.x.ToString() + "Y" + coordinate.y.ToString() + ".xml")).Element("chunkSave");
            XElement playerStructures = save.Element("playerStructures");
            playerStructures.RemoveNodes();
            File.WriteAllText(path + "/ChunkX" + coordinate.x.ToString() + "Y" + coordinate.y.ToString() + ".xml", save.ToString());
        }
    }

    //equipment

    public void SaveEquipment() {
        // Save.xml must already exist, since File.ReadAllText throws when it is missing. Only the
        // two equipment attributes change; the rest of the file is parsed into memory before the
        // delete and then rewritten.
        var equipment = FindObjectOfType<EquipmentScript>();
        XElement save = XDocument.Parse(File.ReadAllText(path + "/Save.xml")).Element("save");
        File.Delete(path + "/Save.xml");
        save.Element("equipment").Attribute("equippedWeapon").SetValue(equipment.equippedWeapon);
        save.Element("equipment").Attribute("equippedSecondaryWeapon").SetValue(equipment.equippedSecondaryWeapon);
        File.WriteAllText(path + "/Save.xml", save.ToString());
    }

    //research

    public void SaveResearch() {
        // Builds the technologies element the same way SaveGame does, then swaps it into the
        // existing Save.xml with ReplaceWith, so a technology removed from the dictionary also
        // disappears from the file. Save.xml must already contain a technologies element.
        var researchScript = FindObjectOfType<ResearchScript>();

        XElement technologiesXML = new XElement("technologies");
        foreach (var technologieName in researchScript.tech.Keys) {
            XAttribute techName = new XAttribute("techName", technologieName);
            XAttribute researched = new XAttribute("researched", researchScript.tech[technologieName].researched.ToString());
            XAttribute researchCost = new XAttribute("researchCost", researchScript.tech[technologieName].researchCost.ToString());
            XElement technologie = new XElement("techElement", researched, researchCost, techName);
            technologiesXML.Add(technologie);
        }

        XElement save = XDocument.Parse(File.ReadAllText(path + "/Save.xml")).Element("save");
        File.Delete(path + "/Save.xml");
        save.Element("technologies").ReplaceWith(technologiesXML);
        File.WriteAllText(path + "/Save.xml", save.ToString());
    }
}
