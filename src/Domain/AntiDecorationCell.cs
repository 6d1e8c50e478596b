/*
 * Counts the obstacles covering one grid cell, reports when the cell first gains or finally loses
 * cover, and allows decoration only while the count is below one.
 */
using Orx.Core.Common;

namespace Orx.Core.Domain
{
    public class AntiDecorationCell
    {
        private int _count;
        public Cell Cell { get; }

        public AntiDecorationCell(Cell cell)
        {
	        Cell = cell;
        }

        /// <summary>
        /// Returns true only on the step from zero to one, so callers react once however many
        /// obstacles stack up.
        /// </summary>
        public bool AddObstacle()
        {
            _count++;
            return _count == 1;
        }

        public bool RemoveObstacle()
        {
            _count--;
            return _count == 0;
        }

        public bool CanBeDecorated()
        {
            return _count < 1;
        }
    }
}
