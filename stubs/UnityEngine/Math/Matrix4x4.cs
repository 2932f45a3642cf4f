// Stand-in for Unity's UnityEngine.Matrix4x4: column-vector 4x4 matrix (m<row><column>) for transforms.
namespace UnityEngine
{
    /// <summary>
    /// Unity's Matrix4x4 also has members such as zero, MultiplyPoint, MultiplyVector, GetColumn,
    /// transpose and a Vector4 product, which this stub leaves out.
    /// </summary>
    public struct Matrix4x4
    {
        public float m00, m10, m20, m30;
        public float m01, m11, m21, m31;
        public float m02, m12, m22, m32;
        public float m03, m13, m23, m33;

        public static Matrix4x4 identity
        {
            get
            {
                Matrix4x4 m = default;
                m.m00 = m.m11 = m.m22 = m.m33 = 1f;
                return m;
            }
        }

        // Element by row and column; the backing storage order is irrelevant to callers.
        private float this[int row, int column]
        {
            // Unity makes this indexer public and adds a single-index form. Here any index outside
            // 0 to 15 reads or writes m33, whereas Unity throws IndexOutOfRangeException.
            get
            {
                switch (row + column * 4)
                {
                    case 0: return m00; case 1: return m10; case 2: return m20; case 3: return m30;
                    case 4: return m01; case 5: return m11; case 6: return m21; case 7: return m31;
                    case 8: return m02; case 9: return m12; case 10: return m22; case 11: return m32;
                    case 12: return m03; case 13: return m13; case 14: return m23; default: return m33;
                }
            }
            set
            {
                switch (row + column * 4)
                {
                    case 0: m00 = value; break; case 1: m10 = value; break; case 2: m20 = value; break; case 3: m30 = value; break;
                    case 4: m01 = value; break; case 5: m11 = value; break; case 6: m21 = value; break; case 7: m31 = value; break;
                    case 8: m02 = value; break; case 9: m12 = value; break; case 10: m22 = value; break; case 11: m32 = value; break;
                    case 12: m03 = value; break; case 13: m13 = value; break; case 14: m23 = value; break; default: m33 = value; break;
                }
            }
        }

        // Translation * Rotation * Scale: scales, then rotates, then moves a point.
        public static Matrix4x4 TRS(Vector3 pos, Quaternion q, Vector3 s)
        {
            Vector3 right = q * new Vector3(s.x, 0f, 0f);
            Vector3 up = q * new Vector3(0f, s.y, 0f);
            Vector3 forward = q * new Vector3(0f, 0f, s.z);
            Matrix4x4 m = default;
            m.m00 = right.x; m.m10 = right.y; m.m20 = right.z;
            m.m01 = up.x; m.m11 = up.y; m.m21 = up.z;
            m.m02 = forward.x; m.m12 = forward.y; m.m22 = forward.z;
            m.m03 = pos.x; m.m13 = pos.y; m.m23 = pos.z;
            m.m33 = 1f;
            return m;
        }

        public static Matrix4x4 operator *(Matrix4x4 lhs, Matrix4x4 rhs)
        {
            Matrix4x4 result = default;
            for (int row = 0; row < 4; row++)
            {
                for (int column = 0; column < 4; column++)
                {
                    float sum = 0f;
                    for (int k = 0; k < 4; k++)
                        sum += lhs[row, k] * rhs[k, column];
                    result[row, column] = sum;
                }
            }
            return result;
        }

        // Used by other stand-ins (Transform's matrices, graph relocation).
        public Vector3 MultiplyPoint3x4(Vector3 point) => new Vector3(
            m00 * point.x + m01 * point.y + m02 * point.z + m03,
            m10 * point.x + m11 * point.y + m12 * point.z + m13,
            m20 * point.x + m21 * point.y + m22 * point.z + m23);

        // Gauss-Jordan elimination with partial pivoting; a singular matrix gives the zero matrix, as in Unity.
        public Matrix4x4 inverse
        {
            get
            {
                Matrix4x4 a = this;
                Matrix4x4 inv = identity;
                for (int column = 0; column < 4; column++)
                {
                    int pivot = column;
                    for (int row = column + 1; row < 4; row++)
                    {
                        if (System.Math.Abs(a[row, column]) > System.Math.Abs(a[pivot, column]))
                            pivot = row;
                    }
                    if (System.Math.Abs(a[pivot, column]) < 1e-12f)
                        return default;
                    for (int k = 0; k < 4; k++)
                    {
                        float t = a[column, k]; a[column, k] = a[pivot, k]; a[pivot, k] = t;
                        t = inv[column, k]; inv[column, k] = inv[pivot, k]; inv[pivot, k] = t;
                    }
                    float scale = 1f / a[column, column];
                    for (int k = 0; k < 4; k++)
                    {
                        a[column, k] *= scale;
                        inv[column, k] *= scale;
                    }
                    for (int row = 0; row < 4; row++)
                    {
                        if (row == column)
                            continue;
                        float factor = a[row, column];
                        if (factor == 0f)
                            continue;
                        for (int k = 0; k < 4; k++)
                        {
                            a[row, k] -= factor * a[column, k];
                            inv[row, k] -= factor * inv[column, k];
                        }
                    }
                }
                return inv;
            }
        }
    }
}
