/*
 * Serializable bullet data: its code and its storage count.
 */
using System;

namespace Orx.Core.GameData.Models
{
    [Serializable]
    public class BulletModel
    {
        public string Code { get; set; }
        public int StorageCount { get; set; }
    }
}
