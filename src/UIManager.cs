using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Drives the work-scene screens through animator parameters, as MapUIManager does on the map.
/// </summary>
public class UIManager : MonoBehaviour {

    public Animator controls;
    public Animator minimap;
    public Animator loading;
    public Animator objective;
    public Animator pause;
    public Animator results;
    public Animator building; //the build screen's animator, set by GameManager on a building mission

    public Text objectiveText;

    private string shownCategorie;

    public void ShowObjective(string text) {
        objectiveText.text = text;
        objective.SetTrigger("show");
    }

    public void ShowControls() {
        controls.SetBool("controls", true);
    }
    public void HideControls() {
        controls.SetBool("controls", false);
    }

    public void ShowMinimap() {
        minimap.SetBool("minimap", true);
    }
    public void HideMinimap() {
        minimap.SetBool("minimap", false);
    }

    public void LoadingFinished() {
        loading.SetBool("finishedloading", true);
    }

    public void StartLoading() {
        loading.SetBool("finishedloading", false);
        loading.SetBool("startloading", true);
    }

    public void ShowBuildingCategories() {
        building.SetBool("categories", true);
    }

    /// <summary>
    /// Swaps the category list for the buildings of one category.
    /// </summary>
    public void ShowCategorie(string categorie) {
        building.SetBool("categories", false);
        building.SetBool(categorie, true);
        shownCategorie = categorie;
    }

    public void ReturnToBuildingCategories() {
        if (shownCategorie != null) {
            building.SetBool(shownCategorie, false);
            shownCategorie = null;
        }
        building.SetBool("categories", true);
    }

    public void ShowBuildOptions() {
        building.SetBool("buildoptions", true);
    }
    public void HideBuildOptions() {
        building.SetBool("buildoptions", false);
    }

    public void ShowNotEnoughPower() {
        building.SetTrigger("notEnoughPower");
    }
    public void ShowNotEnoughMetals() {
        building.SetTrigger("notEnoughMetals");
    }

    public void ShowPause() {
        pause.SetBool("pause", true);
    }

    /// <summary>
    /// The way back from ShowPause: the pause panel closes and time runs again.
    /// </summary>
    public void HidePause() {
        pause.SetBool("pause", false);
        Time.timeScale = 1;
    }

    /// <summary>
    /// Called by name through Invoke when a mission ends; the results screen holds the button that
    /// leads on.
    /// </summary>
    public void MissionFinished() {
        HideControls();
        results.SetBool("finished", true);
    }
}
