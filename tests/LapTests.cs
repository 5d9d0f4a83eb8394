/*
 * Checks two phase-2 behaviours. EnemySpawn places enemies at its own position at random
 * intervals, and SpawningLeveling shrinks the interval bounds after each phaseTime. A screen's
 * SceneLoader loads its scene after three seconds, while the first GameManager survives both loads
 * and keeps lap, resources and score.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

/// <summary>
/// Phase-2 enemy waves, and the screens and laps between scenes.
/// </summary>
public class LapTests : Host
{
    [Fact]
    public void SpawnersSpawnAtRandomIntervalsThatLevelingShortens()
    {
        EnemySpawn spawn = null;
        Engine.Layout(() =>
        {
            var enemy = Engine.MarkPrefab(Obj("Enemy"));
            Add<Rigidbody2D>(enemy);
            spawn = Add<EnemySpawn>(Obj("Spawner", 9, 1), s => { s.enemies = new[] { enemy }; s.minCoolDown = 1; s.maxCoolDown = 2; });
            Add<SpawningLeveling>(Obj("Leveling"), l => { l.phaseTime = 3; l.escalado = 0.5f; l.spawners = new[] { spawn.gameObject }; });
        });
        Run(2.9f);
        Rigidbody2D[] enemies = Object.FindObjectsOfType<Rigidbody2D>();
        // Cooldowns drawn between 1 and 2 s leave room for two or three spawns in 2.9 s, so the
        // range covers either outcome of the seeded draws.
        Assert.InRange(enemies.Length, 2, 3);
        Assert.All(enemies, e => Assert.Equal(new Vector3(9, 1, 0), e.transform.position));
        Assert.Equal(1, spawn.minCoolDown);
        Run(0.2f);
        // Crossing phaseTime 3 scales both bounds by escalado 0.5, taking 1 to 0.5 and 2 to 1; the
        // next phase at 6 s halves minCoolDown again to 0.25.
        Assert.Equal(0.5f, spawn.minCoolDown);
        Assert.Equal(1, spawn.maxCoolDown);
        Run(3.1f);
        Assert.Equal(0.25f, spawn.minCoolDown);
    }

    [Fact]
    public void ScreensLoadTheirSceneAfterThreeSecondsAndTheGameManagerKeepsTheLap()
    {
        GameManager first = null;
        SceneManager.Register(0, () => Add<GameManager>(Obj("GameManager"), g => first ??= g));
        SceneManager.Register(7, () => Add<SceneLoader>(Obj("Loader"), l => Engine.Set(l, "scene", 0)));
        SceneManager.LoadScene(0);
        Run(0.02f);
        first.resources = 12;
        first.score = 300;
        first.setNewLevel();
        first.changeScene(7);
        Run(2.9f);
        Assert.Equal(7, SceneManager.GetActiveScene().buildIndex);
        Run(0.2f);
        Assert.Equal(0, SceneManager.GetActiveScene().buildIndex);
        Assert.Same(first, GameManager.Instance);
        Assert.Single(Object.FindObjectsOfType<GameManager>());
        Assert.Equal((2, 12, 300), (first.lap, first.resources, first.score));
    }
}
