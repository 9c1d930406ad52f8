/*
 * UI button handler that asks UIManager to show its building category.
 */
using UnityEngine;

public class BuildingCategorieButton : MonoBehaviour
{
    public string categorie;
    public void ShowCategorie()
    {
        FindObjectOfType<UIManager>().ShowCategorie(categorie);
    }
}
