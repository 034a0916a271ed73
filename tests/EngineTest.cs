using System;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>Each test starts on an empty engine, the stand-in being one static world.</summary>
public abstract class EngineTest : IDisposable
{
    protected EngineTest()
    {
        Engine.Reset();
        Ads.AdNetworks.AdLoaded.Value = true;
        XPromoPlugin.InstalledApps.Clear();
        Application.persistentDataPath = null;
    }
    public void Dispose() => Engine.Reset();
}
