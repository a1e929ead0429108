using System;
using System.IO;
using UnityEngine;

/// <summary>
/// Each test: a clean world, Random seeded, the scene built through GameScene with saves in a
/// temporary Assets folder that holds a copy of the enemy GIFs.
/// </summary>
public abstract class GameTest : IDisposable
{
    static readonly string assets = FindAssets();
    protected readonly string dir = Path.Combine(Path.GetTempPath(), "game-" + Guid.NewGuid().ToString("N"));
    protected RotateCard rc;
    protected Player pl;
    protected GameManager gm;
    protected ItemInfo info;

    static string FindAssets()
    {
        for (var d = new DirectoryInfo(AppContext.BaseDirectory); d != null; d = d.Parent)
            if (Directory.Exists(Path.Combine(d.FullName, "Assets"))) return Path.Combine(d.FullName, "Assets");
        throw new DirectoryNotFoundException("Assets");
    }

    protected GameTest()
    {
        Directory.CreateDirectory(Path.Combine(dir, "Resources"));
        Directory.CreateDirectory(Path.Combine(dir, "Image", "Enemy"));
        foreach (var f in Directory.GetFiles(Path.Combine(assets, "Image", "Enemy")))
            File.Copy(f, Path.Combine(dir, "Image", "Enemy", Path.GetFileName(f)));
        UnityEngine.Random.InitState(7);
        Host.Start(dir);
        var main = GameObject.Find("GameManager");
        rc = main.GetComponent<RotateCard>();
        pl = main.GetComponent<Player>();
        gm = main.GetComponent<GameManager>();
        info = ItemInfo._instance;
    }

    public void Dispose() => Directory.Delete(dir, true);
}
