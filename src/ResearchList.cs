/*
 * ActivateButtons makes every GameObject in researchButtons active; nothing in this class
 * deactivates them.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Xml.Serialization;



public class ResearchList : MonoBehaviour
{
    public GameObject[] researchButtons;


    public void ActivateButtons()
    {
        for (int i = 0; i < researchButtons.Length; i++)
        {
            researchButtons[i].SetActive(true);
        }
    }


}
