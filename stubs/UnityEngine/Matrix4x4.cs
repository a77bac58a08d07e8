// Stand-in of the Unity engine: Matrix4x4 (column vectors, m<row><column>).
using System;

namespace UnityEngine {
  public struct Matrix4x4 : IEquatable<Matrix4x4> {
    public float m00, m10, m20, m30, m01, m11, m21, m31, m02, m12, m22, m32, m03, m13, m23, m33;

    public Matrix4x4(Vector4 column0, Vector4 column1, Vector4 column2, Vector4 column3) {
      m00 = column0.x; m10 = column0.y; m20 = column0.z; m30 = column0.w;
      m01 = column1.x; m11 = column1.y; m21 = column1.z; m31 = column1.w;
      m02 = column2.x; m12 = column2.y; m22 = column2.z; m32 = column2.w;
      m03 = column3.x; m13 = column3.y; m23 = column3.z; m33 = column3.w;
    }

    public float this[int row, int column] {
      get { return this[row + column * 4]; }
      set { this[row + column * 4] = value; }
    }
    public float this[int index] {
      get {
        switch (index) {
          case 0: return m00; case 1: return m10; case 2: return m20; case 3: return m30;
          case 4: return m01; case 5: return m11; case 6: return m21; case 7: return m31;
          case 8: return m02; case 9: return m12; case 10: return m22; case 11: return m32;
          case 12: return m03; case 13: return m13; case 14: return m23; case 15: return m33;
          default: throw new IndexOutOfRangeException("Invalid matrix index!");
        }
      }
      set {
        switch (index) {
          case 0: m00 = value; break; case 1: m10 = value; break; case 2: m20 = value; break; case 3: m30 = value; break;
          case 4: m01 = value; break; case 5: m11 = value; break; case 6: m21 = value; break; case 7: m31 = value; break;
          case 8: m02 = value; break; case 9: m12 = value; break; case 10: m22 = value; break; case 11: m32 = value; break;
          case 12: m03 = value; break; case 13: m13 = value; break; case 14: m23 = value; break; case 15: m33 = value; break;
          default: throw new IndexOutOfRangeException("Invalid matrix index!");
        }
      }
    }

    public static Matrix4x4 zero { get { return new Matrix4x4(); } }
    public static Matrix4x4 identity { get { Matrix4x4 m = new Matrix4x4(); m.m00 = m.m11 = m.m22 = m.m33 = 1f; return m; } }

    public Matrix4x4 inverse { get { return Inverse(this); } }

    public Vector3 MultiplyPoint3x4(Vector3 p) {
      return new Vector3(m00 * p.x + m01 * p.y + m02 * p.z + m03, m10 * p.x + m11 * p.y + m12 * p.z + m13, m20 * p.x + m21 * p.y + m22 * p.z + m23);
    }
    public Vector3 MultiplyVector(Vector3 v) {
      return new Vector3(m00 * v.x + m01 * v.y + m02 * v.z, m10 * v.x + m11 * v.y + m12 * v.z, m20 * v.x + m21 * v.y + m22 * v.z);
    }

    public static Matrix4x4 TRS(Vector3 pos, Quaternion q, Vector3 s) {
      Vector3 r = q * Vector3.right * s.x, u = q * Vector3.up * s.y, f = q * Vector3.forward * s.z;
      return new Matrix4x4(new Vector4(r.x, r.y, r.z, 0f), new Vector4(u.x, u.y, u.z, 0f), new Vector4(f.x, f.y, f.z, 0f), new Vector4(pos.x, pos.y, pos.z, 1f));
    }
    public static Matrix4x4 Inverse(Matrix4x4 m) {
      Matrix4x4 r = identity;
      for (int c = 0; c < 4; c++) {
        int p = c;
        for (int i = c + 1; i < 4; i++) if (Math.Abs(m[i, c]) > Math.Abs(m[p, c])) p = i;
        if (Math.Abs(m[p, c]) < 1E-12f) return zero;
        for (int k = 0; k < 4; k++) {
          float t = m[c, k]; m[c, k] = m[p, k]; m[p, k] = t;
          t = r[c, k]; r[c, k] = r[p, k]; r[p, k] = t;
        }
        float d = m[c, c];
        for (int k = 0; k < 4; k++) { m[c, k] /= d; r[c, k] /= d; }
        for (int i = 0; i < 4; i++) {
          if (i == c) continue;
          float f = m[i, c];
          if (f == 0f) continue;
          for (int k = 0; k < 4; k++) { m[i, k] -= f * m[c, k]; r[i, k] -= f * r[c, k]; }
        }
      }
      return r;
    }

    public static Matrix4x4 operator *(Matrix4x4 a, Matrix4x4 b) {
      Matrix4x4 r = new Matrix4x4();
      for (int i = 0; i < 4; i++)
        for (int j = 0; j < 4; j++)
          r[i, j] = a[i, 0] * b[0, j] + a[i, 1] * b[1, j] + a[i, 2] * b[2, j] + a[i, 3] * b[3, j];
      return r;
    }

    public bool Equals(Matrix4x4 other) { for (int i = 0; i < 16; i++) if (this[i] != other[i]) return false; return true; }
    public override bool Equals(object other) { return other is Matrix4x4 m && Equals(m); }
    public override int GetHashCode() { int h = 0; for (int i = 0; i < 16; i++) h = h * 31 + this[i].GetHashCode(); return h; }
    public override string ToString() {
      string s = "";
      for (int r = 0; r < 4; r++) s += this[r, 0].ToString("F5") + "\t" + this[r, 1].ToString("F5") + "\t" + this[r, 2].ToString("F5") + "\t" + this[r, 3].ToString("F5") + "\n";
      return s;
    }
  }
}
