using UnityEngine;
using UnityEngine.UI;
using System.Xml.Serialization;

public class ReturnToCategoriesButton : MonoBehaviour
{
    //Cancels the build action and return to the category list
    public void Return()
    {
        FindObjectOfType<BuildingScript>().CancelBuild();
        FindObjectOfType<UIManager>().ReturnToBuildingCategories();
    }
}
