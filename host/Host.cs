// The engine's part of starting the game: folders, language, devices, the scene table, the boot
// scene. The project's own code does all the rest.
using System;
using System.IO;
using UnityEngine;
using UnityEngine.SceneManagement;

public static class Host
{
    public static HostOptions Options { get; private set; }
    public static event Action<Debug.Entry> Problem;

    public static void Start(HostOptions options)
    {
        Options = options;
        Resources.DataFolder = Path.GetFullPath(options.DataFolder);
        Directory.CreateDirectory(options.PersistentFolder);
        Application.persistentDataPath = Path.GetFullPath(options.PersistentFolder);
        Application.systemLanguage = options.Language;
        SystemInfo.supportsGyroscope = options.Gyroscope;
        if (options.Seed.HasValue) UnityEngine.Random.InitState(options.Seed.Value);
        Debug.Logged += e =>
        {
            if (e.type == LogType.Error || e.type == LogType.Exception) Problem?.Invoke(e);
        };
        Devices.Start(options);
        SceneTable.Register();
        SceneManager.Load(SceneTable.Boot);
    }

    public static void Stop()
    {
        PlayerPrefs.Save();
    }
}
