/*
 * Marker for exception-building methods; it may appear once per method and is not inherited.
 */
using System;

namespace SelviZa.Exceptions
{

    [AttributeUsage(AttributeTargets.Method, AllowMultiple = false, Inherited = false)]
    public class LGExceptionConstructorAttribute : Attribute
    {
    }
}
