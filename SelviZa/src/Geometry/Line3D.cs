using System;
using SelviZa.Exceptions;
using SelviZa.LinearAlgebra;

namespace SelviZa.Geometry
{
	/// <summary>
	/// A three-dimensional line in space.
	/// </summary>
	public class Line3D : ICloneable
	{
		private Vector3D _Direction;
		private Point3D _Origin;

		/// <summary>
		/// Create a line with the default origin (the origin of the global coordinate system)
		/// and default direction (X axis)
		/// </summary>
		public Line3D()
		{
			_Origin = new Point3D(0.0);
			_Direction = new Vector3D(1, 0, 0);
		}

		/// <summary>
		/// Create a line at <paramref name="point"/> with the direction <paramref name="direction"/>
		/// </summary>
		/// <param name="point">Origin of the line to construct</param>
		/// <param name="direction">Direction of the line</param>
		public Line3D(Point3D point, Vector3D direction)
		{
			_Origin = point;
			// Every constructor and the Direction setter normalize, so the rest of the class
			// relies on _Direction being unit length.
			_Direction = direction.UnitVector();
		}

		/// <summary>
		/// Copy constructor
		/// </summary>
		/// <param name="line">Line to copy</param>
		public Line3D(Line3D line)
		{
			if (line == null)
			{
				throw LGExceptionFactory<NullArgumentException>.ConstructFromResource(StringTable.NullArgument);
			}
			_Origin = line._Origin;
			_Direction = line._Direction;
		}

		/// <summary>
		/// Constructs a line between two points.
		/// </summary>
		/// <param name="point1">Origin</param>
		/// <param name="point2">Point on the line</param>
		/// <remarks>The order of the points is not important, the origin is simply where the line starts.</remarks>
		public Line3D(Point3D point1, Point3D point2)
		{
			_Origin = point1;
			// Passing the same point twice gives a zero direction vector before normalizing, so
			// the line has no usable direction.
			_Direction = (point2 - point1).UnitVector();
		}

		/// <summary>
		/// Gets and Sets the direction of the line.  
		/// The direction vector will be normalized before it is assigned to the class member variable.
		/// </summary>
		public Vector3D Direction
		{
			get
			{
				return _Direction;
			}

			set
			{
				_Direction = value.UnitVector();
			}
		}

		/// <summary>
		/// Gets or Sets the point that the line "extends" from.
		/// </summary>
		public Point3D Point
		{
			get
			{
				return _Origin;
			}

			set
			{
				_Origin = value;
			}
		}

		/// <summary>
		/// Gets the point of the line as it approaches positive infinity.
		/// </summary>
		public Point3D PointAtInfinity
		{
			get
			{
				return InfinitePointInDirection(true);
			}
		}

		/// <summary>
		/// Gets the point of the line as it approaches negative infinity.
		/// </summary>
		public Point3D PointAtNegativeInfinity
		{
			get
			{
				return InfinitePointInDirection(false);
			}
		}

		/// <summary>
		/// Returns a line produced by applying the transformation to <paramref name="line"/>
		/// </summary>
		/// <param name="transformer">Transformation</param>
		/// <param name="line">Line</param>
		/// <returns>Line representing <paramref name="line"/> transformed by <paramref name="transformer"/></returns>
		public static Line3D operator *(ITransformer transformer, Line3D line)
		{
			if (line == null)
			{
				throw LGExceptionFactory<NullArgumentException>.ConstructFromResource(StringTable.NullArgument);
			}
			if (transformer == null)
			{
				throw LGExceptionFactory<NullArgumentException>.ConstructFromResource(StringTable.NullArgument);
			}

			Point3D newOrigin = transformer.Transform(line._Origin);
			Vector3D newDirection = transformer.Transform(line._Direction);
			return new Line3D(newOrigin, newDirection);
		}

		/// <summary>
		/// Apply <paramref name="transformer"/> to <paramref name="line"/>.
		/// </summary>
		/// <param name="transformer">Transformation to apply</param>
		/// <param name="line">Start line</param>
		/// <returns>New line representing <paramref name="line"/> transformed by <paramref name="transformer"/></returns>
		public static Line3D Multiply(ITransformer transformer, Line3D line)
		{
			return transformer * line;
		}

		/// <summary>
		/// Returns the distance to the closest point on the line.
		/// </summary>
		/// <param name="point">Point to measure to</param>
		/// <returns>Distance to <paramref name="point"/> from the line in base units.</returns>
		public double DistanceTo(Point3D point)
		{
			return point.DistanceTo(ClosestPointTo(point));
		}

		/// <summary>
		/// Returns the distance squared to the closest point on the line
		/// </summary>
		/// <param name="point">Point to which to measure</param>
		/// <returns>Square of distance from <paramref name="point"/> to the line in base units.</returns>
		public double DistanceSquaredTo(Point3D point)
		{
			return point.DistanceSquaredTo(ClosestPointTo(point));
		}

		/// <summary>
		/// Returns the closest point on the line to the argument.
		/// </summary>
		/// <param name="point">Point for which to find the closest point on the line.</param>
		/// <returns>Closest Point on the line</returns>
		public Point3D ClosestPointTo(Point3D point)
		{
			// Direction is kept unit length, so this dot product is the signed distance along the
			// line from the origin to the foot of the perpendicular. Example: origin (0,0,0),
			// direction (1,0,0), point (3,4,0) gives 3, and the closest point is (3,0,0).
			double projection = _Direction.Dot(point - _Origin);
			return _Origin + projection * _Direction;
		}

		/// <summary>
		/// Determines if a point lies on the line, within the default length tolerance.
		/// </summary>
		/// <param name="point">Point to test</param>
		/// <returns>True if <paramref name="point"/> lies on the line</returns>
		public bool IsOn(Point3D point)
		{
			return IsOn(point, Tolerances.Length);
		}

		/// <summary>
		/// Determines if a point lies within a tolerance of the line.
		/// </summary>
		/// <param name="point">Point to test</param>
		/// <param name="distanceTolerance">Linear distance within which the point is considered coincident with the line.</param>
		/// <returns>True if <paramref name="point"/> lies within <paramref name="distanceTolerance"/>
		/// of the line</returns>
		public bool IsOn(Point3D point, double distanceTolerance)
		{
			// Closest point on the line to this point.
			Point3D pointOnLine = ClosestPointTo(point);
			// The tolerance is squared before the comparison, so a negative tolerance acts the
			// same as its absolute value.
			return point.WithinDistanceSquaredTo(pointOnLine, distanceTolerance * distanceTolerance);
		}

		/// <summary>
		/// Determines if the line is parallel to a vector.
		/// </summary>
		/// <param name="vector">The vector to test</param>
		/// <returns>True if the line is parallel to the vector.</returns>
		public bool IsParallel(Vector3D vector)
		{
			return _Direction.IsParallel(vector);
		}

		/// <summary>
		/// Determines if this line is orthogonal to a vector
		/// </summary>
		/// <param name="vector">Vector to test</param>
		/// <returns>True if the line is orthogonal to the vector</returns>
		public bool IsOrthogonal(Vector3D vector)
		{
			return _Direction.IsOrthogonal(vector);
		}

		/// <summary>
		/// Determines if this line is collinear with the one given
		/// </summary>
		/// <param name="line">Line to test</param>
		/// <returns>True if the line is collinear with <paramref name="line"/></returns>
        public bool IsCollinear(Line3D line)
        {
            if (line == null)
            {
                throw LGExceptionFactory<NullArgumentException>.ConstructFromResource(StringTable.NullArgument);
            }

            // Parallel directions alone are not enough; one point of the other line must also lie
            // on this line.
            return IsParallel(line._Direction) && IsOn(line.Point);
        }

		/// <summary>
		/// Determines if this line and the one given are coplanar.
		/// </summary>
		/// <param name="line">Line to test</param>
		/// <returns>True if the line is coplanar with <paramref name="line"/></returns>
		public bool IsCoplanar(Line3D line)
		{
            if (line == null)
            {
                throw LGExceptionFactory<NullArgumentException>.ConstructFromResource(StringTable.NullArgument);
            }

			//Lines are coplanar if they are parallel or intersecting at a point. 
			//If lines are skew, if you take the closest points between them and find the distance between them,
			//the points computed should coincide.
			if( IsParallel(line._Direction) )
			{
				//lines are parallel
				return true;
			}
			else //if lines are not parallel, see if they are coplanar
			{
				//initialize the out parameter of find closest point.
				Point3D closestPointOnOtherLine = new Point3D( 0 );

				// Find the two closest points on each other - we don't care which one is the origin
				// any any call to ClosestPointToLine(), the first point returned is on this line
				// and the second is on the line passed in as the parameter.
				ClosestPointToLine( line, ref closestPointOnOtherLine );

				// If the closest points coincide within the tolerance, the two lines intersect there
				return IsOn( closestPointOnOtherLine );
			}
		}

		/// <summary>
		/// Returns the closest point on this line to another line.
		/// </summary>
		/// <param name="line">Line to find closest point to</param>
		/// <param name="closestPointOnOtherLine">Closest point to this line on <paramref name="line"/></param>
		/// <returns>Closest point on this line to <paramref name="line"/></returns>
		public Point3D ClosestPointToLine(Line3D line, ref Point3D closestPointOnOtherLine)
		{
            if (line == null)
            {
                throw LGExceptionFactory<NullArgumentException>.ConstructFromResource(StringTable.NullArgument);
            }

			// The same parallel test as in IsCoplanar picks the branch; when the directions are
			// nearly parallel, det approaches zero and the parameters below grow very large.
			if (!IsParallel(line._Direction))
			{
				// Vector connecting line end points as origins
				Vector3D Vp = line.Point - _Origin;
				
				// Components of vP as eigenvectors of each line segment
				double vpdotu = Vp.Dot(_Direction);
				double vpdotv = Vp.Dot(line.Direction);
				double udotv  = _Direction.Dot(line.Direction);
				// Determinant of normalized matrix of eigenvectors
				double det    = (1 - udotv * udotv);

				// Normalized eigenvalues
				double rosl_u = vpdotu - udotv * vpdotv;
				double rosl_v = vpdotv - udotv * vpdotu;		

				// Closest points on each of the lines
				closestPointOnOtherLine = line.Point - rosl_v / det * line.Direction;
				// Dividing by det turns these numerators into parameters along each unit
				// direction.
				return _Origin + rosl_u / det * _Direction;
			}
			// The lines are parallel
			else
			{
				// Find closest point to this point on the other line
				closestPointOnOtherLine = line.ClosestPointTo( _Origin );

				// The origin of this line is the closest point
				return _Origin;
			}
		}

		/// <summary>
		/// Returns the intersection parameters of this line segment with a box.
		/// </summary>
		/// <param name="box">Box to test intersection with</param>
		/// <param name="startParameter">Beginning parameterization of the clipped line.</param>
		/// <param name="endParameter">Ending parameterization of the clipped line.</param>
		/// <returns>True if this line segment intersects <paramref name="box"/>; 
		/// false if not or <paramref name="box"/> is null
		/// </returns>
		public bool Intersects(Box3D box, ref double startParameter, ref double endParameter)
		{
            if (box == null)
            {
                throw LGExceptionFactory<NullArgumentException>.ConstructFromResource(StringTable.NullArgument);
            }

			// Each Edge of the box defines a Plane P_i with normal N_i.
			// The input Line(t) = P0 + t*DO
			// The Box is the intersection volume of the 6 halfspaces, which are points X 
			// for which N_i * (X - Min_i) <= 0;

			// Plug the input Ray equation in for X and rewrite with arimetic to yield
			// Add/Subtract coords in order to eliminate t
			//N_i * (DO + t* Do) - Min) <= 0;
			//N_i * t * DO <= N_i*(Min_i - D0).

			// Set highIP and lowIP as Max - origin and Min - origin
			Vector3D lowIP = box.Min - _Origin;
			// These offsets are measured from the line origin, so dividing one component by the
			// direction component gives the parameter t where the line crosses that slab plane.
			Vector3D highIP = box.Max - _Origin;
			int i;

			// Initialize the starting and ending parameters
			startParameter = System.Double.MinValue;
			// Starting at the extreme doubles means the first non-parallel slab always sets both
			// bounds.
			endParameter = System.Double.MaxValue;
			
			// Loop on all 3 slabs
			for (i = 0; i < 3; i++)
			{
				// Get the coordinate encoding the direction of the normal
				Double dircoord = _Direction[i];
				// If the normal is perpendicular to the ray ignore the case (this is the "denominator")
				if (dircoord == 0)
				{
					// if we are outside the slab, the entire ray is outside the box
					if (dircoord < lowIP[i] || dircoord > highIP[i])
					{
						return false;
					}
				}
				// If the ray is directed along the ith coordinate axis
				else
				{
				//	Calculate the intersection of kth coordinate of the slabs
				// If the direction has a positive component in an axis, the ray p(t) is 
				//	entering slab from the Min plane or exiting from the max plane.
				// At enter, P(T)(i1) = min and t = ((min (i1) - m(i1)]/Nmsm1(i1)
				// At exit P(t)(i1) = max and t = ((max(i1) - m(i1)]/Nmsm1(i1)
				// if the choice were the min plane for both enter and exit, flip i1 and i2
				
					int i1 = dircoord > 0 ? 0 : 1;
					// For a negative direction component the line enters through the Max plane and
					// leaves through the Min plane, so the two bounds swap.
					int i2 = 1 - i1;

					Double lowt = (i1 == 0 ? lowIP[i] : highIP[i]) / dircoord;
					
					// If this is the highest entering T we've found, update the starting parameter.
					if (lowt > startParameter)
					{
						startParameter = lowt;
					}

					Double hight = (i2 == 0 ? lowIP[i] : highIP[i]) / dircoord;
					// If this is the lowest exiting T we've found, update the ending parameter
					if (hight < endParameter)
					{
						endParameter = hight;
					}

					// If these parameters are now mutually exclusive, we found no
					// intersection.
					if (startParameter > endParameter)
					{
						// Returning early is fine because later slabs can only narrow the range
						// further.
						return false;
					}
				}
			}

			// Return whether the clipped parameter range is non-empty.
			return (startParameter <= endParameter);
		}

		/// <summary>
		/// Returns the points of intersection between this line segment and a convex solid filled by planes.
		/// </summary>
		/// <param name="planes">Planes filling a convex volume to test about</param>
		/// <param name="startParameter">Beginning parameterization of the clipped line.</param>
		/// <param name="endParameter">Ending parameterization of the clipped line.</param>
		/// <returns>True if this line intersects the volume bounded by <paramref name="planes"/>;
		/// false if not or if <paramref name="planes"/> is null</returns>
		/// <remarks>
		/// This method ASSUMES the volume defined by <paramref name="planes"/> is convex.  
		/// If it is not convex, the behavior of this method is undefined.
		/// </remarks>
		public bool Intersects(Plane[] planes, ref double startParameter, ref double endParameter)
		{
            if (planes == null)
            {
                throw LGExceptionFactory<NullArgumentException>.ConstructFromResource(StringTable.NullArgument);
            }

			int numberOfPlanes = planes.Length;
			// Initialize the starting and ending parameters
			startParameter = System.Double.MinValue;
			endParameter = System.Double.MaxValue;

			// Loop over all planes
			for (int i = 0; i < numberOfPlanes; i++)
			{
				// Initialize "out" parameters.
                Point3D intersectionPoint = new Point3D( 0.0 );
				Plane plane = planes[i];
				double dotDN;
				double denominator;

                // The zero arguments are passed through to Plane.Intersects unchanged.
                if ( plane.Intersects( this, ref intersectionPoint, 0,0 ) )
                {
                    Vector3D normal = plane.Normal;
					// Get the values of N*D and D*(P-O)
					denominator = normal.Dot(_Direction);
					// With a unit direction, this projection is the parameter of the intersection
					// point along the line.
					dotDN = _Direction.Dot(intersectionPoint - _Origin);

					// If N * D is positive, then it is traveling away from the area behind the
					// plane (i.e. positive normal direction)
					if (denominator > 0)
					{
						// Set ts based on the parameterization of the intersection Point.
						if (dotDN > startParameter)
						{
							startParameter = dotDN;
						}
					}
					// Otherwise, it is traveling towards the area behind the plane (i.e. negative normal direction)
					else if (denominator < 0)
					{
						// Set te based on the parameterization of the intersection point.
						if (dotDN < endParameter)
						{
							endParameter = dotDN;
						}
					}
					// If the parameterization are mutually exclusive, exit with no intersection.
					if (startParameter > endParameter)
					{
                        return false;
					}
				}
				else //line does not intersect with this plane
				{
					//If the line does not intersect with the plane, and (POrigin - P0).D is negative, 
					//then the line segment is completely outside of the plane, and therefore outside 
					//of the convex hull.
					double dotW = ( _Origin - plane.Point ).Dot( plane.Normal );
					// When there is no crossing, the origin's side of the plane decides the result
					// for the whole line. A negative value places it behind the plane, so the
					// whole line is excluded.
					if( dotW < 0 )
					{
						return false;
					}
				}
			}
            // Return whether the clipped parameter range is non-empty.
            return (startParameter <= endParameter);
		}

		/// <summary>
		/// Returns whether this line segment intersects another.
		/// </summary>
		/// <param name="line">The other line segment</param>
		/// <returns>True if this line segment intersects <paramref name="line"/>; 
		/// false if not or if <paramref name="line"/> is null</returns>
		public bool Intersects(Line3D line)
		{
            if (line == null)
            {
                throw LGExceptionFactory<NullArgumentException>.ConstructFromResource(StringTable.NullArgument);
            }

			Point3D filler = new Point3D( 0.0 ); 
			return Intersects( line, ref filler );
		}

		/// <summary>
		/// Returns the point of intersection between this line segment and a line.
		/// </summary>
		/// <param name="line">Line segment to test intersection with</param>
		/// <param name="intersectionPoint">Point of intersection; undefined if no intersection.</param>
		/// <returns>True if this line segment intersects <paramref name="line"/>; false if not or if
		/// <paramref name="line"/> is null</returns>
		public bool Intersects(Line3D line, ref Point3D intersectionPoint)
		{
            if (line == null)
            {
                throw LGExceptionFactory<NullArgumentException>.ConstructFromResource(StringTable.NullArgument);
            }

			bool returnValue = false;
			Point3D filler = new Point3D( 0 );


			//Initialize out descriptor
			intersectionPoint = new Point3D();

			// First check if lines are parallel; if so, there's either 0 or an infinite number of intersections.
			if( IsParallel(line._Direction) )
			{
				// Parallel lines always return false here, even when they are collinear.
				returnValue = false;
			}
			else
			{
				// Use the closest point between the lines and see if it's on both of them.
				// Naturally if this is true, they're coplanar.
				intersectionPoint = ClosestPointToLine( line, ref filler );
				// IsOn allows the default length tolerance for rounding in ClosestPointToLine.
				if( IsOn( intersectionPoint ) && line.IsOn( intersectionPoint ) )
				{
					returnValue = true;
				}
				else
				{
					returnValue = false;
				}
			}
			return returnValue;
		}

		/// <summary>
		/// Clone this object
		/// </summary>
		/// <returns>Copy of this Line3D</returns>
		public object Clone()
		{
			return new Line3D(_Origin, _Direction);
		}

		/// <summary>
		/// Determine if the argument represents the same line.
		/// </summary>
		/// <param name="obj">Line to compare to.</param>
		/// <returns>True if lines are equal, false otherwise.</returns>
		public override bool Equals(object obj)
		{
			if (obj == null)
			{
				return false;
			}

			Line3D comparedLine = obj as Line3D;

			if (comparedLine != null)
			{
				// Equality here is geometric, so lines with different origins or opposite
				// directions can compare equal.
				return Direction.IsParallel(comparedLine.Direction) && IsOn(comparedLine.Point);
			}

			return false;
		}

		/// <summary>
		/// Print a description of this line.
		/// </summary>
		/// <returns>String description of this line.</returns>
		public override string ToString()
		{
			return StringTable.Line3DFormat(_Origin.ToString(), _Direction.ToString());
		}

		/// <summary>
		/// Calculate a hash code that agrees with Equals.
		/// </summary>
		/// <returns>A numerical description of this line.</returns>
		public override int GetHashCode()
		{
			// Equals compares within a tolerance and ignores where the origin lies and which way the
			// direction points, so no hash of either agrees with it: all lines share one hash code.
			return 0;
		}

		private Point3D InfinitePointInDirection(bool positiveDirection)
		{
			Vector3D direction = positiveDirection ? Direction : -Direction;
			Point3D point = Point;

			// Pinning the dominant axis avoids dividing by the smallest component, and that
			// component is never zero for a nonzero direction.
			int axisIndex = direction.LargestMagnitudeIndex;
			double portionAlongAxis = direction[axisIndex];

			double infinityValue = 
				(portionAlongAxis > 0.0)
				? double.MaxValue
				: double.MinValue;

			// This gives how far along the dominant axis the point must move to reach the extreme
			// double; the other coordinates move in proportion to stay on the line.
			double requiredPortionAlongAxis = infinityValue - point[axisIndex];
			for (int i = 0; i < 3; ++i)
			{
				if (i != axisIndex)
				{
					double portionAlongCurrentAxis = direction[i] / portionAlongAxis;
					double requiredPortionAlongCurrentAxis = requiredPortionAlongAxis * portionAlongCurrentAxis;
					// point is a copy taken from Point, or the Line3D origin would be changed;
					// that depends on Point3D being a value type.
					point[i] += requiredPortionAlongCurrentAxis;
				}
			}

			point[axisIndex] = infinityValue;

			return point;
		}
	}
}
