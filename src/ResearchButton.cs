/*
 * Lets a UI button research the technology named in techName through the scene's ResearchScript.
 */
using UnityEngine;
using UnityEngine.UI;

public class ResearchButton : MonoBehaviour
{
    public string techName;

    public void Resarch()
    {
        //Calls the research script
        FindObjectOfType<ResearchScript>().ResearchTechnologie(techName);
    }
}
