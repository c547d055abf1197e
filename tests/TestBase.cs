using System;
using System.IO;
using UnityEngine;

/// <summary>
/// Each test starts from an empty engine, an empty cloud and a fresh save folder, with the example's
/// scenes registered, and reads what the scripts log.
/// </summary>
public abstract class TestBase : IDisposable
{
    protected readonly string Data;
    readonly TextWriter console = Console.Out;
    readonly StringWriter log = new StringWriter();

    protected TestBase()
    {
        Host.Reset();
        PhotonCloud.Reset();
        Data = Path.Combine(Path.GetTempPath(), "game-test-" + Guid.NewGuid().ToString("N"));
        Directory.CreateDirectory(Data);
        Game.Setup(Data);
        Console.SetOut(log);
    }

    protected string Output
    {
        get { return log.ToString(); }
    }

    public void Dispose()
    {
        Host.Reset();
        PhotonCloud.Reset();
        Console.SetOut(console);
        Directory.Delete(Data, true);
    }
}
