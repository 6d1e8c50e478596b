/*
 * Lists shop cell states: empty, producing, produced, reserved.
 */
namespace Orx.Core.Domain
{
    public enum ShopCellState
    {
        Empty,
        Produces,
        Produced,
        Reserved
    }
}
