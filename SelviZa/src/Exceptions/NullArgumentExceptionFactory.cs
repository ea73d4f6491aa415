/*
 * Adds to LGExceptionFactory a one-argument shortcut for NullArgumentException. The protected
 * constructor leaves only static use and subclassing.
 */
namespace SelviZa.Exceptions
{
    public class NullArgumentExceptionFactory : LGExceptionFactory<NullArgumentException>
    {
        #region Constructors
        protected NullArgumentExceptionFactory() { }
        #endregion
        
        #region Helper Methods
        #region Specialized Construction Methods
        /// <summary>
        /// Formats StringTable.NullArgument with the name, as ComputeCentroid does with
        /// "pointIterator".
        /// </summary>
        [LGExceptionConstructor()]
        public static NullArgumentException ConstructFromArgumentName(string argument)
        {
            return ConstructFromResource(StringTable.NullArgument, argument);
        }
        #endregion
        #endregion
    }
}
