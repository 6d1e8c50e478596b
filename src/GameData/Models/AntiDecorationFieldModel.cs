using System;
using Orx.Core.GameData.Interfaces;
using UnityEngine;

namespace Orx.Core.GameData.Models
{
    /// <summary>
    /// Defines appearance of antideco field decal and decorations on it.
    /// Specify cells as matrix of numbers in yaml
    /// </summary>
    [Serializable]
    public class AntiDecorationFieldModel : IEntityModel
    {
        /// <summary>
        /// Unique name
        /// </summary>
        public string Code { get; set; }
        
        /// <summary>
        /// Number of non-empty cells specified in yaml map. From 1 to 25.
        /// </summary>
        public int CellCount { get; set; }
        
        /// <summary>
        /// Matrix of cells 5x5.
        /// </summary>
        public int[][] Cells { get; set; }
        
        /// <summary>
        /// Performs basic validation on model structure.
        /// </summary>
        public void Validate(IGameDataManager gameDataManager)
        {
            // Logs without returning, so a missing matrix still goes on to the count check.
            if (Cells == null)
            {
                Debug.LogError(GetType().Name + ": Cells is NULL!");
            }

            // The count must lie within 1 to 25, the cells of a 5x5 matrix; the matrix itself is
            // not counted to confirm it.
            if (CellCount < 1 || CellCount > 25)
            {
                Debug.LogError(GetType().Name + ": Invalid CellCount!");
            }
        }
    }
}
