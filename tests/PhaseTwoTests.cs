/*
 * Exercises phase 2 around the Player: the machine gun and its laser, missiles, drone, weapon
 * bars, damage and death, a ground enemy, cluster missiles, score and scrolling props. Scene lays
 * out a GameManager with requirements 10, 20, 30 and maximum 40, plus a player carrying gun,
 * launcher, drone and life bar. Prefab gives an object the nested Made component, whose Awake adds
 * the object to the static made list, and Copies filters that list by name. The constructor clears
 * made because the list is shared across test instances.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

public class PhaseTwoTests : Host
{
    static readonly List<GameObject> made = new List<GameObject>();
    GameManager gm;
    Player player;
    MachineGun gun;
    GameObject beam;
    AudioSource boom;
    Image[] bars = new Image[3];
    AudioClip clip1 = new AudioClip();

    public PhaseTwoTests() => made.Clear();

    /// <summary>Put on a prefab, so that its copies are listed in made.</summary>
    class Made : MonoBehaviour
    {
        void Awake() => made.Add(gameObject);
    }

    static GameObject Prefab(string name)
    {
        var go = Engine.MarkPrefab(Obj(name));
        Add<Made>(go);
        Add<Rigidbody2D>(go);
        return go;
    }

    static GameObject[] Copies(string name) => made.Where(g => g.name == name).ToArray();

    void Scene(int resources, int lap = 1)
    {
        Engine.Layout(() =>
        {
            gm = Add<GameManager>(Obj("GameManager"), g =>
            {
                (g.resources, g.lap, g.score) = (resources, lap, 50);
                (g.level1requirement, g.level2requirement, g.level3requirement, g.maxResources) = (10, 20, 30, 40);
            });
            var cam = Obj("Camera");
            cam.tag = "MainCamera";
            Add<Camera>(cam);
            Add<ShakeCam>(cam);
            boom = Add<AudioSource>(Add<ExplotionManager>(Obj("Explosions"), e => e.explotion1Clip = clip1).gameObject);
            var p = Obj("Player");
            p.tag = "Player";
            Add<AudioSource>(p);
            Add<CircleCollider2D>(p);
            Add<Phase2Manager>(p, m => (m.scoreText, m.subScoreText) = (Add<Text>(Obj("Score")).gameObject, Add<Text>(Obj("Sub")).gameObject));
            var g = Obj("Gun", 0, 1, p.transform);
            Add<AudioSource>(g);
            Add<Animator>(Obj("Sprite", 0, 1, g.transform));
            beam = Obj("Beam", 5, 1, g.transform);
            beam.tag = "Laser";
            Add<BoxCollider2D>(beam, c => c.isTrigger = true);
            gun = Add<MachineGun>(g, m =>
            {
                (m.bullet, m.shootPos, m.apuntadoSpeed) = (Prefab("Bullet"), Obj("Muzzle", 1, 1, g.transform), 50);
                m.laserPart = Add<ParticleSystem>(Obj("Particles", 5, 1, beam.transform));
            });
            var launcher = Obj("Launcher", 0, 0, p.transform);
            Add<Animator>(launcher);
            Add<Missiles>(Obj("Missiles", 0, 0, launcher.transform), m => (m.missil, m.shootPos, m.numMissiles, m.totalCd) = (Prefab("Missile"), launcher, 3, 1));
            var drone = Obj("Drone", 0, 2, p.transform);
            Add<Animator>(drone);
            player = Add<Player>(p, m =>
            {
                (m.gun, m.dron, m.explosion, m.hurt) = (gun, drone, Prefab("Explosion"), new AudioClip());
                m.lifeBar = Add<Image>(Obj("Life")).gameObject;
            });
            for (int i = 0; i < 3; i++)
            {
                bars[i] = Add<Image>(Obj("Bar"));
                // Each bar has a Lock child whose activeSelf shows the bar still locked.
                Obj("Lock", 0, 0, bars[i].transform);
            }
            Add<WeaponsGUI>(Obj("WeaponsGUI"), w => (w.weapons, w.player) = (bars, player));
        });
    }

    static LandRangedEnemy Walker(float x, float speed, bool left = false)
    {
        var go = Obj("Walker", x, 1);
        go.tag = "Enemy";
        Add<AudioSource>(go);
        Add<CircleCollider2D>(go);
        Add<Damage>(go);
        var arm = Obj("Arm", x, 2, go.transform);
        return Add<LandRangedEnemy>(go, l =>
        {
            (l.arm, l.shootPos, l.bullet, l.hurt) = (arm, Obj("Muzzle", x, 2, arm.transform), Prefab("Shell"), new AudioClip());
            (l.speed, l.leftDir, l.movementMaxOffset, l.advanceDistance) = (speed, left, 1, 3);
            (l.burstCount, l.burstSpeed, l.shootForce, l.life, l.oscilationRange) = (3, 0.3f, 10, 30, 1);
        });
    }

    [Fact]
    public void TurretTiltsPastJoystickRangeShootsAndHoldsTheLaser()
    {
        Scene(0);
        Input.SetAxis("Vertical", 0.7f);
        Run(0.1f);
        // 0.7 on Vertical leaves the turret still; full input turns it at apuntadoSpeed 50 degrees
        // per second, so 0.4 s gives 20.
        Assert.Equal(0, gun.transform.eulerAngles.z, 3);
        Input.SetAxis("Vertical", 1);
        Run(0.4f);
        Assert.Equal(20, gun.transform.eulerAngles.z, 1);
        Input.SetAxis("Vertical", 0);
        Input.SetAxis("Fire1", 1);
        Run(0.04f);
        // Firing is expected to shake the camera off its origin within two frames.
        Assert.NotEqual(0, Camera.main.transform.position.magnitude);
        Run(0.96f);
        var shots = Copies("Bullet");
        Assert.Equal(5, shots.Length);
        Assert.Equal(5, gun.GetComponent<AudioSource>().plays);
        Assert.All(shots, b => Assert.InRange(b.transform.eulerAngles.z, 15, 25));
        // One second of fire makes 5 bullets, each within 5 degrees of the 20-degree tilt and no
        // two alike.
        Assert.Equal(5, shots.Select(b => b.transform.eulerAngles.z).Distinct().Count());
        gun.setLaserAct(true);
        Run(0.1f);
        Assert.True(gun.laserPart.emission.enabled && beam.GetComponent<BoxCollider2D>().enabled);
        Assert.Equal(5, Copies("Bullet").Length);
        Input.SetAxis("Fire1", 0);
        Run(0.02f);
        Assert.False(gun.laserPart.emission.enabled || beam.GetComponent<BoxCollider2D>().enabled);
        // The tilt stops at zMaxRange (80) going up and at zMinRange (-240, that is 120) going down.
        Input.SetAxis("Vertical", 1);
        // From 20 degrees, 50 per second reaches 80 in 1.2 s; going down from 80 to -240 is 320
        // degrees, or 6.4 s, so both runs end on a stop.
        Run(2);
        Assert.InRange(gun.transform.eulerAngles.z, 80, 81);
        Input.SetAxis("Vertical", -1);
        Run(7);
        Assert.InRange(gun.transform.eulerAngles.z, 119, 120);
    }

    [Fact]
    public void MissilesFireASalvoWithGrowingForceThenWaitTotalCd()
    {
        Scene(20);
        Input.SetAxis("Fire2", 1);
        Run(0.9f);
        // 0.9 s into the salvo, the three missiles move at 3.0, 4.2 and 5.4 along x, each 1.2
        // faster than the last; by 1.2 s a fourth has come after totalCd 1.
        Assert.Equal(new[] { 30, 42, 54 }, Copies("Missile").Select(m => Mathf.RoundToInt(m.GetComponent<Rigidbody2D>().velocity.x * 10)));
        Run(0.3f);
        Assert.Equal(4, Copies("Missile").Length);
    }

    [Theory]
    [InlineData(9, 0)]
    [InlineData(10, 1)]
    [InlineData(20, 2)]
    [InlineData(30, 3)]
    [InlineData(40, 4)]
    public void ResourcesSetTheLevelThatUnlocksIconsAndWeapons(int resources, int level)
    {
        Scene(resources);
        Input.SetAxis("Fire2", 1);
        Input.SetAxis("Fire3", 1);
        Input.SetAxis("Fire4", 1);
        Run(0.1f);
        Assert.Equal(level, player.nivel);
        // Locks stay on for bars numbered at or above the level, so level 2 frees only the first
        // and level 4 frees all three.
        Assert.Equal(Enumerable.Range(1, 3).Select(i => i >= level), bars.Select(b => b.transform.GetChild(0).gameObject.activeSelf));
        Assert.Equal(level >= 2, Copies("Missile").Length > 0);
        Assert.Equal(level >= 3, player.dron.activeSelf);
        Assert.Equal(level >= 4, gun.laser);
    }

    [Fact]
    public void LaserAndDroneRunTheirCyclesAndFillTheBars()
    {
        Scene(40);
        Input.SetAxis("Fire2", 1);
        Input.SetAxis("Fire4", 1);
        Run(0.1f);
        Input.SetAxis("Fire2", 0);
        Input.SetAxis("Fire4", 0);
        Assert.True(gun.laser);
        // Bar 0 follows the missile cooldown, bar 1 the drone and bar 2 the laser's own timer.
        Assert.InRange(bars[0].fillAmount, 0.05f, 0.1f);
        Run(10);
        Assert.False(gun.laser);
        // The laser's own timer restarts; the drone's cooldown stays full.
        Assert.InRange(bars[2].fillAmount, 0, 0.01f);
        Assert.Equal(1, bars[1].fillAmount);
        Input.SetAxis("Fire3", 1);
        Run(0.1f);
        var drone = player.dron.GetComponent<Animator>();
        Assert.True(player.dron.activeSelf);
        Assert.Equal("Start", drone.playing);
        Assert.Equal(0, bars[1].fillAmount);
        Run(10);
        Assert.Equal("Back", drone.playing);
        Run(0.5f);
        Assert.False(player.dron.activeSelf);
        Run(5);
        // A fill of about 0.2 five seconds after the drone leaves means a refill of roughly 25 s.
        Assert.InRange(bars[1].fillAmount, 0.19f, 0.21f);
    }

    [Fact]
    public void EnemyShotsHurtThePlayerAndDeathEndsTheLap()
    {
        Scene(0);
        Run(0.02f);
        player.GetComponent<Phase2Manager>().addScore(10);
        foreach (int damage in new[] { 40, 60, 60 })
        {
            var shot = Obj("Shot");
            shot.tag = "Enemy";
            Add<CircleCollider2D>(shot, c => c.isTrigger = true);
            Add<Damage>(shot, d => d.damage = damage);
            Run(0.02f);
            Assert.False(shot);
            Assert.Equal(player.hurt, player.GetComponent<AudioSource>().played);
            // The expected fill is 0.6 after the hit of 40 and 0 after each hit of 60: 40 then 60
            // empties the bar, and the third hit lands on a dead player.
            Assert.Equal(0.6f * (60 - damage) / 20, player.lifeBar.GetComponent<Image>().fillAmount, 3);
        }
        // The hit after death starts no second chain of explosions.
        Assert.Single(Copies("Explosion"));
        Run(20);
        // The dead player makes 20 explosions over 20 s, then the lap ends: lap 2, score 60 (50
        // plus 10 at lap 1), and scene 7 loads.
        Assert.Equal(20, Copies("Explosion").Length);
        Assert.Equal((2, 60), (gm.lap, gm.score));
        Assert.Equal(7, SceneManager.GetActiveScene().buildIndex);
    }

    [Theory]
    [InlineData(false)]
    [InlineData(true)]
    public void GroundEnemyStopsFiresABurstOfBurstCountAndAdvances(bool left)
    {
        Scene(0);
        int dir = left ? -1 : 1;
        var e = Walker(-10 * dir, 5, left);
        Run(0.6f);
        // Positions are multiplied by dir so one set of ranges serves both directions: about 1
        // unit from the start at 0.6 s, and about 4 by 1.8 s after burstCount 3 shells.
        Assert.InRange(dir * e.transform.position.x, -9, -8.9f);
        Run(1.2f);
        Assert.Equal(3, Copies("Shell").Length);
        Assert.InRange(dir * e.transform.position.x, -6, -5.9f);
    }

    [Fact]
    public void GroundEnemyTakesHitsAndTheLaserThenDiesForScoreTimesLap()
    {
        Scene(0, 2);
        var e = Walker(5, 0);
        Run(0.1f);
        e.SendMessage("Damage", 10);
        Assert.Equal(20, e.life);
        Assert.Equal(e.hurt, e.GetComponent<AudioSource>().played);
        gun.setLaserAct(true);
        Input.SetAxis("Fire1", 1);
        Run(0.1f);
        // The laser drains life over time rather than at once: partway down after 0.1 s, dead by
        // 0.6 s.
        Assert.InRange(e.life, 1, 19);
        Run(0.5f);
        Assert.False(e);
        Assert.Equal(clip1, boom.played);
        // The kill adds 40 at lap 2, its points times the lap as the score test shows, on top of
        // the starting 50.
        Assert.Equal(90, player.GetComponent<Phase2Manager>().score);
    }

    [Fact]
    public void ClusterMissileSpinsSplitsAndHitsAnEnemy()
    {
        Scene(0);
        var e = Walker(-5, 0);
        var cluster = new[] { -5f, 5f }.Select(x =>
        {
            var go = Obj("Racimo", x, 1);
            Add<Rigidbody2D>(go);
            Add<CircleCollider2D>(go, c => c.isTrigger = true);
            Add<Damage>(go, d => d.damage = 7);
            return Add<Racimo>(go, r => (r.racimo, r.particleChange, r.rotationSpeed, r.explodeTime) = (Prefab("Piece"), Prefab("Puff"), 90, 0.5f));
        }).ToArray();
        Run(0.3f);
        // The cluster at x -5 hits the enemy there for damage 7, taking life from 30 to 23, and is
        // destroyed; the one at x 5 has turned at 90 degrees per second for 0.3 s, 27 degrees.
        Assert.Equal(23, e.life);
        Assert.False(cluster[0]);
        Assert.Equal(27, cluster[1].transform.eulerAngles.z, 0);
        Run(0.3f);
        Assert.False(cluster[1]);
        // Past explodeTime 0.5, the second cluster splits into three pieces moving at -0.8, 0 and
        // 0.8 along x.
        Assert.Equal(new[] { -8, 0, 8 }, Copies("Piece").Select(p => Mathf.RoundToInt(p.GetComponent<Rigidbody2D>().velocity.x * 10)));
    }

    [Fact]
    public void ScoreStartsFromTheGameManagerAndAddsPointsTimesLap()
    {
        Scene(0, 3);
        Run(0.02f);
        var score = player.GetComponent<Phase2Manager>();
        var text = score.scoreText.GetComponent<Text>();
        Assert.Equal("50", text.text);
        score.addScore(20);
        // addScore(20) at lap 3 adds 60, so 50 becomes 110, and the sub-score shows the factors.
        Assert.Equal("110", text.text);
        Assert.Equal("20 x 3", score.subScoreText.GetComponent<Text>().text);
    }

    [Fact]
    public void PropsSpawnInThreePatternsScrollAndExpire()
    {
        foreach (string set in new[] { "A", "BC", "DEF" })
        {
            Add<SpawnProps>(Obj("Spawner"), s =>
            {
                // Three spawners share cooldowns of 0.5 to 1 s and hold one, two and three props;
                // each copy scrolls left at speed 5 and lives 1.2 s.
                s.props = set.Select(c => Add<PropsMovement>(Prefab(c.ToString()), m => (m.speed, m.leftDir, m.lifeTime) = (5, true, 1.2f)).gameObject).ToList();
                (s.minCoolDown, s.maxCoolDown) = (0.5f, 1);
            });
        }
        Run(10);
        string Names(string set) => string.Concat(made.Select(g => g.name).Where(set.Contains));
        // Over 10 s, the one-prop set spawns 20 times, every 0.5 s; the two-prop set alternates
        // starting with C; the three-prop set spawns 10 to 20 times and uses all three.
        Assert.Equal(new string('A', 20), Names("A"));
        Assert.Equal("CBCBCBCBCBCBCBCBCBCB", Names("BC"));
        Assert.InRange(Names("DEF").Length, 10, 20);
        Assert.Equal(3, Names("DEF").Distinct().Count());
        var a = Copies("A");
        // Copies come 0.5 s apart and the last by 10 s, so a[16] is at least 1.5 s old, past
        // lifeTime 1.2; a[18] is 0.5 s older than a[19], so it is 2.5 units further left at speed
        // 5.
        Assert.False(a[16]);
        Assert.Equal(-2.5f, a[18].transform.position.x - a[19].transform.position.x, 1);
    }
}
