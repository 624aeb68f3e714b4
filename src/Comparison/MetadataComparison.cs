/*
 * Extension methods on CompareParms that find the declared type of the member being compared by
 * looking up the breadcrumb name on the parent object's type; a public property is tried first,
 * then an instance field of any visibility, and null is returned when neither exists.
 */
using System;
using System.Reflection;
using KellermanSoftware.CompareNetObjects;
using Solribex.Reflection;

namespace Solribex.Testing.Comparison
{
    public static class MetadataComparison
    {
        public static Type GetMetadataType1(this CompareParms parms)
        {
            return GetMetadataType(parms.ParentObject1, parms.BreadCrumb);
        }

        public static Type GetMetadataType2(this CompareParms parms)
        {
            return GetMetadataType(parms.ParentObject2, parms.BreadCrumb);
        }

        private static Type GetMetadataType(object parentObj, string breadcrumb)
        {
            // Drops the first character, so the breadcrumb ".Email" becomes "Email"; an empty
            // breadcrumb makes Substring throw.
            breadcrumb = breadcrumb.Substring(1);

            var parentType = parentObj.GetFullType();

            var prop = parentType.GetProperty(breadcrumb);
            if (prop != null)
                return prop.PropertyType;

            var field = parentType.GetField(breadcrumb, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
            if(field != null)
                return field.FieldType;

            return null;
        }
    }
}
