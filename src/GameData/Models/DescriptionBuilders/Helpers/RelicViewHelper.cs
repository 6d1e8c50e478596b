/*
 * Formats a relic's description as a circle multiplier line, optionally followed by a perk line.
 * One overload takes a live relic and reads its perk from it. The other takes relic data with a
 * separately resolved perk. Both pass through the same inner formatter.
 */
using System;
using System.Text;
using Orx.Core.Domain;
using Orx.Core.Domain.Relics;
using Orx.Core.GameData.Interfaces;
using Orx.Core.LocalizationData;
using SceneMain.Helpers;

namespace Orx.Core.GameData.Models.DescriptionBuilders.Helpers
{
  public static class RelicViewHelper
  {
    public static string GetDescription(IRelic relic)
    {
      return GetDescriptionInner(relic.CirclePerkMultiplier, relic.Perk == null ? string.Empty : PerkViewHelper.GetPerkFormattedDescription(relic.Perk));
    }

    public static string GetDescription(RelicModel relic, IPerkData relicPerkModel)
    {
      // A missing perk becomes null here and an empty string in the other overload, and the inner
      // method handles both the same way.
      var perkFormattedDescription = relicPerkModel != null ? PerkViewHelper.GetPerkFormattedDescription(relicPerkModel) : null;
      return GetDescriptionInner(relic.CirclePerkMultiplier, perkFormattedDescription);
    }

    private static string GetDescriptionInner(float circlePerkMultiplier, string perkFormattedDescription)
    {
      string text;
      // With no perk text the result is only the multiplier line, with no newline.
      if (string.IsNullOrEmpty(perkFormattedDescription))
      {
        text = GetMultiplierDescription(circlePerkMultiplier);
      }
      else
      {
        var stringBuilder = new StringBuilder();
        stringBuilder.AppendLine(GetMultiplierDescription(circlePerkMultiplier));
        stringBuilder.AppendLine(perkFormattedDescription);
        // TrimEnd with an empty array trims trailing whitespace, which drops the newline
        // AppendLine added.
        text = stringBuilder.ToString().TrimEnd(Array.Empty<char>());
      }

      return text;
    }

    private static string GetMultiplierDescription(float circlePerkMultiplier)
    {
      var translation = LocalizationDataManager.Translate("CircleEffectMultiplier");
      // The translation is used as a format string with the multiplier as argument zero, formatted
      // in the current culture. It must hold valid placeholders or string.Format throws.
      return string.Format(translation, circlePerkMultiplier);
    }
  }
}
