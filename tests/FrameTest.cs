using System;
using System.Linq;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

// Each test starts from an empty scene (build index 1), joins the real scripts as the example does
// and runs them on the frame loop.
public abstract class FrameTest
{
    protected FrameTest()
    {
        // Engine state is static, so each test starts by resetting it.
        Engine.Reset();
    }

    protected static void Run(float seconds)
    {
        // Rounding keeps float error such as 0.1f / 0.02f from adding or losing a frame.
        for (int frame = 0; frame < Math.Round(seconds / 0.02f); frame++)
        {
            Engine.Step(0.02f);
        }
    }

    protected static float Health(CharacterController player) => player.healthBar.GetComponent<HealthBar>().slider.value;

    protected static GameObject[] Bullets() => Engine.objects.Where(o => o.tag == "Bullet").ToArray();
}
