// Stand-in for the Unity engine: shaders, textures, render targets, materials, meshes, Graphics and GL.
// Nothing is drawn: objects keep what is set on them and the draw and clear calls are counted.
// Not Unity's code; only the members this project calls.
using System.Collections.Generic;

namespace UnityEngine
{
    public enum TextureFormat { RGB24 }

    public enum FilterMode { Bilinear }

    public enum TextureWrapMode { Clamp }

    public class Shader : Object
    {
        public static Shader Find(string name)
        {
            Shader shader = new Shader();
            shader.name = name;
            return shader;
        }
    }

    public class Texture : Object
    {
        public int width;
        public int height;
        public FilterMode filterMode;
        public TextureWrapMode wrapMode;
    }

    public class Texture2D : Texture
    {
        public Texture2D(int width, int height)
        {
            this.width = width;
            this.height = height;
        }

        public Texture2D(int width, int height, TextureFormat format, bool mipChain) : this(width, height)
        {
        }

        // Takes the size from a PNG's IHDR chunk (big-endian width and height at bytes 16..23).
        public bool LoadImage(byte[] data)
        {
            byte[] signature = { 0x89, 0x50, 0x4E, 0x47, 0x0D, 0x0A, 0x1A, 0x0A };
            if (data == null || data.Length < 24)
            {
                return false;
            }
            for (int i = 0; i < signature.Length; i++)
            {
                if (data[i] != signature[i])
                {
                    return false;
                }
            }
            width = (data[16] << 24) | (data[17] << 16) | (data[18] << 8) | data[19];
            height = (data[20] << 24) | (data[21] << 16) | (data[22] << 8) | data[23];
            return true;
        }
    }

    public class RenderTexture : Texture
    {
        public int depth;

        // The current render target; null is the screen.
        public static RenderTexture active;

        public RenderTexture(int width, int height, int depth)
        {
            this.width = width;
            this.height = height;
            this.depth = depth;
        }

        public static RenderTexture GetTemporary(int width, int height, int depthBuffer = 0)
        {
            return new RenderTexture(width, height, depthBuffer);
        }

        public static void ReleaseTemporary(RenderTexture temp)
        {
            if (active == temp)
            {
                active = null;
            }
        }
    }

    public class Material : Object
    {
        public Shader shader;
        public Color color = Color.white;
        public Texture mainTexture;
        // Values given by SetFloat, SetTexture, SetVector and SetColor, by property name.
        public Dictionary<string, object> properties = new Dictionary<string, object>();

        public Material(Shader shader)
        {
            this.shader = shader;
        }

        public Material(Material source)
        {
            shader = source.shader;
            color = source.color;
            mainTexture = source.mainTexture;
            properties = new Dictionary<string, object>(source.properties);
        }

        public int passCount { get { return 1; } }

        public bool SetPass(int pass) { return true; }

        public void SetFloat(string name, float value) { properties[name] = value; }
        public void SetTexture(string name, Texture value) { properties[name] = value; }
        public void SetVector(string name, Vector4 value) { properties[name] = value; }
        public void SetColor(string name, Color value) { properties[name] = value; }
    }

    public class Mesh : Object
    {
        public Vector3[] vertices = new Vector3[0];
        public Vector2[] uv = new Vector2[0];
        public int[] triangles = new int[0];

        public void Clear(bool keepVertexLayout = true)
        {
            vertices = new Vector3[0];
            uv = new Vector2[0];
            triangles = new int[0];
        }

        // The stand-in keeps no bounds, normals or GPU buffers: these change nothing.
        public void MarkDynamic()
        {
        }

        public void RecalculateNormals()
        {
        }

        public void RecalculateBounds()
        {
        }

        public void Optimize()
        {
        }
    }

    public static class Graphics
    {
        public static int drawMeshNowCount;

        public static void DrawMeshNow(Mesh mesh, Matrix4x4 matrix)
        {
            drawMeshNowCount++;
        }
    }

    public static class GL
    {
        public static int clearCount;
        public static Rect viewport;

        public static void Clear(bool clearDepth, bool clearColor, Color backgroundColor)
        {
            clearCount++;
        }

        public static void Viewport(Rect pixelRect)
        {
            viewport = pixelRect;
        }

        // The stand-in has no matrix stack: nothing is drawn.
        public static void PushMatrix()
        {
        }

        public static void PopMatrix()
        {
        }
    }
}
