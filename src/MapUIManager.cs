/*
 * Drives the map-scene interface. Each panel is an Animator, and its Show and Hide methods set
 * that Animator's bool or trigger parameters. Resource labels are filled from the GameManager
 * found in Start. The drone-configure and research screens share one pattern: their buttons are
 * first sent ActivateButtons, then filtered by the researched flag of each entry in
 * ResearchScript.tech. Equip buttons are hidden while their tech is unresearched, and research
 * buttons are hidden once it is researched. The game-finished screen is built from a Resources
 * prefab and filled with counters read from GameProgress.
 */
using UnityEngine;
using UnityEngine.UI;
public class MapUIManager : MonoBehaviour {

    public Animator map;
    public Animator loading;
    public Animator pause;
    public Animator droneConfigure;
    public Animator research;


    public ResearchScript researchScript;
    public GameManager manager;

    public Text metalsReserveText;
    public Text metalsIncomeText;
    public Text samplesReserveText;
    public Text scienceReserveText;
    public Text scienceResearchText;




    /// <summary>
    /// Start overwrites both serialized references with scene lookups, so methods that read manager
    /// or researchScript must run after Start.
    /// </summary>
    private void Start() {
        manager = FindObjectOfType<GameManager>();
        researchScript = FindObjectOfType<ResearchScript>();
    }

    public enum GameEnding {
        ColonisationFailed,
        ColonisationSucsessfull
    }

    public void ShowEnterArea() {
        map.SetBool("enterarea", true);
    }
    public void HideEnterArea() {
        map.SetBool("enterarea", false);
    }

    public void ShowGameFinished(GameEnding ending) {
        // The screen is parented under the object named Canvas, so the scene must contain an
        // active object of that name when this runs.
        GameObject screen = Instantiate(Resources.Load<GameObject>("Screens/GameFinishedScreen"), Vector3.zero, Quaternion.identity, GameObject.Find("Canvas").transform);
        Animator anim = screen.GetComponent<Animator>();
        screen.name = "GameFinishedScreen";
        // As the last sibling it is drawn after, and so above, the canvas's other children; the
        // zeroed local position then centres it on the parent.
        screen.transform.SetAsLastSibling();
        screen.gameObject.GetComponent<RectTransform>().localPosition = Vector3.zero;

        // GameObject.Find searches the whole scene by name and returns only active objects, so
        // these labels must exist and be active at this point.
        Text resultText = GameObject.Find("ResultText").GetComponent<Text>();
        if (ending == GameEnding.ColonisationFailed)
        {
            resultText.text = "Decon mission failed";
        }
        if (ending == GameEnding.ColonisationSucsessfull)
        {
            resultText.text = "planet clear and ready for colonization";
        }

        GameProgress progress = FindObjectOfType<GameProgress>();

        GameObject.Find("KilledBugs").GetComponent<Text>().text = progress.bugsKilled.ToString();
        GameObject.Find("KilledArmoredBugs").GetComponent<Text>().text = progress.armoredBugsKilled.ToString();
        GameObject.Find("CollectedSamples").GetComponent<Text>().text = progress.samplesCollected.ToString();
        GameObject.Find("ShotsFired").GetComponent<Text>().text = progress.shotsFired.ToString();
    }

    public void LoadingFinished() {
        loading.SetBool("finishedloading", true);
    }

    /// <summary>
    /// finishedloading is cleared before startloading is set, so a true left by an earlier
    /// LoadingFinished is not still set when the new load begins.
    /// </summary>
    public void StartLoading() {
        loading.SetBool("finishedloading", false);
        loading.SetBool("startloading", true);
    }

    public void ShowBuildInArea()
    {
        map.SetBool("buildinarea", true);
    }

    public void HideBuildInArea()
    {
        map.SetBool("buildinarea", false);
    }

    public void ShowDefendArea()
    {
        map.SetBool("defendarea", true);
    }

    public void HideDefendArea()
    {
        map.SetBool("defendarea", false);
    }



    /// <summary>
    /// Only the two metals labels are looked up here; the science and samples labels that
    /// UpdateResourcesTab writes come from their serialized fields.
    /// </summary>
    public void InitialiseResources() {
        metalsReserveText = GameObject.Find("MetalsText").GetComponent<Text>();
        metalsIncomeText = GameObject.Find("MetalsIncomeText").GetComponent<Text>();
    }

    /// <summary>
    /// Needs InitialiseResources to have run and manager to be set; income values get a leading
    /// plus sign, so an income of 4 shows as +4.
    /// </summary>
    public void UpdateResourcesTab() {
        metalsReserveText.text = manager.metalsReserve.ToString();
        metalsIncomeText.text = "+" + manager.metalsIncome.ToString();

        scienceResearchText.text = "+" + manager.scienceResearch.ToString();
        scienceReserveText.text = manager.scienceReserve.ToString();
        samplesReserveText.text = manager.samplesReserve.ToString();
    }

    public void ShowNotEnoughMetals() {
        map.SetTrigger("notEnoughMetals");
    }


    public void ShowPause() {
        pause.SetBool("pause", true);
    }
    public void HidePause() {
        pause.SetBool("pause", false);
    }

    public void ShowDroneConfigure() {
        droneConfigure.SetBool("configure", true);
        // Each icon is loaded from Resources under the weapon name followed by Icon, so a weapon
        // named Laser needs a sprite named LaserIcon.
        EquipmentScript equipment = FindObjectOfType<EquipmentScript>();

        //display current equipment
        GameObject.Find("EquippedWeaponIcon").GetComponent<Image>().sprite = Resources.Load<Sprite>(equipment.equippedWeapon + "Icon");
        GameObject.Find("WeaponName").GetComponent<Text>().text = equipment.equippedWeapon;
        GameObject.Find("EquippedSecondaryWeaponIcon").GetComponent<Image>().sprite = Resources.Load<Sprite>(equipment.equippedSecondaryWeapon + "Icon");
        GameObject.Find("SecondaryWeaponName").GetComponent<Text>().text = equipment.equippedSecondaryWeapon;

        //unlock buttons
        GameObject.Find("EquipmentList").SendMessage("ActivateButtons", SendMessageOptions.DontRequireReceiver);
        //deactivate locked buttons
        foreach (string key in researchScript.tech.Keys)
        {
            // Hiding runs after the ActivateButtons message, so it is the last change made to the
            // buttons; every unresearched key needs an active object named key plus Equip at this
            // point, for example LaserEquip for the key Laser.
            if (!researchScript.tech[key].researched)
            {
                GameObject.Find(key + "Equip").SetActive(false);
            }
        }
    }

    /// <summary>
    /// Equipment is saved before the panel closes, so choices made while it was open are stored.
    /// </summary>
    public void HideDroneConfigure() {
        FindObjectOfType<SaveSystem>().SaveEquipment();
        droneConfigure.SetBool("configure", false);
    }

    /// <summary>
    /// Buttons are filtered before the panel is animated in, and the three labels are then filled
    /// from the manager.
    /// </summary>
    public void ShowResearchScreen() {
        UpdateResearchButtons();
        research.SetBool("research", true);
        GameObject.Find("scienceReserveText").GetComponent<Text>().text = manager.scienceReserve.ToString();
        GameObject.Find("scienceIncomeText").GetComponent<Text>().text = manager.scienceResearch.ToString();
        GameObject.Find("samplesReserveText").GetComponent<Text>().text = manager.samplesReserve.ToString();
    }

    public void UpdateResearchButtons() {
        GameObject.Find("scienceReserveText").GetComponent<Text>().text = manager.scienceReserve.ToString();
        GameObject.Find("ResearchList").SendMessage("ActivateButtons", SendMessageOptions.DontRequireReceiver);
        // This is the reverse of the equip filter: a researched key hides its button named key
        // plus Research.
        foreach (string key in researchScript.tech.Keys) {
            if (researchScript.tech[key].researched) {
                GameObject.Find(key + "Research").SetActive(false);
            }
        }
    }

    /// <summary>
    /// The resources tab is refreshed on close because the science and samples reserves it shows
    /// may have changed while researching.
    /// </summary>
    public void HideResearchScreen() {
        research.SetBool("research", false);
        UpdateResourcesTab();
    }
}
