/*
 * Joins the heal info and arrow info contracts, adding nothing.
 */
namespace Orx.Core.Domain.Interfaces
{
    public interface IArrowHealInfo : IHealInfo, IArrowInfo
    {
    }
}
