// Plays Unity's part (the host) for this game: lays out the scenes that it loads, with the scripts
// and values that they hold (blank objects for the art); Awake comes once a builder returns.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

namespace Example;

public static class Levels
{
    // The Texts and bars that the screen line shows.
    public static readonly List<Behaviour> shown = new List<Behaviour>();

    public static void Register()
    {
        SceneManager.Register(0, PhaseOne);
        SceneManager.Register(1, Tutorial);
        SceneManager.Register(2, PhaseTwo);
        SceneManager.Register((int)Scenes.FailScreen, () => Loader(0));
        SceneManager.Register((int)Scenes.VictoryScreen, () => Loader(2));
        SceneManager.Register(7, () => Loader(0));
    }

    private static void Loader(int next) => Engine.Set(Add<SceneLoader>(Obj("SceneLoader")), "scene", next);

    private static void PhaseOne()
    {
        EnemyManager manager = Arena();
        GameObject drop = Scrap<Pickable>(), spawner = Obj("EnemySpawner"), field = Obj("Field");
        Spawner(spawner, true, Prefab(Foe<EnemyTest>("EnemyTest", manager, drop)), Prefab(Foe<WalkerEnemy>("Walker", manager, drop, -5, 3, 5, 3)));
        Array.ForEach(new[] { 3, 4.5f, 6, -3, -6 }, x => Add<Pickable>(Obj("Scrap", x, x < 0 ? 2 : 0, field)));
        var m = Add<MySceneManager>(Obj("SceneManager"));
        (m.timerDisplay, m.resourcesDisplay) = (UI<Text>("Timer").gameObject, UI<Text>("Delivered").gameObject);
        (m.gatheredText, m.progressBar) = (UI<Text>("Gathered"), UI<Image>("Progress").gameObject);
        (m.enemySpawner, m.milestones, m.milestonesGO) = (spawner, new[] { 3, 8, 14 }, Hidden("M1", "M2", "M3"));
        Col(Add<DeliveryPoint>(Obj("DeliveryPoint", 6, -3)).gameObject, 1, true);
        var a = Add<TutorialPanelActivation>(Obj("TutorialPanelActivation"));
        a.tutorialPanel = Add<TutorialPanel>(Obj("TutorialPanel")).gameObject;
        a.gameplayObjects = new[] { Robot(), m.gameObject, spawner, field };
    }

    private static void Tutorial()
    {
        EnemyManager manager = Arena();
        GameObject drop = Scrap<TutorialPickable>();
        Spawner(Obj("EnemySpawner"), false);
        Array.ForEach(new[] { -3, -4.5f, -6 }, x => Add<TutorialPickable>(Obj("Scrap", x, 0)));
        var t = Add<PhaseOneTutorial>(Obj("PhaseOneTutorial"));
        t.enemy = Foe<WalkerEnemy>("Enemy", manager, drop, 7, 3, 7, -3);
        t.invertedEnemy = Foe<WalkerEnemy>("InvertedEnemy", manager, drop, 7, -3, 7, 3);
        t.invertedEnemy.GetComponent<MagneticObject>().InversePolarized = true;
        t.deliverZone = Add<TutorialDeliveryPoint>(Col(Obj("DeliveryPoint", -6, -3), 1, true).gameObject);
        t.panels = new GameObject[6];
        for (int i = 0; i < 6; i++)
        {
            Text panel = UI<Text>("Panel");
            (panel.text, t.panels[i]) = (((TutorialState)i).ToString(), panel.gameObject);
        }
        Array.ForEach(t.panels.Concat(new[] { t.enemy, t.invertedEnemy, t.deliverZone.gameObject }).ToArray(), go => go.SetActive(false));
        Robot();
    }

    private static void PhaseTwo()
    {
        Common();
        GameObject player = Obj("Player"), gun = Obj("MachineGun", 0.5f, 0, player), laser = Obj("Laser", 1, 0, gun);
        GameObject missiles = Obj("Missiles", 0, 0.5f, player), enemy = Ranged();
        (player.tag, laser.tag) = ("Player", "Laser");
        Add<Animator>(player);
        Add<AudioSource>(player);
        Add<AudioSource>(gun);
        Add<Animator>(Obj("Barrel", 1, 0, gun));
        Col(player, 1.5f, false);
        var box = Add<BoxCollider2D>(laser);
        (box.isTrigger, box.radius, box.offset) = (true, 4, new Vector2(5, 0));
        var g = Add<MachineGun>(gun);
        (g.laserPart, g.shootPos) = (Add<ParticleSystem>(Obj("Beam", 1, 0, laser)), Obj("ShootPos", 2, 0, gun));
        g.bullet = Shot("Bullet", 1, 1.5f, null, new Vector2(12, 0));
        var l = Add<Missiles>(missiles);
        (l.totalCd, l.shootPos) = (5, Obj("ShootPos", 0, 1, missiles));
        l.missil = Shot("Missile", 3, 1, Shot("Piece", 2, 2, null, default), default);
        var p = Add<Player>(player);
        (p.gun, p.lifeBar, p.explosion) = (g, UI<Image>("Life").gameObject, Blank());
        p.dron = Add<Animator>(Obj("Drone", -1, 2, player)).gameObject;
        var s = Add<Phase2Manager>(player);
        (s.scoreText, s.subScoreText) = (UI<Text>("Score").gameObject, UI<Text>("Points").gameObject);
        var w = Add<WeaponsGUI>(Obj("WeaponsGUI"));
        (w.player, w.weapons) = (p, new[] { UI<Image>("MissilesBar"), UI<Image>("DroneBar"), UI<Image>("LaserBar") });
        Array.ForEach(w.weapons, bar => Obj("Icon", 0, 0, bar.gameObject));
        var e = Add<EnemySpawn>(Obj("EnemySpawn", 14, 0));
        (e.enemies, e.minCoolDown, e.maxCoolDown) = (new[] { enemy }, 3, 6);
        Add<SpawningLeveling>(Obj("SpawningLeveling")).spawners = new[] { e.gameObject };
        var r = Add<PropsMovement>(Obj("RoadLine"));
        (r.speed, r.leftDir, r.lifeTime) = (5, true, 8);
        var o = Add<SpawnProps>(Obj("SpawnProps", 20, -2));
        (o.props, o.minCoolDown) = (new List<GameObject> { Prefab(r.gameObject) }, 1);
    }

    // In every level: the GameManager, the camera, the sounds.
    private static void Common()
    {
        GameManager g = Add<GameManager>(Obj("GameManager"));
        (g.level1requirement, g.level2requirement, g.level3requirement, g.maxResources) = (5, 10, 15, 20);
        GameObject cam = Obj("Main Camera"), sound = Obj("ExplotionManager");
        cam.tag = "MainCamera";
        Add<Camera>(cam);
        Add<ShakeCam>(cam);
        Add<AudioSource>(sound);
        Add<ExplotionManager>(sound);
    }

    // In phase 1 and the tutorial: also the EnemyManager and the walls, whose big circles run
    // nearly straight along the arena's sides.
    private static EnemyManager Arena()
    {
        Common();
        foreach (Transform wall in Points(0, 58, 0, -58, 61, 0, -61, 0))
        {
            Col(wall.gameObject, 50, false).tag = "Wall";
        }
        var manager = Add<EnemyManager>(Obj("EnemyManager"));
        manager.warnings = Hidden(Enum.GetNames(typeof(CardinalPoints)));
        return manager;
    }

    private static GameObject Robot()
    {
        GameObject robot = Obj("Robot"), scanner = Obj("ObjectScanner", 0, 0, robot);
        Body(robot, 0.5f, false, 0);
        Engine.Set(Add<PlayerMovement>(robot), "vel", 3f);
        Add<Magnet>(robot);
        Add<Animator>(Obj("Player", 0, 0, robot));
        Col(scanner, 1.5f, true).offset = new Vector2(1.5f, 0);
        Add<ObjectScanner>(scanner);
        return robot;
    }

    // A phase-1 enemy; a walker starts on its path.
    private static GameObject Foe<T>(string name, EnemyManager manager, GameObject drop, params float[] path) where T : Enemy, new()
    {
        GameObject foe = Obj(name, path.FirstOrDefault(), path.Skip(1).FirstOrDefault());
        Body(foe, 0.5f, false, 1);
        Add<ChaseAI>(foe);
        Add<MagneticObject>(foe);
        Killable k = Add<Killable>(foe);
        (k.killedBy, k.explosion, k.dropPrefab, k.mamager) = (new[] { "Wall" }, Blank(), drop, manager);
        (k.minDrop, k.maxDrop, k.minForce, k.maxForce) = (1, 4, 100, 200);
        Add<T>(foe).vel = 1;
        if (foe.GetComponent<WalkerEnemy>())
        {
            Engine.Set(foe.GetComponent<WalkerEnemy>(), "path", Points(path));
        }
        return foe;
    }

    private static GameObject Scrap<T>() where T : Component, new()
    {
        GameObject scrap = Obj("Scrap");
        Add<T>(scrap);
        Add<Rigidbody2D>(scrap).drag = 3;
        return Prefab(scrap);
    }

    // Two spawn points on each side (North, South, East, West) of the arena, or none.
    private static void Spawner(GameObject go, bool points, params GameObject[] enemies)
    {
        var spawner = Add<EnemySpawner>(go);
        Transform[] at = Points(-2.5f, 5, 2.5f, 5, -2.5f, -5, 2.5f, -5, 8, 2.5f, 8, -2.5f, -8, 2.5f, -8, -2.5f);
        for (int i = 0; i < 4; i++)
        {
            Engine.Set(spawner, (SpawnSides)i + "SpawnPoints", at.Skip(2 * i).Take(points ? 2 : 0).ToArray());
        }
        Engine.Set(spawner, "enemyPrefabs", enemies);
    }

    // The ground enemy; its shootPos faces back along its arm, at the player.
    private static GameObject Ranged()
    {
        GameObject enemy = Obj("LandRangedEnemy"), arm = Obj("Arm", 0, 0.5f, enemy), bullet = Obj("EnemyBullet");
        GameObject muzzle = Obj("ShootPos", -0.5f, 0.5f, arm);
        muzzle.transform.localEulerAngles = new Vector3(0, 0, 180);
        enemy.tag = bullet.tag = "Enemy";
        Body(bullet, 0.2f, true, 0);
        Add<Damage>(bullet);
        Col(enemy, 0.5f, false);
        Add<AudioSource>(enemy);
        Add<Damage>(enemy);
        LandRangedEnemy e = Add<LandRangedEnemy>(enemy);
        (e.leftDir, e.speed, e.burstCount, e.burstSpeed, e.movementMaxOffset, e.advanceDistance) = (true, 2, 3, 0.5f, 5, 3);
        (e.cannonAltitude, e.shootForce, e.life, e.oscilationSpeed, e.oscilationRange) = (1, 100, 5, 2, 50);
        (e.arm, e.shootPos, e.bullet) = (arm, muzzle, Prefab(bullet));
        return Prefab(enemy);
    }

    // A Racimo: it hurts an enemy that it touches, then splits into three pieces (a bullet, none).
    private static GameObject Shot(string name, int damage, float time, GameObject piece, Vector2 velocity)
    {
        GameObject shot = Obj(name);
        Body(shot, 0.2f, true, 0);
        shot.GetComponent<Rigidbody2D>().velocity = velocity;
        Add<Damage>(shot).damage = damage;
        Racimo r = Add<Racimo>(shot);
        (r.rotationSpeed, r.explodeTime, r.racimo, r.numRacimo, r.particleChange, r.explosion) = (360, time, piece, piece ? 3 : 0, Blank(), Blank());
        return Prefab(shot);
    }

    private static GameObject[] Hidden(params string[] names)
    {
        GameObject[] hidden = Array.ConvertAll(names, n => Obj(n));
        Array.ForEach(hidden, go => go.SetActive(false));
        return hidden;
    }

    private static Transform[] Points(params float[] xy)
    {
        return Enumerable.Range(0, xy.Length / 2).Select(i => Obj("Point", xy[2 * i], xy[2 * i + 1]).transform).ToArray();
    }

    private static GameObject Blank() => Prefab(new GameObject("Blank"));

    private static GameObject Prefab(GameObject go) => Engine.MarkPrefab(go);

    private static T UI<T>(string name) where T : Behaviour, new()
    {
        shown.Add(Add<T>(Obj(name)));
        return (T)shown[^1];
    }

    private static void Body(GameObject go, float radius, bool trigger, float drag)
    {
        Col(go, radius, trigger);
        Add<Rigidbody2D>(go).drag = drag;
    }

    private static CircleCollider2D Col(GameObject go, float radius, bool trigger)
    {
        CircleCollider2D c = Add<CircleCollider2D>(go);
        (c.radius, c.isTrigger) = (radius, trigger);
        return c;
    }

    private static GameObject Obj(string name, float x = 0, float y = 0, GameObject parent = null)
    {
        var go = new GameObject(name);
        go.transform.position = new Vector3(x, y, 0);
        go.transform.parent = parent?.transform;
        return go;
    }

    private static T Add<T>(GameObject go) where T : Component, new() => go.AddComponent<T>();
}
