using SelviZa.LinearAlgebra;

namespace SelviZa.Geometry
{
    /// <summary>
    /// A region that can tell whether it contains a point.
    /// </summary>
    public interface IPoint3DContainment
    {
        bool Contains(Point3D point);
    }
}
