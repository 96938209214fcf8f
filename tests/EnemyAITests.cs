/*
 * Drives enemies through the stub engine and checks how they walk, shoot, react to hits and die,
 * through their animator flags, the player's health, their facing and GameManager state. Each test
 * starts from Scene, whose reset clears what earlier tests left, and steps time in half-second
 * frames.
 */
using System.Linq;
using UnityEngine;
using Xunit;
using static Program;
using static Xunit.Assert;

public class EnemyAITests
{
    /// <summary>
    /// Reads the enemy's own Animator, the first on its object, not the one on BloodHit.
    /// </summary>
    static bool Param(EnemyAI ai, string name) => ai.gameObject.GetComponent<Animator>().GetBool(name);

    /// <summary>
    /// Steps the engine the given number of half-second frames, recording the player's health after
    /// each.
    /// </summary>
    static float[] Healths(TPSA_PlayerController player, int frames) =>
        Enumerable.Range(0, frames).Select(_ => { Engine.Step(0.5f); return player.Health; }).ToArray();

    [Theory]
    [InlineData(1, "isWalk", null)]
    [InlineData(6, "isRunning", "Loose")]
    public void WalkerGoesToTargetUntilDestination(int level, string gait, string status)
    {
        // Made before Scene, so its Engine.Reset drops it from Engine.Objects; the walker still
        // holds its transform at the origin.
        var destination = new GameObject("Destination") { tag = "Destination" }.AddComponent<Collider>();
        var walker = Enemy(Scene(level, 1), 50, 5, destination.transform);
        Engine.Step(0.5f);
        // Looking from z 50 toward the origin, LookAt gives forward z = (0 - 50) / 50 = -1.
        Equal((true, -1f), (Param(walker, gait), walker.transform.forward.z));
        walker.gameObject.SendMessage("OnTriggerEnter", destination);
        Equal((false, status), (Param(walker, gait), GameManager.Instance.GameStatus));
        Equal(level == 6, walker.gameObject.GetComponent<Rigidbody>().constraints == RigidbodyConstraints.FreezeAll);
    }

    [Theory]
    [InlineData(1, 90, 80, -1)]
    [InlineData(6, 100, 100, 1)]
    public void GuardShootsPlayerInRangeOnceASecondOutsideLevelSix(int level, float first, float second, float facing)
    {
        var player = Scene(level, 1);
        var guard = Enemy(player, 10, 20);
        Equal(new[] { first, second, second }, Healths(player, 3));
        // At level 1 the guard at z 10 faces the player at the origin, giving -1; at level 6 it
        // keeps the default forward of +1.
        Equal((facing, level != 6), (guard.transform.forward.z, Param(guard, "inRange")));
    }

    [Fact]
    public void AlertedEnemyEngagesOutOfRangeWithoutDamage()
    {
        var player = Scene(1, 2);
        Enemy(player, 10, 20);
        var far = Enemy(player, -50, 5);
        Engine.Step(0.5f);
        False(Param(far, "inRange"));
        Equal(new[] { 80f, 80 }, Healths(player, 2));
        True(Param(far, "inRange"));
    }

    [Fact]
    public void HitFlagClearsAfterHalfASecondAndGuardSpotsPlayerAfterTwo()
    {
        var guard = Enemy(Scene(1, 1), 50, 5);
        Engine.Step(0.5f);
        guard.ReceiveDamage(new() { Damage = 30 });
        Equal((70f, true), (guard.Health, Param(guard, "isHit")));
        Engine.Step(0.5f);
        False(Param(guard, "isHit"));
        Engine.Step(1.5f);
        False(Param(guard, "inRange"));
        Engine.Step(0.5f);
        True(Param(guard, "inRange"));
    }

    [Fact]
    public void DeathCountsObjectiveOnceAndStopsShooting()
    {
        var player = Scene(1, 1);
        var guard = Enemy(player, 10, 20);
        Engine.Step(0.5f);
        guard.ReceiveDamage(new() { Damage = 100 });
        // The player stays at 90, one 10-point shot, across all three steps after the killing hit.
        Equal(new[] { 90f, 90, 90 }, Healths(player, 3));
        True(Param(guard, "isDead"));
        False(guard.BloodHit.GetBool("Hit"));
        False(guard.gameObject.GetComponentInChildren<SpriteRenderer>().enabled);
        False(guard.gameObject.GetComponent<TrackedObject>().Tracked);
        Equal((0, 1), (GameManager.Instance.Objectives, GameManager.Instance.CurrentObjective));
    }
}
