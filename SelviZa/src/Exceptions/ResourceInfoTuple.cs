/*
 * An immutable struct that says where a message lives. LGExceptionFactory loads the resource named
 * by the assembly's simple name, a dot and ResourceFile from Assembly, and then looks up
 * ResourceId in it.
 */
using System.Reflection;

namespace SelviZa.Exceptions
{
    public struct ResourceInfoTuple
    {
        private readonly Assembly _Assembly;
        private readonly string _ResourceFile;
        private readonly string _ResourceId;

        public ResourceInfoTuple(Assembly assembly, string resourceFile, string resourceId)
        {
            this._Assembly = assembly;
            this._ResourceFile = resourceFile;
            this._ResourceId = resourceId;
        }

        #region Properties
        public Assembly Assembly { get { return _Assembly; } }
        public string ResourceId { get { return _ResourceId; } }
        public string ResourceFile { get { return _ResourceFile; } }
        #endregion
    }
}
