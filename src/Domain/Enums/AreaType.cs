/*
 * Lists area kinds, with Undefined as the zero value, so a default AreaType is Undefined.
 */
namespace Orx.Core.Domain.Enums
{
    public enum AreaType
    {
        Undefined,
        Square,
        InfluenceZone,
        BorealZone,
        Road
    }
}
