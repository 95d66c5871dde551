// The turret prefabs that Planet instantiates into its slots and the pools of what they fire.
using UnityEngine;

public static partial class MainScene
{
    /// Builds every turret prefab that Planet's *Src fields name, sets those fields on planet, and adds under `pools`
    /// (with Kit.Pool) every pool the player's weapons ask ObjectPoolManager for, with their projectile/effect prefabs.
    static void BuildTurrets(Planet planet, Transform pools)
    {
        planet.normalSingleSrc = Simple<NormalSingle>(ETURRET.NORMAL_SINGLE);
        planet.normalMultipleSrc = NormalMultipleTurret();
        planet.drillSrc = DrillTurret();
        planet.laserSrc = LaserTurret();
        planet.shoveSrc = ShoveTurret();
        planet.splashSrc = Simple<SplashTurret>(ETURRET.SPLASH);
        planet.guideSingleSrc = Simple<GuideSingle>(ETURRET.GUIDED_SINGLE);
        planet.guideMultipleSrc = GuideMultipleTurret();
        planet.smiteSrc = SmiteTurret();
        planet.crowdControlSrc = CrowdControlTurret();
        planet.iceRoadSrc = IceTurret();
        planet.gravitySrc = Simple<GravityTurret>(ETURRET.GRAVITY);
        planet.passSrc = GhostTurretPrefab();
        planet.YSrc = YTurretPrefab();
        planet.percentSrc = Simple<PercentTurret>(ETURRET.PERCENT);
        planet.airExploSrc = Simple<AirExploTurret>(ETURRET.AIREXPLOSION);
        planet.airDotSrc = Simple<AirDotTurret>(ETURRET.AIRDOT);
        planet.flyTrapSrc = FlyTrapTurretPrefab();
        planet.allKillSrc = AllKillTurret();
        planet.airBombSrc = AirBombTurret();
        planet.mineSrc = Simple<MineTurret>(ETURRET.MINE);
        planet.flameThrowerSrc = FlameTurret();
        planet.rotateLaserSrc = Simple<RotateLaser>(ETURRET.ROTATELASER);

        Kit.Pool(pools, "Projectile", Bullet<Projectile>("Projectile", 6f, 0.1f), 40);
        Kit.Pool(pools, "ProjectileSmall", Bullet<Projectile>("ProjectileSmall", 6f, 0.06f), 40);
        Kit.Pool(pools, "ProjectileGuide", GuidedShot("ProjectileGuide", 0.15f), 20);
        Kit.Pool(pools, "ProjectileGuideMulti", GuidedShot("ProjectileGuideMulti", 0.08f), 30);

        GameObject laser = Shot<Projectile>("ProjectileLaser", 10f).gameObject;
        laser.AddComponent<Attack>().damage = 10f;
        Kit.Box(laser, 0.06f, 0.4f);
        Kit.Pool(pools, "ProjectileLaser", laser, 30);

        // It passes through: a long box so it meets everything on its line.
        GameObject pass = Shot<ProjectilePass>("ProjectilePass", 8f).gameObject;
        pass.AddComponent<Attack>().damage = 10f;
        Kit.Box(pass, 0.3f, 0.6f);
        Kit.Pool(pools, "ProjectilePass", pass, 20);

        ProjectileSplash splash = Shot<ProjectileSplash>("ProjectileSplash", 5f);
        Kit.Circle(splash.gameObject, 0.12f);
        splash.splashObjSrc = Blast("SplashExplosion", 0.8f);
        Kit.Pool(pools, "ProjectileSplash", splash.gameObject, 30);

        // The three air shots only fly and then leave an area behind: no collider of their own.
        ProjectileGravity gravity = Shot<ProjectileGravity>("ProjectileGravity", 3f);
        gravity.gravityObjSrc = Area("Gravity", 1.5f);
        gravity.gravityObjSrc.AddComponent<Gravity>();
        Kit.Pool(pools, "ProjectileGravity", gravity.gameObject, 20);

        ProjectileAirDot airDot = Shot<ProjectileAirDot>("ProjectileAirDot", 4f);
        airDot.dotDmgObjSrc = AirDotArea();
        Kit.Pool(pools, "ProjectileAirDot", airDot.gameObject, 20);

        // The script scales the explosion by 2.5.
        ProjectileAirExplo airExplo = Shot<ProjectileAirExplo>("ProjectileAirExplo", 4f);
        airExplo.exploObjSrc = Blast("AirExplosion", 0.5f);
        Kit.Pool(pools, "ProjectileAirExplo", airExplo.gameObject, 20);

        Kit.Pool(pools, "Flame", FlamePrefab(), 40);
        Kit.Pool(pools, "Mine", MinePrefab(), 20);
        Kit.Pool(pools, "RotateLaser", RotateLaserPrefab(), 20);
    }

    /// What every turret has: the script with its type, a kinematic body (so its own triggers come to it and not to
    /// the planet's body), the sprite in "Model", and "CustomizeCheck" that CannonDragAndDrop's point raycast finds.
    /// Sizes are local: the planet (scale 3) scales its weapons; the check circles stay apart between the 8 slots.
    static T Turret<T>(ETURRET type) where T : PlanetObject
    {
        GameObject go = Kit.Prefab(typeof(T).Name);
        Kit.Body(go);
        Kit.Sprite(Kit.Node("Model", go.transform), 5);
        GameObject check = Kit.Node("CustomizeCheck", go.transform, 0f, 0.2f);
        check.layer = LayerMask.NameToLayer("CustomizeCannonCheck");
        Kit.Circle(check, 0.15f);
        T turret = go.AddComponent<T>();
        turret.myTurretType = type;
        return turret;
    }

    static GameObject Simple<T>(ETURRET type) where T : PlanetObject
    {
        T turret = Turret<T>(type);
        Fire(turret);
        return turret.gameObject;
    }

    static Transform Fire(Component turret, float x = 0f, float y = 0.35f, float angle = 0f, string name = "FireTrans")
    {
        Transform fire = Kit.Node(name, turret.gameObject.transform, x, y).transform;
        fire.localRotation = Quaternion.Euler(0f, 0f, angle);
        return fire;
    }

    /// A child whose collider hurts enemies: on the player's projectile layer, kept off the planet and the shots.
    static GameObject Part(Component owner, string name, float y = 0.35f)
    {
        GameObject go = Kit.Node(name, owner.gameObject.transform, 0f, y);
        go.layer = LayerMask.NameToLayer("PlayerProjectile");
        return go;
    }

    static GameObject NormalMultipleTurret()
    {
        NormalMultiple turret = Turret<NormalMultiple>(ETURRET.NORMAL_MULTIPLE);
        turret.myFireTrans = new[] { Fire(turret, -0.06f, 0.3f, 0f, "FireTrans0"), Fire(turret, 0f, 0.35f, 0f, "FireTrans1"), Fire(turret, 0.06f, 0.3f, 0f, "FireTrans2") };
        return turret.gameObject;
    }

    static GameObject DrillTurret()
    {
        Drill turret = Turret<Drill>(ETURRET.DRILL);
        Kit.Anim(turret.gameObject.transform.Find("Model").gameObject);
        Kit.Box(Part(turret, "Bit", 0.3f), 0.2f, 0.4f);
        return turret.gameObject;
    }

    // LaserObject scales LaserEnd's y by laserSize (70+): a 0.1 box grows into a beam across the screen.
    static GameObject LaserTurret()
    {
        Laser turret = Turret<Laser>(ETURRET.LASER);
        LaserObject beam = Kit.Node("Laser", turret.gameObject.transform).AddComponent<LaserObject>();
        beam.laserStart = Kit.Node("LaserStart", beam.transform, 0f, 0.35f).transform;
        GameObject end = Part(beam, "LaserEnd");
        Kit.Box(end, 0.15f, 0.1f, 0.05f);
        beam.laserEnd = end.transform;
        return turret.gameObject;
    }

    static GameObject ShoveTurret()
    {
        Shove turret = Turret<Shove>(ETURRET.SHOVE);
        GameObject plate = Fire(turret, 0f, 0.695f).gameObject;
        plate.layer = LayerMask.NameToLayer("PlayerProjectile");
        turret.plateCol = Kit.Box(plate, 0.3f, 0.1f);
        turret.loopBarTrans = Kit.Node("LoopBar", turret.gameObject.transform, 0f, 0.2f).transform;
        return turret.gameObject;
    }

    static GameObject GuideMultipleTurret()
    {
        GuideMultiple turret = Turret<GuideMultiple>(ETURRET.GUIDED_MULTIPLE);
        Kit.Set(turret, "myFireTrans", new[] { Fire(turret, -0.08f, 0.3f, 20f, "FireTrans0"), Fire(turret, -0.03f, 0.35f, 7f, "FireTrans1"), Fire(turret, 0.03f, 0.35f, -7f, "FireTrans2"), Fire(turret, 0.08f, 0.3f, -20f, "FireTrans3") });
        return turret.gameObject;
    }

    // The shot crosses the screen from the muzzle.
    static GameObject SmiteTurret()
    {
        Smite turret = Turret<Smite>(ETURRET.SMITE);
        turret.laserObj = Part(turret, "Laser");
        Kit.Box(turret.laserObj, 0.2f, 6f, 3f);
        turret.chargeParticle = Kit.Node("ChargeParticle", turret.gameObject.transform, 0f, 0.35f);
        turret.chargeCompleteParticle = Kit.Node("ChargeCompleteParticle", turret.gameObject.transform, 0f, 0.35f);
        turret.shootParticle = Kit.Node("ShootParticle", turret.gameObject.transform, 0f, 0.35f);
        turret.laserEndObj = Kit.Node("LaserEnd", turret.gameObject.transform, 0f, 6.35f);
        return turret.gameObject;
    }

    static GameObject CrowdControlTurret()
    {
        CrowdControl turret = Turret<CrowdControl>(ETURRET.CROWDCONTROL);
        Fire(turret);
        turret.empObjSrc = Area("EMP", 2.5f);
        turret.empObjSrc.AddComponent<EMP>();
        turret.empObjSrc.AddComponent<AutoDestroy>().duration = 0.5f;
        return turret.gameObject;
    }

    // The road lies along the turret's aim, starting at the muzzle.
    static GameObject IceTurret()
    {
        IceSlowTurret turret = Turret<IceSlowTurret>(ETURRET.ICEROAD);
        Fire(turret);
        GameObject ice = Kit.Prefab("IceSlow", "Untagged", "PlayerProjectile");
        Kit.Body(ice);
        Kit.Box(ice, 0.6f, 3f, 1.5f);
        Kit.Sprite(Kit.Node("Model", ice.transform, 0f, 1.5f), 1);
        ice.AddComponent<IceSlow>();
        Kit.Set(turret, "iceRoadSrc", ice);
        return turret.gameObject;
    }

    static GameObject GhostTurretPrefab()
    {
        GhostTurret turret = Turret<GhostTurret>(ETURRET.PASS);
        turret.myFireTrans = Fire(turret);
        turret.chargeParticle = Kit.Node("ChargeParticle", turret.gameObject.transform, 0f, 0.35f);
        turret.shootParticle = Kit.Node("ShootParticle", turret.gameObject.transform, 0f, 0.35f);
        return turret.gameObject;
    }

    static GameObject YTurretPrefab()
    {
        YTurret turret = Turret<YTurret>(ETURRET.Y);
        turret.myFireTrans = new[] { Fire(turret, -0.05f, 0.3f, 25f, "FireTransL"), Fire(turret, 0.05f, 0.3f, -25f, "FireTransR") };
        return turret.gameObject;
    }

    // It snaps at what enters its range (and within 80 degrees of its aim): a circle around the turret.
    static GameObject FlyTrapTurretPrefab()
    {
        FlyTrapTurret turret = Turret<FlyTrapTurret>(ETURRET.FLYTRAP);
        Fire(turret, 0f, 0.84f);
        Kit.Anim(turret.gameObject.transform.Find("Model").gameObject);
        Kit.Set(turret, "myCol", Kit.Circle(Part(turret, "Range", 0f), 0.8f));
        Kit.Set(turret, "lineRenderer", turret.gameObject.AddComponent<LineRenderer>());
        return turret.gameObject;
    }

    // It clears the whole screen but the wave boss: a circle wider than the screen.
    static GameObject AllKillTurret()
    {
        ALLKILLTurret turret = Turret<ALLKILLTurret>(ETURRET.ALLKILL);
        Fire(turret);
        turret.allKillObjSrc = Area("ALLKILL", 15f);
        Kit.Anim(turret.allKillObjSrc);
        turret.allKillObjSrc.AddComponent<ALLKILL>();
        return turret.gameObject;
    }

    static GameObject AirBombTurret()
    {
        AirBomb turret = Turret<AirBomb>(ETURRET.AIRBOMB);
        Fire(turret);
        turret.airBombObjSrc = Area("AirBombObj", 4f);
        Kit.Anim(turret.airBombObjSrc);
        turret.airBombObjSrc.AddComponent<AirBombObj>();
        return turret.gameObject;
    }

    static GameObject FlameTurret()
    {
        FlameThrower turret = Turret<FlameThrower>(ETURRET.FLAMETHROWER);
        Fire(turret);
        turret.audioSource = turret.gameObject.AddComponent<AudioSource>();
        turret.audioSource.clip = Kit.Clip("turret_flame");
        turret.audioSource.loop = true;
        return turret.gameObject;
    }

    /// A player's shot: tag and layer "PlayerProjectile", a body so its triggers meet the enemies.
    static T Shot<T>(string name, float speed) where T : Projectile
    {
        GameObject go = Kit.Prefab(name, "PlayerProjectile", "PlayerProjectile");
        Kit.Sprite(go, 10);
        Kit.Body(go);
        T shot = go.AddComponent<T>();
        shot.speedPerSec = speed;
        return shot;
    }

    /// A shot that EnemyHealth hurts itself with: the Attack its turret sets.
    static GameObject Bullet<T>(string name, float speed, float radius) where T : Projectile
    {
        GameObject go = Shot<T>(name, speed).gameObject;
        go.AddComponent<Attack>().damage = 10f;
        Kit.Circle(go, radius);
        return go;
    }

    // The wide "FindTarget" circle picks the target; it is untagged so that only the shot's own circle hurts.
    static GameObject GuidedShot(string name, float radius)
    {
        GameObject go = Bullet<ProjectileGuide>(name, 4f, radius);
        GameObject finder = Kit.Node("FindTarget", go.transform);
        finder.layer = go.layer;
        Kit.Circle(finder, 3f);
        go.GetComponent<ProjectileGuide>().findTargetColliderObj = finder;
        return go;
    }

    /// An area left in the world (not pooled): a circle on the player's projectile layer with its own body.
    static GameObject Area(string name, float radius)
    {
        GameObject go = Kit.Prefab(name, "Untagged", "PlayerProjectile");
        Kit.Body(go);
        Kit.Circle(go, radius);
        return go;
    }

    /// An explosion that EnemyHealth takes its Attack's damage from, gone after AutoDestroy's 0.6 s.
    static GameObject Blast(string name, float radius)
    {
        GameObject go = Area(name, radius);
        go.tag = "PlayerProjectile";
        go.AddComponent<Attack>().damage = 10f;
        go.AddComponent<AutoDestroy>();
        return go;
    }

    static GameObject AirDotArea()
    {
        GameObject go = Area("AirDotObj", 1f);
        Kit.Anim(go);
        AudioSource audio = go.AddComponent<AudioSource>();
        audio.clip = Kit.Clip("obj_airdot");
        audio.loop = true;
        go.AddComponent<AirDotObj>();
        return go;
    }

    static GameObject FlamePrefab()
    {
        GameObject go = Kit.Prefab("Flame", "Untagged", "PlayerProjectile");
        Kit.Body(go);
        Kit.Circle(go, 0.3f);
        Kit.Sprite(go, 10);
        Kit.Anim(go, "fire01");
        go.AddComponent<Flame>();
        return go;
    }

    // The script scales the explosion by exploScale (3.5).
    static GameObject MinePrefab()
    {
        GameObject go = Kit.Prefab("Mine", "Untagged", "PlayerProjectile");
        Kit.Body(go);
        Kit.Circle(go, 0.2f);
        Kit.Sprite(go, 20);
        go.AddComponent<Mine>().mineExplosionObj = Blast("MineExplosion", 0.3f);
        return go;
    }

    // The beam's y scale goes to 250 and the pod's scale to 2: a 0.02 box becomes a 10 long beam.
    static GameObject RotateLaserPrefab()
    {
        GameObject go = Kit.Prefab("RotateLaser", "Untagged", "PlayerProjectile");
        Kit.Body(go);
        Kit.Sprite(go, 10);
        RotateLaserObj pod = go.AddComponent<RotateLaserObj>();
        pod.laserCannonTrans = Kit.Node("Cannon", go.transform, 0f, -0.07f).transform;
        GameObject beam = Part(pod, "Beam", 0.1f);
        Kit.Box(beam, 0.1f, 0.02f, 0.01f);
        pod.laserObjTrans = beam.transform;
        pod.laserHeadTrans = Kit.Node("Head", go.transform, 0f, 0.1f).transform;
        pod.animCurve = AnimationCurve.EaseInOut(0f, 0f, 1f, 1f);
        return go;
    }
}
