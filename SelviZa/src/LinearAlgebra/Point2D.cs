/*
 * An immutable pair of coordinates: both fields are readonly and set only by the constructor, and
 * ToString leaves formatting to StringTable.Point2DFormat.
 */
namespace SelviZa.LinearAlgebra
{
    /// <summary>
    ///   A point in a plane's local coordinates.
    /// </summary>
    public struct Point2D
    {
        private readonly double _X;
        private readonly double _Y;

        public Point2D(double x, double y)
        {
            _X = x;
            _Y = y;
        }

        public double X { get { return _X; } }
        public double Y { get { return _Y; } }

        public override string ToString()
        {
            return StringTable.Point2DFormat(_X, _Y);
        }
    }
}
