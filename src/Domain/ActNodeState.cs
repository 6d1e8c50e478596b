/*
 * Three states for an act node, with explicit values 0 to 2.
 */
namespace Orx.Core.Domain
{
    public enum ActNodeState
    {
        Inactive = 0,
        Active = 1,
        Passed = 2
    }
}
