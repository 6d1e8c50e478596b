/*
 * Named collection of vault settings; its Validate checks nothing.
 */
using System;

using Orx.Core.GameData.Interfaces;

namespace Orx.Core.GameData.Models
{
    [Serializable]
    public class VaultCollectionModel : IEntityModel
    {
        public string Code { get; set; }

        public VaultSettingsModel[] Vaults { get; set; }

        public void Validate(IGameDataManager gameDataManager)
        {
        }
    }
}
