/*
 * Builds a phase-1 level with Level and checks delivery, milestones, spawning, warnings, the enemy
 * AIs and the level's end against it. Level lays out a GameManager needing 5 of at most 10
 * resources, a spawner with two points per side, eight hidden warnings, a delivery trigger at (3,
 * 0) and a robot at speed 3. points lists the spawn transforms in the order the warnings should
 * follow.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

/// <summary>
/// The phase-1 level: delivering, spawning with warnings, the enemies, the timer and the end.
/// </summary>
public class LevelTests : Host
{
    MySceneManager manager;
    EnemySpawner spawner;
    EnemyManager enemyManager;
    GameObject milestone;
    GameObject robot;
    // Clockwise from North, as CardinalPoints: each side's point, then the diagonal after it.
    readonly List<Transform> points = new List<Transform>();

    /// <summary>
    /// Every entry of milestones gets the same milestone object, so its activeSelf shows whether
    /// any milestone fired; timer becomes the level's length in seconds.
    /// </summary>
    void Level(float timer = 120, params int[] milestones)
    {
        Engine.Layout(() =>
        {
            Add<GameManager>(Obj("GameManager"), g => { g.maxResources = 10; g.level1requirement = 5; });
            var enemy = Engine.MarkPrefab(Obj("Enemy"));
            Add<Rigidbody2D>(enemy);
            spawner = Add<EnemySpawner>(Obj("Spawner"), s => Engine.Set(s, "enemyPrefabs", new[] { enemy }));
            foreach (var (side, x, y) in new[] { ("North", 0, 8), ("East", 8, 0), ("South", 0, -8), ("West", -8, 0) })
            {
                // The second point is the first turned 45 degrees clockwise and scaled by 0.7:
                // North (0, 8) gives (5.6, 5.6), and East (8, 0) gives (5.6, -5.6).
                var sidePoints = new[] { Obj(side, x, y).transform, Obj(side, (x + y) * 0.7f, (y - x) * 0.7f).transform };
                points.AddRange(sidePoints);
                Engine.Set(spawner, side + "SpawnPoints", sidePoints);
            }
            enemyManager = Add<EnemyManager>(Obj("EnemyManager"), m =>
                m.warnings = Enumerable.Range(0, 8).Select(i => Obj("Warning" + i)).ToArray());
            foreach (var w in enemyManager.warnings)
            {
                w.SetActive(false);
            }
            milestone = Obj("Milestone");
            milestone.SetActive(false);
            manager = Add<MySceneManager>(Obj("SceneManager"), m =>
            {
                m.enemySpawner = spawner.gameObject;
                m.progressBar = Add<Image>(Obj("Bar")).gameObject;
                m.timerDisplay = Add<Text>(Obj("Timer")).gameObject;
                m.resourcesDisplay = Add<Text>(Obj("Delivered")).gameObject;
                m.timerScene = timer;
                m.alarmTime = 2;
                m.milestones = milestones;
                m.milestonesGO = milestones.Select(_ => milestone).ToArray();
            });
            Add<CircleCollider2D>(Add<DeliveryPoint>(Obj("Delivery", 3, 0)).gameObject, c => c.isTrigger = true);
            robot = Obj("Robot");
            Add<Rigidbody2D>(robot);
            Add<CircleCollider2D>(robot);
            Add<PlayerMovement>(robot, p => Engine.Set(p, "vel", 3f));
            Obj("Player", 0, 0, robot.transform);
        });
    }

    string Delivered => manager.resourcesDisplay.GetComponent<Text>().text;

    /// <summary>
    /// Every enemy copy and the robot carry a Rigidbody2D, so subtracting one counts enemies,
    /// including any raider or walker laid out later.
    /// </summary>
    static int Enemies => Object.FindObjectsOfType<Rigidbody2D>().Length - 1;

    [Fact]
    public void RobotDeliversCarriedScrapAndEachMilestoneStartsItsAlarmOnce()
    {
        Level(120, 3, 20);
        manager.GatherResources(4);
        Input.SetAxis("HorizontalPhase1", 1);
        Run(1.5f);
        Assert.Equal("4", Delivered);
        Assert.Equal(0.4f, manager.progressBar.GetComponent<Image>().fillAmount, 3);
        Assert.Equal(0, manager.gatheredResources);
        Assert.True(milestone.activeSelf);
        // Alarm level 0 spawns at every north point, once a second for alarmTime.
        Assert.Equal(2, Enemies);
        Run(2);
        Assert.Equal(6, Enemies);
        manager.DeliverResources();
        // The shown total stops at maxResources: 4 delivered plus 20 still reads 10.
        manager.AddResources(20);
        Assert.Equal("10", Delivered);
        Assert.Equal(0, manager.getLastMilestone());
    }

    [Fact]
    public void SpawnerSpawnsOnItsTimeAndEachEnemyGetsItsSideWarning()
    {
        Level();
        // With the default spawnMode the first random spawn falls between 4.9 and 5.1 s and brings
        // one enemy.
        Run(4.9f);
        Assert.Equal(0, Enemies);
        Run(0.2f);
        Assert.Equal(1, Enemies);
        Vector2 at = Object.FindObjectsOfType<Rigidbody2D>().Last().transform.position;
        // Finds which of the eight points the newest enemy stands on; the single lit warning must
        // share that index, so warnings[i] belongs to points[i].
        int side = points.FindIndex(p => Vector2.Distance(p.position, at) < 0.01f);
        Assert.Equal(side, System.Array.FindIndex(enemyManager.warnings, w => w.activeSelf));
        Assert.Single(enemyManager.warnings, w => w.activeSelf);
        Run(2);
        Assert.DoesNotContain(enemyManager.warnings, w => w.activeSelf);
    }

    [Theory]
    [InlineData(0, 1)]
    [InlineData(2, 2)]
    [InlineData(3, 0)]
    public void SpawnModesSpawnTheirCountEachTick(int mode, int count)
    {
        Level();
        Engine.Set(spawner, "spawnMode", mode);
        Run(5.02f);
        Assert.Equal(count, Enemies);
    }

    [Fact]
    public void AlarmAtLevelTwoSpawnsAtEveryPointThenSpawnsAtTheNextLevel()
    {
        Level();
        Run(0.02f);
        spawner.stopRandomSpawn();
        // The level-2 alarm fills all eight points and lights every warning before a frame runs;
        // 4.6 s later, one more enemy shows the next level's spawn.
        manager.StartCoroutine(spawner.AlarmSpawn(2, 0, 1));
        Assert.Equal(8, Enemies);
        Assert.All(enemyManager.warnings, w => Assert.True(w.activeSelf));
        Run(4.6f);
        Assert.Equal(9, Enemies);
    }

    [Fact]
    public void RaiderStealsDeliveredScrapOnceOnReachingTheDeliveryPoint()
    {
        Level();
        manager.AddResources(5);
        Engine.Layout(() =>
        {
            // Starting 4 units above the delivery point at vel 2, the raider arrives near 2 s, so
            // 5 is still delivered at 1 s and 3 at 3 s.
            var raider = Obj("Raider", 3, 4);
            Add<Rigidbody2D>(raider);
            Add<ChaseAI>(raider);
            Add<EnemyTest>(raider, e => { e.vel = 2; e.damage = 2; });
        });
        Run(1);
        Assert.Equal("5", Delivered);
        Run(2);
        Assert.Equal("3", Delivered);
        // A hit takes no more than is held, carried or delivered.
        manager.GatherResources(1);
        // The robot carries 1, so the hit of 2 empties it; the hit of 4 finds 3 delivered and
        // leaves 0, and the delivery then adds nothing.
        manager.ReceiveHit(robot, 2);
        manager.ReceiveHit(manager.gameObject, 4);
        manager.DeliverResources();
        Assert.Equal("0", Delivered);
    }

    [Theory]
    [InlineData(false)]
    [InlineData(true)]
    public void WalkerWalksItsPathInOrderOrAtRandom(bool random)
    {
        Level();
        ChaseAI chase = null;
        Transform[] path = null;
        Engine.Layout(() =>
        {
            path = new[] { Obj("A", 0, 2).transform, Obj("B", 2, 2).transform, Obj("C", 2, 0).transform };
            var walker = Obj("Walker");
            Add<Rigidbody2D>(walker);
            chase = Add<ChaseAI>(walker);
            Add<WalkerEnemy>(walker, w => { w.vel = 4; w.randomPath = random; Engine.Set(w, "path", path); });
        });
        Run(0.02f);
        var visited = new List<int> { System.Array.IndexOf(path, chase.target) };
        for (int i = 0; i < 400; i++)
        {
            Run(0.02f);
            int to = System.Array.IndexOf(path, chase.target);
            Assert.True(to >= 0);
            if (to != visited.Last())
            {
                Assert.True(random || to == (visited.Last() + 1) % 3);
                visited.Add(to);
            }
        }
        // At vel 4, 8 s covers 32 units over legs of 2, 2 and about 2.83, so nine targets in order
        // is a loose floor.
        Assert.True(visited.Count >= (random ? 4 : 9));
    }

    [Theory]
    [InlineData(2, Scenes.FailScreen)]
    [InlineData(5, Scenes.VictoryScreen)]
    public void TimerCountsDownAndTheEndLoadsTheScreenByRequirement(int delivered, Scenes screen)
    {
        Level(2);
        manager.AddResources(delivered);
        Run(0.5f);
        // With 1.5 s left the display reads 1, so the shown value drops the fraction.
        Assert.Equal("1", manager.timerDisplay.GetComponent<Text>().text);
        Run(1.52f);
        Assert.Equal((int)screen, SceneManager.GetActiveScene().buildIndex);
        Assert.Equal(delivered, GameManager.Instance.resources);
        // Unity's bool conversion is false for a destroyed object: the level's manager went with
        // the old scene.
        Assert.False(manager);
    }

    [Fact]
    public void FullDeliveryEndsTheLevelAndCancelQuits()
    {
        Level();
        // Delivering the full maxResources ends the level on the next frame without the timer, and
        // the Cancel axis sets Application.quit in that frame.
        manager.AddResources(10);
        Input.SetAxis("Cancel", 1);
        Run(0.02f);
        Assert.Equal((int)Scenes.VictoryScreen, SceneManager.GetActiveScene().buildIndex);
        Assert.True(Application.quit);
    }
}
