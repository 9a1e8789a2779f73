// The start (stubs/Player): a console program that does the Unity player's part for the program and
// no more. `dotnet run --project stubs/Player [-- --data DIR] [--quiet]` starts the maker's server
// stand-in on 127.0.0.1, sets the player's folders (persistent data in ~/.eyeyoga or DIR), points
// the program at the server, runs the [RuntimeInitializeOnLoadMethod] methods, loads the start
// scene and then steps frames and does the user's actions read from standard input (see Session).
// It prints the program's log (--quiet: warnings and errors only) and stops on Application.Quit,
// `quit` or the end of the input. `--edition NAME` first sets an edition's flags (Edition);
// `--scene NAME` loads a demo scene (DemoScenes) instead of the start scene. A seed.json in the
// data folder adds its versions (and their installers) to the server stand-in's (ServerStore.AddSeedVersions).
using System;
using System.IO;
using System.Text;
using StandIn.Server;
using UnityEngine;
using UnityEngine.StandIn;

namespace StandIn.Player
{
    public static class Program
    {
        private static int Main(string[] args)
        {
            using (ServerHost server = ServerHost.Start())
            {
                return Run(args, server);
            }
        }

        /// <summary>The start on a running server stand-in (a try behind the paid-days check starts its own and buys the days first).</summary>
        public static int Run(string[] args, ServerHost server)
        {
            Console.OutputEncoding = Encoding.UTF8;
            string data = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.UserProfile), ".eyeyoga");
            bool quiet = false;
            string scene = StartScene.Name;
            for (int i = 0; i < args.Length; i++)
            {
                if (args[i] == "--data" && i + 1 < args.Length)
                {
                    data = args[++i];
                }
                else if (args[i] == "--quiet")
                {
                    quiet = true;
                }
                else if (args[i] == "--scene" && i + 1 < args.Length)
                {
                    scene = args[++i];
                }
                else if (args[i] == "--edition" && i + 1 < args.Length && !Edition.Set(args[++i]))
                {
                    Console.Error.WriteLine("No edition " + args[i] + "; editions: " + string.Join(", ", Edition.Names));
                    return 1;
                }
            }
            string root = Boot.FindRoot(AppContext.BaseDirectory) ?? Boot.FindRoot(Directory.GetCurrentDirectory());
            if (root == null)
            {
                Console.Error.WriteLine("Run it from the repository: no Program.csproj above " + AppContext.BaseDirectory);
                return 1;
            }
            string assets = Path.Combine(root, "003_EyeYogaV2", "src", "Assets");
            string seed = Path.Combine(data, "seed.json");
            if (File.Exists(seed))
            {
                server.Store.Write(s => s.AddSeedVersions(seed));
            }
            {
                Console.WriteLine("server stand-in: " + server.BaseUrl + "  data: " + Path.GetFullPath(data));
                Host.LogWriter = (type, text) =>
                {
                    if (!quiet || type != LogType.Log)
                    {
                        Log.Write((type == LogType.Log ? "  log: " : "  " + type.ToString().ToLowerInvariant() + ": ") + text);
                    }
                };
                Host.SetFolders(Path.GetFullPath(data), Path.Combine(assets, "StreamingAssets"), assets);
                Host.SetScreen(1920, 1080);
                Boot.SetAssetRoots(root);
                UnityEngine.Random.InitState(Environment.TickCount);
                Boot.Prepare(server.BaseUrl);
                if (!UnityEngine.SceneManagement.SceneManager.GetSceneByName(scene).IsValid())
                {
                    Console.Error.WriteLine("No scene " + scene + "; scenes: " + StartScene.Name + ", " + string.Join(", ", DemoScenes.Names));
                    return 1;
                }
                Host.LoadScene(scene);
                Session session = new Session(line => Log.Write(line));
                if (!Boot.Wait(600f))
                {
                    Console.Error.WriteLine("The boot did not end in 600 s of game time.");
                }
                Session.Settle(1f);
                session.PrintChanges();
                bool echo = Console.IsInputRedirected;
                while (!Host.QuitRequested)
                {
                    if (!echo)
                    {
                        Console.Write("> ");
                    }
                    Log.Flush();
                    string line = Console.ReadLine();
                    if (line == null)
                    {
                        break;
                    }
                    if (echo && line.Trim().Length > 0)
                    {
                        Console.WriteLine("> " + line.Trim());
                    }
                    if (!session.Do(line))
                    {
                        break;
                    }
                }
                Log.Flush();
                if (Host.QuitRequested)
                {
                    Console.WriteLine("Application.Quit");
                }
            }
            return 0;
        }
    }

    /// <summary>The console output: a line repeated at once is printed once with its count.</summary>
    internal static class Log
    {
        private static string last;
        private static int repeats;

        public static void Write(string line)
        {
            if (line == last)
            {
                repeats++;
                return;
            }
            Flush();
            Console.WriteLine(line);
            last = line;
        }

        public static void Flush()
        {
            if (repeats > 0)
            {
                Console.WriteLine("  (the line above " + repeats + " more times)");
            }
            repeats = 0;
            last = null;
        }
    }
}
