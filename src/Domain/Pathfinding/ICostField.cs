/*
 * Field of cost cells that raises an event carrying the cost grid when it is updated.
 */
namespace Orx.Core.Domain.Pathfinding
{
    public delegate void UpdatedEventHandler(CostCell[,] costs);

    public interface ICostField : IField
    {
        CostCell[,] Costs { get; }

        event UpdatedEventHandler OnUpdated;
    }
}
