namespace Net.DalbeTor.WAI.SystemFramework
{
    /// <summary>
    /// Units of measurement.
    /// </summary>
    public static class Unit
    {
        public enum UnitTypes
        {
            Metric,
            Inch
        }
    }
}
