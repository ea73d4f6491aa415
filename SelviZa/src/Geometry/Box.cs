using System;

namespace SelviZa.Geometry
{
    /// <summary>
    /// Abstract base for box shapes. It holds the shared IntersectionType values that describe
    /// whether an object lies outside, inside or overlapping a box.
    /// </summary>
    [Serializable]
    public abstract class Box
    {

        /// <summary>
        /// Provides a limited set of results to fully describe the intersection result of the box with an object.
        /// </summary>
        public enum IntersectionType
        {
            /// <summary>
            /// Nearly all objects will have some chance of being outside the box.
            /// </summary>
            Outside,

            /// <summary>
            /// If the entirety of the object lies wholly within the box, this value is returned.
            /// </summary>
            Inside,

            /// <summary>
            /// The default case where the object intersects with the box, but is not contained fully 
            /// with the box or completely encloses the box.
            /// </summary>
            Overlaps
        }
    }
}
