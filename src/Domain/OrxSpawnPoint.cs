/*
 * Resolves a spawn point's main clan collection, and an optional support collection, from game
 * data. Each becomes spawn info holding wave numbers, trojan numbers and the per-element orx map.
 */
using System.Collections.Generic;
using Orx.Core.Common;
using Orx.Core.GameData;
using Orx.Core.GameData.Enums;
using Orx.Core.GameData.Models;

namespace Orx.Core.Domain
{
    /// <summary>
    /// Holds the model's own arrays and dictionary, not copies; OrxNumbers is taken from the
    /// collection's Waves.
    /// </summary>
    public class OrxClanSpawnInfo
    {
        public string OrxClanCode { get; }
        public int[] OrxNumbers { get; }
        public int[] OrxTrojanNumbers { get; }
        /// <summary>
        /// Keyed by ElementCode; the values are strings taken from the clan model.
        /// </summary>
        public Dictionary<ElementCode, string> Orx { get; }
        
        public OrxClanSpawnInfo(OrxClanCollectionModel orxClanCollectionModel, OrxClanModel orxClanModel)
        {
            OrxClanCode = orxClanCollectionModel.OrxClanCode;
            OrxNumbers = orxClanCollectionModel.Waves;
            OrxTrojanNumbers = orxClanCollectionModel.OrxTrojanNumbers;
            Orx = orxClanModel.Orx;
        }
    }
    
    public class OrxSpawnPoint
    {
        public Point Location { get; }
        public OrxClanSpawnInfo OrxClanSpawnInfo { get; }
        public OrxClanSpawnInfo SupportOrxClanSpawnInfo { get; }
        
        public OrxSpawnPoint(Point location, string orxClanCollectionCode, string supportOrxClanCollectionCode, IGameDataManager gameDataManager)
        {
            Location = location;
            // Both lookups run once here, and the clan is found through the collection's
            // OrxClanCode.
            OrxClanCollectionModel orxClanCollectionModel = gameDataManager.OrxClanCollections.Items[orxClanCollectionCode];
            OrxClanModel orxClanModel = gameDataManager.OrxClans.GetItem(orxClanCollectionModel.OrxClanCode);
            OrxClanSpawnInfo = new OrxClanSpawnInfo(orxClanCollectionModel, orxClanModel);
            
            // A null or empty support code leaves SupportOrxClanSpawnInfo null; otherwise it is
            // resolved the same way as the main clan.
            if (!string.IsNullOrEmpty(supportOrxClanCollectionCode))
            {
                OrxClanCollectionModel supportOrxClanCollectionModel = gameDataManager.OrxClanCollections.Items[supportOrxClanCollectionCode];
                OrxClanModel supportOrxClanModel = gameDataManager.OrxClans.GetItem(supportOrxClanCollectionModel.OrxClanCode);
                SupportOrxClanSpawnInfo = new OrxClanSpawnInfo(supportOrxClanCollectionModel, supportOrxClanModel);
            }
        }
    }
}
