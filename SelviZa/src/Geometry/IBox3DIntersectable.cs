namespace SelviZa.Geometry
{
    /// <summary>
    /// A region that can be tested against an axis-aligned box.
    /// </summary>
    public interface IBox3DIntersectable
    {
        bool Intersects(Box3D box);
        bool Contains(Box3D box);
        Box.IntersectionType IntersectsBox(Box3D box);
    }
}
