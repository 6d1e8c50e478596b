/*
 * Describes a string-coded wonder with texts, a cooldown icon, a wonder type, a bounty amount and
 * free-form string settings.
 */
using System.Collections.Generic;
using Orx.Core.GameData.Enums;

namespace Orx.Core.GameData.Interfaces {
    public interface IWonderModel : IEntityModel, IEntityModel<string> {
        string TitleTranslation { get; }
        string DescriptionTranslation { get; }
        string CooldownIcon { get; }
        WonderType Type { get; }
        int Bounty { get; }
        Dictionary<string, string> Settings { get; }
    }
}
