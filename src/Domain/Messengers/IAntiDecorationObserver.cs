using System.Collections.Generic;
using Orx.Core.Common;
using Orx.Core.Domain.Interfaces;

namespace Orx.Core.Domain.Messengers
{
    /// <summary>
    /// Tracks cells that must not be decorated.
    /// </summary>
    public interface IAntiDecorationObserver
    {
        /// <summary>
        /// Keyed by cell; the dictionary is exposed directly, so changes to it show up in every
        /// reader.
        /// </summary>
        Dictionary<Cell, AntiDecorationCell> Cells { get; }

        /// <summary>
        /// Регистрирует юнита как обьекта для декорирования
        /// </summary>
        /// <param name="entity">Экземпляр юнита</param>
        void RegisterTarget(IEntityAntiDecor entity);

        /// <summary>
        /// Устраняет обьекта декорирования из регистра
        /// </summary>
        /// <param name="entity">Экземпляр юнита</param>
        void DeleteTarget(IEntityAntiDecor entity);

        /// <summary>
        /// Answers for one cell.
        /// </summary>
        bool CanBeDecorated(Cell cell);
    }
}
