using System.Linq;
using UnityEngine;
using Xunit;
using static Program;
using static Xunit.Assert;

// One class: the scene is static.
public class EnemyAITests
{
    static bool Param(EnemyAI ai, string name) => ai.gameObject.GetComponent<Animator>().GetBool(name);

    static float[] Healths(TPSA_PlayerController player, int frames) =>
        Enumerable.Range(0, frames).Select(_ => { Engine.Step(0.5f); return player.Health; }).ToArray();

    [Theory]
    [InlineData(1, 90, 80, -1)]
    [InlineData(6, 100, 100, 1)]
    public void GuardShootsPlayerInRangeOnceASecondOutsideLevelSix(int level, float first, float second, float facing)
    {
        var player = Scene(level, 1);
        var guard = Enemy(player, 10, 20);
        Equal(new[] { first, second, second }, Healths(player, 3));
        Equal((facing, level != 6), (guard.transform.forward.z, Param(guard, "inRange")));
    }
}
