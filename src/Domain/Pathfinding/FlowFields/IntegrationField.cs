/*
 * Holds the cost grid produced by FlowFieldHelper.TryCalculate, together with the dimensions and
 * offsets that map world cells to its indices. The array is kept by reference, not copied.
 */
namespace Orx.Core.Domain.Pathfinding.FlowFields
{
    public class IntegrationField : BaseField, IIntegrationField
    {
        private readonly FieldCell[,] _fieldCells;
        public FieldCell[,] Cells
        {
            get
            {
                return _fieldCells;
            }
        }

        public IntegrationField(FieldCell[,] fieldCells, int width, int height, int maxX, int maxY)
            : base(width, height, maxX, maxY)
        {
            _fieldCells = fieldCells;
        }
    }
}
