using System;
using System.Collections.Generic;
using SelviZa.LinearAlgebra;

namespace SelviZa.Geometry
{
    /// <summary>
    /// An axis-aligned box between a minimum and a maximum corner.
    /// </summary>
    [Serializable]
    public class Box3D : Box
    {
        private Point3D _Min;
        private Point3D _Max;

        /// <summary>
        /// Constructs an empty box at the origin.
        /// </summary>
        public Box3D()
        {
        }

        public Box3D(Point3D min, Point3D max)
        {
            _Min = min;
            _Max = max;
        }

        public Point3D Min { get { return _Min; } }
        public Point3D Max { get { return _Max; } }

        /// <summary>
        /// True if every corner of the box lies on the side of the plane that the plane contains.
        /// </summary>
        public bool IsInside(Plane plane)
        {
            foreach (Point3D corner in Corners())
            {
                if (!plane.Contains(corner))
                    return false;
            }
            return true;
        }

        /// <summary>
        /// True if no corner of the box lies on the side of the plane that the plane contains.
        /// </summary>
        public bool IsOutside(Plane plane)
        {
            foreach (Point3D corner in Corners())
            {
                if (plane.Contains(corner))
                    return false;
            }
            return true;
        }

        private IEnumerable<Point3D> Corners()
        {
            for (int i = 0; i < 8; ++i)
            {
                yield return new Point3D(
                    (i & 1) == 0 ? _Min.X : _Max.X,
                    (i & 2) == 0 ? _Min.Y : _Max.Y,
                    (i & 4) == 0 ? _Min.Z : _Max.Z);
            }
        }
    }
}
