using System;
using System.Linq;

namespace CloudDAL.Adapter54.Tools
{
    using System.Reflection;

    public static class ExObject
    {
        /// <summary>
        /// Shallow copy through MemberwiseClone: reference members stay shared with the original. A
        /// null input gives null.
        /// </summary>
        public static T CloneObject<T>(this T obj) where T : class
        {
            if (obj == null)
                return default(T);
            MethodInfo inst = obj.GetType().GetMethod("MemberwiseClone", BindingFlags.Instance | BindingFlags.NonPublic);
            if (inst != null)
                return (T)inst.Invoke(obj, null);
            else
                return default(T);
        }

        /// <summary>
        /// The CopyProperties member is an extended object member that allows to copy all properties
        /// from one source object instance to the destination object instance. The API assumes that
        /// you have the 2 objects constructed and filled. 
        /// </summary>
        /// <param name="source">
        /// Objct from which the properties are copied.
        /// </param>
        /// <param name="destination">
        /// Object to which the properties are copied to.
        /// </param>
        public static void CopyProperties(this Object source, Object destination)
        {
            // If any this null throw an exception
            if (source == null || destination == null)
                throw new Exception("Source or/and Destination Objects are null");
            // Getting the Types of the objects
            Type typeDest = destination.GetType();
            Type typeSrc = source.GetType();

            // Iterate the Properties of the source instance and  
            // populate their destination counterparts  
            PropertyInfo[] srcProps = typeSrc.GetProperties();
            // Only public instance properties of the source are read, and each is matched to the
            // destination by name.
            foreach (PropertyInfo srcProp in srcProps)
            {
                if (!srcProp.CanRead)
                {
                    continue;
                }
                PropertyInfo targetProperty = typeDest.GetProperty(srcProp.Name);
                if (targetProperty == null)
                {
                    continue;
                }
                if (!targetProperty.CanWrite)
                {
                    continue;
                }
                // Properties with a private setter are skipped, even when they are public.
                if (targetProperty.GetSetMethod(true) != null && targetProperty.GetSetMethod(true).IsPrivate)
                {
                    continue;
                }
                // GetSetMethod(true) is not null here, because CanWrite passed above.
                if ((targetProperty.GetSetMethod(true).Attributes & MethodAttributes.Static) != 0)
                {
                    continue;
                }
                // Only assignable types are copied. Reference values are shared between the two
                // objects, not cloned.
                if (!targetProperty.PropertyType.IsAssignableFrom(srcProp.PropertyType))
                { continue; }
                // Passed all tests, lets set the value
                targetProperty.SetValue(destination, srcProp.GetValue(source, null), null);
            }
        }
    }
}
