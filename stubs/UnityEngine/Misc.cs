// Stand-in for the Unity engine: Debug (to the console), Application (levels, paths from Engine's settings),
// Screen (a fixed 1280x720), SystemInfo, QualitySettings, GUI (draws nothing), the Android bridge (no Java here:
// calls do nothing and return defaults), and the UnityEngine.UI / UnityEngine.SocialPlatforms namespaces.
using System;
using System.IO;

namespace UnityEngine
{
    public static class Debug
    {

        public static void Log(object message) { Console.WriteLine(Text(message)); }
        public static void LogWarning(object message) { Console.WriteLine("Warning: " + Text(message)); }
        public static void LogError(object message) { Console.Error.WriteLine("Error: " + Text(message)); }
        public static void LogException(Exception exception) { Console.Error.WriteLine("Exception: " + exception); }

        static string Text(object message) { return message == null ? "Null" : message.ToString(); }
    }

    public enum RuntimePlatform
    {
        OSXWebPlayer = 3,
        WindowsWebPlayer = 5,
        Android = 11,
        LinuxPlayer = 13
    }

    public static class Application
    {
        public static int loadedLevel { get { return Engine.loadedLevel; } }

        public static void LoadLevel(int index) { Engine.LoadLevel(index, false); }
        public static AsyncOperation LoadLevelAsync(int index) { return Engine.LoadLevel(index, true); }

        public static bool isPlaying { get { return true; } }
        public static bool isEditor { get { return false; } }
        public static RuntimePlatform platform { get { return RuntimePlatform.LinuxPlayer; } }
        public static int targetFrameRate { get; set; } = -1;

        public static string dataPath { get { return Path.GetFullPath(Engine.DataPath); } }
        public static string streamingAssetsPath { get { return Path.Combine(dataPath, "StreamingAssets"); } }
        public static string persistentDataPath {
            get {
                string path = Path.GetFullPath(Engine.PersistentDataPath);
                Directory.CreateDirectory(path);
                return path;
            }
        }

        /// <summary>Stops the Player's loop (Engine.QuitRequested turns true); PlayerPrefs are saved as Unity does on quit.</summary>
        public static void Quit() {
            PlayerPrefs.Save();
            Engine.QuitRequested = true;
        }

        public static void OpenURL(string url) { Debug.Log("OpenURL: " + url); }

        /// <summary>Nothing is drawn, so the capture is a black PNG of the screen's size, written under persistentDataPath
        /// when the name is relative, as on a phone.</summary>
        public static void CaptureScreenshot(string filename) {
            string path = Path.IsPathRooted(filename) ? filename : Path.Combine(persistentDataPath, filename);
            File.WriteAllBytes(path, Png.Black(Screen.width, Screen.height));
        }
    }

    // A minimal PNG writer (one IDAT of zlib-compressed black rows) for CaptureScreenshot.
    static class Png
    {
        internal static byte[] Black(int width, int height) {
            MemoryStream raw = new MemoryStream();
            byte[] row = new byte[1 + width * 3];
            for (int y = 0; y < height; y++) raw.Write(row, 0, row.Length);
            MemoryStream z = new MemoryStream();
            using (System.IO.Compression.ZLibStream zs = new System.IO.Compression.ZLibStream(z, System.IO.Compression.CompressionLevel.Optimal, true)) {
                raw.Position = 0;
                raw.CopyTo(zs);
            }
            MemoryStream png = new MemoryStream();
            png.Write(new byte[] { 137, 80, 78, 71, 13, 10, 26, 10 }, 0, 8);
            byte[] ihdr = new byte[13];
            BigEndian(ihdr, 0, width);
            BigEndian(ihdr, 4, height);
            ihdr[8] = 8;   // bit depth
            ihdr[9] = 2;   // truecolour
            Chunk(png, "IHDR", ihdr);
            Chunk(png, "IDAT", z.ToArray());
            Chunk(png, "IEND", new byte[0]);
            return png.ToArray();
        }

        static void BigEndian(byte[] b, int at, int v) {
            b[at] = (byte)(v >> 24);
            b[at + 1] = (byte)(v >> 16);
            b[at + 2] = (byte)(v >> 8);
            b[at + 3] = (byte)v;
        }

        static void Chunk(Stream s, string type, byte[] data) {
            byte[] len = new byte[4];
            BigEndian(len, 0, data.Length);
            s.Write(len, 0, 4);
            byte[] body = new byte[4 + data.Length];
            for (int i = 0; i < 4; i++) body[i] = (byte)type[i];
            Array.Copy(data, 0, body, 4, data.Length);
            s.Write(body, 0, body.Length);
            uint crc = Crc(body);
            byte[] c = new byte[4];
            BigEndian(c, 0, (int)crc);
            s.Write(c, 0, 4);
        }

        static uint Crc(byte[] data) {
            uint c = 0xFFFFFFFF;
            foreach (byte b in data) {
                c ^= b;
                for (int k = 0; k < 8; k++) c = (c & 1) != 0 ? 0xEDB88320 ^ (c >> 1) : c >> 1;
            }
            return c ^ 0xFFFFFFFF;
        }
    }

    public static class Screen
    {
        public static int width { get; set; } = 1280;
        public static int height { get; set; } = 720;
    }

    public static class SystemInfo
    {
        public static string graphicsDeviceName { get { return "none"; } }
        public static int graphicsDeviceID { get { return 0; } }
        public static string processorType { get { return Environment.ProcessorCount + " x " + System.Runtime.InteropServices.RuntimeInformation.ProcessArchitecture; } }
    }

    public enum BlendWeights
    {
        TwoBones = 2,
        FourBones = 4
    }

    public static class QualitySettings
    {
        public static int antiAliasing { get; set; }
        public static BlendWeights blendWeights { get; set; } = BlendWeights.TwoBones;
    }

    public static class GUI
    {
        public static float HorizontalScrollbar(Rect position, float value, float size, float leftValue, float rightValue) {
            return Mathf.Clamp(value, Mathf.Min(leftValue, rightValue), Mathf.Max(leftValue, rightValue));
        }
    }

    // No Java VM here: constructing works, calls do nothing, reads give the type's default (a blank Java object
    // when a Java object is asked for).
    public class AndroidJavaObject
    {
        public AndroidJavaObject(string className, params object[] args) { }

        static T Blank<T>() {
            if (typeof(T) == typeof(AndroidJavaObject)) return (T)(object)new AndroidJavaObject("java.lang.Object");
            return default(T);
        }

        /// <summary>The host device's answer to a call on its Java side (stand-in only: the Player sets it).</summary>
        public static Action<string, object[]> OnCall;

        public void Call(string methodName, params object[] args) { if (OnCall != null) OnCall(methodName, args); }
        public FieldType GetStatic<FieldType>(string fieldName) { return Blank<FieldType>(); }

    }

    public class AndroidJavaClass : AndroidJavaObject
    {
        public AndroidJavaClass(string className) : base(className) { }
    }
}

namespace UnityEngine.UI
{
    // The UGUI namespace, named in a using; none of its classes are used.
    internal static class NamespaceMarker { }
}

namespace UnityEngine.SocialPlatforms
{
    // Named in usings; none of its classes are used.
    internal static class NamespaceMarker { }
}
