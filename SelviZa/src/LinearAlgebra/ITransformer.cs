namespace SelviZa.LinearAlgebra
{
    /// <summary>
    ///   A transformation of points and vectors, applied to planes and lines by their
    ///   multiplication operators.
    /// </summary>
    public interface ITransformer
    {
        Point3D Transform(Point3D point);
        Vector3D Transform(Vector3D vector);
    }
}
