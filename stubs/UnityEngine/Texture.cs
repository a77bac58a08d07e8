// Stand-in of the Unity engine: textures (pixels kept in memory; PNG written for real, nothing read from a screen).
using System;
using System.IO;
using System.IO.Compression;

namespace UnityEngine {
  public enum TextureFormat { RGB24 = 3, RGBA32 = 4 }

  public class Texture : Object {
    protected int m_width, m_height;
  }

  public sealed class Texture2D : Texture {
    Color32[] pixels;

    public Texture2D(int width, int height) : this(width, height, TextureFormat.RGBA32, true) { }
    /// <summary>
    /// format and mipmap are ignored here, while Unity stores pixels in that format and builds a
    /// mip chain when mipmap is true.
    /// </summary>
    public Texture2D(int width, int height, TextureFormat format, bool mipmap) {
      m_width = Math.Max(1, width);
      m_height = Math.Max(1, height);
      pixels = new Color32[m_width * m_height];
    }

    public void Apply() { }
    /// <summary>
    /// Does nothing, unlike Unity, which copies pixels from the active render target.
    /// </summary>
    public void ReadPixels(Rect source, int destX, int destY) { }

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
