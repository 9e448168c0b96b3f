using System;
using System.IO;
using UnityEngine.StandIn;

// Each test starts from a reset world, a fresh data folder and the game's registered assets.
public abstract class World : IDisposable
{
    protected readonly string dataFolder = Path.Combine(Path.GetTempPath(), "game-test-" + Guid.NewGuid().ToString("N"));

    protected World()
    {
        Engine.EchoLog = false;
        Restart();
    }

    // A new run of the game on the same saved data: the engine and the game's run-long statics start afresh.
    protected void Restart()
    {
        Engine.Reset(dataFolder);
        Engine.RegisterFrom(typeof(Main).Assembly);
        SpecialOfferScroll.hasInit = false;
    }

    public void Dispose()
    {
        try { Directory.Delete(dataFolder, true); } catch (IOException) { } catch (UnauthorizedAccessException) { }
    }
}
