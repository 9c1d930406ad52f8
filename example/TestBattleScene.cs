// What the TestBattle scene adds to the WorkScene: the manager object with the mission results that
// the spawner reads, a turret of the structure prefab, and the animator test objects with their
// buttons and the camera test panel.
using UnityEngine;

public static partial class Scenes
{
    static void TestBattleObjects()
    {
        GameObject managerObject = ManagerObject().gameObject;
        managerObject.Add<Settings>();
        managerObject.Add<MissionResults>().defend = true;

        PlayerHealth health = GameObject.Find("Player").GetComponent<PlayerHealth>();
        health.currentHealth = health.maxHealth;

        Object.Instantiate(Resources.Load<GameObject>("PlayerStructures/CarabineTurret"), new Vector3(0, -3, 0), Quaternion.identity).name = "CarabineTurret";

        Transform canvas = GameObject.Find("Canvas").transform;
        TestScript test = Kit.Obj("TestScript", null, 3, 0).Add<TestScript>();
        test.anim = test.gameObject.Add<Animator>();
        Kit.Button("WalkButton", canvas, 1180, 500, test.Walk);
        Kit.Button("AttackButton", canvas, 1180, 440, test.Attack);
        AnimTest animTest = Kit.Obj("AnimTest", null, -3, 0).Add<AnimTest>();
        animTest.anim = animTest.gameObject.Add<Animator>();
        Kit.Button("AnimTestButton", canvas, 1180, 380, animTest.Test);

        TestBattleCameraScript cameraScript = Kit.UI("TestBattleCameraPanel", canvas, 640, 360, Camera.ScreenWidth, Camera.ScreenHeight).Add<TestBattleCameraScript>();
        cameraScript.transform.SetAsFirstSibling();
        cameraScript.cam = GameObject.Find("Camera").GetComponent<Camera>();
        cameraScript.cameraPoint = Kit.Obj("TestBattleCameraPoint").transform;
    }
}
