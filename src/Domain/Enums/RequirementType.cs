/*
 * Lists requirement checks, such as a card existing, a repeat faction run, or a Halloween or New
 * Year season.
 */
namespace Orx.Core.Domain.Enums
{
    public enum RequirementType
    {
        Undefined,
        CardExists,
        NotFirstFactionRun,

        IsHalloween,
        IsNewYear
    }
}
