using System;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;

// The start: does the engine's part. It builds one level from the real scripts and runs frames with
// scripted input: the player walks to the civilian and eats it, then runs past the cop to the exit.
Engine.Reset();
var audio = Level.MakeAudio();
var player = Level.MakePlayer();
var victim = Level.MakeCivilian(new Vector3(3, 0)).GetComponent<DeathUpdate>();
Level.MakeCop(player.gameObject, new Vector3(-2, 5), new Vector3(-6, 5), new Vector3(2, 5));
Level.MakeGuard(player.gameObject, new Vector3(14, -4));
Level.MakeBarricade(new Vector3(8, 3));
var exit = Level.MakeExit(new Vector3(12, 0), audio.gameObject);
Input.HoldMouseButton(0, true);
// At 0.02 s a frame, 1500 frames is 30 s; a change of build index means a scene was loaded.
for (int frame = 1; frame <= 1500 && SceneManager.GetActiveScene().buildIndex == 1; frame++)
{
    var toward = (victim.deadBool ? exit.transform.position : victim.transform.position) - player.transform.position;
    // Rounding to 0.1 gives 0 within 0.05 of the target, so the player halts instead of flipping
    // sides each frame.
    Input.SetAxis("Horizontal", Math.Sign(Math.Round(toward.x, 1)));
    Engine.Step(0.02f);
    if (frame % 50 == 0)
    {
        var dead = Engine.objects.Where(o => o.GetComponent<DeathUpdate>()?.deadBool == true).Select(o => o.name);
        Console.WriteLine($"{frame / 50} s: player at {player.transform.position}, health {player.healthBar.GetComponent<HealthBar>().slider.value}, " +
            $"evolution {player.evolutionPoints}, dead: [{string.Join(", ", dead)}], bullets {Engine.objects.Count(o => o.tag == "Bullet")}");
    }
}
Console.WriteLine($"scene loaded: {SceneManager.GetActiveScene().buildIndex}");
