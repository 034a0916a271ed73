/*
 * Supplies the current UTC time, corrected by UnbiasedTime's offset and by a server offset saved
 * encrypted in the persistent data folder. Init runs on injection: it loads that offset, then
 * records an anchor pairing corrected UTC ticks with Unity's unscaled time. The anchor is taken
 * again on the next frame and one frame after each resume from pause. NowTicks extends the anchor
 * by elapsed unscaled time, while NowUTC reads the clock directly.
 */
using System;
using UnityEngine;
using System.IO;
using DorritoLib;
using UniRx;
using DorritoLib.Core;
using Zenject;

public class UnbiasedTimeService : TimeService
{
    private const string SERVER_UTC_OFFSET_FILE = "/serverUtcOffset.txt";

    [Inject(Id = "Root")]
    private GameObject root;

    [Inject] 
    private Encryptor encryptor;

    private long zeroTicks;
    private float zeroUnityTime;
    /// <summary>
    /// Corrected local ticks minus server ticks. It is zero until loaded or synced, and subtracting
    /// it makes readings follow the server clock.
    /// </summary>
    private long serverUtcOffset;

    [Inject]
    private void Init()
    {
        LoadServerUtcOffset();
        SyncUnbiasedTime();
        
        Observable.NextFrame().Subscribe(_ => { SyncUnbiasedTime(); }).AddTo(root);
        Observable.EveryApplicationPause().Where(p => !p).DelayFrame(1).Subscribe(_ => { SyncUnbiasedTime(); }).AddTo(root);
    }

    public DateTime NowUTC()
    {
        return DateTime.UtcNow
            .AddSeconds(-1 * UnbiasedTime.Instance.timeOffset)
            .AddTicks(-serverUtcOffset);
    }

    public long NowTicks()
    {
        // Elapsed unscaled seconds times ticks per second gives ticks, so 2.5 s adds 25,000,000.
        return zeroTicks + Convert.ToInt64((Time.unscaledTime - zeroUnityTime) * TimeSpan.TicksPerSecond) - serverUtcOffset;
    }

    public long SyncFromServerTime(long serverTicks)
    {
        try
        {
            // Example: if corrected local time is 10,000,000 ticks ahead of serverTicks, the
            // offset is 10,000,000, and later readings come out one second earlier.
            serverUtcOffset = DateTime.UtcNow
                .AddSeconds(-1 * UnbiasedTime.Instance.timeOffset).Ticks - serverTicks;
            File.WriteAllText(
                SaveLoad.GetPersistentDataPath() + SERVER_UTC_OFFSET_FILE,
                encryptor.Encrypt(serverUtcOffset.ToString()));
            // If the write throws, the new offset still stays in memory, but this re-anchoring is
            // skipped.
            SyncUnbiasedTime();
        }
        catch (Exception exc)
        {
            Debug.Log("Can't save server utc offset " + exc.Message);
        }

        return serverUtcOffset;
    }

    public long ServerUtcOffset()
    {
        return serverUtcOffset;
    }

    public bool HasServerUtcOffset()
    {
        return File.Exists(SaveLoad.GetPersistentDataPath() + SERVER_UTC_OFFSET_FILE);
    }
    
    private void LoadServerUtcOffset()
    {
        if (HasServerUtcOffset())
        {
            var offset = string.Empty;
            var originalOffset = string.Empty;
            
            try
            {
                offset = File.ReadAllText(SaveLoad.GetPersistentDataPath() + SERVER_UTC_OFFSET_FILE);
                originalOffset = encryptor.Decrypt(offset);
                // On a read, decrypt or parse failure the offset keeps its previous value, which
                // is zero at startup.
                serverUtcOffset = Convert.ToInt64(originalOffset);
            }
            catch (Exception exc)
            {
                Debug.Log("Can't read network utc offset " + exc.Message);
            }
        }
    }

    private void SyncUnbiasedTime()
    {
        zeroTicks = DateTime.UtcNow.AddSeconds(-1 * UnbiasedTime.Instance.timeOffset).Ticks;
        zeroUnityTime = Time.unscaledTime;
    }
}
