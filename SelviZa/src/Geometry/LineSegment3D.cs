using System;
using SelviZa.LinearAlgebra;
using SelviZa.Exceptions;

namespace SelviZa.Geometry
{
	/// <summary>
	/// Class representing a line segment, or a line bounded by a given start and end point.
	/// </summary>
	public class LineSegment3D
	{
		private Point3D _StartPoint;
		private Point3D _EndPoint;

		/// <summary>
		/// Construct a line segment from 2 endpoints.
		/// </summary>
		/// <param name="startPoint">Starting point of line segment.</param>
		/// <param name="endingPoint">Ending point of line segment.</param>
		public LineSegment3D(Point3D startPoint, Point3D endingPoint)
		{
			_StartPoint = startPoint;
			_EndPoint = endingPoint;
		}

		/// <summary>
		/// Find out if this line segment intersects with a plane, and if it does - where.
		/// </summary>
		/// <param name="plane">Plane to intersect with.</param>
		/// <param name="intersectionPoint">Out descriptor indicating point of intersection.</param>
		/// <returns>True if this line segment intersects <paramref name="plane"/>, false otherwise.</returns>
		public bool IntersectsWith(Plane plane, ref Point3D intersectionPoint)
		{
			// If the plane we passed in is null, we can't 
			// tell if there's an intersection or not.
			if (null == plane)
			{
				throw LGExceptionFactory<NullArgumentException>.ConstructFromResource(StringTable.NullArgument);
			}

			double numerator, param;

			// Get the normal to the plane.
			Vector3D normal = plane.Normal;

			// Plug the plane and line equations into the formula for finding line segment plane 
			// intersections and cancel out the t (parameter of line equation)
			numerator = normal.Dot(_EndPoint - _StartPoint);

			// If we got zero for numerator or denominator, then it either contains the plane
			// and we have multiple intersecting points or we have an undefined point.
			if (numerator == 0)
			{
				// A segment lying in the plane reports only its start point as the intersection.
				if (plane.IsOn(_StartPoint))
				{
					intersectionPoint = _StartPoint;
					return true;
				}
				return false;
			}

			// Calculate the parameter where the line intersects the plane.  param = (N*(P0-V0))/(N*V)
			param = -plane.Normal.Dot(_StartPoint - plane.Point) / numerator;

			// If this falls outside the bounds of the line segment, we don't have an intersection 
			// with the line segment.
			if (param > 1)
			{
				// Both endpoints count as intersections because the bounds 0 and 1 are inclusive.
				return false;
			}
			else if (param < 0)
			{
				return false;
			}

			// Otherwise, there's an intersection and it occurred where the normal equaled that parameter.
			intersectionPoint = _StartPoint + param * ( _EndPoint - _StartPoint );
			return true;
		}
	}
}
