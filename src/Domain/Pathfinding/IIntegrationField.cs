namespace Orx.Core.Domain.Pathfinding
{
    /// <summary> Интегрированное поле с конечными координатами для боссов </summary>
    public interface IIntegrationField : IField
    {
        /// <summary>
        /// A two-dimensional grid of field cells.
        /// </summary>
        FieldCell[,] Cells { get; }
    }
}
