/*
 * Decides once, at start-up, which environment the build runs in and builds the version label
 * shown for it. Start sets Type and the label together. Until Start runs, IsStarted stays false as
 * long as Type still equals None, and VersionString falls back to the Unity version with a "-?"
 * suffix.
 */
using Orx.Core.Environments.Enums;
using UnityEngine;

namespace Orx.Core.Environments
{
    public static class ApplicationEnvironment
    {
        #region Fields

        private static string _version;

        #endregion

        #region Properties

        public static bool IsStarted => Type != ApplicationEnvironmentType.None;

        public static ApplicationEnvironmentType Type { get; private set; }

        /// <summary>
        /// The "-?" suffix appears only while Start has not run, since every branch of Start
        /// assigns _version; for example "1.4-?" becomes "1.4-dev" in the editor.
        /// </summary>
        public static string VersionString => _version ?? $"{Application.version}-?";

        #endregion

        /// <summary>
        /// Determines the environment type and version string from the build and the Steam branch
        /// </summary>
        /// <param name="isSteamExperimentalBranch"></param>
        /// <param name="branchName"></param>
        public static void Start(bool isSteamExperimentalBranch, string branchName)
        {
            // Editor and debug builds are checked first, so they report Debug even on a Steam
            // develop or preview branch.
            if (Application.isEditor || Debug.isDebugBuild)
            {
                Type = ApplicationEnvironmentType.Debug;
                _version = $"{Application.version}-dev";
            }
            else if (isSteamExperimentalBranch && !string.IsNullOrEmpty(branchName) && branchName == "develop")
            {
                Type = ApplicationEnvironmentType.Develop;
                _version = $"{Application.version}-develop";
            }
            else if (isSteamExperimentalBranch && !string.IsNullOrEmpty(branchName) && branchName == "preview")
            {
                Type = ApplicationEnvironmentType.Preview;
                _version = $"{Application.version}-preview";
            }
            else if (Application.version.Contains("beta") | isSteamExperimentalBranch)
            {
                Type = ApplicationEnvironmentType.Beta;
                _version = $"{Application.version}-beta";
            }
            else
            {
                Type = ApplicationEnvironmentType.Production;
                _version = $"{Application.version}";
            }
        }
    }
}
