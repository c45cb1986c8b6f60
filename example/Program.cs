using System;
using System.IO;
using UnityEngine;

/// <summary>
/// The start: the host's part and no more. Starts the web service stand-in, sets a data folder,
/// builds the Main scene, runs frames and reads console commands from standard input.
/// </summary>
public static class Program
{
    public static int Main(string[] args)
    {
        string dataDir = args.Length > 0 ? args[0] : Path.Combine(".rundata", DateTime.Now.ToString("yyyyMMdd-HHmmss-fff"));
        Directory.CreateDirectory(dataDir);
        dataDir = Path.GetFullPath(dataDir);

        EngineHost.LogSink = message => Console.WriteLine("log: " + message);
        WebServiceStandIn service = new WebServiceStandIn(Path.Combine(dataDir, "webservice"));
        string baseUrl = service.Start();
        Console.WriteLine("web service stand-in at " + baseUrl + ", data in " + dataDir);

        Start(dataDir, baseUrl);
        CommandConsole console = new CommandConsole(Console.WriteLine);
        string line;
        while ((line = Console.ReadLine()) != null)
        {
            Console.WriteLine("> " + line);
            console.Run(line);
        }
        service.Stop();
        return 0;
    }

    /// <summary>
    /// A fresh world pointed at the web service, with the Main scene loaded and its first frames run.
    /// </summary>
    public static void Start(string dataDir, string baseUrl)
    {
        EngineHost.NewWorld(dataDir);
        EngineHost.SetResourceText(WebServiceSetting, baseUrl);
        MainScene.RegisterLoaders();
        EngineHost.BuildScene(MainScene.Build);
        EngineHost.Step(2);
    }

    public const string WebServiceSetting = "WebServiceUrl";
}
