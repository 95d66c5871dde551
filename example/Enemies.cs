// The enemies' prefabs and pools: what the enemy, boss and boss-weapon scripts take from ObjectPoolManager.
using System;
using UnityEngine;

public static partial class MainScene
{
    /// Adds under `pools` (with Kit.Pool) every pool the enemies, bosses and their weapons ask ObjectPoolManager for,
    /// with working prefabs: Enemy, EnemyBoss, UniqueBoss, UniqueSnake, UniqueCharger, EnemyProjectile,
    /// EnemyLaserProjectile, EnemyMine, Warning, EnemyDie, DamageText.
    static void BuildEnemies(Transform pools)
    {
        GameObject die = Kit.Prefab("EnemyDie");
        Kit.Sprite(die, 5);
        Kit.Anim(die, "EnemyDie");
        die.AddComponent<AnimOverInActive>();
        die.AddComponent<StartRandomRotate>().modelTrans = die.transform;

        GameObject explo = Kit.Prefab("BossExplosion");
        Kit.Sprite(explo, 30);
        explo.AddComponent<AutoDestroy>();

        Pooled(pools, WaveEnemy("Enemy", false, die), 60);
        Pooled(pools, WaveEnemy("EnemyBoss", true, die), 2);

        GameObject rotate = UniqueRoot("UniqueBoss", die, explo, true, out EnemyUniqueRotate rotateBoss);
        Transform weapon = Kit.Node("Weapon", rotate.transform).transform;
        rotateBoss.weaponAnim = Kit.Anim(weapon.gameObject, "Close");
        rotateBoss.myRunAnim = Kit.Anim(rotate, "Run");
        Type[] kinds = { typeof(EnemyNormalSingle), typeof(EnemyDrill), typeof(EnemyMineTurret), typeof(EnemyPercentTurret) };
        for (int i = 0; i < 8; i++)
        {
            BossWeapon(weapon, kinds[i % 4], i * 45f, 1.1f);
        }
        Pooled(pools, rotate, 1);

        GameObject tail = Kit.Prefab("EnemyTail", "EnemyBoss", "Enemy");
        Kit.Body(tail);
        Kit.Circle(tail, 0.8f);
        Kit.Sprite(Kit.Node("Model", tail.transform));
        tail.AddComponent<EnemyTail>();
        BossWeapon(tail.transform, typeof(EnemyNormalSingle), 90f, 0.8f);
        BossWeapon(tail.transform, typeof(EnemyNormalSingle), -90f, 0.8f);
        GameObject snake = UniqueRoot("UniqueSnake", die, explo, false, out EnemyHead head);
        Kit.Sprite(Kit.Node("Model", snake.transform), 1);
        head.tailSrc = tail;
        Pooled(pools, snake, 1);

        GameObject charger = UniqueRoot("UniqueCharger", die, explo, true, out EnemyUniqueMine chargerBoss);
        // Solid: the wall box stops it while it charges (with the eye off, it is also its hit on the planet then).
        Kit.Circle(charger, 0.6f, false);
        weapon = Kit.Node("Weapon", charger.transform).transform;
        chargerBoss.weaponAnim = Kit.Anim(weapon.gameObject, "Close");
        for (int i = 0; i < 4; i++)
        {
            BossWeapon(weapon, typeof(EnemyMineTurret), i * 90f + 45f, 1.1f);
        }
        Pooled(pools, charger, 1);

        GameObject shot = EnemyShot("EnemyProjectile");
        Kit.Circle(shot, 0.05f);
        Pooled(pools, shot, 30);
        GameObject laser = EnemyShot("EnemyLaserProjectile");
        Kit.Box(laser, 0.04f, 0.2f);
        Pooled(pools, laser, 30);

        GameObject blast = Kit.Prefab("EnemyMineExplosion", "EnemyProjectile", "EnemyProjectile");
        Kit.Body(blast);
        Kit.Circle(blast, 0.25f);
        Kit.Sprite(blast, 21);
        blast.AddComponent<Attack>();
        blast.AddComponent<AutoDestroy>();
        // Untagged: only its blast (above) is the planet's hit, else one mine would count twice.
        GameObject mine = Kit.Prefab("EnemyMine", "Untagged", "EnemyProjectile");
        Kit.Body(mine);
        Kit.Circle(mine, 0.1f);
        Kit.Sprite(mine, 20);
        Kit.Anim(mine);
        mine.AddComponent<EnemyMine>().mineExplosionObj = blast;
        Pooled(pools, mine, 10);

        GameObject warning = Kit.Prefab("Warning");
        Kit.Sprite(warning, 10);
        Kit.Anim(warning, "Warning");
        warning.AddComponent<WarningEnemyPattern>();
        Pooled(pools, warning, 24);

        Pooled(pools, die, 30);

        GameObject damageText = Kit.Prefab("DamageText");
        Kit.Anim(damageText, "DamageText");
        damageText.AddComponent<DamageText>();
        Kit.Label("Text", damageText.transform);
        Pooled(pools, damageText, 40);
    }

    // Pool templates are saved inactive: a copy wakes when the game takes it, not while the pools fill.
    static GameObject Pooled(Transform pools, GameObject template, int size)
    {
        template.SetActive(false);
        Kit.Pool(pools, template.name, template, size);
        return template;
    }

    static GameObject BossPart(string name, Transform parent)
    {
        GameObject go = Kit.Node(name, parent);
        go.tag = "EnemyBoss";
        go.layer = LayerMask.NameToLayer("Enemy");
        return go;
    }

    static GameObject EnemyRoot(string name, string tag, bool boss, GameObject die, out Enemy enemy)
    {
        GameObject go = Kit.Prefab(name, tag, "Enemy");
        Kit.Body(go);
        enemy = go.AddComponent<Enemy>();
        enemy.isBoss = boss;
        go.AddComponent<EnemyHealth>().dieParticle = die;
        return go;
    }

    static GameObject WaveEnemy(string name, bool boss, GameObject die)
    {
        GameObject go = EnemyRoot(name, boss ? "EnemyBoss" : "Enemy", boss, die, out Enemy enemy);
        GameObject model = Kit.Node("Model", go.transform);
        Kit.Set(enemy, "spriteRenderer", Kit.Sprite(model, boss ? 2 : 1));
        foreach (string field in new[] { "type01Sprite", "type02Sprite", "type03Sprite", "type04Sprite", "type05Sprite", "typeBossSprite01", "typeBossSprite02", "typeBossSprite03" })
        {
            Kit.Set(enemy, field, Kit.Blank);
        }
        if (boss)
        {
            for (int i = 1; i <= 3; i++)
            {
                Kit.Set(enemy, "bossCollider0" + i, Kit.Circle(BossPart("BossCollider0" + i, model.transform), 0.7f + 0.2f * i).gameObject);
            }
        }
        else
        {
            Kit.Circle(go, 0.3f);
        }
        GameObject canvas = Kit.Ui("HpCanvas", go.transform, 0f, boss ? 1.5f : 0.5f);
        canvas.AddComponent<RotateZZero>();
        EnemyHpCanvas bar = canvas.AddComponent<EnemyHpCanvas>();
        bar.hptop = Kit.Picture("HpTop", canvas.transform);
        bar.hptop2 = Kit.Picture("HpTop2", canvas.transform);
        bar.text = Kit.Label("HpText", canvas.transform);
        return go;
    }

    /// A unique boss: Enemy + EnemyHealth + T, its hit circle and its eye (the closed-eye sprite when animSprite).
    static GameObject UniqueRoot<T>(string name, GameObject die, GameObject explo, bool animSprite, out T boss) where T : MonoBehaviour
    {
        GameObject go = EnemyRoot(name, "EnemyBoss", true, die, out Enemy enemy);
        enemy.myEnemyType = EENEMYTYPE.UNIQUEBOSS;
        boss = go.AddComponent<T>();
        // The hit circle is on the open eye's layer, which Die turns off: the dead boss, moved onto the planet
        // for its death sequence, must not hit it again.
        GameObject layerEye = BossPart("LayerEye", go.transform);
        Kit.Circle(layerEye, 1f);
        Kit.Sprite(layerEye, 3);
        GameObject eye = Kit.Node("Eye", layerEye.transform);
        Kit.Sprite(eye, 4);
        GameObject animated = layerEye;
        if (animSprite)
        {
            animated = Kit.Node("AnimSprite", go.transform);
            Kit.Sprite(animated, 3);
            Kit.Set(boss, "animSpriteObj", animated);
        }
        Kit.Set(boss, "eyeAnim", Kit.Anim(animated, "UniqueOpen"));
        Kit.Set(boss, "layerEyeObj", layerEye);
        Kit.Set(boss, "eyeTrans", eye.transform);
        Kit.Set(boss, "explo", explo);
        return go;
    }

    /// A boss weapon (a PlanetObject) at `angle` on a ring of `radius`, facing out, with its FireTrans.
    static void BossWeapon(Transform parent, Type kind, float angle, float radius)
    {
        GameObject go = Kit.Node(kind.Name, parent);
        go.transform.localRotation = Quaternion.Euler(0f, 0f, angle);
        go.transform.localPosition = go.transform.localRotation * new Vector3(0f, radius, 0f);
        go.AddComponent(kind);
        Kit.Sprite(go, 2);
        Kit.Node("FireTrans", go.transform, 0f, 0.4f);
        if (kind == typeof(EnemyDrill))
        {
            // On the shots' layer, untagged: it meets only the planet, which it drills (EnemyDrill hits on any stay).
            go.layer = LayerMask.NameToLayer("EnemyProjectile");
            Kit.Box(go, 0.3f, 0.6f, 0.3f);
        }
        if (kind == typeof(EnemyDrill) || kind == typeof(EnemyPercentTurret))
        {
            Kit.Anim(go);
        }
    }

    static GameObject EnemyShot(string name)
    {
        GameObject go = Kit.Prefab(name, "EnemyProjectile", "EnemyProjectile");
        Kit.Body(go);
        Kit.Sprite(go, 15);
        go.AddComponent<Projectile>();
        return go;
    }
}
