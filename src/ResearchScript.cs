using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using System.Xml.Serialization;

public class ResearchScript : MonoBehaviour
{
    public GameManager manager;

    public Dictionary<string, Technologie> tech = new Dictionary<string, Technologie>();

    /// <summary>
    /// The name must already be in the dictionary; failing the cost check changes nothing.
    /// </summary>
    public void ResearchTechnologie(string techName)
    {
            if (manager.scienceReserve >= tech[techName].researchCost)
            {

                //Sets the research to true
                tech[techName].researched = true;

                //Subtract the cost for researching
                manager.scienceReserve -= tech[techName].researchCost;


                // The UI refreshes only after both the flag and the science reserve are updated.
                GameObject.Find("MapUIManager").SendMessage("UpdateResearchButtons");
            }
    }


    /// <summary>
    /// Starts every technology unresearched; the script persists, so the last game's are cleared.
    /// </summary>
    public void InitialiseTechnologies()
    {
        tech.Clear();
        tech.Add("Minigun", new Technologie(false, 200));
        tech.Add("GranadeLauncher", new Technologie(false, 250));
    }

}
