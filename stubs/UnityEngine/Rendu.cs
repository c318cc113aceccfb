// Stand-in of the game engine (not the real engine): assets, cameras, renderers, animations, screen, application,
// input, time and log. There is no renderer: a camera's image is its background colour, written as a real PNG.
using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;
using System.Linq;

namespace UnityEngine
{
    /// <summary>
    /// Material, texture and renderer classes hold plain data. Texture2D copies pixels from the
    /// active RenderTexture and encodes them as an 8-bit RGB PNG. Renderer.material swaps in a
    /// private copy of the first shared material the first time it is read.
    /// </summary>
    public class Material : Object
    {
        public Color color = Color.white;
        public Texture mainTexture;
        public Vector2 textureScale = new Vector2(1, 1);
        public Material(string nom) { name = nom; }
        /// <summary>
        /// Copies the name, colour and texture but not textureScale, unlike Unity, which copies all
        /// of the source's properties.
        /// </summary>
        public Material(Material source) { name = source.name; color = source.color; mainTexture = source.mainTexture; }
        /// <summary>
        /// The property name is ignored, so every call sets the one textureScale, whereas Unity
        /// sets the scale of the named texture property.
        /// </summary>
        public void SetTextureScale(string name, Vector2 value) => textureScale = value;
    }

    public class Texture : Object { }
    public class Mesh : Object { }
    public class Sprite : Object { }
    public enum TextureFormat { RGB24 = 3 }

    public class RenderTexture : Texture
    {
        public readonly int width, height;
        internal Color[] pixels;
        public RenderTexture(int width, int height, int depth) { this.width = width; this.height = height; pixels = new Color[width * height]; }
        public static RenderTexture active { get; set; }
    }

    public class Texture2D : Texture
    {
        public readonly int width, height;
        readonly Color[] pixels;
        public Texture2D(int width, int height, TextureFormat textureFormat, bool mipChain) { this.width = width; this.height = height; pixels = new Color[width * height]; }

        public void ReadPixels(Rect source, int destX, int destY)
        {
            RenderTexture rt = RenderTexture.active;
            for (int y = 0; y < (int)source.height && destY + y < height; y++)
                for (int x = 0; x < (int)source.width && destX + x < width; x++)
                    pixels[(destY + y) * width + destX + x] = rt.pixels[((int)source.y + y) * rt.width + (int)source.x + x];
        }

        public byte[] EncodeToPNG()
        {
            var brut = new MemoryStream();
            for (int y = height - 1; y >= 0; y--)
            {
                brut.WriteByte(0);
                for (int x = 0; x < width; x++)
                {
                    Color c = pixels[y * width + x];
                    foreach (float v in new[] { c.r, c.g, c.b }) brut.WriteByte((byte)Math.Round(Math.Clamp(v, 0, 1) * 255));
                }
            }
            var zip = new MemoryStream();
            using (var z = new ZLibStream(zip, CompressionLevel.Fastest, true)) brut.WriteTo(z);
            var png = new MemoryStream();
            png.Write(new byte[] { 137, 80, 78, 71, 13, 10, 26, 10 });
            void bloc(string type, byte[] donnees)
            {
                byte[] t = System.Text.Encoding.ASCII.GetBytes(type);
                png.Write(Gros(donnees.Length));
                png.Write(t);
                png.Write(donnees);
                png.Write(Gros((int)Crc(t.Concat(donnees))));
            }
            bloc("IHDR", Gros(width).Concat(Gros(height)).Concat(new byte[] { 8, 2, 0, 0, 0 }).ToArray());
            bloc("IDAT", zip.ToArray());
            bloc("IEND", new byte[0]);
            return png.ToArray();
        }

        static byte[] Gros(int v) => new[] { (byte)(v >> 24), (byte)(v >> 16), (byte)(v >> 8), (byte)v };
        static uint Crc(IEnumerable<byte> octets)
        {
            uint c = 0xFFFFFFFF;
            foreach (byte o in octets)
            {
                c ^= o;
                for (int k = 0; k < 8; k++) c = (c & 1) != 0 ? 0xEDB88320 ^ (c >> 1) : c >> 1;
            }
            return ~c;
        }
    }

    public class Renderer : Component
    {
        public Material[] sharedMaterials = new Material[0];
        public Material sharedMaterial { get => sharedMaterials.FirstOrDefault(); set => sharedMaterials = new[] { value }; }
        bool bCopie;
        public Material material
        {
            get
            {
                if (!bCopie && sharedMaterials.Length > 0) { sharedMaterials[0] = new Material(sharedMaterials[0]); bCopie = true; }
                return sharedMaterial;
            }
        }
    }
    public class MeshRenderer : Renderer { }
    public class MeshFilter : Component { public Mesh mesh; }
    public class Collider : Component { }
    public class BoxCollider : Collider { public Vector3 center, size = Vector3.one; }

    public class Camera : Behaviour
    {
        public Color backgroundColor = new Color(0.192f, 0.302f, 0.475f, 0);
        public int cullingMask = -1;
        public RenderTexture targetTexture;
        public static Camera main => Object.FindObjectsOfType(typeof(Camera)).Cast<Camera>().FirstOrDefault(c => c.enabled && c.tag == "MainCamera");
        public void Render()
        {
            if (targetTexture != null) Array.Fill(targetTexture.pixels, backgroundColor);
        }
    }

    public class CanvasGroup : Behaviour
    {
        public float alpha = 1;
        public bool blocksRaycasts = true, interactable = true;
    }

    public class AnimationClip : Object { }

    public class AnimationState
    {
        public string name;
        public float time, speed = 1;
        public bool enabled;
        internal AnimationState Copie() => (AnimationState)MemberwiseClone();
    }

    public class Animation : Behaviour
    {
        Dictionary<string, AnimationState> etats = new Dictionary<string, AnimationState>();
        public void AddClip(AnimationClip clip, string newName) => etats[newName] = new AnimationState { name = newName };
        public AnimationState this[string name] => etats.TryGetValue(name, out var e) ? e : null;
        public IEnumerable<AnimationState> Etats => etats.Values;
        public bool Play(string animation)
        {
            if (!etats.TryGetValue(animation, out var e))
            {
                Debug.Log("The animation state " + animation + " could not be played because it couldn't be found!");
                return false;
            }
            foreach (var x in etats.Values) x.enabled = false;
            e.enabled = true;
            return true;
        }
    }

    public class WaitForSeconds : YieldInstruction { internal readonly float secondes; public WaitForSeconds(float seconds) { secondes = seconds; } }
    public sealed class WaitForEndOfFrame : YieldInstruction { }

    public static class Screen
    {
        public static int width { get; private set; } = 960;
        public static int height { get; private set; } = 600;
        public static bool fullScreen { get; private set; }
        /// <summary>
        /// A fixed value, unlike Unity, which reports the display's actual resolution.
        /// </summary>
        public static Resolution currentResolution => new Resolution { width = 1920, height = 1080 };
        public static void SetResolution(int width, int height, bool fullscreen) { Screen.width = width; Screen.height = height; fullScreen = fullscreen; }
        internal static void Reinitialiser() => SetResolution(960, 600, false);
    }

    public static class Application
    {
        public static void OpenURL(string url) => Console.WriteLine("OpenURL " + url);
        public static void Quit() => Moteur.bQuitte = true;
        /// <summary>
        /// The index is ignored and only a reload flag is set, whereas Unity loads the scene at
        /// that index.
        /// </summary>
        public static void LoadLevel(int index) => Moteur.bRecharger = true;
    }

    public static class Time { public static float deltaTime { get; internal set; } }

    public static class Input
    {
        /// <summary>
        /// An axis that is not set gives 0 in this stub, whereas Unity throws for an axis that is
        /// not set up in the input manager.
        /// </summary>
        public static float GetAxis(string axisName) => Moteur.axes.TryGetValue(axisName, out var v) ? v : 0;
    }

    public static class Debug
    {
        public static void Log(object message) => Console.WriteLine(message);
        public static void LogError(object message) => Console.WriteLine("Error: " + message);
        public static void LogException(Exception exception) => Console.WriteLine("Exception: " + exception);
    }

    public struct LayerMask
    {
        static readonly string[] couches = { "Default", "TransparentFX", "Ignore Raycast", "", "Water", "UI", "", "", "Palissades", "Frontons" };
        public static int NameToLayer(string layerName) => Array.IndexOf(couches, layerName) is int i && i >= 0 && layerName != "" ? i : -1;
        public static string LayerToName(int layer) => layer >= 0 && layer < couches.Length ? couches[layer] : "";
    }

    public static class JsonUtility
    {
        public static T FromJson<T>(string json) =>
            System.Text.Json.JsonSerializer.Deserialize<T>(json, new System.Text.Json.JsonSerializerOptions { IncludeFields = true });
    }
}
