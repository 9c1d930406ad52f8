using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

/// <summary>
/// This is the main script that manages the entire game
/// </summary>
public class GameManager : MonoBehaviour {
    private bool original; //if there is only one script and nothing was found - it becomes an original script
    public bool newGame; //a flag, that says if the newGame button was pressed or not - setting up the entire game a new way
    public bool playerChunksUnderAttack; //a flag, that says if there is at least one chunk that is allied and alien attacks it
    public bool continueGame; //a flag that says if the player was on the map or if he logged in and just need to load everything
    private bool returnToMenu; //a flag that says if the player is returning to menu, so it needs to play music
    public int difficulty; //a difficulty that is set on "new game"

    //resourses
    public int day; //the day in the game
    public int metalsReserve; //how many metals are there
    public int metalsIncome; //how many metals are gained each day, calculated each time something is build/destroyed
    public int samplesReserve; //these are spent to do research and also can be spent on metals
    public int scienceReserve; //current reserve of science that is also used to discover new technologies
    public int scienceResearch; //how many points are gained for research each day, calculated each time something is build/destroyed

    public Vector3 enteredChunkCoordinates; //coordinates of the chunk that was entered last time
    public Vector3 attackDirection; //A direction from which enter chunk is attacked by bugs
    public int mapSeed; //all the randomness with chunks, asteroids, etc. is based on seed
    public Vector3 playerPosition; //in case of shutting the game when played place - it will calculate coordinates of a chunk, and respawn player in this position

    public MapUIManager mapUIManager;
    public UIManager uimanager;
    public MapManager mapManager;
    public HeightsGenerator heightsGenerator;
    public LevelGenerator levelGenerator;
    public SaveSystem saveSystem;
    public Chunk enteringChunk; //a chunk that the player will enter on the Work scene

    public GameObject player;
    public Dictionary<Vector3, MapChunk> chunks = new Dictionary<Vector3, MapChunk>();
    public EquipmentScript equipmentScript;

    //================================SETTINGS AND MAIN=====================================//

    private void Start() {
        // Caps rendering at 60 frames per second for every scene, since this object persists
        // across loads.
        Application.targetFrameRate = 60;
        // Runs before DontDestroyOnLoad so a duplicate manager coming back with the menu scene can
        // remove itself instead of surviving alongside the first one.
        CheckForOther();
        DontDestroyOnLoad(this);

        AudioSource theSource = GameObject.Find("Music").GetComponent<AudioSource>();
        theSource.clip = Resources.Load<AudioClip>("BackgroundMusic/1");
        theSource.Play();

        saveSystem.LoadSettings();
    }

    /// <summary>
    /// Every scene load passes through here, so scene-specific references (UI managers, generators)
    /// are looked up again each time because the old ones were destroyed with the previous scene.
    /// </summary>
    private void OnLevelWasLoaded() {
        // Pause menus set timeScale to zero; a new scene must always start running at normal
        // speed.
        Time.timeScale = 1;
        player = GameObject.Find("Player");

        if (SceneManager.GetActiveScene().name == "WorkScene") {
            Quaternion stormRotation = new Quaternion();
            stormRotation.eulerAngles = new Vector3(UnityEngine.Random.Range(0.0f, 360.0f), -90, -90);
            GameObject.Find("DustStormMobile").transform.rotation = stormRotation;
            uimanager = GameObject.Find("UIManager").GetComponent<UIManager>();

            levelGenerator = GameObject.Find("LevelGenerator").GetComponent<LevelGenerator>();
            
            if (newGame) {
                NewGame();
            } else {
                EnteredArea();
            }
            // Called only after the level is built or loaded, so the loading screen hides a
            // finished area.
            GameObject.Find("UIManager").GetComponent<UIManager>().LoadingFinished();
        } else if (SceneManager.GetActiveScene().name == "MapScene") {
            FindObjectOfType<MusicScript>().TurnMusicOn(FindObjectOfType<Settings>().musicVolume, Resources.Load<AudioClip>("BackgroundMusic/1"));

            Quaternion stormRotation = new Quaternion();
            stormRotation.eulerAngles = new Vector3(UnityEngine.Random.Range(0.0f, 360.0f), -90, -90);
            GameObject.Find("DustStormMobile").transform.rotation = stormRotation;

            heightsGenerator = GameObject.Find("MapManager").GetComponent<HeightsGenerator>();
            mapManager = FindObjectOfType<MapManager>();

            mapUIManager = FindObjectOfType<MapUIManager>();
            mapUIManager.manager = this;
            mapUIManager.InitialiseResources();

            mapUIManager.LoadingFinished();

            // A new game reaches the map only after the landing mission on the work scene, so the
            // map is generated here rather than loaded.
            if (newGame) {
                NewGameOnMap();
                mapManager.RefreshMap();
                GameObject.Find("CameraPoint").transform.position = GameObject.Find("ShipOnChunk").transform.position;
            } else {
                // The save must be loaded before MissionResult, because the results are applied to
                // chunks that exist only after loading.
                saveSystem.LoadGame();
                // Continuing from the menu brings no mission results, so MissionResult is skipped
                // exactly once and the flag is cleared.
                if (continueGame) {
                    continueGame = false;
                } else {
                    MissionResult();
                }
                mapManager.RefreshMap();
                GameObject.Find("CameraPoint").transform.position = enteredChunkCoordinates;
            }

            FindObjectOfType<SkipDayButton>().Initialize(this);

            // This overrides the camera position set in either branch above, so the camera always
            // starts on the ship.
            GameObject.Find("CameraPoint").transform.position = GameObject.Find("ShipOnChunk").transform.position;
            // Saving after mission results are applied keeps the stored campaign in step with the
            // day that may have just passed.
            saveSystem.SaveGame();
        } else if (SceneManager.GetActiveScene().name == "MainMenu") {
            AudioSource theSource = GameObject.Find("Music").GetComponent<AudioSource>();
            theSource.clip = Resources.Load<AudioClip>("BackgroundMusic/1");
            theSource.Play();

            if (returnToMenu) {
                returnToMenu = false;
                GameObject.Find("MainMenuManager").GetComponent<MainMenuManager>().FinishedLoading();
            }
            // A mission left for the menu brings no results to the next one.
            Destroy(GetComponent<MissionResults>());
        }
        // Forces a collection after each load, so garbage from the previous scene is freed.
        GC.Collect();
    }

    //============================SCENES=================================//

    //go from map to work
    public void EnterArea() {
        saveSystem.SaveGame();
        SaveEnteringChunk();
        mapUIManager.StartLoading();
        // The one second delay lets the loading animation start before the scene load runs.
        Invoke("LoadWorkScene", 1f);
    }

    //go from map to work
    public void EnterBuildingInArea() {
        // Building in a new area costs at least 100 metals; an area already visited can be entered
        // for free.
        if (metalsReserve >= 100 || mapManager.selectedChunk.GetComponent<Chunk>().visited) {
            saveSystem.SaveGame();
            SaveEnteringChunk();
            mapUIManager.StartLoading();
            Invoke("LoadWorkScene", 1f);
        } else {
            mapUIManager.ShowNotEnoughMetals();
        }
    }

    //go from map to work when its defended
    public void EnterDefendArea() {
        saveSystem.SaveGame();
        SaveEnteringChunk();
        mapUIManager.StartLoading();
        Invoke("LoadWorkScene", 1f);
    }

    //if the level was loaded not for a new game, but just an entering area
    public void EnteredArea() {
        // Ordered first so the minimap constant is ready before either the loaded or the generated
        // level uses it.
        FindObjectOfType<Minimap>().CalculateMinimapConstant();

        if (enteringChunk.visited) {
            saveSystem.LoadChunk();
        } else {
            // Rock sizes span the average minus 5 to the average plus 5, with the upper bound
            // clamped to 2..20; for an average of 12 the range is 7..17.
            levelGenerator.GenerateSandRocksLevel(enteringChunk.rockAreasAverageSize - 5,
                Mathf.Clamp(enteringChunk.rockAreasAverageSize + 5, 2, 20),
                enteringChunk.rocksAmount,
                enteringChunk.metalsAmount,
                enteringChunk.bugsThreatLevel); //generate new level. acsess data from the chunk
        }

        GameObject.Find("CameraHolder").GetComponent<CameraFollow>().target = GameObject.Find("cameraPoint").transform;

        if (enteringChunk.bugsThreatLevel > 0) {
            FindObjectOfType<DroneControl>().InitialiseWeapons(equipmentScript.equippedWeapon, equipmentScript.equippedSecondaryWeapon);
            FindObjectOfType<PlayerHealth>().Setup(difficulty);

            levelGenerator.GetComponent<BugsSpawner>().player = GameObject.Find("Player").transform;

            // Reseeds from the clock so battle music is not fixed by the map seed used earlier.
            UnityEngine.Random.InitState(DateTime.Now.Millisecond);
            // Picks a battle track by number from the BattleMusic folder.
            FindObjectOfType<MusicScript>().TurnMusicOn(FindObjectOfType<Settings>().musicVolume, Resources.Load<AudioClip>("BattleMusic/" + RandomGenerator.RandomInt(1, 5).ToString()));


            FindObjectOfType<Minimap>().Initialize(GameObject.Find("Player").transform);

            if (enteringChunk.underAttack) {
                Turret[] turrets = FindObjectsOfType<Turret>();
                if (turrets.Length > 0) {
                    for (int i = 0; i < turrets.Length; i++) {
                        turrets[i].Initialise();
                        turrets[i].gameObject.SendMessage("TurnOn");
                    }
                }
                uimanager.ShowControls();
                // Bugs come from the side opposite the swarm's stored attack direction, which
                // SaveEnteringChunk copies.
                levelGenerator.GetComponent<BugsSpawner>().StartDefend(-attackDirection, enteringChunk.bugsThreatLevel);
                // MissionResults lives on this persistent object so the mission outcome survives
                // the switch back to the map scene.
                gameObject.AddComponent<MissionResults>().defend = true;

                FindObjectOfType<PowerManagement>().CalculatePower(true);
            } else {
                uimanager.ShowControls();
                levelGenerator.GetComponent<BugsSpawner>().StartEncounter(enteringChunk.bugsThreatLevel);
                gameObject.AddComponent<MissionResults>().fight = true;
            }
        } else {
            GetComponent<Tutorial>().Invoke("ShowBuildingTutorial", 2);

            FindObjectOfType<MusicScript>().TurnMusicOn(FindObjectOfType<Settings>().musicVolume, Resources.Load<AudioClip>("BackgroundMusic/1"));
            // A bugs threat level of 0 means a building mission, so the drone is hidden and the
            // camera follows a new empty point at the origin.
            GameObject.Find("Player").SetActive(false);

            GameObject cameraPoint = new GameObject("cameraPoint");
            FindObjectOfType<Minimap>().Initialize(cameraPoint.transform);
            uimanager.ShowMinimap();

            cameraPoint.transform.position = Vector3.zero;
            GameObject.Find("Camera").transform.position = Vector3.zero;
            GameObject.Find("Camera").GetComponent<Camera>().orthographicSize = 7;
            GameObject.Find("Camera").GetComponentInParent<CameraFollow>().target = cameraPoint.transform;

            gameObject.AddComponent<MissionResults>().build = true;

            GameObject build = Instantiate(Resources.Load<GameObject>("Screens/BuildScreen"),
                Vector3.zero, 
                Quaternion.identity, 
                GameObject.Find("Canvas").GetComponent<Transform>());
            build.name = "BuildScreen";
            build.transform.SetAsFirstSibling();
            build.GetComponent<RectTransform>().localPosition = Vector3.zero;
            uimanager.building = build.GetComponent<Animator>(); //the ui manager is used for buttons here.

            BlueprintMovePanel panel = FindObjectOfType<BlueprintMovePanel>();
            panel.cameraPoint = cameraPoint.transform;
            
            BuildingCosts costsScript = (Instantiate(Resources.Load<GameObject>("BuildingCosts"))).GetComponent<BuildingCosts>();

            var buildingScript = gameObject.AddComponent<BuildingScript>();
            buildingScript.costs = costsScript;
            buildingScript.uimanager = uimanager; //blueprint building placement is also going to happen on the Workscene
            buildingScript.manager = this;
            buildingScript.movePanel = panel;
            buildingScript.InitialiseResourcesPanel();

            // Only chunks with an outpost or landing zone offer the full building categories;
            // anywhere else the first build is forced to be an outpost.
            if (enteringChunk.outpost || enteringChunk.landingZone) {
                uimanager.ShowBuildingCategories();
            } else {
                buildingScript.BuildOutpost();
            }
        }

        // The temporary Chunk added in SaveEnteringChunk is removed once the area has been set up
        // from it.
        Destroy(GetComponent<Chunk>());
    }

    public void ExitChunk() {
        saveSystem.SaveChunk();
        SceneManager.LoadScene("MapScene");
    }
    //=======================================================

    /**
     * a small function that checks if the game manager script is original
     * and if not - destroys it
     */ 
    public void CheckForOther() {
        // The first manager marks itself original; any later copy finds that original and destroys
        // its own game object.
        if (FindObjectsOfType<GameManager>().Length == 1) {
            original = true;
        } else {
            foreach (GameManager item in FindObjectsOfType<GameManager>()) {
                if (item.original == true && item != this) {
                    Destroy(gameObject);
                }
            }
        }
    }


    //==============================MENU BUTTONS============================//

    public void StartNewGame(int diff) {
        newGame = true;
        difficulty = diff;
        // Old saves are deleted first so that no stale chunk data is loaded during the new game.
        saveSystem.DeleteSaves();

        GameObject.Find("MainMenuManager").GetComponent<MainMenuManager>().OpenLoading();

        // A new game starts on the work scene with the landing mission, not on the map.
        Invoke("LoadWorkScene", 1f);
    }

    public void ContinueGame() {
        newGame = false;
        continueGame = true;

        GameObject.Find("MainMenuManager").GetComponent<MainMenuManager>().OpenLoading();

        Invoke("LoadMapScene", 1f);
    }

    private void LoadMapScene() {
        SceneManager.LoadScene("MapScene");
    }

    private void LoadWorkScene() {
        SceneManager.LoadScene("WorkScene");
    }

    public void ReturnToMenu() {
        Time.timeScale = 1;
        returnToMenu = true;
        SceneManager.LoadScene("MainMenu");
    }

    //=============================================MAP MANAGEMENT================================//

    public void PassDay() {
        //check if any chunk is under attack
        bool anyChunkIsUnderAttack = false;
        // The day cannot pass while any chunk is under attack; the camera moves to the first such
        // chunk instead.
        foreach (Vector3 coord in mapManager.chunksScripts.Keys) {
            if (mapManager.chunksScripts[coord].underAttack) {
                anyChunkIsUnderAttack = true;
                GameObject.Find("CameraPoint").transform.position = mapManager.chunksScripts[coord].gameObject.transform.position;
                break;
            }
        }

        if (!anyChunkIsUnderAttack) {
            day += 1;

            metalsReserve += metalsIncome;
            // Science converts samples one for one, capped by what is left. With 30 samples and a
            // research of 50, science gains 30 and samples drop to 0.
            if (samplesReserve > scienceResearch) {
                samplesReserve -= scienceResearch;
                scienceReserve += scienceResearch;
            } else {
                scienceReserve += samplesReserve;
                samplesReserve = 0;
            }


            mapUIManager.UpdateResourcesTab();

            HiveOnMap[] allHivesOnMap = FindObjectsOfType<HiveOnMap>();

            for (int i = 0; i < allHivesOnMap.Length; i++) {
                allHivesOnMap[i].DayPassed();
            }

            BugsSwarm[] allBugsSwarms = FindObjectsOfType<BugsSwarm>();

            // All swarms move before any of them picks its next waypoint, so each choice sees the
            // positions after every swarm has moved.
            for (int i = 0; i < allBugsSwarms.Length; i++) {
                allBugsSwarms[i].MoveToNextWaypoint();
            }
            for (int i = 0; i < allBugsSwarms.Length; i++) {
                allBugsSwarms[i].CalculateNextWaypoint();
            }
        }
    }

    //if the game was loaded after the title scene for new game
    private void NewGame() {
        FindObjectOfType<DroneControl>().InitialiseWeapons("carabine", "electricShocker");
        equipmentScript.equippedWeapon = "carabine";
        equipmentScript.equippedSecondaryWeapon = "electricShocker";
        FindObjectOfType<PlayerHealth>().Setup(difficulty);

        FindObjectOfType<Minimap>().Initialize(GameObject.Find("Player").transform);

        MissionResults missionResults = gameObject.AddComponent<MissionResults>();
        missionResults.defend = true;
        // The landing mission counts as a defence that gives the start chunk a metals income of 5.
        missionResults.chunkMetalsIncome = 5;

        levelGenerator.LandingZone();

        GameObject landShipScreen = Instantiate(Resources.Load<GameObject>("Screens/LandShipScreen"), 
            Vector3.zero, 
            Quaternion.identity, 
            GameObject.Find("Canvas").GetComponent<Transform>());
        landShipScreen.name = "LandShipScreen";
        landShipScreen.transform.SetAsFirstSibling();
        landShipScreen.GetComponent<RectTransform>().localPosition = Vector3.zero;
        
        LandShipScript script = gameObject.AddComponent<LandShipScript>();
        script.anim = landShipScreen.GetComponent<Animator>();

        Quaternion stormRotation = new Quaternion();
        stormRotation.eulerAngles = new Vector3(UnityEngine.Random.Range(0.0f, 360.0f), -90, -90);
        GameObject.Find("DustStormMobile").transform.rotation = stormRotation;

        // A coordinate set far outside the map, so that nothing matches it before the player
        // enters a chunk.
        enteredChunkCoordinates = new Vector3(1000, 1000, 0);
    }

    //if its a new game - generate new map, set up all the variables to default
    private void NewGameOnMap() {
        day = 1;
        GetComponent<ResearchScript>().InitialiseTechnologies();
        GetComponent<Tutorial>().Invoke("ShowMapOverallTutorial", 1.7f);
        GetComponent<Tutorial>().Invoke("ShowMap2OverallTutorial", 1.8f);

        // Seeds the new map from the clock so that every new game gets a different map.
        UnityEngine.Random.InitState(DateTime.Now.Millisecond);
        heightsGenerator.manager = this;
        FindObjectOfType<MapControlPanel>().SetMapSize(2);

        // Destroy takes effect at the end of the frame, so the MissionResults read below is still
        // the landing mission's, and the resources it reports are counted.
        Destroy(GetComponent<MissionResults>());

        mapManager.GenerateNewMap();
        saveSystem.ResaveStartChunk();

        // Starting reserves for every new game; the chunk incomes are added afterwards by
        // RecalculateIncome.
        metalsReserve = 280;
        scienceReserve = 0;
        samplesReserve = 0;

        MissionResults missionResults = GetComponent<MissionResults>();
        samplesReserve += missionResults.samplesCollected;

        GameProgress gp = FindObjectOfType<GameProgress>();
        gp.bugsKilled += missionResults.bugsKilled;
        gp.armoredBugsKilled += missionResults.armoredBugsKilled;
        gp.samplesCollected += missionResults.samplesCollected;
        gp.shotsFired += missionResults.shotsFired;

        RecalculateIncome();

        mapUIManager.manager = this;
        mapUIManager.InitialiseResources();
        mapUIManager.UpdateResourcesTab();

        saveSystem.SaveGame();
        saveSystem.SaveEquipment();

        // Cleared last, after saving, so that everything above still runs in new game mode.
        newGame = false;
    }

    public void GoToMap() {
        // During the landing mission only a successful defence leads on to the map; a failed
        // landing sends the player back to the main menu.
        if (!newGame || GetComponent<MissionResults>().sucsesfullyDefended) {
            Time.timeScale = 1;
            saveSystem.SaveChunk();
            uimanager.HideMinimap();
            uimanager.StartLoading();
            Invoke("LoadMap", 1.0f);
        } else {
            Time.timeScale = 1;
            returnToMenu = true;
            uimanager.StartLoading();
            Invoke("LoadMainMenu", 1.0f);
        }
    }

    private void LoadMap() {
        SceneManager.LoadScene("MapScene");
    }

    public void GoToMainMenu() {
        returnToMenu = true;

        if (SceneManager.GetActiveScene().name == "WorkScene") {
            uimanager.StartLoading();
        } else if (SceneManager.GetActiveScene().name == "MapScene") {
            mapUIManager.StartLoading();
        }
        Invoke("LoadMainMenu", 2);
    }

    private void LoadMainMenu() {
        SceneManager.LoadScene("MainMenu");
    }

    //this calculates the MissionResults scrip that keeps all of the result data even if the scene was changed
    //most of the budget management happens here
    private void MissionResult() {
        MissionResults mr = GetComponent<MissionResults>();
        GameProgress gp = GameObject.Find("GameProgress").GetComponent<GameProgress>();
        gp.bugsKilled += mr.bugsKilled;
        gp.armoredBugsKilled += mr.armoredBugsKilled;
        gp.samplesCollected += mr.samplesCollected;
        gp.shotsFired += mr.shotsFired;
        
        // Exactly one of fight, build or defend is handled, in this order of priority.
        if (mr.fight) {
            samplesReserve += mr.samplesCollected;

            // Clearing a chunk removes its threat and lowers the contaminated count; victory comes
            // when the main hive falls or the count reaches zero.
            if (mr.sectorCleared) {
                Chunk enteredChunk = mapManager.chunks[enteredChunkCoordinates].GetComponent<Chunk>();
                enteredChunk.bugsThreatLevel = 0;
                enteredChunk.neuronsAmount = 0;
                Destroy(enteredChunk.bugsThreatImage);

                if (mr.hiveDestroyed) { //game ending #1 - destroyed the main hive
                    gp.contaminatedChunks = 0;
                    mapUIManager.ShowGameFinished(MapUIManager.GameEnding.ColonisationSucsessfull);  
                } else { //game ending #2 - a simple sector was cleared
                    gp.contaminatedChunks -= 1;
                    if (gp.contaminatedChunks <= 0) {
                        mapUIManager.ShowGameFinished(MapUIManager.GameEnding.ColonisationSucsessfull);
                    }
                }
            }

            // Fight and build missions each use up a day; a defence does not.
            PassDay();
        } else if (mr.build) {
            if (mr.outpost) {
                Chunk enteredChunk = mapManager.chunksScripts[enteredChunkCoordinates];

                enteredChunk.outpost = true;
                enteredChunk.visited = true;
                Instantiate(Resources.Load<GameObject>("OnChunkObjects/OutpostOnChunk"), enteredChunk.transform).transform.localPosition = Vector3.zero;
            }

            // Production is only stored when the building mission left the chunk producing
            // something.
            if (mr.chunkMetalsIncome > 0 || mr.chunkScienceIncome > 0) {
                ProductionChunk pc = mapManager.chunks[enteredChunkCoordinates].GetComponent<ProductionChunk>();
                if (pc) {
                    pc.metalsProduction = mr.chunkMetalsIncome;
                    pc.scienceProduction = mr.chunkScienceIncome;
                } else {
                    pc = mapManager.chunks[enteredChunkCoordinates].AddComponent<ProductionChunk>();
                    pc.metalsProduction = mr.chunkMetalsIncome;
                    pc.scienceProduction = mr.chunkScienceIncome;
                }
            }

            Destroy(GetComponent<BuildingScript>());

            PassDay();
        } else if (mr.defend) {
            samplesReserve += mr.samplesCollected;

            // Whatever the outcome, the attack marker is removed and the chunk is no longer under
            // attack.
            Destroy(mapManager.chunksScripts[enteredChunkCoordinates].bugsSwarm.attackImage);
            mapManager.chunksScripts[enteredChunkCoordinates].underAttack = false;

            if (mr.sucsesfullyDefended && !newGame) {
                mapManager.chunksScripts[enteredChunkCoordinates].bugsThreatLevel = 0;
                Destroy(mapManager.chunksScripts[enteredChunkCoordinates].bugsThreatImage);

                DestroyImmediate(mapManager.chunksScripts[enteredChunkCoordinates].bugsSwarm.gameObject);
                mapManager.chunksScripts[enteredChunkCoordinates].bugsSwarm = null;
            } else if (mr.shipDestroyed) {
                mapUIManager.ShowGameFinished(MapUIManager.GameEnding.ColonisationFailed);
            } else if (mr.outpostDestroyed) {
                // On a lost outpost the swarm ends its attack and picks a new target, and the
                // player's saved structures on the chunk are wiped.
                mapManager.chunksScripts[enteredChunkCoordinates].bugsSwarm.attackChunk = false;
                mapManager.chunksScripts[enteredChunkCoordinates].bugsSwarm.CalculateNextWaypoint();
                mapManager.chunksScripts[enteredChunkCoordinates].outpost = false;

                Destroy(mapManager.chunksScripts[enteredChunkCoordinates].GetComponentInChildren<Radar>().gameObject);
                saveSystem.RemovePlayerStructuresFromChunkSave(enteredChunkCoordinates);
            }


            // A defence may have destroyed buildings, so production is updated or removed to match
            // what survived.
            ProductionChunk pc = mapManager.chunks[enteredChunkCoordinates].GetComponent<ProductionChunk>();
            if (pc) {
                if (mr.chunkMetalsIncome > 0 || mr.chunkScienceIncome > 0) {
                    pc.metalsProduction = mr.chunkMetalsIncome;
                    pc.scienceProduction = mr.chunkScienceIncome;
                } else {
                    DestroyImmediate(pc);
                }
            }
        }

        // Runs after any ProductionChunk changes so that the income totals match them.
        RecalculateIncome();
        mapUIManager.UpdateResourcesTab();

        // Only after a mission on the chunk at the origin is the third map tutorial shown.
        if (enteredChunkCoordinates == new Vector3(0, 0, 0)) {
            print("fuck");
            GetComponent<Tutorial>().Invoke("ShowMap3OverallTutorial", 1.5f);
        }

        // Removed so that the next scene load does not apply these results again.
        Destroy(mr);
    }

    //goes through every chunk that has the ProductionChunk script
    //and calculates total resources that they produce
    public void RecalculateIncome() {
        // Recomputed from scratch each time, so a chunk that has lost production stops counting at
        // once.
        metalsIncome = 0;
        scienceResearch = 0;

        ProductionChunk[] productionChunks = FindObjectsOfType<ProductionChunk>();
        for (int i = 0; i < productionChunks.Length; i++) {
            metalsIncome += productionChunks[i].metalsProduction;
            scienceResearch += productionChunks[i].scienceProduction;
        }
    }
    //==============================================================================================================

    /**
     * A chunk that the drone will enter is born as scene changes
     * and has a script that indicates where all of the asteroids are
     */
    public void SaveEnteringChunk() {
        // The selected map chunk is destroyed with the map scene, so its values are copied into a
        // Chunk on this persistent object.
        Chunk chunkCopy = new Chunk();
        mapManager.selectedChunk.GetComponent<Chunk>().MakeCopy(chunkCopy);

        enteringChunk = gameObject.AddComponent<Chunk>();
        enteringChunk.rockAreasAverageSize = chunkCopy.rockAreasAverageSize;
        enteringChunk.rocksAmount = chunkCopy.rocksAmount;
        enteringChunk.bugsThreatLevel = chunkCopy.bugsThreatLevel;
        enteringChunk.outpost = chunkCopy.outpost;
        enteringChunk.landingZone = chunkCopy.landingZone;
        enteringChunk.underAttack = chunkCopy.underAttack;
        enteringChunk.visited = chunkCopy.visited;
        enteringChunk.metalsAmount = chunkCopy.metalsAmount;

        // Only chunks with a swarm have an attack direction; otherwise the previous value is kept.
        if (chunkCopy.bugsSwarm) {
            attackDirection = chunkCopy.bugsSwarm.attackDirection;
        }

        enteredChunkCoordinates = mapManager.selectedChunk.transform.position;
    }

    //handles the death of the drone depending on the current mission
    public void PlayerDied() {
        // In the landing mission the drone's death ends the mission; in a defence the drone is
        // restored and the fight goes on.
        if (newGame) {
            uimanager.Invoke("MissionFinished", 0.7f);
            FindObjectOfType<BugsSpawner>().DeactivateAllBugs();
        } else {
            MissionResults mr = GetComponent<MissionResults>();
            if (mr.fight) {
                mr.droneDestroyed = true;
                FindObjectOfType<BugsSpawner>().DeactivateAllBugs();
                uimanager.Invoke("MissionFinished", 0.7f);
            } else if (mr.defend) {
                FindObjectOfType<PlayerHealth>().Reset();
            }
        }
    }
}
