/*
 * Shows one-time tutorial panels that pause the game. Each Show method checks its own bool flag.
 * On the first call it sets timeScale to 0, marks the flag, loads a prefab from
 * Resources/Tutorials, parents it to the object named Canvas, and brings it to the front at the
 * canvas origin. Every Show method stores its panel in the single tutorial field, which
 * CloseTutorial destroys after setting timeScale to 1. The flags are public, so presetting one to
 * true suppresses that tutorial.
 */
using UnityEngine;

public class Tutorial : MonoBehaviour
{
    public GameObject tutorial;
    
    public bool inGameOverall;
    public bool inGameSecondaryWeapon;
    public bool inGameMinimap;
    public bool mapOverall;
    public bool map2Overall;
    public bool map3Overall;
    public bool landship;
    public bool building;
    public bool building2;
    public bool energy;

    public void ShowOverallInGameTutorial()
    {
        // No code here resets a flag to false, so each tutorial shows at most once per component
        // instance.
        if (!inGameOverall)
        {
            // timeScale 0 halts scaled time, including physics, deltaTime-driven motion and Invoke
            // timers, until CloseTutorial restores it.
            Time.timeScale = 0;
            inGameOverall = true;    
            
            // GameObject.Find only returns an active object named Canvas; the panel becomes its
            // child so it renders in that UI.
            tutorial = Instantiate(Resources.Load<GameObject>("Tutorials/InGameOverallTutorial"), Vector3.zero,
                Quaternion.identity, GameObject.Find("Canvas").GetComponent<Transform>());
            
            // As the last sibling, the panel draws on top of the canvas's other children.
            tutorial.transform.SetAsLastSibling();
            // A zero local position puts the panel's pivot on the parent's pivot, overriding any
            // offset stored in the prefab.
            tutorial.GetComponent<RectTransform>().localPosition = Vector3.zero;
        }
    }
    
    public void ShowSecondaryWeaponTutorial()
    {
        // Same steps as the overall tutorial, with its own flag and prefab path.
        if (!inGameSecondaryWeapon)
        {
            Time.timeScale = 0;
            inGameSecondaryWeapon = true;    
            
            // If another panel is still open, this overwrites the field, so CloseTutorial then
            // destroys only the newest panel.
            tutorial = Instantiate(Resources.Load<GameObject>("Tutorials/InGameSecondaryWeaponTutorial"), Vector3.zero,
                Quaternion.identity, GameObject.Find("Canvas").GetComponent<Transform>());
            
            tutorial.transform.SetAsLastSibling();
            tutorial.GetComponent<RectTransform>().localPosition = Vector3.zero;
        }
    }
    
    public void ShowMinimapTutorial()
    {
        if (!inGameMinimap)
        {
            // The game pauses here just as in every other Show method.
            Time.timeScale = 0;
            inGameMinimap = true;    
            
            tutorial = Instantiate(Resources.Load<GameObject>("Tutorials/InGameMinimapTutorial"), Vector3.zero,
                Quaternion.identity, GameObject.Find("Canvas").GetComponent<Transform>());
            
            tutorial.transform.SetAsLastSibling();
            tutorial.GetComponent<RectTransform>().localPosition = Vector3.zero;
        }
    }
    
    public void ShowMapOverallTutorial()
    {
        if (!mapOverall)
        {
            // The map tutorials each have their own flag, so the three maps show theirs
            // independently.
            Time.timeScale = 0;
            mapOverall = true;    
            
            tutorial = Instantiate(Resources.Load<GameObject>("Tutorials/MapOverallTutorial"), Vector3.zero,
                Quaternion.identity, GameObject.Find("Canvas").GetComponent<Transform>());
            
            tutorial.transform.SetAsLastSibling();
            tutorial.GetComponent<RectTransform>().localPosition = Vector3.zero;
        }
    }
    
    public void ShowMap2OverallTutorial()
    {
        if (!map2Overall)
        {
            Time.timeScale = 0;
            map2Overall = true;    
            
            tutorial = Instantiate(Resources.Load<GameObject>("Tutorials/Map2OverallTutorial"), Vector3.zero,
                Quaternion.identity, GameObject.Find("Canvas").GetComponent<Transform>());
            
            tutorial.transform.SetAsLastSibling();
            tutorial.GetComponent<RectTransform>().localPosition = Vector3.zero;
        }
    }
    
    public void ShowMap3OverallTutorial()
    {
        if (!map3Overall)
        {
            print("fuck2");
            Time.timeScale = 0;
            // The flag is set before the prefab loads, so a failed load still counts as shown.
            map3Overall = true;    
            
            tutorial = Instantiate(Resources.Load<GameObject>("Tutorials/Map3OverallTutorial"), Vector3.zero,
                Quaternion.identity, GameObject.Find("Canvas").GetComponent<Transform>());
            
            tutorial.transform.SetAsLastSibling();
            tutorial.GetComponent<RectTransform>().localPosition = Vector3.zero;
        }
    }
    
    public void ShowBuildingTutorial()
    {
        if (!building)
        {
            // Building and Building2 use separate flags and prefabs, so each shows once on its
            // own.
            Time.timeScale = 0;
            building = true;    
            
            tutorial = Instantiate(Resources.Load<GameObject>("Tutorials/BuildingTutorial"), Vector3.zero,
                Quaternion.identity, GameObject.Find("Canvas").GetComponent<Transform>());
            
            tutorial.transform.SetAsLastSibling();
            tutorial.GetComponent<RectTransform>().localPosition = Vector3.zero;
        }
    }
    
    public void ShowBuilding2Tutorial()
    {
        if (!building2)
        {
            Time.timeScale = 0;
            building2 = true;    
            
            tutorial = Instantiate(Resources.Load<GameObject>("Tutorials/Building2Tutorial"), Vector3.zero,
                Quaternion.identity, GameObject.Find("Canvas").GetComponent<Transform>());
            
            tutorial.transform.SetAsLastSibling();
            tutorial.GetComponent<RectTransform>().localPosition = Vector3.zero;
        }
    }
    
    public void ShowLandShipTutorial()
    {
        if (!landship)
        {
            // Pausing happens before the panel exists, so time is already frozen while it is
            // built.
            Time.timeScale = 0;
            landship = true;    
            
            tutorial = Instantiate(Resources.Load<GameObject>("Tutorials/LandShipTutorial"), Vector3.zero,
                Quaternion.identity, GameObject.Find("Canvas").GetComponent<Transform>());
            
            tutorial.transform.SetAsLastSibling();
            tutorial.GetComponent<RectTransform>().localPosition = Vector3.zero;
        }
    }

    public void ShowEnergyTutorial()
    {
        if (!energy)
        {
            // Follows the same pause, mark, instantiate and front-and-centre sequence as the
            // others.
            Time.timeScale = 0;
            energy = true;
            
            tutorial = Instantiate(Resources.Load<GameObject>("Tutorials/EnergyTutorial"), Vector3.zero,
                Quaternion.identity, GameObject.Find("Canvas").GetComponent<Transform>());

            tutorial.transform.SetAsLastSibling();
            tutorial.GetComponent<RectTransform>().localPosition = Vector3.zero;
        }
    }

    public void CloseTutorial()
    {
        // Always resumes time at scale 1, even if the scale was something else before the panel
        // opened.
        Time.timeScale = 1;
        // Destroy takes effect at the end of the frame, and the field keeps the destroyed
        // reference afterwards.
        Destroy(tutorial);
    }
}
