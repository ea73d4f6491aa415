/*
 * Builds IllegalArgumentException objects through the resource lookup, Data filling and logging
 * inherited from LGExceptionFactory.
 */
namespace SelviZa.Exceptions
{
    public class IllegalArgumentExceptionFactory : LGExceptionFactory<IllegalArgumentException>
    {
        protected IllegalArgumentExceptionFactory() { }
        
        #region Helper Methods
        #region Specialized Construction Methods
        /// <summary>
        /// Formats the StringTable.IllegalArgument resource with the argument name as its only
        /// format argument.
        /// </summary>
        [LGExceptionConstructor()]
        public static IllegalArgumentException ConstructFromArgumentName(string argument)
        {
            return ConstructFromResource(StringTable.IllegalArgument, argument);
        }
        #endregion
        #endregion
    }
}
