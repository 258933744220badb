// Stand-in for the Unity player on the phone: reads its settings, registers the scenes, loads scene 0 and runs
// the frame loop (about 30 frames a second, with the real elapsed time) until it is closed.
//   dotnet run --project stubs/Player -- [--data <folder>] [--persistent <folder>] [--user <id>] [--switch-user <id>] [--frames <n>]
// --data: the data folder (default the repo's data/); --persistent: Application.persistentDataPath and the
// PlayerPrefs (default a folder under the system temp folder); --user: the signed-in user id the sign-in SDK
// hands out; --switch-user: the account picked on the SDK's switch-account screen; --frames: stop after that many frames (then the end of stdin does not stop the loop).
// Each line typed on stdin is handled on the loop: "object-path method [argument]" sends that message to that
// object, as a tap on a button sends it through the prefab's wiring; an empty line is the Enter key; "quit"
// (or the end of stdin) stops.
using System;
using System.Collections.Concurrent;
using System.Diagnostics;
using System.IO;
using System.Runtime.CompilerServices;
using System.Threading;
using UnityEngine;
using chameleon;

namespace Player
{
    public static class Program
    {
        const int FRAME_MS = 33;

        // The object the device's Java side sends its answers to (UnitySendMessage).
        const string SDK_CALLBACK = "SDKCallback";

        // Lines from stdin and the device's answers, handled on the loop thread.
        static readonly ConcurrentQueue<Action> pending = new ConcurrentQueue<Action>();

        static volatile bool closed;

        public static int Main(string[] args)
        {
            Engine.DataPath = Path.Combine(RepoDir(), "data");
            int frames = -1;
            for (int i = 0; i < args.Length; i += 2)
            {
                if (i + 1 == args.Length)
                {
                    Console.Error.WriteLine("no value for " + args[i]);
                    return 2;
                }
                switch (args[i])
                {
                    case "--data": Engine.DataPath = args[i + 1]; break;
                    case "--persistent": Engine.PersistentDataPath = args[i + 1]; break;
                    case "--user": ChameleonSDK.UserId = args[i + 1]; break;
                    case "--switch-user": ChameleonSDK.SwitchUserId = args[i + 1]; break;
                    case "--frames": frames = int.Parse(args[i + 1]); break;
                    default:
                        Console.Error.WriteLine("unknown option " + args[i]);
                        return 2;
                }
            }
            Directory.CreateDirectory(Engine.PersistentDataPath);
            Console.WriteLine("Player: data " + Path.GetFullPath(Engine.DataPath) + ", persistent " + Path.GetFullPath(Engine.PersistentDataPath) + ", user " + ChameleonSDK.UserId);

            AndroidJavaObject.OnCall = AnswerDevice;

            // Ctrl+C closes the application as the end of stdin does.
            Console.CancelKeyPress += (sender, e) =>
            {
                e.Cancel = true;
                closed = true;
            };
            Thread input = new Thread(() => ReadInput(frames < 0));
            input.IsBackground = true;
            input.Start();

            Scenes.Register();
            Engine.LoadScene(0);

            Stopwatch clock = Stopwatch.StartNew();
            long last = clock.ElapsedMilliseconds;
            for (int frame = 0; frames < 0 || frame < frames; frame++)
            {
                HandlePending();
                if (closed || Engine.QuitRequested)
                {
                    break;
                }
                long now = clock.ElapsedMilliseconds;
                Engine.Step((now - last) / 1000f);
                last = now;
                int wait = FRAME_MS - (int)(clock.ElapsedMilliseconds - now);
                if (wait > 0)
                {
                    Thread.Sleep(wait);
                }
            }
            Quit();
            return 0;
        }

        /// <summary>
        /// The activity answers the game's update check (SDK.CheckUpdate) when it is over: there is nothing
        /// to update here. Other calls (pay) get no answer. The answer comes on the loop, in HandlePending.
        /// </summary>
        public static void AnswerDevice(string method, object[] callArgs)
        {
            if (method == "checkUpdate")
            {
                pending.Enqueue(() => UnitySendMessage(SDK_CALLBACK, "OnCheckUpdateOver", string.Empty));
            }
        }

        /// <summary>
        /// Handles the typed lines and the device's answers that came since the last frame.
        /// </summary>
        public static void HandlePending()
        {
            Action next;
            while (pending.TryDequeue(out next))
            {
                next();
            }
        }

        static void ReadInput(bool endOnClose)
        {
            string line;
            while ((line = Console.ReadLine()) != null)
            {
                string typed = line.Trim();
                if (typed == "quit")
                {
                    break;
                }
                pending.Enqueue(() => Handle(typed));
            }
            if (line != null || endOnClose)
            {
                pending.Enqueue(() => closed = true);
            }
        }

        /// <summary>
        /// An empty line is the Enter key; else the longest leading words that name a live object are its path,
        /// the next word the method and the rest the argument.
        /// </summary>
        public static void Handle(string typed)
        {
            if (typed.Length == 0)
            {
                Engine.PressKey(KeyCode.Return);
                return;
            }
            string[] words = typed.Split(new char[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
            for (int n = words.Length - 1; n >= 1; n--)
            {
                GameObject target = GameObject.Find(string.Join(" ", words, 0, n));
                if (target == null)
                {
                    continue;
                }
                if (n + 1 < words.Length)
                {
                    target.SendMessage(words[n], string.Join(" ", words, n + 1, words.Length - n - 1));
                }
                else
                {
                    target.SendMessage(words[n]);
                }
                return;
            }
            UnityEngine.Debug.LogWarning("no object for: " + typed);
        }

        static void UnitySendMessage(string objectName, string method, string message)
        {
            GameObject target = GameObject.Find(objectName);
            if (target == null)
            {
                UnityEngine.Debug.LogWarning("UnitySendMessage: no object " + objectName);
                return;
            }
            target.SendMessage(method, message);
        }

        /// <summary>
        /// Closing the application: the kept ClientModule hears OnApplicationQuit and the PlayerPrefs are saved.
        /// </summary>
        static void Quit()
        {
            GameObject module = GameObject.Find("ClientModule");
            if (module != null)
            {
                module.SendMessage("OnApplicationQuit", SendMessageOptions.DontRequireReceiver);
            }
            PlayerPrefs.Save();
            Console.WriteLine("Player: closed after " + Time.frameCount + " frames");
        }

        /// <summary>
        /// The repo's folder, from where this file lies (stubs/Player/Program.cs).
        /// </summary>
        static string RepoDir([CallerFilePath] string file = "")
        {
            return Path.GetFullPath(Path.Combine(Path.GetDirectoryName(file), "..", ".."));
        }
    }
}
