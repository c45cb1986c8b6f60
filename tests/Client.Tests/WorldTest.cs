using System;
using System.Collections;
using System.IO;
using System.Reflection;
using UnityEngine;

[assembly: Xunit.CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Each test gets a fresh engine world and its own data folder.
/// </summary>
public abstract class WorldTest : IDisposable
{
    protected readonly string DataDir;

    protected WorldTest()
    {
        DataDir = Path.Combine(Path.GetTempPath(), "client-tests-" + Guid.NewGuid().ToString("N"));
        Directory.CreateDirectory(DataDir);
        EngineHost.NewWorld(DataDir);
        // The menu stack is static and would outlive the world it was built in.
        ((IList)typeof(MenuManager).GetField("activeMenus", BindingFlags.NonPublic | BindingFlags.Static).GetValue(null)).Clear();
    }

    public virtual void Dispose()
    {
        EngineHost.NewWorld(DataDir);
        try { Directory.Delete(DataDir, true); } catch (IOException) { }
    }
}
