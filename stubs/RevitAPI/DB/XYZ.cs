// Stand-in for the host program's API (not the real thing): points, vectors, transforms, planes, lines.
using System;

namespace Autodesk.Revit.DB
{
    public class XYZ
    {
        public XYZ() { }
        public XYZ(double x, double y, double z) { X = x; Y = y; Z = z; }
        public double X { get; }
        public double Y { get; }
        public double Z { get; }
        public static XYZ Zero => new XYZ(0, 0, 0);
        public static XYZ BasisX => new XYZ(1, 0, 0);
        public static XYZ BasisY => new XYZ(0, 1, 0);
        public static XYZ BasisZ => new XYZ(0, 0, 1);
        public double GetLength() => Math.Sqrt(DotProduct(this));
        public XYZ Normalize() { double l = GetLength(); return l == 0 ? Zero : Divide(l); }
        public double DotProduct(XYZ v) => X * v.X + Y * v.Y + Z * v.Z;
        public XYZ CrossProduct(XYZ v) => new XYZ(Y * v.Z - Z * v.Y, Z * v.X - X * v.Z, X * v.Y - Y * v.X);
        public XYZ Add(XYZ v) => new XYZ(X + v.X, Y + v.Y, Z + v.Z);
        public XYZ Subtract(XYZ v) => new XYZ(X - v.X, Y - v.Y, Z - v.Z);
        public XYZ Multiply(double d) => new XYZ(X * d, Y * d, Z * d);
        public XYZ Divide(double d) => new XYZ(X / d, Y / d, Z / d);
        public XYZ Negate() => new XYZ(-X, -Y, -Z);
        public bool IsAlmostEqualTo(XYZ v) => Subtract(v).GetLength() < 1e-9;
        public static XYZ operator +(XYZ a, XYZ b) => a.Add(b);
        public static XYZ operator -(XYZ a, XYZ b) => a.Subtract(b);
        public static XYZ operator -(XYZ a) => a.Negate();
        public static XYZ operator *(XYZ a, double d) => a.Multiply(d);
        public static XYZ operator *(double d, XYZ a) => a.Multiply(d);
        public static XYZ operator /(XYZ a, double d) => a.Divide(d);
        public override string ToString() => FormattableString.Invariant($"({X}, {Y}, {Z})");
    }

    public class Transform
    {
        public XYZ Origin { get; set; } = XYZ.Zero;
        public XYZ BasisX { get; set; } = XYZ.BasisX;
        public XYZ BasisY { get; set; } = XYZ.BasisY;
        public XYZ BasisZ { get; set; } = XYZ.BasisZ;
        public static Transform Identity => new Transform();
        public static Transform CreateTranslation(XYZ v) => new Transform { Origin = v };
        public static Transform CreateRotation(XYZ axis, double angle) => CreateRotationAtPoint(axis, angle, XYZ.Zero);
        public static Transform CreateRotationAtPoint(XYZ axis, double angle, XYZ origin)
        {
            XYZ k = axis.Normalize();
            double c = Math.Cos(angle), s = Math.Sin(angle);
            // Rodrigues: v' = v c + (k x v) s + k (k.v)(1 - c)
            Func<XYZ, XYZ> rot = v => v * c + k.CrossProduct(v) * s + k * (k.DotProduct(v) * (1 - c));
            return new Transform { BasisX = rot(XYZ.BasisX), BasisY = rot(XYZ.BasisY), BasisZ = rot(XYZ.BasisZ), Origin = origin - rot(origin) };
        }
        public XYZ OfVector(XYZ v) => BasisX * v.X + BasisY * v.Y + BasisZ * v.Z;
        public XYZ OfPoint(XYZ p) => Origin + OfVector(p);
        public Transform Multiply(Transform r) => new Transform { BasisX = OfVector(r.BasisX), BasisY = OfVector(r.BasisY), BasisZ = OfVector(r.BasisZ), Origin = OfPoint(r.Origin) };
        public static Transform operator *(Transform a, Transform b) => a.Multiply(b);
    }

    public class Plane
    {
        public Plane(XYZ normal, XYZ origin)
        {
            Normal = normal.Normalize();
            Origin = origin;
            XYZ helper = Math.Abs(Normal.Z) < 0.9 ? XYZ.BasisZ : XYZ.BasisX;
            XVec = helper.CrossProduct(Normal).Normalize();
            YVec = Normal.CrossProduct(XVec);
        }
        public Plane(XYZ xVec, XYZ yVec, XYZ origin)
        {
            XVec = xVec.Normalize();
            YVec = yVec.Normalize();
            Normal = XVec.CrossProduct(YVec).Normalize();
            Origin = origin;
        }
        public XYZ Normal { get; }
        public XYZ Origin { get; }
        public XYZ XVec { get; }
        public XYZ YVec { get; }
    }

    public abstract class Curve
    {
        public abstract XYZ GetEndPoint(int index);
    }

    public class Line : Curve
    {
        XYZ m_origin, m_direction, m_end;
        /// <summary>
        /// The host throws when the two points are too close together to make a line; here equal
        /// points give a zero Direction.
        /// </summary>
        public static Line CreateBound(XYZ p0, XYZ p1) => new Line { m_origin = p0, m_end = p1, m_direction = (p1 - p0).Normalize() };
        /// <summary>
        /// GetEndPoint on this unbound line returns origin + direction here, where the host throws
        /// because an unbound curve has no end points.
        /// </summary>
        public static Line CreateUnbound(XYZ origin, XYZ direction) => new Line { m_origin = origin, m_end = origin + direction, m_direction = direction.Normalize() };
        public XYZ Origin => m_origin;
        public XYZ Direction => m_direction;
        /// <summary>
        /// Any index other than 0 gives the end point here; the host throws for indices other than
        /// 0 and 1.
        /// </summary>
        public override XYZ GetEndPoint(int index) => index == 0 ? m_origin : m_end;
    }

    public class BoundingBoxXYZ
    {
        public XYZ Min { get; set; } = XYZ.Zero;
        public XYZ Max { get; set; } = XYZ.Zero;
        public Transform Transform { get; set; } = Transform.Identity;
    }

    public abstract class Location
    {
        public abstract bool Move(XYZ translation);
        public abstract bool Rotate(Line axis, double angle);
    }

    /// <summary>The element's placement as a transform (point and rotation) applied to its geometry.</summary>
    public class LocationPoint : Location
    {
        public Transform Transform { get; private set; } = Transform.Identity;
        public XYZ Point => Transform.Origin;
        public override bool Move(XYZ translation)
        {
            Transform = Transform.CreateTranslation(translation).Multiply(Transform);
            return true;
        }
        public override bool Rotate(Line axis, double angle)
        {
            Transform = Transform.CreateRotationAtPoint(axis.Direction, angle, axis.Origin).Multiply(Transform);
            return true;
        }
    }
}
