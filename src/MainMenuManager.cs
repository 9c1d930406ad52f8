/*
 * Runs the main-menu screens by toggling Animator bool parameters. Moving between screens closes
 * the current one first and opens the next after a 0.5 s Invoke, which leaves time for the closing
 * animation. Start fixes which bool stands for the main menu, menuWithSave or menuWithoutSave,
 * from whether SaveSystem reports a save. Starting a game stores the difficulty and passes it to
 * GameManager 1.5 s later while the loading screen shows.
 */
using UnityEngine;

public class MainMenuManager : MonoBehaviour
{
    public Animator mainMenuAnimator;
    public Animator loadingAnimator;
    public Animator launchAnimator;
    public Animator settingsAnimator;
    public Animator chooseDifficultyAnimator;
    /// <summary>
    /// Remembers which main-menu bool was set, so CloseMainMenu and OpenMainMenu toggle that same
    /// one.
    /// </summary>
    bool hasSave;
    private int difficulty;
    // Start is called before the first frame update
    void Start()
    {
        
        if (FindObjectOfType<SaveSystem>().CheckSaves())
        {
            mainMenuAnimator.SetBool("menuWithSave", true);
            hasSave = true;
        }
        else
        {
            mainMenuAnimator.SetBool("menuWithoutSave", true);
            hasSave = false;
        }
    }

    public void StartNewGame(int diff)
    {
        difficulty = diff;
        CloseMainMenu();
        OpenLoading();
        // Invoke finds NewGame by this name string, so renaming the method means changing this
        // string too.
        Invoke("NewGame", 1.5f);
    }

    private void NewGame()
    {
        GameObject.Find("GameManager").GetComponent<GameManager>().StartNewGame(difficulty);
    }

    public void ShowChooseDifficulty()
    {
        CloseMainMenu();
        Invoke("ChooseDifficultyOn", 0.5f);
    }

    private void ChooseDifficultyOn()
    {
        chooseDifficultyAnimator.SetBool("choose", true);
    }

    public void HideChooseDifficulty()
    {
        chooseDifficultyAnimator.SetBool("choose", false);
        Invoke("OpenMainMenu", 0.5f);
    }

    public void CloseMainMenu()
    {
        if (hasSave)
        {
            mainMenuAnimator.SetBool("menuWithSave", false);
        } else
        {
            mainMenuAnimator.SetBool("menuWithoutSave", false);
        }
    }

    public void OpenMainMenu()
    {
        if (hasSave)
        {
            mainMenuAnimator.SetBool("menuWithSave", true);
        } else
        {
            mainMenuAnimator.SetBool("menuWithoutSave", true);
        }
    }

    public void OpenSettings()
    {
        CloseMainMenu();
        Invoke("SettingsOn", 0.5f);
    }

    private void SettingsOn()
    {
        settingsAnimator.SetBool("settings", true);
    }

    public void CloseSettings()
    {
        settingsAnimator.SetBool("settings", false);
        Invoke("OpenMainMenu", 0.5f);
    }

    public void OpenLoading()
    {
        // finishedloading is cleared before startloading is set; FinishedLoading does the reverse,
        // so the two are not true together.
        loadingAnimator.SetBool("finishedloading", false);
        loadingAnimator.SetBool("startloading", true);
    }

    public void FinishedLoading()
    {
        loadingAnimator.SetBool("startloading", false);
        loadingAnimator.SetBool("finishedloading", true);
    }

    public void ShowLaunchSettings()
    {
        launchAnimator.SetBool("menu", true);
    }

    public void HideLaunchSettings()
    {
        launchAnimator.SetBool("menu", false);
    }
}
