// Stand-in for the Unity engine: assets and components that only hold state; no audio, physics or
// rendering (see README.md).
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public class ScriptableObject : Object
    {
    }

    public class AudioClip : Object
    {
    }

    public class Material : Object
    {
    }

    public class Texture2D : Object
    {
    }

    public class AudioSource : Behaviour
    {
        public float volume { get; set; } = 1f;

        public bool playOnAwake { get; set; } = true;

        public bool isPlaying { get; private set; }

        /// <summary>
        /// In this stub isPlaying stays true after Play until Stop, because no clip ever ends;
        /// Unity clears it when playback finishes.
        /// </summary>
        public void Play() => isPlaying = true;

        public void Stop() => isPlaying = false;

        public void PlayOneShot(AudioClip clip)
        {
        }

        public static void PlayClipAtPoint(AudioClip clip, Vector3 position)
        {
        }
    }

    public class Rigidbody : Component
    {
        public Vector3 linearVelocity { get; set; }
    }

    public class Collider : Component
    {
        public bool isTrigger { get; set; }
    }

    public class MeshCollider : Collider
    {
        public Mesh sharedMesh { get; set; }

        public bool convex { get; set; }
    }

    public class MeshFilter : Component
    {
        public Mesh mesh { get; set; }
    }

    public class MeshRenderer : Component
    {
        public Material[] materials { get; set; }
    }

    public class LineRenderer : Component
    {
        private Vector3[] positions = new Vector3[0];

        public Material material { get; set; }

        public float widthMultiplier { get; set; } = 1f;

        public int positionCount
        {
            get => positions.Length;
            set => Array.Resize(ref positions, value);
        }

        public void SetPosition(int index, Vector3 position) => positions[index] = position;

        public Vector3 GetPosition(int index) => positions[index];
    }

    public class Mesh : Object
    {
        private Vector3[] vertices = new Vector3[0];
        private int[][] triangles = { new int[0] };

        public Rendering.IndexFormat indexFormat { get; set; }

        public int vertexCount => vertices.Length;

        public Vector2[] uv { get; private set; } = new Vector2[0];

        public int subMeshCount
        {
            get => triangles.Length;
            set => Array.Resize(ref triangles, value);
        }

        public void SetVertices(List<Vector3> inVertices) => vertices = inVertices.ToArray();

        public void SetUVs(int channel, List<Vector2> uvs) => uv = uvs.ToArray();

        /// <summary>
        /// This stub discards the normals, whereas Unity stores them on the mesh.
        /// </summary>
        public void SetNormals(List<Vector3> inNormals)
        {
        }

        public void SetTriangles(List<int> inTriangles, int submesh) => triangles[submesh] = inTriangles.ToArray();

        public int[] GetTriangles(int submesh) => triangles[submesh] ?? new int[0];

        public void RecalculateBounds()
        {
        }
    }
}

namespace UnityEngine.Rendering
{
    public enum IndexFormat
    {
        UInt16,
        UInt32
    }
}
