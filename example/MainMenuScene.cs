// The MainMenu scene: the persistent GameManager object, the menu panels and their buttons.
using UnityEngine;
using UnityEngine.UI;

public static partial class Scenes
{
    /// <summary>The "GameManager" object, its save system added first so that its Start sets the path first.</summary>
    static GameManager ManagerObject()
    {
        GameObject managerObject = new GameObject("GameManager");
        SaveSystem saveSystem = managerObject.Add<SaveSystem>();
        GameManager manager = managerObject.Add<GameManager>();
        // The save system and the manager reference each other, and both links are set before the
        // manager is returned.
        saveSystem.manager = manager;
        manager.saveSystem = saveSystem;
        return manager;
    }

    public static void MainMenu()
    {
        GameManager manager = ManagerObject();
        GameObject managerObject = manager.gameObject;
        // The tutorial, research, equipment and settings scripts all live on the GameManager
        // object. Only research is given the manager, and only equipment is stored back on it.
        managerObject.Add<Tutorial>();
        managerObject.Add<ResearchScript>().manager = manager;
        manager.equipmentScript = managerObject.Add<EquipmentScript>();
        Settings settings = managerObject.Add<Settings>();

        // A Music object with an AudioSource but no clip.
        Kit.Audio(Kit.Obj("Music"));

        Transform canvas = Kit.Canvas().transform;
        MainMenuManager menu = Kit.Obj("MainMenuManager").Add<MainMenuManager>();
        // Each panel is assigned to its MainMenuManager field, and its transform is kept as the
        // parent for that panel's controls.
        Transform mainMenu = (menu.mainMenuAnimator = Kit.Panel("MainMenu", canvas)).transform;
        menu.loadingAnimator = Kit.Panel("LoadingScreen", canvas);
        Transform launch = (menu.launchAnimator = Kit.Panel("LaunchSettings", canvas)).transform;
        Transform settingsPanel = (menu.settingsAnimator = Kit.Panel("SettingsPanel", canvas)).transform;
        Transform difficulty = (menu.chooseDifficultyAnimator = Kit.Panel("ChooseDifficulty", canvas)).transform;

        Kit.Button<ContinueGameButton>("ContinueButton", mainMenu, 640, 460, b => b.Continue);
        // Plain buttons call MainMenuManager methods directly; the others carry their own button
        // scripts.
        Kit.Button("NewGameButton", mainMenu, 640, 400, menu.ShowChooseDifficulty);
        Kit.Button("LaunchSettingsButton", mainMenu, 640, 340, menu.ShowLaunchSettings);
        Kit.Button<OpenSettingsButton>("SettingsButton", mainMenu, 640, 280, b => b.OpenSettings);
        Kit.Button<GooglePlayButton>("StoreButton", mainMenu, 640, 220, b => b.OpenLink);
        Kit.Button<ExitGameButton>("ExitGameButton", mainMenu, 640, 160, b => b.Exit);

        // Difficulties 0, 1 and 2 stack at y 460, 400 and 340, each set after its listener is
        // wired.
        for (int i = 0; i < 3; i++)
            Kit.Button<NewGameButton>("Difficulty" + i + "Button", difficulty, 640, 460 - 60 * i, b => b.StartGame).difficulty = i;
        // With no method, the script gets no listener, so the close action is added to the Button
        // on the same object.
        Kit.Button<CloseChooseDifficultyButton>("CloseChooseDifficultyButton", difficulty, 640, 220, null)
            .GetComponent<Button>().onClick.AddListener(menu.HideChooseDifficulty);

        Kit.Button("CloseLaunchSettingsButton", launch, 640, 160, menu.HideLaunchSettings);
        // The text starts at "2", matching the slider's initial value in its 1 to 3 range. The
        // bugs spread pair below does the same with 3 in 1 to 5.
        PlanetSizeText planetSize = Kit.Text("PlanetSizeText", launch, 800, 460, "2").gameObject.Add<PlanetSizeText>();
        Slider planetSlider = Kit.Slider("PlanetSizeSlider", launch, 640, 460, 1, 3, 2);
        // The listener ignores v and passes the whole slider, so the text script reads the value
        // itself.
        planetSlider.onValueChanged.AddListener(v => planetSize.UpdateText(planetSlider));
        BugsSpreadCount bugsSpread = Kit.Text("BugsSpreadText", launch, 800, 400, "3").gameObject.Add<BugsSpreadCount>();
        Slider spreadSlider = Kit.Slider("BugsSpreadSlider", launch, 640, 400, 1, 5, 3);
        spreadSlider.onValueChanged.AddListener(v => bugsSpread.UpdateText(spreadSlider));

        // The volume slider starts at 0 and hands itself to Settings on each change.
        Slider volume = Kit.Slider("MusicVolumeSlider", settingsPanel, 640, 460, 0, 1, 0);
        volume.onValueChanged.AddListener(v => settings.UpdateMusicVolume(volume));
        DeadBugsDetailCheck detail = Kit.Button<DeadBugsDetailCheck>("DeadBugsDetailToggle", settingsPanel, 640, 400, b => b.ChangeSetting);
        // The check image is a child of the toggle but placed at screen point 700,400, beside it,
        // and it starts hidden.
        detail.check = Kit.Image("DeadBugsDetailCheck", detail.transform, 700, 400, 40, 40).gameObject;
        detail.check.SetActive(false);
        Kit.Button<CloseSettingsButton>("CloseSettingsButton", settingsPanel, 640, 220, b => b.Close);
        // No method is passed, so no onClick listener is added for this button here.
        Kit.Button<ExitButton>("ExitButton", settingsPanel, 640, 160, null);
    }
}
