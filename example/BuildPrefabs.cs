// The prefabs a building mission loads: the build screen and its buttons, the price list, the
// blueprints, the player's structures with their power, the turret's shot, the metals source that
// a mining site stands on, the placing clouds and the building tutorials.
using UnityEngine;

public static partial class Prefabs
{
    /// <summary>Category of the build screen, then its buildings and their blueprint's footprint.</summary>
    static readonly (string categorie, string[] buildings)[] categories =
    {
        ("production", new[] { "MiningSite", "ScienceLab" }),
        ("energy", new[] { "SolarStation" }),
        ("defences", new[] { "CarabineTurret" }),
    };

    /// <summary>
    /// Registers the building mission's prefabs, each as a lambda keyed by its path; the objects
    /// are built inside those lambdas, not by this method itself.
    /// </summary>
    static void RegisterBuild()
    {
        Engine.RegisterPrefab("Screens/BuildScreen", () =>
        {
            // The screen has no parent, and every control below takes screen coordinates, because
            // Kit.UI sets world position after parenting.
            Transform screen = Kit.Panel("BuildScreen", null).transform;
            // A screen-sized drag area centred at 640,360. It is created before the buttons, so
            // the buttons, added later, sit above it in the canvas draw order.
            BlueprintMovePanel move = Kit.UI("BlueprintMovePanel", screen, 640, 360, Camera.ScreenWidth, Camera.ScreenHeight).Add<BlueprintMovePanel>();
            move.sensitivity = 1.2f; // about 50 pixels of drag move the blueprint one unit
            // One row per category, stepping 70 pixels down from y 600: production at 600, energy
            // at 530, defences at 460. Each row's building buttons run right from x 300 in steps
            // of 180, so ScienceLab lands at 480.
            for (int i = 0; i < categories.Length; i++)
            {
                string categorie = categories[i].categorie;
                // Capitalises only the first letter to form the object name, so "energy" gives
                // "EnergyCategoryButton". A category must be non-empty, since categorie[0] is
                // read.
                string title = char.ToUpper(categorie[0]) + categorie.Substring(1);
                // Setting categorie after Kit.Button still works: the click delegate is bound to
                // this script instance and reads the field only when clicked.
                Kit.Button<BuildingCategorieButton>(title + "CategoryButton", screen, 100, 600 - 70 * i, b => b.ShowCategorie).categorie = categorie;
                for (int j = 0; j < categories[i].buildings.Length; j++)
                    Kit.Button<BuildBuildingButton>(categories[i].buildings[j] + "Button", screen, 300 + 180 * j, 600 - 70 * i, b => b.Build)
                        .buildingName = categories[i].buildings[j];
            }
            // ReturnToCategoriesButton shares x 100 with the category buttons, BuildButton and
            // CancelBuildButton sit side by side at the bottom right, and BuildingFinishedButton
            // is at the top right.
            Kit.Button<ReturnToCategoriesButton>("ReturnToCategoriesButton", screen, 100, 340, b => b.Return);
            Kit.Button<BuildButton>("BuildButton", screen, 1000, 80, b => b.Build);
            Kit.Button<CancelBuildButton>("CancelBuildButton", screen, 1180, 80, b => b.CancelBuild);
            Kit.Button<BuildingFinishedButton>("BuildingFinishedButton", screen, 1180, 680, b => b.FinishedBuilding);
            return screen.gameObject;
        });
        // BuildingCosts is a bare object carrying only the cost script.
        Engine.RegisterPrefab("BuildingCosts", () => { GameObject go = Kit.Obj("BuildingCosts"); go.Add<BuildingCosts>(); return go; });

        // Each call registers "Blueprints/<name>Blueprint". The size argument fills both extents,
        // so an Outpost blueprint gets 3 by 3 and a CarabineTurret 1 by 1, and the last argument
        // becomes cloudSize.
        Blueprint("Outpost", "", 3, 2);
        // Only MiningSite names a requirement, and it is the same string the MetalsSource prefab
        // is registered under further down.
        Blueprint("MiningSite", "MetalsSource", 2, 1);
        Blueprint("ScienceLab", "", 3, 2);
        Blueprint("SolarStation", "", 2, 1);
        Blueprint("CarabineTurret", "", 1, 1);

        // The Outpost and SolarStation produce 5 power each, 10 in all. One MiningSite, ScienceLab
        // and CarabineTurret together draw 3 + 5 + 1 = 9.
        Engine.RegisterPrefab("PlayerStructures/Outpost", () =>
        {
            GameObject outpost = Structure("Outpost", 300, 1.5f);
            outpost.Add<Outpost>();
            outpost.Add<PowerProduction>().production = 5;
            return outpost;
        });
        Engine.RegisterPrefab("PlayerStructures/MiningSite", () =>
        {
            GameObject mine = Structure("MiningSite", 150, 1);
            MiningSite site = mine.Add<MiningSite>();
            site.metalsIncome = 10;
            // Two particle systems sit half a unit to either side of the site's centre, and both
            // are handed to the MiningSite script.
            site.hitClouds = Kit.Obj("HitClouds", mine.transform, -0.5f, 0).Add<ParticleSystem>();
            site.hitClouds2 = Kit.Obj("HitClouds2", mine.transform, 0.5f, 0).Add<ParticleSystem>();
            // The hit sound is loaded from the Resources path Sounds/MiningHit onto an AudioSource
            // on the site object itself.
            site.aud = Kit.Audio(mine, "Sounds/MiningHit");
            Consumption(mine, 3, false);
            // The drill's looping clip sends these; here they fire when "mining" is set, which no script does.
            Animator anim = mine.Add<Animator>();
            anim.AddEvent("mining", 0.5f, "HitGround");
            anim.AddEvent("mining", 0.5f, "PlayAudio");
            return mine;
        });
        Engine.RegisterPrefab("PlayerStructures/ScienceLab", () =>
        {
            // The ScienceLab yields 5 research and draws 5 power, the largest single draw among
            // these structures.
            GameObject lab = Structure("ScienceLab", 150, 1.5f);
            lab.Add<ScienceLab>().researchIncome = 5;
            Consumption(lab, 5, false);
            return lab;
        });
        Engine.RegisterPrefab("PlayerStructures/SolarStation", () =>
        {
            GameObject solar = Structure("SolarStation", 100, 1);
            solar.Add<SolarStation>();
            solar.Add<PowerProduction>().production = 5;
            return solar;
        });
        Engine.RegisterPrefab("PlayerStructures/CarabineTurret", () =>
        {
            // The turret script keeps three child transforms: Barrel, BarrelShadow and TurretView.
            // The weapon is parented to Barrel half a unit along its local y, so it moves and
            // turns with the barrel.
            GameObject turret = Structure("CarabineTurret", 120, 0.5f);
            Turret script = turret.Add<Turret>();
            script.range = 6;
            script.rotationSpeed = 180;
            script.turret = Kit.Obj("Barrel", turret.transform).transform;
            script.turretShadow = Kit.Obj("BarrelShadow", turret.transform).transform;
            script.turretView = Kit.Obj("TurretView", turret.transform).transform;
            GameObject weaponObject = Kit.Obj("TurretWeapon", script.turret, 0, 0.5f);
            TurretWeapon weapon = script.weapon = weaponObject.Add<TurretWeapon>();
            weapon.turretName = "CarabineTurret";
            // At 15 units per second for 0.6 seconds, a shot covers 9 units, beyond the turret's
            // range of 6.
            weapon.projectileVelocity = 15;
            weapon.projectileLifetime = 0.6f;
            weapon.minDamage = 6;
            weapon.maxDamage = 10;
            // At one shot per 0.3-second cooldown, the 300 rounds come to 90 seconds of fire.
            weapon.cooldownTime = 0.3f;
            // The chained assignment sets ammo and then maxAmmo to the same 300, so the turret
            // starts full.
            weapon.maxAmmo = weapon.ammo = 300;
            weapon.shotsPoolCount = 10;
            weapon.flash = weaponObject.Add<ParticleSystem>();
            weapon.shotAudio = Kit.Audio(weaponObject, "Sounds/TurretShot");
            // The true flag marks this consumer as defences; the mining site and the lab pass
            // false.
            Consumption(turret, 1, true);
            return turret;
        });
        Engine.RegisterPrefab("CarabineTurretShot", () =>
        {
            GameObject shot = Kit.Obj("CarabineTurretShot");
            // The shot uses the player-shot layer. It has a 0.1-radius trigger circle and a
            // Rigidbody2D, because Unity reports trigger contacts only when at least one collider
            // of a pair has a rigidbody.
            shot.layer = Scenes.PlayerShotLayer;
            Kit.Circle(shot, 0.1f, true);
            shot.Add<Rigidbody2D>();
            shot.Add<TurretShot>();
            return shot;
        });

        // A mining site's blueprint asks for this requirement collider under its centre.
        Engine.RegisterPrefab("MetalsSource", () =>
        {
            GameObject source = Kit.Obj("MetalsSource");
            // The root carries the "Resource" tag, while the collider sits on a child object.
            source.tag = "Resource";
            // A trigger circle of radius 0.5 around the source's centre.
            Kit.Circle(Kit.Obj("MetalsSourceRequirement", source.transform), 0.5f, true);
            return source;
        });
        Engine.RegisterPrefab("BuildingPlacedParticlesSmall", () => { GameObject go = Kit.Obj("BuildingPlacedParticlesSmall"); go.Add<ParticleSystem>(); return go; });
        Engine.RegisterPrefab("BuildingPlacedParticlesBig", () => { GameObject go = Kit.Obj("BuildingPlacedParticlesBig"); go.Add<ParticleSystem>(); return go; });
        // Tutorial is called once for each of the three names.
        foreach (string tutorial in new[] { "BuildingTutorial", "Building2Tutorial", "EnergyTutorial" }) Tutorial(tutorial);
    }

    /// <summary>A blueprint: its sprite turns green or red, it stands on requirement (or anywhere free).</summary>
    static void Blueprint(string building, string requirement, float size, int cloudSize)
    {
        // The lambda captures building, requirement, size and cloudSize, so each call yields its
        // own independent factory.
        Engine.RegisterPrefab("Blueprints/" + building + "Blueprint", () =>
        {
            GameObject go = Kit.Obj(building + "Blueprint");
            BuildingBlueprint blueprint = go.Add<BuildingBlueprint>();
            blueprint.requirement = requirement;
            blueprint.buildResult = building;
            // Extents are square from the one size value, and the centre offset is zero for every
            // blueprint built here.
            blueprint.extents = new Vector2(size, size);
            blueprint.centerOffset = Vector2.zero;
            blueprint.cloudSize = cloudSize;
            // The sprite renderer lives on a child named Sprite and is reached through the
            // blueprint's sprite field.
            blueprint.sprite = Kit.Obj("Sprite", go.transform).Add<SpriteRenderer>();
            return go;
        });
    }

    /// <summary>
    /// Adds a PowerConsumption script with its draw and defences flag; the callers here pass 3, 5
    /// or 1.
    /// </summary>
    static void Consumption(GameObject structure, int power, bool defences)
    {
        PowerConsumption consumption = structure.Add<PowerConsumption>();
        consumption.consumption = power;
        consumption.defences = defences;
    }
}
