// The start: builds the scene as the scene file wires it and runs the player's loop, as the engine would.
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using UnityEngine;
using UnityEngine.UI;

public static class Program
{
    // The scene's objects: the sensor, the marker, the values text, the port button and the rate button.
    public static GameObject[] Build()
    {
        // Build's order fixes the indexes that Main, Print and the tests use: 0 sensor, 1 marker,
        // 2 values, 3 port, 4 rate.
        var sensor = new GameObject("sensor");
        sensor.AddComponent<SerialHandler>();
        sensor.AddComponent<MessageHandler>();
        sensor.AddComponent<SetQuaternion>();
        // The arrow is kept out of Player.scene, so Frame never runs its Vector and Arrows never
        // lists it; only its copies join the scene.
        var arrow = new GameObject("arrow");
        arrow.AddComponent<Vector>();
        // The child is attached through transform.parent alone, so it is not in the scene itself
        // but is found through its parent, as by Find("default") in Print.
        new GameObject("default").AddComponent<Renderer>().transform.parent = arrow.transform;
        sensor.AddComponent<ArrowGenerater>().prefab = arrow;
        var marker = new GameObject("marker");
        marker.AddComponent<Trl>().obj = sensor;
        var values = new GameObject("values");
        values.AddComponent<Text>();
        values.AddComponent<ValuesIndicate>().handler = sensor;
        var port = Button("port");
        port.AddComponent<PortButton>().handler = sensor;
        var rate = Button("rate");
        rate.AddComponent<RateButton>().handler = sensor;
        var scene = new[] { sensor, marker, values, port, rate };
        Player.scene.AddRange(scene);
        return scene;
    }

    static GameObject Button(string name)
    {
        var button = new GameObject(name);
        new GameObject("label").AddComponent<Text>().transform.parent = button.transform;
        return button;
    }

    /// <summary>
    /// Only top-level scene objects are searched, so a Vector on a child object would not be
    /// listed.
    /// </summary>
    public static IEnumerable<Vector> Arrows() => Player.scene.Select(g => g.GetComponent<Vector>()).Where(v => v != null);

    public static void Main()
    {
        var scene = Build();
        var input = new ConcurrentQueue<string>();
        // The do-while enqueues the final null that ReadLine gives at the end of input, which is
        // how the loop learns to stop.
        new Thread(() => { string line; do input.Enqueue(line = Console.ReadLine()); while (line != null); }) { IsBackground = true }.Start();
        for (int frame = 1; ; frame++)
        {
            string line;
            while (input.TryDequeue(out line))
            {
                if (line == null)
                {
                    // ToArray is needed because Destroy removes each object from the list being
                    // walked.
                    foreach (var g in Player.scene.ToArray())
                        GameObject.Destroy(g);
                    return;
                }
                if (line == "port")
                    Player.Send(scene[3].GetComponent<PortButton>(), "OnClick");
                if (line == "rate")
                    Player.Send(scene[4].GetComponent<RateButton>(), "OnClick");
            }
            Player.Frame();
            // With a 20 ms sleep per frame, the scene is printed about once a second, plus the
            // time that frames take.
            if (frame % 50 == 0)
                Print(scene);
            Thread.Sleep(20);
        }
    }

    // What the screen would show.
    static void Print(GameObject[] scene)
    {
        // Write, not WriteLine, because the values text ends each value with its own line break.
        Console.Write(scene[2].GetComponent<Text>().text);
        Console.WriteLine($"{scene[3].transform.GetComponentInChildren<Text>().text} {scene[4].transform.GetComponentInChildren<Text>().text}");
        Console.WriteLine($"sensor {scene[0].transform.rotation}, marker {scene[1].transform.position}");
        foreach (var arrow in Arrows())
            Console.WriteLine($"arrow {arrow.ArrowNumber} {arrow.transform.Find("default").gameObject.GetComponent<Renderer>().material.color} {arrow.transform.rotation} {arrow.transform.localScale}");
        Console.WriteLine();
    }
}
