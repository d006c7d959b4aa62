// Stand-in for the Unity engine: shaders, textures, render targets, materials, meshes, Graphics and GL.
// Nothing is drawn: objects keep what the code reads back from them and the draw calls are counted.
// Not Unity's code; only the members this project calls.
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
            width = (data[16] << 24) | (data[17] << 16) | (data[18] << 8) | data[19];
            height = (data[20] << 24) | (data[21] << 16) | (data[22] << 8) | data[23];
            return true;
        }
    }

    public class RenderTexture : Texture
    {
        // The current render target; null is the screen.
        public static RenderTexture active;

        public static RenderTexture GetTemporary(int width, int height, int depthBuffer)
        {
            RenderTexture rt = new RenderTexture();
            rt.width = width;
            rt.height = height;
            return rt;
        }

        // The stand-in keeps no pool of targets.
        public static void ReleaseTemporary(RenderTexture temp)
        {
        }
    }

    public class Material : Object
    {
        public Color color = Color.white;
        public Texture mainTexture;

        public Material(Shader shader)
        {
        }

        public int passCount { get { return 1; } }

        public bool SetPass(int pass) { return true; }

        // Nothing is drawn: shader properties are not kept.
        public void SetFloat(string name, float value) { }
        public void SetTexture(string name, Texture value) { }
        public void SetVector(string name, Vector4 value) { }
    }

    public class Mesh : Object
    {
        public Vector3[] vertices = new Vector3[0];
        public Vector2[] uv = new Vector2[0];
        public int[] triangles = new int[0];

        public void Clear(bool keepVertexLayout)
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
        public static void Clear(bool clearDepth, bool clearColor, Color backgroundColor)
        {
        }
    }
}
