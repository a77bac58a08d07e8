// Stand-in of the Unity engine: renderers, materials, shaders, meshes, text meshes, projectors and lights, as state only (nothing is drawn).
using System;
using System.Collections.Generic;
using UnityEngine.Rendering;

namespace UnityEngine.Rendering {
  public enum ShadowCastingMode { Off = 0, On = 1, TwoSided = 2, ShadowsOnly = 3 }
}

namespace UnityEngine {
  public enum LightType { Spot = 0, Directional = 1, Point = 2, Area = 3 }
  public enum LightShadows { None = 0, Hard = 1, Soft = 2 }
  public enum TextAnchor { UpperLeft, UpperCenter, UpperRight, MiddleLeft, MiddleCenter, MiddleRight, LowerLeft, LowerCenter, LowerRight }
  public enum TextAlignment { Left, Center, Right }
  public enum FontStyle { Normal, Bold, Italic, BoldAndItalic }

  public class Shader : Object {
    static readonly Dictionary<string, Shader> found = new Dictionary<string, Shader>();
    Shader() { }
    public static Shader Find(string name) {
      Shader s;
      if (!found.TryGetValue(name, out s) || !s) {
        s = new Shader();
        s.name = name;
        found[name] = s;
      }
      return s;
    }
    public static int PropertyToID(string name) { return name.GetHashCode(); }
    public bool isSupported { get { return true; } }
  }

  public class Material : Object {
    // Property tables; a copy made by Instantiate takes its own tables on first use.
    Material tables_owner;
    Dictionary<string, Color> colors = new Dictionary<string, Color>();
    Dictionary<string, float> floats = new Dictionary<string, float>();
    Dictionary<string, Texture> textures = new Dictionary<string, Texture>();
    Dictionary<string, Vector4> vectors = new Dictionary<string, Vector4>();
    HashSet<string> keywords = new HashSet<string>();
    // The renderer this material was made an instance for by Renderer.material.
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
    public Material(string contents) : this(Shader.Find(contents)) { }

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
    public string[] shaderKeywords { get { Own(); return new List<string>(keywords).ToArray(); } set { Own(); keywords = new HashSet<string>(value); } }

    public Color color { get { return GetColor("_Color"); } set { SetColor("_Color", value); } }
    public Texture mainTexture { get { return GetTexture("_MainTex"); } set { SetTexture("_MainTex", value); } }
    public Vector2 mainTextureOffset { get { return GetTextureOffset("_MainTex"); } set { SetTextureOffset("_MainTex", value); } }
    public Vector2 mainTextureScale { get { return GetTextureScale("_MainTex"); } set { SetTextureScale("_MainTex", value); } }

    public bool HasProperty(string name) {
      Own();
      return name == "_Color" || colors.ContainsKey(name) || floats.ContainsKey(name) || textures.ContainsKey(name) || vectors.ContainsKey(name);
    }
    public void SetColor(string name, Color value) { Own(); colors[name] = value; }
    public Color GetColor(string name) { Own(); Color c; return colors.TryGetValue(name, out c) ? c : Color.clear; }
    public void SetFloat(string name, float value) { Own(); floats[name] = value; }
    public float GetFloat(string name) { Own(); float f; return floats.TryGetValue(name, out f) ? f : 0f; }
    public void SetInt(string name, int value) { SetFloat(name, value); }
    public int GetInt(string name) { return (int)GetFloat(name); }
    public void SetTexture(string name, Texture value) { Own(); textures[name] = value; }
    public Texture GetTexture(string name) { Own(); Texture t; return textures.TryGetValue(name, out t) ? t : null; }
    public void SetVector(string name, Vector4 value) { Own(); vectors[name] = value; }
    public Vector4 GetVector(string name) { Own(); Vector4 v; return vectors.TryGetValue(name, out v) ? v : Vector4.zero; }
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
    public void EnableKeyword(string keyword) { Own(); keywords.Add(keyword); }
    public void DisableKeyword(string keyword) { Own(); keywords.Remove(keyword); }
    public bool IsKeywordEnabled(string keyword) { Own(); return keywords.Contains(keyword); }
    public void CopyPropertiesFromMaterial(Material mat) {
      mat.Own();
      colors = new Dictionary<string, Color>(mat.colors);
      floats = new Dictionary<string, float>(mat.floats);
      textures = new Dictionary<string, Texture>(mat.textures);
      vectors = new Dictionary<string, Vector4>(mat.vectors);
      keywords = new HashSet<string>(mat.keywords);
      tables_owner = this;
    }
    public void Lerp(Material start, Material end, float t) { color = Color.Lerp(start.color, end.color, t); }
  }

  public class Renderer : Component {
    bool enabled_value = true;
    Material[] shared_materials;

    public Renderer() { shared_materials = new[] { new Material(Shader.Find("Standard")) { name = "Default-Material" } }; }

    public bool enabled { get { return enabled_value; } set { enabled_value = value; } }
    public bool isVisible { get { return enabled_value && gameObject.activeInHierarchy; } }
    public int sortingOrder { get; set; }
    public int sortingLayerID { get; set; }
    public string sortingLayerName { get; set; } = "Default";
    public ShadowCastingMode shadowCastingMode { get; set; } = ShadowCastingMode.On;
    public bool castShadows { get { return shadowCastingMode != ShadowCastingMode.Off; } set { shadowCastingMode = value ? ShadowCastingMode.On : ShadowCastingMode.Off; } }
    public bool receiveShadows { get; set; } = true;
    public int lightmapIndex { get; set; } = -1;
    public bool useLightProbes { get; set; }

    public Material sharedMaterial {
      get { return shared_materials.Length > 0 ? shared_materials[0] : null; }
      set { if (shared_materials.Length == 0) shared_materials = new Material[1]; shared_materials[0] = value; }
    }
    public Material[] sharedMaterials { get { return (Material[])shared_materials.Clone(); } set { shared_materials = (Material[])value.Clone(); } }
    // This renderer's own copy of its first material, made on first use (as Unity does).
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

    // The object's mesh box (or a unit box) through its transform, as a world AABB.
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

  public class SkinnedMeshRenderer : Renderer {
    public Mesh sharedMesh { get; set; }
    public Transform[] bones { get; set; } = new Transform[0];
    public Transform rootBone { get; set; }
    public bool updateWhenOffscreen { get; set; }
    public void BakeMesh(Mesh mesh) { if (sharedMesh != null) mesh.CopyFrom(sharedMesh); }
    internal override Bounds LocalBounds() { return sharedMesh != null ? sharedMesh.bounds : base.LocalBounds(); }
  }

  public class LineRenderer : Renderer {
    Vector3[] positions = new Vector3[2];

    public int positionCount { get { return positions.Length; } set { Array.Resize(ref positions, Math.Max(0, value)); } }
    public int numPositions { get { return positionCount; } set { positionCount = value; } }
    public float startWidth { get; set; } = 1f;
    public float endWidth { get; set; } = 1f;
    public float widthMultiplier { get; set; } = 1f;
    public Color startColor { get; set; } = Color.white;
    public Color endColor { get; set; } = Color.white;
    public bool useWorldSpace { get; set; } = true;
    public bool loop { get; set; }

    public void SetVertexCount(int count) { positionCount = count; }
    public void SetPosition(int index, Vector3 position) { positions[index] = position; }
    public Vector3 GetPosition(int index) { return positions[index]; }
    public void SetPositions(Vector3[] positions) { this.positions = (Vector3[])positions.Clone(); }
    public int GetPositions(Vector3[] positions) { Array.Copy(this.positions, positions, Math.Min(positions.Length, this.positions.Length)); return this.positions.Length; }
    public void SetWidth(float start, float end) { startWidth = start; endWidth = end; }
    public void SetColors(Color start, Color end) { startColor = start; endColor = end; }
  }

  public class TrailRenderer : Renderer {
    public float time { get; set; } = 5f;
    public float startWidth { get; set; } = 1f;
    public float endWidth { get; set; } = 1f;
    public float widthMultiplier { get; set; } = 1f;
    public Color startColor { get; set; } = Color.white;
    public Color endColor { get; set; } = Color.white;
    public bool autodestruct { get; set; }
    public bool emitting { get; set; } = true;
    public float minVertexDistance { get; set; } = 0.1f;
    public int positionCount { get { return 0; } }
    public void Clear() { }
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
    // The mesh filter this mesh was made or set for through MeshFilter.mesh.
    internal MeshFilter instance_of;

    public Mesh() { }

    public Vector3[] vertices { get { return (Vector3[])m_vertices.Clone(); } set { m_vertices = (Vector3[])value.Clone(); RecalculateBounds(); } }
    public Vector3[] normals { get { return (Vector3[])m_normals.Clone(); } set { m_normals = (Vector3[])value.Clone(); } }
    public Vector2[] uv { get { return (Vector2[])m_uv.Clone(); } set { m_uv = (Vector2[])value.Clone(); } }
    public int vertexCount { get { return m_vertices.Length; } }
    public Bounds bounds { get; set; }
    public bool isReadable { get { return true; } }
    public int subMeshCount {
      get { return submeshes.Count; }
      set { while (submeshes.Count < value) submeshes.Add(new int[0]); if (value >= 0 && submeshes.Count > value) submeshes.RemoveRange(value, submeshes.Count - value); }
    }
    public int[] triangles {
      get { var all = new List<int>(); foreach (int[] s in submeshes) all.AddRange(s); return all.ToArray(); }
      set { submeshes = new List<int[]> { (int[])value.Clone() }; }
    }
    public int[] GetTriangles(int submesh) { return (int[])submeshes[submesh].Clone(); }
    public void SetTriangles(int[] triangles, int submesh) { submeshes[submesh] = (int[])triangles.Clone(); }

    public void Clear() { Clear(true); }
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
    public void RecalculateNormals() {
      var n = new Vector3[m_vertices.Length];
      foreach (int[] s in submeshes) {
        for (int i = 0; i + 2 < s.Length; i += 3) {
          Vector3 f = Vector3.Cross(m_vertices[s[i + 1]] - m_vertices[s[i]], m_vertices[s[i + 2]] - m_vertices[s[i]]);
          n[s[i]] += f; n[s[i + 1]] += f; n[s[i + 2]] += f;
        }
      }
      for (int i = 0; i < n.Length; i++) n[i] = n[i].normalized;
      m_normals = n;
    }
    public void MarkDynamic() { }

    internal void CopyFrom(Mesh m) {
      m_vertices = m.vertices; m_normals = m.normals; m_uv = m.uv;
      submeshes = new List<int[]>();
      foreach (int[] s in m.submeshes) submeshes.Add((int[])s.Clone());
      bounds = m.bounds;
    }

    public void CombineMeshes(CombineInstance[] combine) { CombineMeshes(combine, true, true); }
    public void CombineMeshes(CombineInstance[] combine, bool mergeSubMeshes) { CombineMeshes(combine, mergeSubMeshes, true); }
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

    // A unit cube, what a scene's mesh filter holds when nothing else is known.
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

  public class Font : Object {
    public Font() { }
    public Font(string name) { this.name = name; }
    public Material material { get; set; }
    public bool dynamic { get { return true; } }
  }

  public sealed class TextMesh : Component {
    public string text { get; set; } = "";
    public Color color { get; set; } = Color.white;
    public int fontSize { get; set; }
    public FontStyle fontStyle { get; set; }
    public float characterSize { get; set; } = 1f;
    public float lineSpacing { get; set; } = 1f;
    public float offsetZ { get; set; }
    public int tabSize { get; set; } = 4;
    public bool richText { get; set; } = true;
    public TextAnchor anchor { get; set; } = TextAnchor.UpperLeft;
    public TextAlignment alignment { get; set; } = TextAlignment.Left;
    public Font font { get; set; }
  }

  public sealed class Sprite : Object {
    Sprite() { }
    public Texture2D texture { get; private set; }
    public Rect rect { get; private set; }
    public Rect textureRect { get { return rect; } }
    public Vector2 pivot { get; private set; }
    public float pixelsPerUnit { get; private set; }
    public Bounds bounds { get { return new Bounds(new Vector3((rect.width / 2f - pivot.x) / pixelsPerUnit, (rect.height / 2f - pivot.y) / pixelsPerUnit, 0f), new Vector3(rect.width / pixelsPerUnit, rect.height / pixelsPerUnit, 0f)); } }

    public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot) { return Create(texture, rect, pivot, 100f); }
    public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot, float pixelsPerUnit) {
      return new Sprite { texture = texture, rect = rect, pivot = new Vector2(pivot.x * rect.width, pivot.y * rect.height), pixelsPerUnit = pixelsPerUnit };
    }
  }

  public sealed class Projector : Behaviour {
    public float aspectRatio { get; set; } = 1f;
    public float fieldOfView { get; set; } = 60f;
    public float orthographicSize { get; set; } = 10f;
    public bool orthographic { get; set; }
    public float nearClipPlane { get; set; } = 0.1f;
    public float farClipPlane { get; set; } = 100f;
    public int ignoreLayers { get; set; }
    public Material material { get; set; }
  }

  public sealed class FlareLayer : Behaviour { }

  public sealed class Light : Behaviour {
    public LightType type { get; set; } = LightType.Point;
    public float intensity { get; set; } = 1f;
    public Color color { get; set; } = Color.white;
    public float range { get; set; } = 10f;
    public float spotAngle { get; set; } = 30f;
    public float bounceIntensity { get; set; } = 1f;
    public LightShadows shadows { get; set; }
    public float shadowStrength { get; set; } = 1f;
    public int cullingMask { get; set; } = -1;
  }
}
