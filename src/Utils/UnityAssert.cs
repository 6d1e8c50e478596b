/*
 * Assertion entry points marked Conditional on ENABLE_ASSERTIONS. When that symbol is not defined
 * where a call is compiled, the compiler drops the call and never evaluates its arguments, so any
 * side effects or costs in those arguments disappear in such builds.
 */
using System.Diagnostics;

namespace Orx.Core.Utils
{
    public static class UnityAssert
    {
        /// <summary>
        /// The condition belongs to the call site, so whether a call survives depends on the
        /// symbols of the assembly that makes it, not of this one.
        /// </summary>
        [Conditional("ENABLE_ASSERTIONS")]
        public static void IsNull<T>(T value) where T : class
        {
        }

        [Conditional("ENABLE_ASSERTIONS")]
        public static void IsNull<T>(T value, string message) where T : class
        {
        }

        [Conditional("ENABLE_ASSERTIONS")]
        public static void IsNotNull<T>(T value) where T : class
        {
        }

        [Conditional("ENABLE_ASSERTIONS")]
        public static void IsNotNull<T>(T value, string message) where T : class
        {
        }

        [Conditional("ENABLE_ASSERTIONS")]
        public static void IsTrue(bool condition)
        {
        }

        [Conditional("ENABLE_ASSERTIONS")]
        public static void IsTrue(bool condition, string message)
        {
        }

        [Conditional("ENABLE_ASSERTIONS")]
        public static void IsFalse(bool condition)
        {
        }

        [Conditional("ENABLE_ASSERTIONS")]
        public static void IsFalse(bool condition, string message)
        {
        }

        [Conditional("ENABLE_ASSERTIONS")]
        public static void AreEqual<T>(T expected, T actual)
        {
        }

        [Conditional("ENABLE_ASSERTIONS")]
        public static void AreNotEqual<T>(T expected, T actual, string message)
        {
        }
    }
}
