// Stand-in for the host program's SDK (see README.md): plain working replacement, written from the add-in's callers.
using System;
using System.Globalization;

namespace ABB.Robotics.Math
{
    public static class Globals
    {
        private const double Tolerance = 1e-9;

        public static bool AlmostEquals(double a, double b)
        {
            double scale = System.Math.Max(1.0, System.Math.Max(System.Math.Abs(a), System.Math.Abs(b)));
            return System.Math.Abs(a - b) <= Tolerance * scale;
        }
    }

    public struct Vector3
    {
        public double x;
        public double y;
        public double z;

        public Vector3(double x, double y, double z)
        {
            this.x = x;
            this.y = y;
            this.z = z;
        }

        public static Vector3 ZeroVector
        {
            get { return new Vector3(0, 0, 0); }
        }

        public double Length()
        {
            return System.Math.Sqrt(x * x + y * y + z * z);
        }

        public void Normalize()
        {
            double length = Length();
            if (length > 0)
            {
                x /= length;
                y /= length;
                z /= length;
            }
        }

        // A unit vector perpendicular to this one, built from the axis it is least aligned with.
        public Vector3 Normal()
        {
            double ax = System.Math.Abs(x);
            double ay = System.Math.Abs(y);
            double az = System.Math.Abs(z);
            Vector3 axis;
            if (ax <= ay && ax <= az)
            {
                axis = new Vector3(1, 0, 0);
            }
            else if (ay <= az)
            {
                axis = new Vector3(0, 1, 0);
            }
            else
            {
                axis = new Vector3(0, 0, 1);
            }
            Vector3 normal = Cross(axis);
            normal.Normalize();
            return normal;
        }

        public Vector3 Cross(Vector3 v)
        {
            return new Vector3(y * v.z - z * v.y, z * v.x - x * v.z, x * v.y - y * v.x);
        }

        public double Dot(Vector3 v)
        {
            return x * v.x + y * v.y + z * v.z;
        }

        public bool AlmostEquals(Vector3 v)
        {
            return Globals.AlmostEquals(x, v.x) && Globals.AlmostEquals(y, v.y) && Globals.AlmostEquals(z, v.z);
        }

        public static Vector3 operator +(Vector3 a, Vector3 b)
        {
            return new Vector3(a.x + b.x, a.y + b.y, a.z + b.z);
        }

        public static Vector3 operator -(Vector3 a, Vector3 b)
        {
            return new Vector3(a.x - b.x, a.y - b.y, a.z - b.z);
        }

        public static Vector3 operator *(double s, Vector3 v)
        {
            return new Vector3(s * v.x, s * v.y, s * v.z);
        }

        public static Vector3 operator *(Vector3 v, double s)
        {
            return s * v;
        }

        public override string ToString()
        {
            return string.Format(CultureInfo.InvariantCulture, "({0}, {1}, {2})", x, y, z);
        }
    }

    /// <summary>
    /// The library's Quaternion holds four components, q1 to q4, with q1 as the scalar part. This
    /// stub keeps only q1. Identity here sets q1 to 1, which agrees with the library's identity
    /// only on that one component.
    /// </summary>
    public struct Quaternion
    {
        public double q1;

        public static Quaternion Identity
        {
            get { return new Quaternion { q1 = 1 }; }
        }
    }

    // A rigid transform: the columns of the rotation (the x, y and z axes) and the translation.
    // The bottom row of the 4x4 matrix is always 0 0 0 1 and is not stored.
    public struct Matrix4
    {
        public double xx, xy, xz;
        public double yx, yy, yz;
        public double zx, zy, zz;
        public double tx, ty, tz;

        public Matrix4(Vector3 translation)
            : this(new Vector3(1, 0, 0), new Vector3(0, 1, 0), new Vector3(0, 0, 1), translation)
        {
        }

        // Rotation R = Rz(eulerZYX.z) * Ry(eulerZYX.y) * Rx(eulerZYX.x), angles in radians.
        public Matrix4(Vector3 translation, Vector3 eulerZYX)
        {
            double ca = System.Math.Cos(eulerZYX.x), sa = System.Math.Sin(eulerZYX.x);
            double cb = System.Math.Cos(eulerZYX.y), sb = System.Math.Sin(eulerZYX.y);
            double cc = System.Math.Cos(eulerZYX.z), sc = System.Math.Sin(eulerZYX.z);
            xx = cc * cb;
            xy = sc * cb;
            xz = -sb;
            yx = cc * sb * sa - sc * ca;
            yy = sc * sb * sa + cc * ca;
            yz = cb * sa;
            zx = cc * sb * ca + sc * sa;
            zy = sc * sb * ca - cc * sa;
            zz = cb * ca;
            tx = translation.x;
            ty = translation.y;
            tz = translation.z;
        }

        public Matrix4(Vector3 xAxis, Vector3 yAxis, Vector3 zAxis, Vector3 translation)
        {
            xx = xAxis.x;
            xy = xAxis.y;
            xz = xAxis.z;
            yx = yAxis.x;
            yy = yAxis.y;
            yz = yAxis.z;
            zx = zAxis.x;
            zy = zAxis.y;
            zz = zAxis.z;
            tx = translation.x;
            ty = translation.y;
            tz = translation.z;
        }

        public static Matrix4 Identity
        {
            get { return new Matrix4(new Vector3(0, 0, 0)); }
        }

        public Vector3 Translation
        {
            get { return new Vector3(tx, ty, tz); }
        }

        public Vector3 EulerZYX
        {
            get
            {
                double sb = System.Math.Max(-1.0, System.Math.Min(1.0, -xz));
                double b = System.Math.Asin(sb);
                if (System.Math.Abs(sb) > 1 - 1e-12)
                {
                    // Gimbal lock: only the sum or difference of the x and z angles is defined.
                    return new Vector3(0, b, System.Math.Atan2(-yx, yy));
                }
                return new Vector3(System.Math.Atan2(yz, zz), b, System.Math.Atan2(xy, xx));
            }
        }

        public Matrix4 Inverse()
        {
            double det = xx * (yy * zz - zy * yz) - yx * (xy * zz - zy * xz) + zx * (xy * yz - yy * xz);
            if (det == 0 || double.IsNaN(det))
            {
                throw new InvalidOperationException("The matrix is singular and has no inverse.");
            }
            Matrix4 r = new Matrix4();
            r.xx = (yy * zz - zy * yz) / det;
            r.yx = (zx * yz - yx * zz) / det;
            r.zx = (yx * zy - zx * yy) / det;
            r.xy = (zy * xz - xy * zz) / det;
            r.yy = (xx * zz - zx * xz) / det;
            r.zy = (zx * xy - xx * zy) / det;
            r.xz = (xy * yz - yy * xz) / det;
            r.yz = (yx * xz - xx * yz) / det;
            r.zz = (xx * yy - yx * xy) / det;
            r.tx = -(r.xx * tx + r.yx * ty + r.zx * tz);
            r.ty = -(r.xy * tx + r.yy * ty + r.zy * tz);
            r.tz = -(r.xz * tx + r.yz * ty + r.zz * tz);
            return r;
        }

        // Rotates this transform in place by angle radians about the line through point along axis.
        public void Rotate(Vector3 point, Vector3 axis, double angle)
        {
            axis.Normalize();
            double c = System.Math.Cos(angle), s = System.Math.Sin(angle), t = 1 - c;
            double ux = axis.x, uy = axis.y, uz = axis.z;
            Matrix4 rotation = new Matrix4(
                new Vector3(t * ux * ux + c, t * ux * uy + s * uz, t * ux * uz - s * uy),
                new Vector3(t * ux * uy - s * uz, t * uy * uy + c, t * uy * uz + s * ux),
                new Vector3(t * ux * uz + s * uy, t * uy * uz - s * ux, t * uz * uz + c),
                new Vector3(0, 0, 0));
            this = new Matrix4(point) * rotation * new Matrix4(-1 * point) * this;
        }

        public void Translate(Vector3 v)
        {
            tx += v.x;
            ty += v.y;
            tz += v.z;
        }

        public static Matrix4 operator *(Matrix4 a, Matrix4 b)
        {
            return new Matrix4(
                a.RotateVector(new Vector3(b.xx, b.xy, b.xz)),
                a.RotateVector(new Vector3(b.yx, b.yy, b.yz)),
                a.RotateVector(new Vector3(b.zx, b.zy, b.zz)),
                a.RotateVector(new Vector3(b.tx, b.ty, b.tz)) + a.Translation);
        }

        private Vector3 RotateVector(Vector3 v)
        {
            return new Vector3(
                xx * v.x + yx * v.y + zx * v.z,
                xy * v.x + yy * v.y + zy * v.z,
                xz * v.x + yz * v.y + zz * v.z);
        }

        public override string ToString()
        {
            return string.Format(CultureInfo.InvariantCulture, "[x {0}, y {1}, z {2}, t {3}]",
                new Vector3(xx, xy, xz), new Vector3(yx, yy, yz), new Vector3(zx, zy, zz), Translation);
        }
    }

    public class Plane
    {
        private readonly Vector3 normal;
        private readonly Vector3 point;

        public Plane(Vector3 normal, Vector3 point)
        {
            normal.Normalize();
            this.normal = normal;
            this.point = point;
        }

        public Vector3 ProjectPoint(Vector3 p)
        {
            return p - (p - point).Dot(normal) * normal;
        }
    }
}
