using System;
using System.Collections.Generic;
using SelviZa.Exceptions;
using SelviZa.LinearAlgebra;

namespace SelviZa.Geometry
{
  /// <summary>
  /// Defines a plane
  /// </summary>
  /// <remarks>
  /// Equation of a plane is ax + by + cz + d = 0
  /// </remarks>
  public class Plane : ICloneable, IConvexPlanarBound, IPoint3DContainment, IBox3DIntersectable
  {
    Vector3D _Normal;
    double _Offset;

    /// <summary>
    /// Gets/Sets normal
    /// </summary>
    public Vector3D Normal
    {
      get { return _Normal; }
      set { _Normal = value.UnitVector(); }
    }

    /// <summary>
    /// Gets/sets offset
    /// </summary>
    public double Offset
    {
      get { return _Offset; }
      set { _Offset = value; }
    }

    /// <summary>
    /// Gets/sets a point on the plane
    /// </summary>
    public virtual Point3D Point
    {
      get
      {
        // The point is taken on the first axis whose normal component is non-zero. Example: normal
        // (0,0,1) and offset -5 give (0,0,5). A zero normal has no such axis and falls back to the
        // origin.
        if (_Normal[0] != 0.0)
          return new Point3D(-_Offset / _Normal[0], 0.0, 0.0);
        else if (_Normal[1] != 0.0)
          return new Point3D(0.0, -_Offset / _Normal[1], 0.0);
        else if (_Normal[2] != 0.0)
          return new Point3D(0.0, 0.0, -_Offset / _Normal[2]);
        else
          return new Point3D(0.0);
      }
      set
      {
        // Offset follows the convention n·p + offset = 0, so it is the negated dot product of the
        // normal with any point on the plane.
        _Offset = -(_Normal[0] * value[0] + _Normal[1] * value[1] + _Normal[2] * value[2]);
      }
    }

    /// <summary>
    /// Gets/Sets values
    /// </summary>
    public double this[int index]
    {
      get 
      {
        if (index == 3)
          return _Offset;
        else 
          return _Normal[index]; 
      }
      set
      {
        if (index == 3)
          _Offset = value;
        else 
          _Normal[index] = value;
      }
    }

    /// <summary>
    /// Constructs the XY plane
    /// </summary>
    public static Plane XYPlane
    {
      get { return new Plane(Vector3D.ZAxis, 0); }
    }

    /// <summary>
    /// Constructs the YZ plane
    /// </summary>
    public static Plane YZPlane
    {
      get { return new Plane(Vector3D.XAxis, 0); }
    }

    /// <summary>
    /// Constructs the ZX plane
    /// </summary>
    public static Plane ZXPlane
    {
      get { return new Plane(Vector3D.YAxis, 0); }
    }

    /// <summary>
    /// Constructs an empty plane object
    /// </summary>
    public Plane()
    {
      // The default is the XY plane, z = 0.
      _Normal = new Vector3D(0, 0, 1);
      _Offset = 0;
    }

    /// <summary>
    /// Copy constructor
    /// </summary>
    public Plane(Plane plane)
    {
      if (null == plane)
        throw LGExceptionFactory<NullArgumentException>.ConstructFromResource(StringTable.NullArgument);

      _Normal = plane._Normal;
      _Offset = plane._Offset;
    }

    /// <summary>
    /// Constructor for plane
    /// </summary>
    /// <param name="normal">normal to plane</param>
    /// <param name="offset">dot product of normal and any point on the plane</param>
    public Plane(Vector3D normal, double offset)
    {
      _Normal = normal.UnitVector();
      _Offset = offset;
    }

    /// <summary>
    /// Constructor for plane
    /// </summary>
    /// <param name="anchor">a point on the plane</param>
    /// <param name="normal">normal to plane</param>
    public Plane(Point3D anchor, Vector3D normal)
    {
      _Normal = normal.UnitVector();
      // The offset is cleared first so SignedDistanceTo returns only normal·anchor. Negating that
      // gives the offset, which makes the anchor lie exactly on the plane.
      _Offset = 0;
      _Offset = -SignedDistanceTo(anchor);
    }

    /// <summary>
    /// Equality operator for plane
    /// </summary>
    public static bool operator ==(Plane plane1, Plane plane2)
    {
      if ((object)plane1 == null)
        return ((object)plane2) == null;
      else if ((object)plane2 == null)
        return false;

      // This uses exact floating-point equality. Planes with the same geometry but opposite
      // normals compare unequal.
      return plane1.Normal == plane2.Normal && plane1.Offset == plane2.Offset;
    }

    /// <summary>
    /// Inequality operator for plane
    /// </summary>
    public static bool operator !=(Plane plane1, Plane plane2)
    {
      /* Implemented in terms of other overloads */
      return !(plane1 == plane2);
    }

    /// <summary>
    /// Greater-than operator for plane
    /// </summary>
    public static bool operator >(Plane plane1, Plane plane2)
    {
      if (null == plane1)
        throw LGExceptionFactory<NullArgumentException>.ConstructFromResource(StringTable.NullArgument);
      if (null == plane2)
        throw LGExceptionFactory<NullArgumentException>.ConstructFromResource(StringTable.NullArgument);

      // A smaller offset ranks as greater. Normals only decide the result when the offsets are
      // exactly equal.
      if (plane1._Offset < plane2._Offset)
        return true;
      else if (plane1._Offset > plane2._Offset)
        return false;
      else if (plane1._Normal < plane2._Normal)
        return true;
      else
        return false;
    }

    /// <summary>
    /// Less-than operator for plane
    /// </summary>
    public static bool operator <(Plane plane1, Plane plane2)
    {
      if (null == plane1)
        throw LGExceptionFactory<NullArgumentException>.ConstructFromResource(StringTable.NullArgument);
      if (null == plane2)
        throw LGExceptionFactory<NullArgumentException>.ConstructFromResource(StringTable.NullArgument);

      // This mirrors operator > with every comparison reversed.
      if (plane1._Offset > plane2._Offset)
        return true;
      else if (plane1._Offset < plane2._Offset)
        return false;
      else if (plane1._Normal > plane2._Normal)
        return true;
      else
        return false;
    }

    /// <summary>
    /// Checks ordering of two planes, for sorting purposes
    /// </summary>
    public static int Compare(Plane plane1, Plane plane2)
    {
      // Both operators throw on null, so Compare cannot sort null entries.
      if (plane1 > plane2)
        return 1;
      else if (plane1 < plane2)
        return -1;
      else
        return 0;
    }

    /// <summary>
    /// Multiplication operator
    /// </summary>
    public static Plane operator *(ITransformer transformer, Plane plane)
    {
      if (null == plane)
        throw LGExceptionFactory<NullArgumentException>.ConstructFromResource(StringTable.NullArgument);
      if (transformer == null)
        throw LGExceptionFactory<NullArgumentException>.ConstructFromResource(StringTable.NullArgument);

      Point3D anchor = transformer.Transform(plane.Point);
      Vector3D normal = transformer.Transform(plane.Normal).UnitVector();
      // The transformed normal is normalised first, as the offset recomputed from the transformed
      // point is measured along a unit normal.
      double offset = anchor[0] * normal[0] + anchor[1] * normal[1] + anchor[2] * normal[2];
      return new Plane(normal, -offset);
    }

    /// <summary>
    /// Multiplication static method
    /// </summary>
    public static Plane Multiply(ITransformer transformer, Plane plane)
    {
      return transformer * plane;
    }

    /// <summary>
    /// Is a point contained within the plane
    /// </summary>
    public bool Contains(Point3D point, double distanceTolerance)
    {
      double dist = SignedDistanceTo(point);
      // This is a half-space test: any point on the normal side, or within the tolerance behind
      // the plane, is contained.
      return dist >= -distanceTolerance;
    }

    /// <summary>
    /// Is this axis aligned
    /// </summary>
    public bool IsOrthogonal(Vector3D vector, double angleTolerance)
    {
      return vector.IsOrthogonal(_Normal, angleTolerance);
    }

    /// <summary>
    /// Is this axis aligned
    /// </summary>
    public bool IsOrthogonal(Vector3D vector)
    {
      return vector.IsOrthogonal(_Normal);
    }

    /// <summary>
    /// Does this plane intersect
    /// </summary>
    /// <param name="plane">plane to check intersection with</param>
    /// <param name="distanceTolerance">how close should the distance be between the planes for purposes of this calculations</param>
    /// <param name="angleTolerance">Angle tolerance</param>
    public bool Intersects(Plane plane, double distanceTolerance, double angleTolerance)
    {
      if (null == plane)
        throw LGExceptionFactory<NullArgumentException>.ConstructFromResource(StringTable.NullArgument);

      if (_Normal.IsParallel(plane._Normal, angleTolerance))
      {
        double dist = _Offset - plane.Offset;
        // Opposite normals describe the same plane when the offsets are negatives of each other.
        // For example, z = 1 can be normal (0,0,1) with offset -1 or normal (0,0,-1) with offset
        // 1, so the offsets are summed instead of subtracted.
        if (_Normal.Dot(plane._Normal) < 0)
          dist = _Offset + plane.Offset;

        dist = Math.Abs(dist);
        return dist <= distanceTolerance;
      }

      // Planes that are not parallel always meet along a line, so no distance test is needed.
      return true;
    }

    /// <summary>
    /// Does this plane intersect
    /// </summary>
    /// <param name="plane">plane to check intersection with</param>
    /// <returns>true if the planes intersect</returns>
    public bool Intersects(Plane plane)
    {
      return Intersects(plane, 0, 0);
    }

    /// <summary>
    /// Intersect this with another plane
    /// Reference : http://mathworld.wolfram.com/Plane-PlaneIntersection.html
    /// </summary>
    public bool Intersects(Plane plane, ref Line3D intersectionLine, double distanceTolerance, double angleTolerance)
    {
      if (null == plane)
        throw LGExceptionFactory<NullArgumentException>.ConstructFromResource(StringTable.NullArgument);

      // Parallel planes, even the same plane, have no single line in common.
      if (!Intersects(plane, distanceTolerance, angleTolerance) || _Normal.IsParallel(plane._Normal, angleTolerance))
      {
        intersectionLine = new Line3D();
        return false;
      }

      Vector3D direction = _Normal.Cross(plane._Normal);
      double dot = _Normal.Dot(plane._Normal);
      // Both normals are unit length, so the anchor below satisfies both plane equations: coeff1 +
      // coeff2 * dot == -_Offset, and the same with the roles swapped. Example: z = 0 and x = 2
      // (normal (1,0,0), offset -2) give dot = 0, r = -1, coeff1 = 0, coeff2 = 2, anchor (2,0,0).
      double r = 1 / (dot * dot - 1);
      double coeff1 = (_Offset - plane._Offset * dot) * r;
      double coeff2 = (plane._Offset - _Offset * dot) * r;
      Point3D anchor = (Point3D)(coeff1 * _Normal + coeff2 * plane._Normal);

      intersectionLine = new Line3D(anchor, direction);

      return true;
    }

    /// <summary>
    /// Intersect this plane with a line
    /// </summary>
    public bool Intersects(Line3D line, ref Point3D intersectionPoint, double distanceTolerance, double angleTolerance)
    {
      if (line == null)
        throw LGExceptionFactory<NullArgumentException>.ConstructFromResource(StringTable.NullArgument);

      double dist = SignedDistanceTo(line.Point);
      if (_Normal.IsOrthogonal(line.Direction, angleTolerance))
      {
        /* the line is nearly parallel to the plane and may lie on it */
        if (Math.Abs(dist) <= distanceTolerance)
        {
          // The output point is set to the line's anchor whether or not the line counts as lying
          // on the plane.
          intersectionPoint = line.Point;
          return true;
        }
        else
        {
          intersectionPoint = line.Point;
          return false;
        }
      }

      // This is the step along the direction that cancels the anchor's signed distance. Example:
      // anchor at distance 3, with direction·normal = -1, gives a = 3.
      double a = -dist / (line.Direction.Dot(_Normal));
      intersectionPoint = line.Point + a * line.Direction;

      return true;
    }

    /// <summary>
    /// Returns the closest point to a given point
    /// </summary>
    public Point3D ClosestPointTo(Point3D point)
    {
      double dist = SignedDistanceTo(point);
      return point - dist * _Normal;
    }

    /// <summary>
    /// Computes distance of a point from a plane, given its equation.
    /// The computed distance is negative if the point lies on the negative (opposite) side of the plane,
    /// and is positive otherwise.
    /// Visualize it as like the normal is coming out of the plane, if the point lies along the normal side
    /// of the plane, it is positive, otherwise it is negative.
    /// </summary>
    /// <param name="point">point to compute distance from</param>
    public double SignedDistanceTo(Point3D point)
    {
      // This is a true distance only because the normal is kept at unit length.
      return _Normal.X * point.X + _Normal.Y * point.Y + _Normal.Z * point.Z + _Offset;
    }

    /// <summary>
    /// Computes distance of a point from a plane, given its equation.
    /// </summary>
    /// <param name="point">point to compute distance from</param>
    public double DistanceTo(Point3D point)
    {
      return Math.Abs(SignedDistanceTo(point));
    }

    /// <summary>
    /// Checks is a point is above the normal side of the plane within tolerance.
    /// </summary>
    public bool IsPointAbove(Point3D point, double distanceTolerance)
    {
      double dist = SignedDistanceTo(point);
      // The explicit zero check keeps a point exactly on the plane counted as above even when the
      // tolerance is 0, where dist > -0 alone would be false.
      if (dist != 0.0 && !(dist > -distanceTolerance))
      {
        return false;
      }
      return true;
    }

    /// <summary>
    /// Checks is a point is below the other (opposite) side of the plane within tolerance.
    /// </summary>
    public bool IsPointBelow(Point3D point, double distanceTolerance)
    {
      double dist = SignedDistanceTo(point);
      // As in IsPointAbove, an exact zero distance counts as below even with a zero tolerance.
      if (dist != 0.0 && !(dist < distanceTolerance))
      {
        return false;
      }
      return true;
    }

    /// <summary>
    /// Is a point on the plane
    /// </summary>
    public bool IsOn(Point3D point, double distanceTolerance)
    {
      double dist = DistanceTo(point);
      // The zero check lets IsOn(point) with a tolerance of 0 still accept points exactly on the
      // plane.
      if (dist != 0.0 && !(dist < distanceTolerance))
      {
        return false;
      }
      return true;
    }

    /// <summary>
    /// Is a point on the plane
    /// </summary>
    public bool IsOn(Point3D point)
    {
      return IsOn(point, 0.0);
    }

    #region Provided interface implementations

    /// <summary>
    /// IConvexPlanarBound Implementation
    /// </summary>
    public IEnumerable<Plane> BoundaryPlanes { get { yield return this; } }

    /// <summary>
    /// Is this box intersecting this plane
    /// </summary>
    public bool Intersects(Box3D box)
    {
      if (box == null)
        throw LGExceptionFactory<NullArgumentException>.ConstructFromResource(StringTable.NullArgument);
      return !box.IsOutside(this);
    }

    /// <summary>
    /// Is this box inside this plane
    /// </summary>
    public bool Contains(Box3D box)
    {
      if (box == null)
        throw LGExceptionFactory<NullArgumentException>.ConstructFromResource(StringTable.NullArgument);
      return box.IsInside(this);
    }

    /// <summary>
    /// Classifies a box as inside, outside or overlapping this plane
    /// </summary>
    public Box.IntersectionType IntersectsBox(Box3D box)
    {

      if (box == null)
        throw LGExceptionFactory<NullArgumentException>.ConstructFromResource(StringTable.NullArgument);

      if (box.IsInside(this))
        return Box.IntersectionType.Inside;
      else if (box.IsOutside(this))
        return Box.IntersectionType.Outside;
      else
        return Box.IntersectionType.Overlaps;
    }
    #endregion

    #region IPoint3DContainment Members

    /// <summary>
    /// Does this plane contain a point?
    /// </summary>
    public bool Contains(Point3D point)
    {
      // Points exactly on the plane count as contained.
      return SignedDistanceTo(point) >= 0;
    }

    #endregion

    #region ICloneable Members

    /// <summary>
    /// Clones this plane
    /// </summary>
    /// <returns>cloned object</returns>
    public object Clone()
    {
      // This is a shallow copy of the normal and offset fields.
      return this.MemberwiseClone();
    }

    #endregion

    /// <summary>
    /// Equals override
    /// </summary>
    public override bool Equals(object obj)
    {
      Plane plane = obj as Plane;
      // Here != is the overloaded operator, which handles null without throwing.
      return plane != null && this == plane;
    }

    /// <summary>
    /// ToString override
    /// </summary>
    public override string ToString()
    {
      return StringTable.PlaneFormat(_Normal.ToString(), _Offset);
    }

    /// <summary>
    /// Returns the hashcode for this instance.
    /// </summary>  
    public override int GetHashCode()
    {
      // Planes equal under == have equal offsets and normals, which keeps this hash in step with
      // Equals.
      return _Normal.GetHashCode() ^ _Offset.GetHashCode();
    }
  }
}
