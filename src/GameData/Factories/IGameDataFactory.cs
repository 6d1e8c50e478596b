/*
 * Contract for a store of game data entities keyed by code type TC. It offers lookup and existence
 * checks by code, validation, and a localization cache reset.
 */
using System.Collections.Generic;
using Orx.Core.GameData.Interfaces;
using Orx.Core.GameData.Models;

namespace Orx.Core.GameData.Factories {
    public interface IGameDataFactory<T, TC> where T : IEntityModel<TC> {
        IEnumerable<T> Values { get; }
        Dictionary<TC, T> Items { get; }
        T GetItem(TC code);
        bool HasItem(TC code);
        void Validate(IGameDataManager gameDataManager);
        bool TryGetItem(TC code, out T item);
        void ResetLocalizationCache(GameDataModel gameDataModel);
    }
}
