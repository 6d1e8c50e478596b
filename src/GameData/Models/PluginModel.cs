/*
 * Describes a plugin with a type, an image, translation strings and a free-form map of string
 * settings. Validate checks that the settings each plugin type reads are present. For numeric
 * settings, it also checks that they parse as integers. Problems are only written to Unity's error
 * log, so loading carries on. Types not named in the switch pass without any check.
 */
using System;
using System.Collections.Generic;
using Orx.Core.GameData.Enums;
using Orx.Core.GameData.Interfaces;
using UnityEngine;

namespace Orx.Core.GameData.Models
{
  [Serializable]
  public class PluginModel : IEntityModel
  {
    public string Code { get; set; }

    public PluginType Type { get; set; }
    
    public string Image { get; set; }

    public string TitleTranslation { get; set; }

    public string DescriptionTranslation { get; set; }

    public Dictionary<string, string> Settings { get; set; }

    public void Validate(IGameDataManager gameDataManager)
    {
      switch (Type)
      {
        case PluginType.Holiday:
          // Without a settings map no key can be checked. Each case that reads settings therefore
          // logs once and stops at this point.
          if (Settings == null)
          {
            Debug.LogError($"{GetType().Name} '{Type}' - 'Settings' field is missing!");
            return;
          }

          if (!Settings.ContainsKey("PerkTemplateCode"))
          {
            Debug.LogError($"{GetType().Name} '{Type}' - 'Settings.PerkTemplateCode' field is missing!");
            return;
          }
          
          break;

        case PluginType.HolidayEmpower:
          if (Settings == null)
          {
            Debug.LogError($"{GetType().Name} '{Type}' - 'Settings' field is missing!");
            return;
          }

          if (Settings.TryGetValue("AdditionalHolidayPower", out string powerString))
          {
            // The value must parse as an int: "5" passes, while "5.5" or "five" is logged as
            // invalid.
            if (int.TryParse(powerString, out _)) break;

            Debug.LogError($"{GetType().Name} '{Type}' - 'Settings.AdditionalHolidayPower' has invalid value {powerString}!");
          }
          else
          {
            Debug.LogError($"{GetType().Name} '{Type}' - 'Settings.AdditionalHolidayPower' field is missing!");
          }
          
          break;

        case PluginType.ApplyBuffToOrxOverTime:
          if (Settings == null)
          {
            Debug.LogError($"{GetType().Name} '{Type}' - 'Settings' field is missing!");
            return;
          }

          if (!Settings.ContainsKey("BuffCode"))
          {
            Debug.LogError($"{GetType().Name} '{Type}' - 'Settings.BuffCode' field is missing!");
          }

          break;
        
        case PluginType.GoldForTileDeploy:
          if (Settings == null)
          {
            Debug.LogError($"{GetType().Name} '{Type}' - 'Settings' field is missing!");
            return;
          }

          // A bad Range is logged without returning, so a bad Range and a bad GoldPerTile are both
          // reported in the same pass.
          if (!Settings.ContainsKey("Range"))
          {
            Debug.LogError($"{GetType().Name} '{Type}' - 'Settings.Range' field is missing!");
          }
          else if (!int.TryParse(Settings["Range"], out _))
          {
            Debug.LogError($"{GetType().Name} '{Type}' - 'Settings.Range' has invalid value {Settings["Range"]}!");
          }
          
          if (!Settings.ContainsKey("GoldPerTile"))
          {
            Debug.LogError($"{GetType().Name} '{Type}' - 'Settings.GoldPerTile' field is missing!");
            // This return only ends the method early; nothing runs after the switch, so it acts
            // like break.
            return;
          }

          if (!int.TryParse(Settings["GoldPerTile"], out _))
          {
            Debug.LogError($"{GetType().Name} '{Type}' - 'Settings.GoldPerTile' has invalid value {Settings["GoldPerTile"]}!");
          }
          
          break;

        // This type has no required settings.
        case PluginType.FreeItemForWaveDefeat:
          break;

        // An undefined type is always reported.
        case PluginType.Undefined:
          Debug.LogError($"{GetType().Name} '{Type}' - Field 'Code' is INVALID!");
          return;
      }
    }
  }
}
