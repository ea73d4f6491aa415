/*
 * Turns resource keys into localized, culture-formatted strings for the geometry code. A single
 * ResourceManager for the "SelviZa.Geometry.StringTable" resources is created lazily and shared by
 * every method. Each entry comes in three forms: one uses the settable Culture (the UI culture by
 * default), one uses a culture the caller passes, and a Debug form uses CultureForDebug (the
 * invariant culture by default). In each form, the chosen culture both selects the resource text
 * and formats the arguments into it.
 */
using System.ComponentModel;
using System.Globalization;
using System.Resources;
using SelviZa.Exceptions;

namespace SelviZa.Geometry
{
    /// <summary>
    /// Holds only static state and members, so a culture set through its properties applies to
    /// every later call in the process.
    /// </summary>
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("DMKSoftware.CodeGenerators.Tools.StronglyTypedResourceBuilderEx", "2.0.0.0")]
    internal sealed class StringTable
    {
        /// <summary>
        /// Stays null until the ResourceManager getter first runs, and is reused after that.
        /// </summary>
        private static ResourceManager _resourceManager;
        /// <summary>
        /// Null means "follow CultureInfo.CurrentUICulture", which is re-read on every call rather
        /// than captured once.
        /// </summary>
        private static CultureInfo _resourceCulture;
        /// <summary>
        /// Null means the invariant culture; see CultureForDebug.
        /// </summary>
        private static CultureInfo _debugCulture;

        /// <summary>
        /// Private so no instance can be made; every member is static.
        /// </summary>
        private StringTable()
        {
        }

        [EditorBrowsable(EditorBrowsableState.Advanced)]
        internal static CultureInfo CultureForDebug
        {
            // While unset, each read builds a new invariant culture (empty name), so the lookup
            // falls back to the neutral resources. Assigning null later restores this default.
            get => _debugCulture == null ? new CultureInfo("") : _debugCulture;
            set => _debugCulture = value;
        }

        [EditorBrowsable(EditorBrowsableState.Advanced)]
        internal static ResourceManager ResourceManager
        {
            get
            {
                // Created on first use; the assembly holding this class is where the resource
                // lookup searches.
                if (ReferenceEquals(_resourceManager, null))
                    _resourceManager = new ResourceManager("SelviZa.Geometry.StringTable", typeof(StringTable).Assembly);
                return _resourceManager;
            }
        }

        [EditorBrowsable(EditorBrowsableState.Advanced)]
        internal static CultureInfo Culture
        {
            get
            {
                // Assigning null restores the fallback, so a caller can temporarily pin a culture
                // and then clear it.
                return _resourceCulture ?? CultureInfo.CurrentUICulture;
            }
            // Affects every later non-Debug call that takes no culture argument.
            set => _resourceCulture = value;
        }

        /// <summary>
        /// Each access builds a new tuple from this assembly, the table name and the key. The
        /// Format methods use only its ResourceId when they look up the text.
        /// </summary>
        internal static ResourceInfoTuple Box2D => new ResourceInfoTuple(typeof(StringTable).Assembly, "StringTable", "Box2D");
        internal static ResourceInfoTuple Box3D => new ResourceInfoTuple(typeof(StringTable).Assembly, "StringTable", "Box3D");
        /// <summary>
        /// Used by ConeFormat, whose text takes five arguments; Cylinder takes four, NullArgument
        /// none, and the other entries two.
        /// </summary>
        internal static ResourceInfoTuple Cone => new ResourceInfoTuple(typeof(StringTable).Assembly, "StringTable", "Cone");
        internal static ResourceInfoTuple Cylinder => new ResourceInfoTuple(typeof(StringTable).Assembly, "StringTable", "Cylinder");
        internal static ResourceInfoTuple Line2D => new ResourceInfoTuple(typeof(StringTable).Assembly, "StringTable", "Line2D");
        internal static ResourceInfoTuple Line3D => new ResourceInfoTuple(typeof(StringTable).Assembly, "StringTable", "Line3D");
        internal static ResourceInfoTuple NullArgument => new ResourceInfoTuple(typeof(StringTable).Assembly, "StringTable", "NullArgument");
        internal static ResourceInfoTuple Plane => new ResourceInfoTuple(typeof(StringTable).Assembly, "StringTable", "Plane");
        internal static ResourceInfoTuple Sphere => new ResourceInfoTuple(typeof(StringTable).Assembly, "StringTable", "Sphere");

        /// <summary>
        /// The general path used when no typed helper fits: it reads the culture and the manager,
        /// fetches the text for resourceId, and formats args into it.
        /// </summary>
        internal static string Format(string resourceId, params object[] args)
        {
            CultureInfo culture = Culture;
            ResourceManager resourceManager = ResourceManager;
            // GetString returns null when the key is not found in this culture or in its
            // fallbacks, and string.Format then throws ArgumentNullException.
            string format = resourceManager.GetString(resourceId, culture);

            // The placeholders in the resource text must match args. For example, "{0} to {1}"
            // with args (1.5, 2) gives "1.5 to 2" under the invariant culture, but "1,5 to 2"
            // under a culture such as de-DE. A "{2}" with only two args throws FormatException.
            return string.Format(culture, format, args);  // dynamic format string
        }

        /// <summary>
        /// Same as Format, but both the lookup and the number formatting use CultureForDebug, so
        /// output does not depend on the user's UI culture.
        /// </summary>
        internal static string FormatDebug(string resourceId, params object[] args)
        {
            var culture = CultureForDebug;
            var resourceManager = ResourceManager;
            var format = resourceManager.GetString(resourceId, culture);

            return string.Format(culture, format, args);  // dynamic format string
        }

        /// <summary>
        /// Fixed two-argument helper for the Box2D text; the values must match its {0} and {1}
        /// placeholders.
        /// </summary>
        internal static string Box2DFormat(object arg0, object arg1)
        {
            var culture = Culture;
            var resourceManager = ResourceManager;
            var resourceInfo = Box2D;
            // Culture is read again here rather than reusing the local, so the lookup and the
            // formatting see the same value only if nothing changes it in between.
            var format = resourceManager.GetString(resourceInfo.ResourceId, Culture);

            return string.Format(culture, format, arg0, arg1);
        }

        /// <summary>
        /// The caller's culture replaces the Culture property for this one call; the shared setting
        /// is not touched.
        /// </summary>
        internal static string Box2DFormat(CultureInfo overrideCulture, object arg0, object arg1)
        {
            var culture = overrideCulture;
            var resourceManager = ResourceManager;
            var resourceInfo = Box2D;
            // A null overrideCulture makes GetString look up the current UI culture, and
            // string.Format then formats with the current culture.
            var format = resourceManager.GetString(resourceInfo.ResourceId, overrideCulture);

            return string.Format(culture, format, arg0, arg1);
        }

        /// <summary>
        /// Debug variant: CultureForDebug drives both the lookup and the formatting of the two
        /// values.
        /// </summary>
        internal static string Box2DFormatDebug(object arg0, object arg1)
        {
            var culture = CultureForDebug;
            var resourceManager = ResourceManager;
            var resourceInfo = Box2D;
            var format = resourceManager.GetString(resourceInfo.ResourceId, CultureForDebug);

            return string.Format(culture, format, arg0, arg1);
        }

        /// <summary>
        /// Same three-form pattern as Box2D, applied to the Box3D entry with two arguments.
        /// </summary>
        internal static string Box3DFormat(object arg0, object arg1)
        {
            var culture = Culture;
            var resourceManager = ResourceManager;
            var resourceInfo = Box3D;
            var format = resourceManager.GetString(resourceInfo.ResourceId, Culture);

            return string.Format(culture, format, arg0, arg1);
        }

        internal static string Box3DFormat(CultureInfo overrideCulture, object arg0, object arg1)
        {
            var culture = overrideCulture;
            var resourceManager = ResourceManager;
            var resourceInfo = Box3D;
            var format = resourceManager.GetString(resourceInfo.ResourceId, overrideCulture);

            return string.Format(culture, format, arg0, arg1);
        }

        internal static string Box3DFormatDebug(object arg0, object arg1)
        {
            var culture = CultureForDebug;
            var resourceManager = ResourceManager;
            var resourceInfo = Box3D;
            var format = resourceManager.GetString(resourceInfo.ResourceId, CultureForDebug);

            return string.Format(culture, format, arg0, arg1);
        }

        /// <summary>
        /// Five arguments, so the Cone text may reference {0} through {4}; a higher index throws
        /// FormatException.
        /// </summary>
        internal static string ConeFormat(object arg0, object arg1, object arg2, object arg3, object arg4)
        {
            var culture = Culture;
            var resourceManager = ResourceManager;
            var resourceInfo = Cone;
            var format = resourceManager.GetString(resourceInfo.ResourceId, Culture);

            return string.Format(culture, format, arg0, arg1, arg2, arg3, arg4);
        }

        /// <summary>
        /// Override variant for Cone: the given culture picks the text and formats all five values.
        /// </summary>
        internal static string ConeFormat(CultureInfo overrideCulture, object arg0, object arg1, object arg2, object arg3, object arg4)
        {
            var culture = overrideCulture;
            var resourceManager = ResourceManager;
            var resourceInfo = Cone;
            var format = resourceManager.GetString(resourceInfo.ResourceId, overrideCulture);

            return string.Format(culture, format, arg0, arg1, arg2, arg3, arg4);
        }

        /// <summary>
        /// Debug variant for Cone, with invariant formatting unless CultureForDebug has been set.
        /// </summary>
        internal static string ConeFormatDebug(object arg0, object arg1, object arg2, object arg3, object arg4)
        {
            var culture = CultureForDebug;
            var resourceManager = ResourceManager;
            var resourceInfo = Cone;
            var format = resourceManager.GetString(resourceInfo.ResourceId, CultureForDebug);

            return string.Format(culture, format, arg0, arg1, arg2, arg3, arg4);
        }

        /// <summary>
        /// Four arguments, so the Cylinder text may reference {0} through {3}.
        /// </summary>
        internal static string CylinderFormat(object arg0, object arg1, object arg2, object arg3)
        {
            var culture = Culture;
            var resourceManager = ResourceManager;
            var resourceInfo = Cylinder;
            var format = resourceManager.GetString(resourceInfo.ResourceId, Culture);

            return string.Format(culture, format, arg0, arg1, arg2, arg3);
        }

        /// <summary>
        /// Override variant for Cylinder; a null culture falls back as in Box2DFormat.
        /// </summary>
        internal static string CylinderFormat(CultureInfo overrideCulture, object arg0, object arg1, object arg2, object arg3)
        {
            var culture = overrideCulture;
            var resourceManager = ResourceManager;
            var resourceInfo = Cylinder;
            var format = resourceManager.GetString(resourceInfo.ResourceId, overrideCulture);

            return string.Format(culture, format, arg0, arg1, arg2, arg3);
        }

        /// <summary>
        /// Debug variant for Cylinder.
        /// </summary>
        internal static string CylinderFormatDebug(object arg0, object arg1, object arg2, object arg3)
        {
            var culture = CultureForDebug;
            var resourceManager = ResourceManager;
            var resourceInfo = Cylinder;
            var format = resourceManager.GetString(resourceInfo.ResourceId, CultureForDebug);

            return string.Format(culture, format, arg0, arg1, arg2, arg3);
        }

        /// <summary>
        /// Two-argument helper for the Line2D text, built the same way as Box2DFormat.
        /// </summary>
        internal static string Line2DFormat(object arg0, object arg1)
        {
            var culture = Culture;
            var resourceManager = ResourceManager;
            var resourceInfo = Line2D;
            var format = resourceManager.GetString(resourceInfo.ResourceId, Culture);

            return string.Format(culture, format, arg0, arg1);
        }

        internal static string Line2DFormat(CultureInfo overrideCulture, object arg0, object arg1)
        {
            var culture = overrideCulture;
            var resourceManager = ResourceManager;
            var resourceInfo = Line2D;
            var format = resourceManager.GetString(resourceInfo.ResourceId, overrideCulture);

            return string.Format(culture, format, arg0, arg1);
        }

        internal static string Line2DFormatDebug(object arg0, object arg1)
        {
            var culture = CultureForDebug;
            var resourceManager = ResourceManager;
            var resourceInfo = Line2D;
            var format = resourceManager.GetString(resourceInfo.ResourceId, CultureForDebug);

            return string.Format(culture, format, arg0, arg1);
        }

        /// <summary>
        /// Two-argument helper for the Line3D text.
        /// </summary>
        internal static string Line3DFormat(object arg0, object arg1)
        {
            var culture = Culture;
            var resourceManager = ResourceManager;
            var resourceInfo = Line3D;
            var format = resourceManager.GetString(resourceInfo.ResourceId, Culture);

            return string.Format(culture, format, arg0, arg1);
        }

        internal static string Line3DFormat(CultureInfo overrideCulture, object arg0, object arg1)
        {
            var culture = overrideCulture;
            var resourceManager = ResourceManager;
            var resourceInfo = Line3D;
            var format = resourceManager.GetString(resourceInfo.ResourceId, overrideCulture);

            return string.Format(culture, format, arg0, arg1);
        }

        internal static string Line3DFormatDebug(object arg0, object arg1)
        {
            var culture = CultureForDebug;
            var resourceManager = ResourceManager;
            var resourceInfo = Line3D;
            var format = resourceManager.GetString(resourceInfo.ResourceId, CultureForDebug);

            return string.Format(culture, format, arg0, arg1);
        }

        /// <summary>
        /// Takes no arguments, so the NullArgument text must contain no placeholders. Any literal
        /// braces in it must be doubled, or string.Format throws.
        /// </summary>
        internal static string NullArgumentFormat()
        {
            // Delegates to Format with an empty params array, so it follows the Culture property.
            return Format(NullArgument.ResourceId);
        }

        internal static string NullArgumentFormat(CultureInfo overrideCulture)
        {
            // Builds the empty argument array explicitly instead of going through Format, so the
            // given culture is used for both lookup and formatting.
            return string.Format(overrideCulture, ResourceManager.GetString(NullArgument.ResourceId, overrideCulture), new object[0]);
        }

        internal static string NullArgumentFormatDebug()
        {
            // Uses FormatDebug, so the text comes from the neutral resources unless
            // CultureForDebug is set.
            return FormatDebug(NullArgument.ResourceId);
        }

        /// <summary>
        /// Two-argument helper for the Plane text, following the Culture property.
        /// </summary>
        internal static string PlaneFormat(object arg0, object arg1)
        {
            var culture = Culture;
            var resourceManager = ResourceManager;
            var resourceInfo = Plane;
            var format = resourceManager.GetString(resourceInfo.ResourceId, Culture);

            return string.Format(culture, format, arg0, arg1);
        }

        /// <summary>
        /// Override variant for Plane.
        /// </summary>
        internal static string PlaneFormat(CultureInfo overrideCulture, object arg0, object arg1)
        {
            var culture = overrideCulture;
            var resourceManager = ResourceManager;
            var resourceInfo = Plane;
            var format = resourceManager.GetString(resourceInfo.ResourceId, overrideCulture);

            return string.Format(culture, format, arg0, arg1);
        }

        internal static string PlaneFormatDebug(object arg0, object arg1)
        {
            var culture = CultureForDebug;
            var resourceManager = ResourceManager;
            var resourceInfo = Plane;
            var format = resourceManager.GetString(resourceInfo.ResourceId, CultureForDebug);

            return string.Format(culture, format, arg0, arg1);
        }

        /// <summary>
        /// Two-argument helper for the Sphere text; its three forms match those of the other
        /// entries.
        /// </summary>
        internal static string SphereFormat(object arg0, object arg1)
        {
            var culture = Culture;
            var resourceManager = ResourceManager;
            var resourceInfo = Sphere;
            var format = resourceManager.GetString(resourceInfo.ResourceId, Culture);

            return string.Format(culture, format, arg0, arg1);
        }

        internal static string SphereFormat(CultureInfo overrideCulture, object arg0, object arg1)
        {
            var culture = overrideCulture;
            var resourceManager = ResourceManager;
            var resourceInfo = Sphere;
            var format = resourceManager.GetString(resourceInfo.ResourceId, overrideCulture);

            return string.Format(culture, format, arg0, arg1);
        }

        /// <summary>
        /// Debug variant for Sphere, with both the lookup and the formatting through
        /// CultureForDebug.
        /// </summary>
        internal static string SphereFormatDebug(object arg0, object arg1)
        {
            var culture = CultureForDebug;
            var resourceManager = ResourceManager;
            var resourceInfo = Sphere;
            var format = resourceManager.GetString(resourceInfo.ResourceId, CultureForDebug);

            return string.Format(culture, format, arg0, arg1);
        }

    }
}
