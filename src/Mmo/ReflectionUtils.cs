/*
 * Reflection helpers used to find command methods. One reads a member's attribute of a given type,
 * and the others walk a type's public methods or fields, passing each one the filter accepts to a
 * callback.
 */
using System;
using System.Reflection;
using System.Linq.Expressions;
namespace Mmo
{
    public static class ReflectionUtils
    {
        /// <summary>
        /// Returns default(T), which is null for attribute classes, when the member has no such
        /// attribute, so callers must check before reading its properties.
        /// </summary>
        public static T GetCustomAttribute<T>(MemberInfo member, bool inherit = false) {
            var attrs = member.GetCustomAttributes(typeof(T), inherit);
            if(attrs != null && attrs.Length > 0) {
                // With several matching attributes only the first is used, and reflection does not
                // define their order.
                return (T)attrs[0];
            }
            return default(T);
        }

        public static void DoWithMethods(Type type, MethodCallback callback, MethodFilter filter) {
            // GetMethods without binding flags yields only public methods, both instance and
            // static, including public instance methods inherited from base classes, so private
            // handlers are never visited.
            var methods = type.GetMethods();
            foreach (var item in methods)
            {
                if(filter(item)) {
                    callback(item);
                }
            }
        }

        public static void DoWithFields(Type type, FieldCallback callback, FieldFilter filter) {
            var fields = type.GetFields();
            foreach (var item in fields)
            {
                if(filter(item)) {
                    callback(item);
                }
            }
        }

        public delegate void MethodCallback(MethodInfo methodInfo);
        public delegate bool MethodFilter(MethodInfo methodInfo);

        public delegate void FieldCallback(FieldInfo fieldInfo);
        public delegate bool FieldFilter(FieldInfo fieldInfo);
    }
}
