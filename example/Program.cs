// The host: it does what the Unity player does for the scene and no more. It builds the scene, runs
// frames on the stand-in's clock and turns typed lines into a player's clicks, drags and waits.
using System;
using System.Linq;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public static class Host
{
    /// <summary>Builds the scene with the given Assets folder and runs its first frame.</summary>
    public static void Start(string dataPath)
    {
        World.Clear();
        Application.dataPath = dataPath;
        GameScene.Build();
        World.Step();
    }

    /// <summary>An active object by name; "PARENT#N" is the N-th active child of one, "/NAME" a child by name.</summary>
    public static GameObject Find(string name)
    {
        string[] path = name.Split('/');
        string[] parts = path[0].Split('#');
        GameObject go = GameObject.Find(parts[0]) ?? throw new ArgumentException("no active object " + parts[0]);
        if (parts.Length > 1) go = go.GetComponentsInChildren<Transform>().Where(t => t.parent == go.transform).ElementAt(int.Parse(parts[1])).gameObject;
        foreach (string child in path.Skip(1))
            go = go.GetComponentsInChildren<Transform>(true).First(t => t.name == child).gameObject;
        return go;
    }

    /// <summary>Selects the object, as Unity's event system does, then clicks it.</summary>
    public static void Click(string name)
    {
        GameObject go = Find(name);
        EventSystem.current.currentSelectedGameObject = go;
        Toggle toggle = go.GetComponent<Toggle>();
        if (toggle != null) toggle.isOn = !toggle.isOn;
        else go.GetComponent<Button>().onClick.Invoke();
        World.Step();
    }

    public static void Set(string name, float value)
    {
        Find(name).GetComponent<Slider>().value = value;
        World.Step();
    }

    /// <summary>Pointer down, the mouse moved up by dy over five frames with drag events, pointer up.</summary>
    public static void Drag(string name, float dy) => Drag(Find(name), dy);

    public static void Drag(GameObject go, float dy)
    {
        EventTrigger trigger = go.GetComponent<EventTrigger>();
        var data = new PointerEventData { position = go.transform.position };
        Behaviour[] handlers = go.GetComponents<Behaviour>().Where(h => h.enabled).ToArray();
        Input.mousePosition = go.transform.position;
        trigger?.OnPointerDown(data);
        foreach (var h in handlers.OfType<IBeginDragHandler>()) h.OnBeginDrag(data);
        for (int i = 0; i < 5; i++)
        {
            Input.mousePosition += new Vector3(0, dy / 5);
            data.delta = new Vector2(0, dy / 5);
            foreach (var h in handlers.OfType<IDragHandler>()) h.OnDrag(data);
            World.Step();
        }
        trigger?.OnPointerUp(data);
        foreach (var h in handlers.OfType<IEndDragHandler>()) h.OnEndDrag(data);
        World.Step();
    }

    public static void Wait(float seconds) => World.Run(seconds);

    /// <summary>The texts of the active Text components under an object, as a reader sees them.</summary>
    public static string Show(string name) =>
        string.Join(" | ", Find(name).GetComponentsInChildren<Text>().Select(t => t.text).Where(t => t != ""));

    static void Main()
    {
        Start(Application.dataPath);
        string line;
        while ((line = Console.ReadLine()) != null)
        {
            string[] w = line.Trim().Split(' ', StringSplitOptions.RemoveEmptyEntries);
            if (w.Length == 0 || w[0].StartsWith("#")) continue;
            Console.WriteLine("> " + line.Trim());
            try
            {
                switch (w[0])
                {
                    case "click": Click(w[1]); break;
                    case "set": Set(w[1], float.Parse(w[2])); break;
                    case "drag": Drag(w[1], float.Parse(w[2])); break;
                    case "wait": Wait(float.Parse(w[1])); break;
                    case "show": Console.WriteLine(Show(w[1])); break;
                    case "quit": return;
                    default: Console.WriteLine("commands: click NAME, set NAME VALUE, drag NAME DY, wait SECONDS, show NAME, quit"); break;
                }
            }
            catch (Exception e)
            {
                Console.WriteLine("Error: " + e.Message);
            }
        }
    }
}
