namespace SelviZa.LinearAlgebra
{
    /// <summary>
    ///   Default tolerances of the comparisons in this library.
    /// </summary>
    public static class Tolerances
    {
        /// <summary>
        ///   Absolute tolerance for lengths and coordinates.
        /// </summary>
        public const double Length = 1.0e-6;

        /// <summary>
        ///   Relative tolerance for doubles, also the default angle tolerance in radians.
        /// </summary>
        public const double Epsilon = 1.0e-9;

        /// <summary>
        ///   Relative tolerance for floats.
        /// </summary>
        public const float EpsilonFloat = 1.0e-5f;
    }
}
