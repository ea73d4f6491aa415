using SelviZa.LinearAlgebra;

namespace SelviZa.Geometry
{
	/// <summary>
	/// A plane with an orientation is quite useful to define a local coordinate frame within a plane.
	/// </summary>
	public class PlaneWithBasis : Plane
	{
		#region Variables
		Vector3D _MajorAxis;
		Point3D _PlaneOrigin;
		#endregion

		/// <summary>
		/// Constructor for constructing from a plane and a major axis.
		/// </summary>
		/// <param name="plane">Plane to use for defining the coordinate frame.</param>
		/// <param name="majorDirection">The vector from the origin of the plane towards the major axis (anywhere is possible, as this will get projected in on the plane).</param>
		public PlaneWithBasis( Plane plane, Vector3D majorDirection)
		{
			Normal = plane.Normal;
			Offset = plane.Offset;
			// The major axis is projected onto the plane, so it is orthogonal to the normal.
			_MajorAxis = (majorDirection - majorDirection.Dot(Normal) * Normal).UnitVector();
			_PlaneOrigin = plane.Point;
		}

		/// <summary>
		/// Constructor for constructing from a plane, an origin to take in place of the plane's origin, and a major axis.
		/// </summary>
		/// <param name="plane">Plane to use for defining the coordinate frame.</param>
		/// <param name="origin">The 3D point that will act as the 0,0 origin of the frame (which may not be exact, as it will get projected onto the plane).</param>
		/// <param name="majorDirection">The vector from the origin of the plane towards the major axis (anywhere is possible, as this will get projected in on the plane).</param>
		public PlaneWithBasis( Plane plane, Point3D origin, Vector3D majorDirection )
		{
			Normal = plane.Normal;
			Offset = plane.Offset;
			_MajorAxis = (majorDirection - majorDirection.Dot(Normal) * Normal).UnitVector();
			// The origin is projected onto the plane described by Normal and Offset.
			_PlaneOrigin = ClosestPointTo(origin);
		}

		/// <summary>
		/// Constructor for constructing this class from scratch.
		/// </summary>
		/// <param name="normal">Direction vector to define the plane to use for defining the coordinate frame.</param>
		/// <param name="origin">The 3D point that will act as the 0,0 origin of the frame (which may not be exact, as it will get projected onto the plane).</param>
		/// <param name="majorDirection">The vector from the origin of the plane towards the major axis (anywhere is possible, as this will get projected in on the plane).</param>
		public PlaneWithBasis( Vector3D normal, Point3D origin, Vector3D majorDirection )
			: base( origin, normal )
		{
			_MajorAxis = (majorDirection - majorDirection.Dot(Normal) * Normal).UnitVector();
			_PlaneOrigin = origin;
		}

		/// <summary>
		/// Returns the origin of the local coordinate frame.
		/// </summary>
		public Point3D Origin
		{
			get
			{
				return _PlaneOrigin;
			}
		}
		

		/// <summary>
		/// Returns the origin of the coordinate frame.
		/// </summary>
		public override Point3D Point
		{
			get
			{
				return _PlaneOrigin;
			}
		}

		/// <summary>
		/// Returns the direction of the major axis.
		/// </summary>
		public Vector3D MajorAxis
		{
			get
			{
				return _MajorAxis;
			}
		}

		/// <summary>
		/// Returns the direction of the minor (or secondary) axis.  This automatically gets calculated
		/// based on the major axis and the normal.
		/// </summary>
		public Vector3D MinorAxis
		{
			get
			{
				// Normal × Major gives a right-handed frame (Major, Minor, Normal). It is unit
				// length only if the normal is unit length and the major axis is orthogonal to it.
				return Normal.Cross(_MajorAxis);
			}
		}
		/// <summary>
		/// Returns a 3d point indicating where the 2D point is in the plane's coordinate frame.
		/// </summary>
		/// <param name="point">Point in the local coordinates of the plane.</param>
		/// <returns>The corresponding point in world coordinates.</returns>
		public Point3D ToWorldCoordinates( Point2D point )
		{
			// This assumes Major and Minor are orthonormal in the plane; otherwise it does not
			// invert FromWorldCoordinates.
			return Origin + (point.X * MajorAxis) + (point.Y * MinorAxis);
		}

		/// <summary>
		/// Returns the incoming 3D point in the local (2D) coordinates of the
		/// planewith basis.
		/// </summary>
		/// <param name="point">Point in world coordinates.</param>
		/// <returns>The point projected onto the plane, in its local coordinates.</returns>
		public Point2D FromWorldCoordinates( Point3D point )
		{
			// Vector to the point we're looking for.
			Vector3D vector = this.ClosestPointTo( point ) - Origin;
			double x = vector.Dot( MajorAxis );
			// Example: with Major (1,0,0), Minor (0,1,0) and origin at zero, the world point
			// (2,3,5) maps to (2,3).
			double y = vector.Dot( MinorAxis );

			return new Point2D( x, y );
		}
	}
}
