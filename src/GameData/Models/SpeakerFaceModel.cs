/*
 * Maps a speaker face code to a prefab code; its Validate checks nothing.
 */
using System;

using Orx.Core.GameData.Interfaces;

namespace Orx.Core.GameData.Models
{
    [Serializable]
    public class SpeakerFaceModel : IEntityModel<string>
    {
        public string Code { get; set; }

        public string PrefabCode { get; set; }

        public void Validate(IGameDataManager gameDataManager)
        {
        }
    }
}
