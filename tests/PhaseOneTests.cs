/*
 * Exercises phase-1 pieces one at a time: the robot's movement and animation, the scanner, the
 * magnet pushing and pulling MagneticObject bodies, killable enemies, scrap pickup, the tutorial,
 * path following and two movement helpers. Robot, Body, Walker, Arena, Enemy and TutorialScene
 * build scene parts inside Engine.Layout callbacks. The fields keep what a test inspects
 * afterwards, and Count finds tagged objects by retagging each one it finds.
 */
using System.IO;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class PhaseOneTests : Host
{
    GameObject boom, scrap, play, robot, panel;
    GameObject[] panels = new GameObject[5];
    ExplotionManager sounds;
    EnemyManager manager;
    EnemySpawner spawner;
    PhaseOneTutorial tutorial;

    // The robot as the phase-1 scenes hold it, and the main camera.
    static GameObject Robot(float x = 0)
    {
        Add<Camera>(Obj("Camera")).tag = "MainCamera";
        var r = Obj("Robot", x);
        Add<Rigidbody2D>(r);
        Add<CircleCollider2D>(r);
        Engine.Set(Add<PlayerMovement>(r), "vel", 3f);
        Add<Magnet>(r);
        Add<Animator>(Obj("Player", x, 0, r.transform));
        // The scanner's trigger has radius 3 around the robot; a body moved farther off leaves its
        // zone.
        Add<CircleCollider2D>(Add<ObjectScanner>(Obj("Scanner", x, 0, r.transform)).gameObject, c => { c.isTrigger = true; c.radius = 3; });
        return r;
    }

    static GameObject Body(string name, float x)
    {
        var b = Obj(name, x);
        Add<Rigidbody2D>(b, rb => rb.drag = 2);
        Add<CircleCollider2D>(b);
        Add<MagneticObject>(b);
        return b;
    }

    static GameObject Walker(float x, params float[] path)
    {
        var p = Obj("Path");
        // path holds x, y pairs, so i steps by two; an odd length makes path[i + 1] read past the
        // end.
        for (int i = 0; i < path.Length; i += 2)
        {
            Obj("Point", path[i], path[i + 1], p.transform);
        }
        var w = Body("Walker", x);
        Add<FollowPath>(w, f => { f.pathParent = p; f.speed = 2; f.arriveRadius = 0.1f; });
        return w;
    }

    // A wall, the sounds, the enemy spawner and its manager.
    void Arena()
    {
        Add<CircleCollider2D>(Obj("Wall", 5)).tag = "Wall";
        var s = Obj("Sounds");
        Add<AudioSource>(s);
        sounds = Add<ExplotionManager>(s, m => { m.explotion2Clip = new AudioClip(); m.pickupClip = new AudioClip(); });
        manager = Add<EnemyManager>(Obj("EnemyManager"), m => m.warnings = new[] { Obj("NorthWarning") });
        var enemy = Engine.MarkPrefab(Obj("EnemyPrefab"));
        enemy.tag = "Enemy";
        spawner = Add<EnemySpawner>(Obj("Spawner"));
        foreach (string side in "North South East West".Split())
        {
            Engine.Set(spawner, side + "SpawnPoints", new[] { Obj("Point", 0, 10).transform });
        }
        Engine.Set(spawner, "enemyPrefabs", new[] { enemy });
        boom = Engine.MarkPrefab(Obj("Explosion"));
        scrap = Engine.MarkPrefab(Obj("Scrap"));
        scrap.tag = "Scrap";
    }

    GameObject Enemy(float x)
    {
        var e = Body("Enemy", x);
        e.tag = "Enemy";
        // killedBy holds Wall, the tag Arena gives the wall at x 5.
        Add<Killable>(e, k => { k.killedBy = new[] { "Wall" }; k.explosion = boom; k.dropPrefab = scrap; k.minDrop = 2; k.maxDrop = 4; k.mamager = manager; });
        return e;
    }

    static GameObject Off(GameObject g)
    {
        g.SetActive(false);
        return g;
    }

    static int Count(string tag)
    {
        int n = 0;
        // FindWithTag yields one object at a time, so each found one is retagged Counted to let
        // the next call reach another; the tags are not restored, so a second Count of the same
        // tag in a test finds none.
        for (GameObject g; (g = GameObject.FindWithTag(tag)) != null; n++)
        {
            g.tag = "Counted";
        }
        return n;
    }

    [Fact]
    public void RobotMovesAndAnimates()
    {
        Engine.Layout(() => robot = Robot());
        Input.SetAxis("HorizontalPhase1", -1);
        Input.SetAxis("VerticalPhase1", 1);
        Run(0.1f);
        var anim = robot.GetComponentInChildren<Animator>();
        // The input (-1, 1) is normalized before vel 3 scales it: 3 / √2 ≈ 2.12 on each axis.
        Assert.Equal("(-2.12, 2.12)", robot.GetComponent<Rigidbody2D>().velocity.ToString());
        Assert.Equal(-1, anim.GetFloat("Horizontal"));
        Assert.Equal(1, anim.GetFloat("Vertical"));
        Assert.True(anim.GetBool("Walking"));
    }

    /// <summary>
    /// In the second case the joystick's 0.7 is only 0.2 stronger than 0.5, so the phase-1 axis
    /// stays; any input past the dead zone gives the full speed 3.
    /// </summary>
    [Theory]
    [InlineData(0.2f, 0f, 0f, 0f)] // dead zone
    [InlineData(0.5f, 0.7f, 0.5f, 3f)]
    [InlineData(0.5f, -0.8f, -0.8f, -3f)] // the joystick 0.3 stronger wins
    public void RobotAxisDeadZoneAndJoystick(float phase1, float joystick, float animated, float velX)
    {
        Engine.Layout(() => robot = Robot());
        Input.SetAxis("HorizontalPhase1", phase1);
        Input.SetAxis("Horizontal", joystick);
        Run(0.02f);
        var anim = robot.GetComponentInChildren<Animator>();
        Assert.Equal(velX, robot.GetComponent<Rigidbody2D>().velocity.x, 3);
        Assert.Equal(animated, anim.GetFloat("Horizontal"));
        Assert.Equal(velX != 0, anim.GetBool("Walking"));
    }

    [Fact]
    public void ScannerAimsAtMouseAndTracksZone()
    {
        GameObject crate = null;
        Engine.Layout(() => { robot = Robot(1); crate = Body("Crate", 3); Add<BoxCollider2D>(crate); });
        var scanner = robot.GetComponentInChildren<ObjectScanner>();
        // zone is fetched once, before any frame, and later asserts still see it change, so the
        // scanner hands out its live list.
        var zone = scanner.GetObjectsInZone();
        Input.mousePosition = new Vector3(1, 4, 0);
        Run(0.02f);
        // The test expects 90 degrees with the mouse straight above the scanner at x 1.
        Assert.Equal(90, scanner.transform.eulerAngles.z, 2);
        Assert.Single(zone, o => o == crate);
        scanner.gameObject.SetActive(false);
        Run(0.02f);
        scanner.gameObject.SetActive(true);
        Assert.Empty(zone);
        Run(0.02f);
        // Moving the crate 8 units from the robot, past the radius 3, removes it from the zone.
        crate.transform.position = new Vector3(9, 0, 0);
        Run(0.02f);
        Assert.DoesNotContain(crate, zone);
    }

    [Fact]
    public void PushedPathFollowerLeavesPathThenReturns()
    {
        GameObject e = null;
        // The walker starts at x 2 on a vertical path from (2, 1) to (2, -1).
        Engine.Layout(() => { Robot(); e = Walker(2, 2, 1, 2, -1); });
        var mag = e.GetComponent<MagneticObject>();
        Run(0.1f);
        // Button 0 pushes the walker off its path toward positive x; 2.5 s later pushed has
        // cleared, and another 3 s bring it back near x 2.
        Input.ClickMouse(0);
        Run(0.5f);
        Assert.True(mag.pushed && e.transform.position.x > 4);
        Run(2.5f);
        Assert.False(mag.pushed);
        Run(3);
        Assert.InRange(e.transform.position.x, 1.8f, 2.2f);
    }

    [Theory]
    [InlineData(1, false)] // right click pulls
    [InlineData(0, true)] // inverse polarity: a push pulls
    public void MagnetPullsTowardRobot(int button, bool inverse)
    {
        GameObject e = null;
        Engine.Layout(() => { Robot(); e = Body("Crate", 2); e.GetComponent<MagneticObject>().InversePolarized = inverse; });
        Run(0.02f);
        Input.ClickMouse(button);
        Run(0.02f);
        Assert.Equal(-8, e.GetComponent<Rigidbody2D>().velocity.x, 3);
    }

    [Fact]
    public void PushedEnemyExplodesOnWallDropsScrapAndIsReplaced()
    {
        GameObject e = null, calm = null;
        // The pushed enemy at x 2 is driven into the wall at x 5, while calm already overlaps that
        // wall unpushed.
        Engine.Layout(() => { Robot(); Arena(); e = Enemy(2); calm = Enemy(5.8f); });
        Run(0.1f);
        Input.ClickMouse(0);
        Run(1);
        Assert.False(e);
        Assert.Same(sounds.explotion2Clip, sounds.GetComponent<AudioSource>().played);
        // The test expects 2 or 3 scrap from minDrop 2 and maxDrop 4.
        Assert.InRange(Count("Scrap"), 2, 3);
        Assert.True(calm); // unpushed, on the same wall
        // Two Enemy tags remain: calm, and the replacement for the destroyed one.
        Assert.Equal(2, Count("Enemy"));
    }

    [Fact]
    public void ScrapIsDrawnInAndPicked()
    {
        GameObject near = null, far = null;
        Engine.Layout(() =>
        {
            Add<GameManager>(Obj("GameManager"), g => g.maxResources = 10);
            Arena();
            Add<MySceneManager>(Obj("SceneManager"), m =>
            {
                m.enemySpawner = spawner.gameObject;
                m.progressBar = Add<Image>(Obj("Bar")).gameObject;
                // One Text serves as both timer and resources display; with no milestones, the
                // lists are empty.
                m.timerDisplay = m.resourcesDisplay = Add<Text>(Obj("Text")).gameObject;
                m.milestones = new int[0];
                m.milestonesGO = new GameObject[0];
            });
            Robot();
            // near, 1.5 units from the robot with attractVel 1, is at x 1 half a second in and is
            // picked by 1 s, adding its value 3; far, 3 units away on the other side, never moves.
            near = Add<Pickable>(Obj("Scrap", 1.5f), p => { p.attractVel = 1; p.value = 3; }).gameObject;
            far = Add<Pickable>(Obj("Scrap", -3)).gameObject;
        });
        Run(0.5f);
        Assert.Equal(1, near.transform.position.x, 2);
        Run(0.5f);
        Assert.False(near);
        Assert.Equal(3, MySceneManager.sceneManager.gatheredResources);
        Assert.Same(sounds.pickupClip, sounds.GetComponent<AudioSource>().played);
        Assert.Equal(-3, far.transform.position.x);
    }

    // The tutorial scene: its panel, and the gameplay objects that it starts.
    void TutorialScene(int lap)
    {
        Add<GameManager>(Obj("GameManager"), g => g.lap = lap);
        play = Obj("Gameplay");
        robot = Robot();
        robot.transform.parent = play.transform;
        for (int i = 0; i < 5; i++)
        {
            panels[i] = Off(Obj("Step" + i, 0, 0, play.transform));
        }
        tutorial = Add<PhaseOneTutorial>(Obj("Tutorial", 0, 0, play.transform), t =>
        {
            t.panels = panels;
            t.enemy = Off(Obj("Enemy"));
            t.invertedEnemy = Off(Obj("InvertedEnemy"));
            t.deliverZone = Add<TutorialDeliveryPoint>(Off(Obj("Deliver", 3, 0, play.transform)));
            Add<CircleCollider2D>(t.deliverZone.gameObject, c => c.isTrigger = true);
        });
        panel = Add<TutorialPanel>(Obj("Panel")).gameObject;
        // Lap 1 keeps gameplay hidden behind the panel until a key is pressed; lap 2 starts it at
        // once.
        Add<TutorialPanelActivation>(Obj("PanelActivation"), a => { a.tutorialPanel = panel; a.gameplayObjects = new[] { play }; });
    }

    [Fact]
    public void TutorialRunsItsSteps()
    {
        GameObject pick = null;
        Engine.Layout(() => { TutorialScene(1); pick = Add<TutorialPickable>(Obj("Scrap", 4.5f, 0, play.transform)).gameObject; });
        Assert.True(panel.activeSelf && !play.activeSelf);
        Input.anyKeyDown = true;
        Run(0.04f);
        Assert.True(!panel.activeSelf && play.activeSelf && panels[0].activeSelf);
        Input.SetAxis("HorizontalPhase1", 1);
        // Steps advance on moving for 1.1 s, a right-click pull, destroying the enemy and then the
        // inverted enemy; the last step's zone then reports a delivery, and the scrap at 4.5 is
        // gone.
        Run(1.1f);
        Input.SetAxis("HorizontalPhase1", 0);
        Assert.True(panels[1].activeSelf && !panels[0].activeSelf);
        Input.ClickMouse(1);
        Run(1.1f);
        Assert.True(panels[2].activeSelf && tutorial.enemy.activeSelf);
        Object.Destroy(tutorial.enemy);
        Run(0.6f);
        Assert.True(panels[3].activeSelf && tutorial.invertedEnemy.activeSelf);
        Object.Destroy(tutorial.invertedEnemy);
        Run(0.6f);
        Assert.True(panels[4].activeSelf && tutorial.deliverZone.hasDelivered());
        Assert.False(pick);
    }

    [Fact]
    public void DeliverStepQueuesOneNextStateAtATime()
    {
        // On a later lap the panel is skipped and the gameplay runs at once.
        Engine.Layout(() => TutorialScene(2));
        Assert.True(!panel.activeSelf && play.activeSelf);
        tutorial.SetStateChange((int)TutorialState.DELIVER);
        robot.transform.position = tutorial.deliverZone.transform.position;
        // Debug output is captured for 0.9 s, and one line shows a single state change queued
        // although the robot stayed on the zone every frame; resetting to TextWriter.Null keeps
        // later tests off this writer.
        var log = Debug.log = new StringWriter();
        Run(0.9f);
        Debug.log = TextWriter.Null;
        Assert.Equal("tutorial acabado", log.ToString().Trim());
    }

    [Fact]
    public void PathLoopsAndHelpersMove()
    {
        GameObject w = null, orbiter = null, bob = null;
        Engine.Layout(() =>
        {
            Add<Animator>(w = Walker(0, 2, 0, 0, 0));
            orbiter = Add<OrbitateBetweenObjects>(Obj("Orbiter"), o => { o.anchor = Obj("Anchor", 0, -2).transform; o.target = w.transform; o.dist = 1; }).gameObject;
            // With speed ≈ π, a unit sine peaks at 0.5 s and 2.5 s and bottoms at 1.5 s, the times
            // the loop checks.
            bob = Add<SinMove>(Obj("Bob"), s => { s.intensity = 1; s.speed = 3.1416f; }).gameObject;
        });
        for (int i = 0; i < 3; i++)
        {
            // Out to (2, 0), back to (0, 0), out again; the bob up, down, up.
            Run(i == 0 ? 0.5f : 1);
            // The walker moves at speed 2 between (2, 0) and (0, 0), so its Horizontal reads 2
            // going out and -2 coming back.
            float sign = i == 1 ? -1 : 1;
            Assert.Equal(2 * sign, w.GetComponent<Animator>().GetFloat("Horizontal"));
            Assert.InRange(bob.transform.position.y * sign, 0.9f, 1.1f);
            // The orbiter sits dist 1 from the anchor toward the walker: for the walker at (2, 0),
            // that is (0.71, -1.29).
            Vector2 a = new Vector2(0, -2), t = w.transform.position;
            Assert.Equal((t - a).normalized + a, (Vector2)orbiter.transform.position);
        }
    }
}
