/*
 * Abstract base for grid fields that fixes the width, height and maximum coordinates. CostField
 * uses MaxX and MaxY as offsets that turn signed cell coordinates into array indices.
 */
namespace Orx.Core.Domain.Pathfinding
{
    public abstract class BaseField : BaseEntity
    {
        private readonly int _width;
        private readonly int _height;
        private readonly int _maxX;
        private readonly int _maxY;

        public int Width => _width;
        public int Height => _height;
        public int MaxX => _maxX;
        public int MaxY => _maxY;

        protected BaseField(int width, int height, int maxX, int maxY)
        {
            _width = width;
            _height = height;
            _maxX = maxX;
            _maxY = maxY;
        }
    }
}
