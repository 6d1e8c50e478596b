/*
 * Turns a list of parsed models into a lookup keyed by code. As each model is added, it runs that
 * model's optional precalculation, localization-cache reset and validation against the shared game
 * data model. Lookups come in two forms: one throws with the model type and source file in the
 * message, the other does not throw. The cache reset and validation can be run again later over
 * every stored item.
 */
using System;
using System.Collections.Generic;
using Orx.Core.GameData.Enums;
using Orx.Core.GameData.Interfaces;
using Orx.Core.GameData.Models;
using Orx.Core.Utils;

namespace Orx.Core.GameData.Factories
{
    public class BaseGameDataFactory<T, TCode> : IGameDataFactory<T, TCode> where T : class, IEntityModel<TCode>
    {
        /// <summary>
        /// Kept only to name the source in the not-found message of GetItem.
        /// </summary>
        private readonly string _sourceFile;
        public Dictionary<TCode, T> Items { get; } = new Dictionary<TCode, T>();
        public IEnumerable<T> Values => Items.Values;

        /// <summary>
        /// Reads parsed YAML list and adds it to items list
        /// </summary>
        /// <param name="items">Parsed yaml list</param>
        /// <param name="gameDataModel"></param>
        /// <param name="sourceFile"></param>
        public BaseGameDataFactory(IEnumerable<T> items, GameDataModel gameDataModel, string sourceFile)
        {
            _sourceFile = sourceFile;
            // Each item is fully processed before the next one is added, so an item's hooks run
            // while later items are not yet in Items.
            foreach (var item in items)
            {
                // Dictionary.Add throws on a duplicate or null code, which aborts construction.
                Items.Add(item.Code, item);
                
                if (item is IModelWithPrecalculate precalculatable)
                {
                    precalculatable.Precalculate(gameDataModel);
                }

                if (item is IModelWithLocalizationCache localizationCacheHolder)
                {
                    localizationCacheHolder.ResetLocalizationCache(gameDataModel);
                }
                
                // Only validation failures are caught. They are logged by message alone and the
                // item stays in Items. A throw from Precalculate or ResetLocalizationCache still
                // propagates.
                try
                {
                    if (item is IModelWithValidate validatable)
                    {
                        validatable.Validate(gameDataModel);
                    }
                }
                catch (Exception e)
                {
                    UnityConsole.LogError(e.Message);
                }
            }
        }

        /// <summary>
        /// Returns item with selected code
        /// </summary>
        /// <param name="code">Item code</param>
        /// <returns></returns>
        public T GetItem(TCode code)
        {
            // For a value-type TCode this test is always false.
            if (code == null)
            {
                throw new NullReferenceException($"GameDataFactory-{typeof(T).Name}: Item code can't be NULL!");
            }

            try
            {
                return Items[code];
            }
            catch (KeyNotFoundException)
            {
                // Rethrown so the message carries the model type and the source file.
                throw new KeyNotFoundException(
                    $"GameDataFactory-{typeof(T).Name}: Item with code {code} is not found in {_sourceFile}!");
            }
        }
        /// <summary>
        /// Returns item with selected code
        /// </summary>
        /// <param name="code">Item code</param>
        /// <returns></returns>
        public bool TryGetItem(TCode code, out T item)
        {
            // Returns before the dictionary is touched, because a null key would make TryGetValue
            // throw ArgumentNullException.
            if (code == null)
            {
                item = null;
                return false;
            }

            return Items.TryGetValue(code, out item);
        }

        public void ResetLocalizationCache(GameDataModel gameDataModel)
        {
            foreach (var item in Values)
            {
                if (item is IModelWithLocalizationCache itemWithCache)
                {
                    itemWithCache.ResetLocalizationCache(gameDataModel);
                }
            }
        }

        public bool HasItem(TCode code)
        {
            // There is no null guard here, so a null code throws from ContainsKey.
            return Items.ContainsKey(code);
        }

        public void Validate(IGameDataManager gameDataManager)
        {
            // Unlike in the constructor, an exception from an item's Validate is not caught here
            // and stops the loop.
            foreach (var item in Items.Values)
            {
                item.Validate(gameDataManager);
            }
        }
    }
}
