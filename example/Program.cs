/*
 * Builds the scene, wakes it, then plays it as a player would. It hovers the saucer over a cow
 * with the beam on, fires fireballs at a building, moves the map slider, and prints the totals.
 * Each stretch of play is a run of fixed frames through Play.
 */
using System;
using System.Linq;
using UnityEngine;

/// <summary>
/// The start: does the engine's part for one scene, then plays it as a player would.
/// </summary>
public static class Program
{
    const float Frame = 1f / 60;

    /// <summary>
    /// Runs frames until the condition holds or the seconds are up.
    /// </summary>
    public static void Play(float seconds, Func<bool> until = null)
    {
        // The condition is checked before each frame, so Play(2) runs about 120 frames of 1/60 s,
        // or fewer once until returns true.
        for (float t = 0; t < seconds && (until == null || !until()); t += Frame)
            Engine.Step(Frame);
    }

    public static void Main()
    {
        Engine.Reset();
        // A fixed seed makes each run repeat the same random choices.
        UnityEngine.Random.InitState(1);
        GameScene scene = GameScene.Build();
        Engine.Load();
        Play(2);

        // First throws if no cow survives the first two seconds; destroyed objects compare equal
        // to null.
        GameObject cow = CowSpawn.Instance.Cows.First(c => c != null);
        Console.WriteLine("Flying over " + cow.name + " with the beam on");
        scene.Saucer.transform.position = cow.transform.position + new Vector3(0, 6, 0);
        scene.Beam.SetActive(true);
        // !cow turns true once the cow is destroyed, which ends the wait early.
        Play(10, () => !cow);
        scene.Beam.SetActive(false);

        Building target = scene.Buildings[0];
        Console.WriteLine("Firing at the building at " + target.transform.position);
        scene.Saucer.transform.position = target.transform.position + new Vector3(0, 15, -40);
        for (int shot = 0; shot < 10 && target; shot++)
        {
            // From 15 up and 40 south of the building, aiming 10 above its base gives (0, -5, 40).
            Vector3 aim = target.transform.position + new Vector3(0, 10, 0) - scene.Saucer.transform.position;
            UnityEngine.Object.Instantiate(scene.FireballPrefab, scene.Saucer.transform.position, Quaternion.LookRotation(aim));
            Play(1);
        }
        Play(3);

        Console.WriteLine("Moving the map slider to 40");
        scene.MapSlider.value = 40;
        Play(2);

        Console.WriteLine("XP: " + GameManager.Instance.playerInfo.XP);
        Console.WriteLine("Energy: " + PlayerController.Instance.energyCurrent);
        Console.WriteLine("Cows in the world: " + CowSpawn.Instance.Cows.Count(c => c != null));
        Console.WriteLine("Cars in the world: " + (Traffic.Instance.Cars.Count + scene.Manager.GetComponent<CarWaypointsDrawLines>().CurrentCars));
        Console.WriteLine("Buildings standing: " + scene.Buildings.Count(b => b));
        Console.WriteLine("Helicopters: " + EnemiesManager.Instance.HelicopterBots.Count);
        Console.WriteLine("Map camera size: " + scene.MapCamera.orthographicSize + " at " + scene.MapCamera.transform.position);
    }
}
