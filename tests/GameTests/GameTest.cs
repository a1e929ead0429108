using System;
using System.IO;
using System.Linq;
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

    /// <summary>No exception may have been logged from a frame.</summary>
    public void Dispose()
    {
        Directory.Delete(dir, true);
        Xunit.Assert.Empty(Debug.errors);
    }

    protected string Save => Path.Combine(dir, "Resources", "Bybin1.txt");
    protected static string Text(string name) => GameObject.Find(name).GetComponent<UnityEngine.UI.Text>().text;
    protected static string Notice => Xinxi_ui._instance.text.text;

    /// <summary>A new run with the first character: its save, then the main screen.</summary>
    protected void NewRun()
    {
        Host.Click("新游戏");
        Host.Click("角色1");
    }

    /// <summary>Owns these cards (through RotateCard.librarycreat) and holds them in deck 1.</summary>
    protected void Own(params int[] ids)
    {
        foreach (var id in ids) rc.librarycreat(id);
        rc.librarye_num();
    }

    /// <summary>Deck 1 into battle on a level, and the first hand drawn.</summary>
    protected void Battle(string level = "关卡1-1")
    {
        Host.Click("出战卡组1");
        Host.Click("选择关卡");
        Host.Click(level);
        Host.Click("开始战斗");
        Host.Wait(3);
    }

    protected Mycard Hand(int id) => rc.item.Select(c => c.GetComponent<Mycard>()).First(c => c.cardID == id);

    /// <summary>Drags a hand card up (played) or a little (put back), then lets the frames run.</summary>
    protected void Play(int id, float dy = 120)
    {
        Host.Drag(Hand(id).gameObject, dy);
        Host.Wait(2);
    }
}
