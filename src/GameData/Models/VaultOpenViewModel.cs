/*
 * Vault opening view definition with start, end and lines images; its Validate checks nothing.
 */
using System;

using Orx.Core.GameData.Interfaces;

namespace Orx.Core.GameData.Models
{
    [Serializable]
    public class VaultOpenViewModel : IEntityModel<string>
    {
        public string Code { get; set; }

        public string OpenStartImage { get; set; }

        public string OpenEndImage { get; set; }

        public string LinesImage { get; set; }

        public void Validate(IGameDataManager gameDataManager)
        {
        }
    }
}
