using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class DeliveryTests : Host
{
    [Fact]
    public void RobotDeliversCarriedScrap()
    {
        MySceneManager manager = null;
        GameObject robot = null;
        Engine.Layout(() =>
        {
            Add<GameManager>(Obj("GameManager"), g => g.maxResources = 10);
            var spawner = Add<EnemySpawner>(Obj("Spawner"));
            Engine.Set(spawner, "NorthSpawnPoints", new Transform[0]);
            manager = Add<MySceneManager>(Obj("SceneManager"), m =>
            {
                m.enemySpawner = spawner.gameObject;
                m.progressBar = Add<Image>(Obj("Bar")).gameObject;
                m.timerDisplay = Add<Text>(Obj("Timer")).gameObject;
                m.resourcesDisplay = Add<Text>(Obj("Delivered")).gameObject;
                m.milestones = new int[0];
                m.milestonesGO = new GameObject[0];
            });
            Add<CircleCollider2D>(Add<DeliveryPoint>(Obj("Delivery", 3, 0)).gameObject, c => c.isTrigger = true);
            robot = Obj("Robot");
            Add<Rigidbody2D>(robot);
            Add<CircleCollider2D>(robot);
            Add<PlayerMovement>(robot);
            Obj("Player", 0, 0, robot.transform);
        });
        manager.GatherResources(4);
        Input.SetAxis("HorizontalPhase1", 1);
        Engine.Set(robot.GetComponent<PlayerMovement>(), "vel", 3f);
        Run(1.5f);
        Assert.Equal("4", manager.resourcesDisplay.GetComponent<Text>().text);
        Assert.Equal(0.4f, manager.progressBar.GetComponent<Image>().fillAmount, 3);
        Assert.Equal(0, manager.gatheredResources);
    }
}
