// Stand-in of the Unity engine: renderers, materials, shaders, meshes, text meshes and projectors, as state only (nothing is drawn).
using System;
using System.Collections.Generic;

namespace UnityEngine {
  public class Shader : Object {
    static readonly Dictionary<string, Shader> found = new Dictionary<string, Shader>();
    Shader() { }
    /// <summary>
    /// Any name yields a shader in this stub, and an unknown name creates and caches a new one,
    /// unlike Unity, whose Shader.Find returns null when no shader has that name.
    /// </summary>
    public static Shader Find(string name) {
      Shader s;
      if (!found.TryGetValue(name, out s) || !s) {
        s = new Shader();
        s.name = name;
        found[name] = s;
      }
      return s;
    }
  }

  public class Material : Object {
    Material tables_owner;
    Dictionary<string, Color> colors = new Dictionary<string, Color>();
    Dictionary<string, float> floats = new Dictionary<string, float>();
    Dictionary<string, Texture> textures = new Dictionary<string, Texture>();
    Dictionary<string, Vector4> vectors = new Dictionary<string, Vector4>();
    HashSet<string> keywords = new HashSet<string>();
    internal Renderer instance_of;

    public Material(Shader shader) {
      tables_owner = this;
      this.shader = shader;
      name = shader != null ? shader.name : "";
      colors["_Color"] = Color.white;
    }
    public Material(Material source) {
      tables_owner = this;
      CopyPropertiesFromMaterial(source);
      shader = source.shader;
      name = source.name;
      renderQueue = source.renderQueue;
    }

    void Own() {
      if (tables_owner == this) return;
      tables_owner = this;
      colors = new Dictionary<string, Color>(colors);
      floats = new Dictionary<string, float>(floats);
      textures = new Dictionary<string, Texture>(textures);
      vectors = new Dictionary<string, Vector4>(vectors);
      keywords = new HashSet<string>(keywords);
    }

    public Shader shader { get; set; }
    public int renderQueue { get; set; } = -1;

    public Color color { get { return GetColor("_Color"); } set { SetColor("_Color", value); } }
    public Texture mainTexture { get { return GetTexture("_MainTex"); } set { SetTexture("_MainTex", value); } }
    public Vector2 mainTextureOffset { get { return GetTextureOffset("_MainTex"); } set { SetTextureOffset("_MainTex", value); } }
    public Vector2 mainTextureScale { get { return GetTextureScale("_MainTex"); } set { SetTextureScale("_MainTex", value); } }

    /// <summary>
    /// Here _Color always counts as present, and so does any name once a value is set under it,
    /// while Unity answers by the properties the material's shader declares.
    /// </summary>
    public bool HasProperty(string name) {
      Own();
      return name == "_Color" || colors.ContainsKey(name) || floats.ContainsKey(name) || textures.ContainsKey(name) || vectors.ContainsKey(name);
    }
    public void SetColor(string name, Color value) { Own(); colors[name] = value; }
    public Color GetColor(string name) { Own(); Color c; return colors.TryGetValue(name, out c) ? c : Color.clear; }
    public void SetTexture(string name, Texture value) { Own(); textures[name] = value; }
    public Texture GetTexture(string name) { Own(); Texture t; return textures.TryGetValue(name, out t) ? t : null; }
    public void SetVector(string name, Vector4 value) { Own(); vectors[name] = value; }
    public void SetTextureOffset(string name, Vector2 value) {
      Vector4 st = GetTextureST(name);
      SetVector(name + "_ST", new Vector4(st.x, st.y, value.x, value.y));
    }
    public Vector2 GetTextureOffset(string name) { Vector4 st = GetTextureST(name); return new Vector2(st.z, st.w); }
    public void SetTextureScale(string name, Vector2 value) {
      Vector4 st = GetTextureST(name);
      SetVector(name + "_ST", new Vector4(value.x, value.y, st.z, st.w));
    }
    public Vector2 GetTextureScale(string name) { Vector4 st = GetTextureST(name); return new Vector2(st.x, st.y); }
    Vector4 GetTextureST(string name) { Own(); Vector4 v; return vectors.TryGetValue(name + "_ST", out v) ? v : new Vector4(1f, 1f, 0f, 0f); }
    public void CopyPropertiesFromMaterial(Material mat) {
      mat.Own();
      colors = new Dictionary<string, Color>(mat.colors);
      floats = new Dictionary<string, float>(mat.floats);
      textures = new Dictionary<string, Texture>(mat.textures);
      vectors = new Dictionary<string, Vector4>(mat.vectors);
      keywords = new HashSet<string>(mat.keywords);
      tables_owner = this;
    }
  }

  public class Renderer : Component {
    bool enabled_value = true;
    Material[] shared_materials;

    public Renderer() { shared_materials = new[] { new Material(Shader.Find("Standard")) { name = "Default-Material" } }; }

    public bool enabled { get { return enabled_value; } set { enabled_value = value; } }

    public Material sharedMaterial {
      get { return shared_materials.Length > 0 ? shared_materials[0] : null; }
      set { if (shared_materials.Length == 0) shared_materials = new Material[1]; shared_materials[0] = value; }
    }
    public Material[] sharedMaterials { get { return (Material[])shared_materials.Clone(); } set { shared_materials = (Material[])value.Clone(); } }
    public Material material {
      get {
        if (shared_materials.Length == 0 || shared_materials[0] == null) return null;
        return shared_materials[0] = Instance(shared_materials[0]);
      }
      set { sharedMaterial = value; }
    }
    public Material[] materials {
      get {
        for (int i = 0; i < shared_materials.Length; i++) if (shared_materials[i] != null) shared_materials[i] = Instance(shared_materials[i]);
        return (Material[])shared_materials.Clone();
      }
      set { shared_materials = (Material[])value.Clone(); }
    }
    Material Instance(Material m) {
      if (m.instance_of == this) return m;
      var copy = new Material(m);
      copy.name = m.name.EndsWith(" (Instance)") ? m.name : m.name + " (Instance)";
      copy.instance_of = this;
      return copy;
    }

    public Bounds bounds {
      get {
        Bounds local = LocalBounds();
        Matrix4x4 m = transform.localToWorldMatrix;
        Vector3 c = m.MultiplyPoint3x4(local.center), e = local.extents;
        Vector3 ax = m.MultiplyVector(new Vector3(e.x, 0f, 0f)), ay = m.MultiplyVector(new Vector3(0f, e.y, 0f)), az = m.MultiplyVector(new Vector3(0f, 0f, e.z));
        Vector3 ext = new Vector3(Math.Abs(ax.x) + Math.Abs(ay.x) + Math.Abs(az.x), Math.Abs(ax.y) + Math.Abs(ay.y) + Math.Abs(az.y), Math.Abs(ax.z) + Math.Abs(ay.z) + Math.Abs(az.z));
        return new Bounds(c, ext * 2f);
      }
    }
    internal virtual Bounds LocalBounds() {
      MeshFilter mf = GetComponent<MeshFilter>();
      if (mf != null && mf.sharedMesh != null) return mf.sharedMesh.bounds;
      return new Bounds(Vector3.zero, Vector3.one);
    }
  }

  public class MeshRenderer : Renderer { }

  public class LineRenderer : Renderer {
    Vector3[] positions = new Vector3[2];

    public void SetPosition(int index, Vector3 position) { positions[index] = position; }
  }

  public struct CombineInstance {
    public Mesh mesh { get; set; }
    public int subMeshIndex { get; set; }
    public Matrix4x4 transform { get; set; }
  }

  public sealed class Mesh : Object {
    Vector3[] m_vertices = new Vector3[0], m_normals = new Vector3[0];
    Vector2[] m_uv = new Vector2[0];
    List<int[]> submeshes = new List<int[]> { new int[0] };
    internal MeshFilter instance_of;

    public Mesh() { }

    public Vector3[] vertices { get { return (Vector3[])m_vertices.Clone(); } set { m_vertices = (Vector3[])value.Clone(); RecalculateBounds(); } }
    public Vector3[] normals { get { return (Vector3[])m_normals.Clone(); } set { m_normals = (Vector3[])value.Clone(); } }
    public Vector2[] uv { get { return (Vector2[])m_uv.Clone(); } set { m_uv = (Vector2[])value.Clone(); } }
    public Bounds bounds { get; set; }
    public int subMeshCount {
      get { return submeshes.Count; }
      set { while (submeshes.Count < value) submeshes.Add(new int[0]); if (value >= 0 && submeshes.Count > value) submeshes.RemoveRange(value, submeshes.Count - value); }
    }

    public void Clear() { Clear(true); }
    /// <summary>
    /// keepVertexLayout is ignored in this stub and everything is wiped, whereas Unity uses it to
    /// decide whether to keep the vertex attribute layout.
    /// </summary>
    public void Clear(bool keepVertexLayout) {
      m_vertices = new Vector3[0]; m_normals = new Vector3[0]; m_uv = new Vector2[0];
      submeshes = new List<int[]> { new int[0] };
      bounds = new Bounds();
    }
    public void RecalculateBounds() {
      if (m_vertices.Length == 0) { bounds = new Bounds(); return; }
      var b = new Bounds(m_vertices[0], Vector3.zero);
      foreach (Vector3 v in m_vertices) b.Encapsulate(v);
      bounds = b;
    }

    internal void CopyFrom(Mesh m) {
      m_vertices = m.vertices; m_normals = m.normals; m_uv = m.uv;
      submeshes = new List<int[]>();
      foreach (int[] s in m.submeshes) submeshes.Add((int[])s.Clone());
      bounds = m.bounds;
    }

    public void CombineMeshes(CombineInstance[] combine) { CombineMeshes(combine, true, true); }
    public void CombineMeshes(CombineInstance[] combine, bool mergeSubMeshes, bool useMatrices) {
      var verts = new List<Vector3>();
      var norms = new List<Vector3>();
      var uvs = new List<Vector2>();
      var subs = new List<int[]>();
      var merged = new List<int>();
      foreach (CombineInstance ci in combine) {
        Mesh m = ci.mesh;
        if (m == null) continue;
        int offset = verts.Count;
        foreach (Vector3 v in m.m_vertices) verts.Add(useMatrices ? ci.transform.MultiplyPoint3x4(v) : v);
        for (int i = 0; i < m.m_vertices.Length; i++) {
          Vector3 n = i < m.m_normals.Length ? m.m_normals[i] : Vector3.zero;
          norms.Add(useMatrices ? ci.transform.MultiplyVector(n).normalized : n);
          uvs.Add(i < m.m_uv.Length ? m.m_uv[i] : Vector2.zero);
        }
        int[] src = ci.subMeshIndex >= 0 && ci.subMeshIndex < m.submeshes.Count ? m.submeshes[ci.subMeshIndex] : new int[0];
        var tris = new int[src.Length];
        for (int i = 0; i < src.Length; i++) tris[i] = src[i] + offset;
        if (mergeSubMeshes) merged.AddRange(tris);
        else subs.Add(tris);
      }
      Clear();
      m_vertices = verts.ToArray();
      m_normals = norms.ToArray();
      m_uv = uvs.ToArray();
      submeshes = mergeSubMeshes ? new List<int[]> { merged.ToArray() } : (subs.Count > 0 ? subs : new List<int[]> { new int[0] });
      RecalculateBounds();
    }

    internal static Mesh Cube() {
      var m = new Mesh();
      m.name = "Cube";
      var v = new Vector3[8];
      for (int i = 0; i < 8; i++) v[i] = new Vector3((i & 1) - 0.5f, ((i >> 1) & 1) - 0.5f, ((i >> 2) & 1) - 0.5f);
      m.m_vertices = v;
      m.submeshes = new List<int[]> { new[] { 0, 2, 1, 1, 2, 3, 4, 5, 6, 5, 7, 6, 0, 1, 4, 1, 5, 4, 2, 6, 3, 3, 6, 7, 0, 4, 2, 2, 4, 6, 1, 3, 5, 3, 7, 5 } };
      m.RecalculateBounds();
      return m;
    }
  }

  public class MeshFilter : Component {
    /// <summary>
    /// Each new MeshFilter here starts with its own cube mesh, unlike Unity, where a newly added
    /// MeshFilter has no mesh and sharedMesh is null.
    /// </summary>
    Mesh shared_mesh = Mesh.Cube();

    public Mesh sharedMesh { get { return shared_mesh; } set { shared_mesh = value; } }
    public Mesh mesh {
      get {
        if (shared_mesh == null) return null;
        if (shared_mesh.instance_of != this) {
          var copy = new Mesh();
          copy.CopyFrom(shared_mesh);
          copy.name = shared_mesh.name + " Instance";
          copy.instance_of = this;
          shared_mesh = copy;
        }
        return shared_mesh;
      }
      set {
        shared_mesh = value;
        if (value != null) value.instance_of = this;
      }
    }
  }

  public sealed class TextMesh : Component {
    public string text { get; set; } = "";
    public Color color { get; set; } = Color.white;
  }

  public sealed class Projector : Behaviour {
    public float aspectRatio { get; set; } = 1f;
    public float fieldOfView { get; set; } = 60f;
  }

  public sealed class FlareLayer : Behaviour { }
}
