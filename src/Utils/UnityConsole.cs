/*
 * Wraps Unity's Debug logging; plain and warning logs compile away unless ENABLE_LOGS is defined
 * at the call site.
 */
using System.Diagnostics;
using UnityEngine;
using Debug = UnityEngine.Debug;

namespace Orx.Core.Utils
{
    public static class UnityConsole
    {
        /// <summary>
        /// When ENABLE_LOGS is not defined, the message expression is not evaluated, so string
        /// building at the call site costs nothing.
        /// </summary>
        [Conditional("ENABLE_LOGS")]
        public static void Log(string logMsg)
        {
            Debug.Log(logMsg);
        }

        [Conditional("ENABLE_LOGS")]
        public static void LogWarning(string logMsg)
        {
            Debug.LogWarning(logMsg);
        }
        
        /// <summary>
        /// Not conditional, so error logging stays in every build.
        /// </summary>
        public static void LogError(string logMsg)
        {
            Debug.LogError(logMsg);
        }
    }
}
