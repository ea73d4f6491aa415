using System.Collections.Generic;

namespace SelviZa.Geometry
{
    /// <summary>
    /// A convex region bounded by planes; each plane contains the region on its normal side.
    /// </summary>
    public interface IConvexPlanarBound
    {
        IEnumerable<Plane> BoundaryPlanes { get; }
    }
}
