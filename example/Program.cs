// The host: plays Unity's part for the game's scripts on the engine stand-in. It builds in code the objects
// a scene would hold, wires their fields as the editor would, steps frames and prints what changes.
using System;
using StandIn;
using UnityEngine;

static class Program
{
    static void Main(string[] args)
    {
        Host.Reset(args.Length > 0 ? args[0] : null);
        Transform player = null;
        Camera cam = null;
        MeshRenderer water = null;
        Animation butterfly = null;
        Host.RegisterScene("Demo", () =>
        {
            player = new GameObject("Player").transform;
            cam = new GameObject("Main Camera") { tag = "MainCamera" }.AddComponent<Camera>();
            cam.gameObject.AddComponent<CameraFollow>().target = player;
            water = new GameObject("Water").AddComponent<MeshRenderer>();
            water.gameObject.AddComponent<TILESCROLL>();
            butterfly = new GameObject("Butterfly").AddComponent<Animation>();
            butterfly.gameObject.AddComponent<ButterflyMovement>();
        });
        Host.LoadScene("Demo");
        for (int frame = 0; frame <= 180; frame++)
        {
            player.position += new Vector3(0.05f, 0.01f, 0);
            Host.Step();
            if (frame % 30 == 0)
                Console.WriteLine($"t={Time.time:F2}s player {player.position} camera {cam.transform.position} water offset {water.materials[0].mainTextureOffset} butterfly {butterfly.Played[butterfly.Played.Count - 1]}");
        }
    }
}
