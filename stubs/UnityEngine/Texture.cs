// Stand-in of the Unity engine: textures (pixels kept in memory; PNG written for real, nothing read from a screen).
using System;
using System.IO;
using System.IO.Compression;

namespace UnityEngine {
  public enum TextureFormat { Alpha8 = 1, ARGB4444 = 2, RGB24 = 3, RGBA32 = 4, ARGB32 = 5, RGB565 = 7, DXT1 = 10, DXT5 = 12, RGBA4444 = 13, BGRA32 = 14 }
  public enum FilterMode { Point = 0, Bilinear = 1, Trilinear = 2 }
  public enum TextureWrapMode { Repeat = 0, Clamp = 1, Mirror = 2, MirrorOnce = 3 }

  public class Texture : Object {
    protected int m_width, m_height;
    public virtual int width { get { return m_width; } set { m_width = value; } }
    public virtual int height { get { return m_height; } set { m_height = value; } }
    public FilterMode filterMode { get; set; } = FilterMode.Bilinear;
    public TextureWrapMode wrapMode { get; set; }
    public int anisoLevel { get; set; } = 1;
    public float mipMapBias { get; set; }
  }

  public sealed class Texture2D : Texture {
    Color32[] pixels;

    public Texture2D(int width, int height) : this(width, height, TextureFormat.RGBA32, true) { }
    public Texture2D(int width, int height, TextureFormat format, bool mipmap) {
      m_width = Math.Max(1, width);
      m_height = Math.Max(1, height);
      this.format = format;
      mipmapCount = mipmap ? 1 + (int)Math.Floor(Math.Log(Math.Max(m_width, m_height), 2)) : 1;
      pixels = new Color32[m_width * m_height];
    }
    public Texture2D(int width, int height, TextureFormat format, bool mipmap, bool linear) : this(width, height, format, mipmap) { }

    public TextureFormat format { get; private set; }
    public int mipmapCount { get; private set; }
    public override int width { get { return m_width; } set { } }
    public override int height { get { return m_height; } set { } }

    public static Texture2D whiteTexture { get { var t = new Texture2D(4, 4); t.Fill(Color.white); return t; } }
    public static Texture2D blackTexture { get { var t = new Texture2D(4, 4); t.Fill(Color.black); return t; } }

    void Fill(Color32 c) { for (int i = 0; i < pixels.Length; i++) pixels[i] = c; }

    public void SetPixel(int x, int y, Color color) {
      if (x >= 0 && y >= 0 && x < m_width && y < m_height) pixels[y * m_width + x] = color;
    }
    public Color GetPixel(int x, int y) {
      x = Mathf.Clamp(x, 0, m_width - 1);
      y = Mathf.Clamp(y, 0, m_height - 1);
      return pixels[y * m_width + x];
    }
    public Color GetPixelBilinear(float u, float v) { return GetPixel((int)(u * m_width), (int)(v * m_height)); }
    public Color[] GetPixels() {
      var result = new Color[pixels.Length];
      for (int i = 0; i < pixels.Length; i++) result[i] = pixels[i];
      return result;
    }
    public void SetPixels(Color[] colors) {
      for (int i = 0; i < pixels.Length && i < colors.Length; i++) pixels[i] = colors[i];
    }
    public Color32[] GetPixels32() { return (Color32[])pixels.Clone(); }
    public void SetPixels32(Color32[] colors) { Array.Copy(colors, pixels, Math.Min(colors.Length, pixels.Length)); }
    public void Apply() { }
    public void Apply(bool updateMipmaps) { }
    public void Apply(bool updateMipmaps, bool makeNoLongerReadable) { }
    public bool Resize(int width, int height) {
      m_width = Math.Max(1, width);
      m_height = Math.Max(1, height);
      pixels = new Color32[m_width * m_height];
      return true;
    }
    public bool Resize(int width, int height, TextureFormat format, bool hasMipMap) { this.format = format; return Resize(width, height); }
    // There is no screen to read: the area keeps its pixels.
    public void ReadPixels(Rect source, int destX, int destY) { }
    public void ReadPixels(Rect source, int destX, int destY, bool recalculateMipMaps) { }

    // Reads the image size from PNG or JPEG data.
    public bool LoadImage(byte[] data) { return LoadImage(data, false); }
    public bool LoadImage(byte[] data, bool markNonReadable) {
      int w, h;
      if (!ImageSize(data, out w, out h)) return false;
      Resize(w, h);
      return true;
    }

    static bool ImageSize(byte[] d, out int w, out int h) {
      w = h = 0;
      if (d == null || d.Length < 24) return false;
      if (d[0] == 0x89 && d[1] == 'P' && d[2] == 'N' && d[3] == 'G') {
        w = d[16] << 24 | d[17] << 16 | d[18] << 8 | d[19];
        h = d[20] << 24 | d[21] << 16 | d[22] << 8 | d[23];
        return w > 0 && h > 0;
      }
      if (d[0] != 0xFF || d[1] != 0xD8) return false;
      int i = 2;
      while (i + 9 < d.Length) {
        if (d[i] != 0xFF) { i++; continue; }
        byte marker = d[i + 1];
        int len = d[i + 2] << 8 | d[i + 3];
        if (marker >= 0xC0 && marker <= 0xC3) {
          h = d[i + 5] << 8 | d[i + 6];
          w = d[i + 7] << 8 | d[i + 8];
          return w > 0 && h > 0;
        }
        i += 2 + len;
      }
      return false;
    }

    // An RGBA PNG of the pixels (rows top first).
    public byte[] EncodeToPNG() {
      var raw = new MemoryStream();
      for (int y = m_height - 1; y >= 0; y--) {
        raw.WriteByte(0);
        for (int x = 0; x < m_width; x++) {
          Color32 c = pixels[y * m_width + x];
          raw.WriteByte(c.r); raw.WriteByte(c.g); raw.WriteByte(c.b); raw.WriteByte(c.a);
        }
      }
      var packed = new MemoryStream();
      using (var z = new ZLibStream(packed, CompressionLevel.Optimal, true)) raw.WriteTo(z);
      var png = new MemoryStream();
      png.Write(new byte[] { 0x89, 0x50, 0x4E, 0x47, 0x0D, 0x0A, 0x1A, 0x0A }, 0, 8);
      var ihdr = new byte[13];
      BigEndian(ihdr, 0, m_width);
      BigEndian(ihdr, 4, m_height);
      ihdr[8] = 8;
      ihdr[9] = 6;
      Chunk(png, "IHDR", ihdr);
      Chunk(png, "IDAT", packed.ToArray());
      Chunk(png, "IEND", new byte[0]);
      return png.ToArray();
    }

    static void BigEndian(byte[] b, int at, int v) {
      b[at] = (byte)(v >> 24); b[at + 1] = (byte)(v >> 16); b[at + 2] = (byte)(v >> 8); b[at + 3] = (byte)v;
    }

    static void Chunk(Stream s, string type, byte[] data) {
      var head = new byte[8];
      BigEndian(head, 0, data.Length);
      for (int i = 0; i < 4; i++) head[4 + i] = (byte)type[i];
      s.Write(head, 0, 8);
      s.Write(data, 0, data.Length);
      uint crc = 0xFFFFFFFF;
      for (int i = 4; i < 8; i++) crc = Crc(crc, head[i]);
      foreach (byte b in data) crc = Crc(crc, b);
      var tail = new byte[4];
      BigEndian(tail, 0, (int)~crc);
      s.Write(tail, 0, 4);
    }

    static uint Crc(uint crc, byte b) {
      crc ^= b;
      for (int k = 0; k < 8; k++) crc = (crc & 1) != 0 ? 0xEDB88320 ^ (crc >> 1) : crc >> 1;
      return crc;
    }
  }
}
