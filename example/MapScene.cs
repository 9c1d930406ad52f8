// The MapScene: the map, its managers and camera, the resources bar, the chunk, research,
// drone-configure and pause screens, and their buttons.
using UnityEngine;
using UnityEngine.UI;

public static partial class Scenes
{
    public static void MapScene()
    {
        // MapManager and HeightsGenerator share one object, and the manager holds both the
        // generator and the UI manager.
        MapManager map = Kit.Obj("MapManager").Add<MapManager>();
        map.heightsGenerator = map.gameObject.Add<HeightsGenerator>();
        // The selected-chunk marker starts at 1000,1000.
        map.selectedChunkImage = Kit.Obj("SelectedChunkImage", null, 1000, 1000);
        MapUIManager ui = map.uimanager = Kit.Obj("MapUIManager").Add<MapUIManager>();
        Transform cameraPoint = Kit.Obj("CameraPoint").transform;
        // The camera is a child of CameraPoint at local 0,0, so moving the point carries the
        // camera along.
        Camera camera = Kit.Obj("MapCamera", cameraPoint).Add<Camera>();
        camera.orthographicSize = 4; // 90 pixels a chunk
        Kit.Obj("GameProgress").Add<GameProgress>();
        Kit.Obj("DustStormMobile");
        MusicScript music = Kit.Obj("Music").Add<MusicScript>();
        music.music = Kit.Audio(music.gameObject);
        music.changingSpeed = 2;

        Transform canvas = Kit.Canvas().transform;
        // A screen-sized input surface that is handed the camera point, the map manager and the
        // camera.
        MapControlPanel control = Kit.UI("MapControlPanel", canvas, 640, 360, Camera.ScreenWidth, Camera.ScreenHeight).Add<MapControlPanel>();
        control.cameraPoint = cameraPoint;
        control.mapManager = map;
        control.mapCamera = camera;
        control.sensitivity = 0.67f; // a 90-pixel drag moves the camera about one chunk

        // The map screen's resource texts run in a row at y 690, from x 100 to 540.
        Transform mapScreen = (ui.map = Kit.Panel("MapScreen", canvas)).transform;
        ui.metalsReserveText = Kit.Text("MetalsText", mapScreen, 100, 690);
        ui.metalsIncomeText = Kit.Text("MetalsIncomeText", mapScreen, 200, 690);
        ui.samplesReserveText = Kit.Text("SamplesText", mapScreen, 320, 690);
        ui.scienceReserveText = Kit.Text("ScienceText", mapScreen, 440, 690);
        ui.scienceResearchText = Kit.Text("ScienceIncomeText", mapScreen, 540, 690);
        SkipDayButton day = Kit.Button<SkipDayButton>("SkipDayButton", mapScreen, 1180, 680, b => b.SkipDay);
        // The day text is a child of the skip-day button at the same screen point, 1180,680.
        day.text = Kit.Text("DayText", day.transform, 1180, 680);
        Kit.Button<EnterAreaButton>("EnterAreaButton", mapScreen, 1180, 100, b => b.EnterArea);
        Kit.Button<BuildOnChunkButton>("BuildOnChunkButton", mapScreen, 1180, 160, b => b.Build);
        Kit.Button<DefendChunkButton>("DefendChunkButton", mapScreen, 1180, 220, b => b.StartDefend);
        Kit.Button("OpenResearchButton", mapScreen, 100, 40, ui.ShowResearchScreen);
        Kit.Button("DroneConfigureButton", mapScreen, 280, 40, ui.ShowDroneConfigure);
        // The pause button is given the UI manager after wiring; its Pause handler reads that
        // field only when clicked.
        Kit.Button<PauseButtonOnMap>("PauseButton", mapScreen, 1220, 600, b => b.Pause).mapUImanager = ui;

        Transform research = (ui.research = Kit.Panel("ResearchScreen", canvas)).transform;
        Kit.Text("scienceReserveText", research, 400, 600);
        Kit.Text("scienceIncomeText", research, 640, 600);
        Kit.Text("samplesReserveText", research, 880, 600);
        ResearchList researchList = Kit.UI("ResearchList", research, 640, 400, 400, 200).Add<ResearchList>();
        // Both research buttons use screen coordinates, x 640 at y 440 and 380. That places them
        // inside the list's 400 by 200 area centred at 640,400.
        researchList.researchButtons = new[] { MapResearchButton("Minigun", researchList.transform, 440), MapResearchButton("GranadeLauncher", researchList.transform, 380) };
        Kit.Button("CloseResearchButton", research, 640, 160, ui.HideResearchScreen);

        Transform configure = (ui.droneConfigure = Kit.Panel("DroneConfigureScreen", canvas)).transform;
        Kit.Image("EquippedWeaponIcon", configure, 400, 600, 80, 80);
        Kit.Text("WeaponName", configure, 400, 540);
        Kit.Image("EquippedSecondaryWeaponIcon", configure, 880, 600, 80, 80);
        Kit.Text("SecondaryWeaponName", configure, 880, 540);
        EquipList equipList = Kit.UI("EquipmentList", configure, 640, 360, 800, 200).Add<EquipList>();
        // The first two, passed true, sit in the left column at x 400, and the two passed false
        // sit at x 880. The bool ends up in each button's weapon field.
        equipList.equipButtons = new[]
        {
            MapEquipButton("CarabineEquip", equipList.transform, 400, 420, true, "carabine"),
            MapEquipButton("MinigunEquip", equipList.transform, 400, 360, true, "Minigun"),
            MapEquipButton("ElectricShockerEquip", equipList.transform, 880, 420, false, "electricShocker"),
            MapEquipButton("GranadeLauncherEquip", equipList.transform, 880, 360, false, "GranadeLauncher"),
        };
        // Kit.Button<T> adds SaveEquipment first and HideDroneConfigure is added second. A
        // UnityEvent calls listeners in the order added, so equipment is saved before the screen
        // hides.
        Kit.Button<CloseDroneConfigureButton>("CloseDroneConfigureButton", configure, 640, 160, b => b.SaveEquipment)
            .GetComponent<Button>().onClick.AddListener(ui.HideDroneConfigure);

        Transform pause = (ui.pause = Kit.Panel("PausePanel", canvas)).transform;
        // The pause slider starts at 1, and its script reads the slider through the field set
        // below on each change.
        Slider slider = Kit.Slider("MusicVolumeSlider", pause, 640, 460, 0, 1, 1);
        MusicVolumeSliderInPause volume = slider.gameObject.Add<MusicVolumeSliderInPause>();
        volume.slider = slider;
        slider.onValueChanged.AddListener(v => volume.UpdateMusic());
        Kit.Button("ResumeButton", pause, 640, 340, ui.HidePause);
        Kit.Button<ReturnToMenuButton>("ReturnToMenuButton", pause, 640, 280, b => b.ReturnToMenu);

        // The loading panel is created last, so it is the canvas's final child and draws above the
        // other panels.
        ui.loading = Kit.Panel("LoadingScreen", canvas);
    }

    static GameObject MapResearchButton(string tech, Transform list, float y)
    {
        // techName is set after wiring; the click handler is bound to this script instance.
        ResearchButton button = Kit.Button<ResearchButton>(tech + "Research", list, 640, y, b => b.Resarch);
        button.techName = tech;
        return button.gameObject;
    }

    static GameObject MapEquipButton(string name, Transform list, float x, float y, bool primary, string weapon)
    {
        EquipWeaponButton button = Kit.Button<EquipWeaponButton>(name, list, x, y, b => b.Equip);
        button.weapon = primary;
        // Setting name on a component renames its GameObject. This object is therefore found by
        // the weapon string, such as "carabine", and no longer by "CarabineEquip".
        button.name = weapon;
        return button.gameObject;
    }
}
