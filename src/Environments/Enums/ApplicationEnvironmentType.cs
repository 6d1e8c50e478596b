/*
 * Defines environment kinds as integer values, with None as the zero default.
 */
namespace Orx.Core.Environments.Enums
{
    public enum ApplicationEnvironmentType
    {
        None = 0,
        /// <summary>
        /// Values continue implicitly: Debug is 1, Production is 5.
        /// </summary>
        Debug,
        Develop,
        Preview,
        Beta,
        Production
    }
}
