/*
 * Runs building placement. BuildBuilding checks metals and power, then spawns a blueprint at the
 * camera point that the move panel can reposition. Build commits it, and CancelBuild discards it.
 * Committing deducts metals, removes obstacles under the footprint, spawns the structure and its
 * particles, and refreshes the metals and power labels. The building flag stops a second blueprint
 * from starting while one is pending.
 */
using UnityEngine;
using UnityEngine.UI;

public class BuildingScript : MonoBehaviour
{
    public PowerManagement powerManagement;
    public Minimap minimap;
    public GameManager manager;
    public BuildingCosts costs;
    public Text metalsText;
    public Text powerText;

    private BuildingBlueprint blueprint;
    /// <summary>
    /// True while a blueprint from BuildBuilding is pending; BuildBuilding ignores calls while it
    /// is set.
    /// </summary>
    public bool building;
    public UIManager uimanager;
    public BlueprintMovePanel movePanel;
    /// <summary>
    /// Marks that the pending blueprint came from BuildOutpost, so Build runs the outpost
    /// follow-up.
    /// </summary>
    private bool buildingOutpost;
    private void Start()
    {
        // Overrides any minimap assigned in the inspector with the one found in the scene.
        minimap = FindObjectOfType<Minimap>();
    }

    /// <summary>
    /// Unlike BuildBuilding, this makes no cost or power check, does not set building, and uses the
    /// camera point position as is.
    /// </summary>
    public void BuildOutpost()
    {
        buildingOutpost = true;
        blueprint = Instantiate(Resources.Load<GameObject>("Blueprints/OutpostBlueprint"),
            movePanel.cameraPoint.transform.position, Quaternion.identity).GetComponent<BuildingBlueprint>();
        movePanel.blueprint = blueprint;
        uimanager.ShowBuildOptions();
        blueprint.CheckCollision();
    }

    public void BuildBuilding(string buildingName)
    {
        if (!building)
        {
            // Example: CarabineTurret needs at least 20 metals and, being a defence, at least 1 in
            // powerDefenceAvialable; other buildings are checked against powerAvialable.
            if(manager.metalsReserve >= costs.costs[buildingName].metalsRequirement)
            {
                if (!costs.costs[buildingName].defences)
                {
                    if (costs.costs[buildingName].powerRequirement <= powerManagement.powerAvialable)
                    {
                        building = true;
                        // The prefab is loaded from Blueprints/ plus the name plus "Blueprint", so
                        // the name must match both the cost key and the resource name.
                        blueprint = Instantiate(Resources.Load<GameObject>("Blueprints/" + buildingName + "Blueprint"),
                            RandomGenerator.RoundVector3(movePanel.cameraPoint.transform.position), Quaternion.identity).GetComponent<BuildingBlueprint>();
                        movePanel.blueprint = blueprint;
                        uimanager.ShowBuildOptions();
                        // Runs the placement check immediately so the blueprint is tinted before
                        // it is first moved.
                        blueprint.CheckCollision();
                    }
                    else
                    {
                        FindObjectOfType<Tutorial>().ShowEnergyTutorial();
                        uimanager.ShowNotEnoughPower();
                    }
                }
                else
                {
                    if (costs.costs[buildingName].powerRequirement <= powerManagement.powerDefenceAvialable)
                    {
                        building = true;
                        blueprint = Instantiate(Resources.Load<GameObject>("Blueprints/" + buildingName + "Blueprint"),
                            RandomGenerator.RoundVector3(movePanel.cameraPoint.transform.position), Quaternion.identity).GetComponent<BuildingBlueprint>();
                        movePanel.blueprint = blueprint;
                        uimanager.ShowBuildOptions();
                        blueprint.CheckCollision();
                    }
                    else
                    {
                        FindObjectOfType<Tutorial>().ShowEnergyTutorial();
                        uimanager.ShowNotEnoughPower();
                    }
                }
            }
            else
            {
                uimanager.ShowNotEnoughMetals();
            }            
        }
    }

    /// <summary>
    /// Does nothing unless the last CheckCollision allowed placement. Metals were checked when the
    /// blueprint started, not again here.
    /// </summary>
    public void Build()
    {
        if (blueprint.canBePlaced)
        {
            manager.metalsReserve -= costs.costs[blueprint.buildResult].metalsRequirement;
            metalsText.text = manager.metalsReserve.ToString();
            building = false;
            // Uses the colliders cached by the blueprint's last check to clear obstacles inside
            // the footprint.
            for(int i = 0; i < blueprint.colliders.Length; i++)
            {
                if (blueprint.colliders[i].gameObject.CompareTag(StringsHolder.obstacleTag))
                {
                    Destroy(blueprint.colliders[i].gameObject);
                }
            }
            GameObject structure = Instantiate(Resources.Load<GameObject>("PlayerStructures/" + blueprint.buildResult),
                blueprint.transform.position, Quaternion.identity);
            // Unity appends "(Clone)" to instantiated names; stripping it leaves the structure
            // named like its prefab.
            structure.name = structure.name.Replace("(Clone)", string.Empty);
            minimap.MarkPlayerStructure(structure);
            // cloudSize 1 spawns small particles, 2 spawns big ones, and any other value spawns
            // none.
            if (blueprint.cloudSize == 1)
            {
                Instantiate(Resources.Load<GameObject>("BuildingPlacedParticlesSmall"), 
                    structure.transform.position + new Vector3(blueprint.centerOffset.x, blueprint.centerOffset.y, 0),
                    Quaternion.identity);
            }
            else if (blueprint.cloudSize == 2)
            {
                Instantiate(Resources.Load<GameObject>("BuildingPlacedParticlesBig"),
                    structure.transform.position + new Vector3(blueprint.centerOffset.x, blueprint.centerOffset.y, 0),
                    Quaternion.identity);
            }

            Destroy(blueprint.gameObject);
            if (buildingOutpost)
            {
                buildingOutpost = false;
                FindObjectOfType<MissionResults>().outpost = true;
                uimanager.ShowBuildingCategories();
                // The tutorial step is delayed one second through Invoke.
                FindObjectOfType<Tutorial>().Invoke("ShowBuilding2Tutorial", 1);
            }
            uimanager.HideBuildOptions();
            powerManagement.CalculatePowerForBuilding();
            // The label shows defence power first and general power in brackets, for example 3(5).
            powerText.text = powerManagement.powerDefenceAvialable + "(" + powerManagement.powerAvialable + ")";
        }
    }

    public void CancelBuild()
    {
        if (building)
        {
            building = false;
            Destroy(blueprint.gameObject);
            uimanager.HideBuildOptions();
        }
    }
    /// <summary>
    /// Binds the resource labels by scene object name and fills them, so it must run after those UI
    /// objects exist.
    /// </summary>
    public void InitialiseResourcesPanel()
    {
        metalsText = GameObject.Find("MetalsText").GetComponent<Text>();
        metalsText.text = manager.metalsReserve.ToString();
        powerManagement = FindObjectOfType<PowerManagement>();
        powerManagement.CalculatePowerForBuilding();
        powerText = GameObject.Find("PowerText").GetComponent<Text>();
        powerText.text = powerManagement.powerDefenceAvialable + "(" + powerManagement.powerAvialable + ")";
    }
}
