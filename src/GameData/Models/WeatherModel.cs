/*
 * Holds serializable weather data: its translations, type and intensity, element amounts,
 * restricted acts, mission perks, a sound event and free-form settings. Validation only logs and
 * never stops loading.
 */
using System;
using System.Collections.Generic;
using Orx.Core.GameData.Enums;
using Orx.Core.GameData.Interfaces;
using Orx.Core.GameData.Models.Data;
using UnityEngine;

namespace Orx.Core.GameData.Models
{
  [Serializable]
  public class WeatherModel : IEntityModel<string>, IWeatherData
  {
    public string Code { get; set; }
    public string TitleTranslation { get; set; }
    public string DescriptionTranslation { get; set; }
    public string Image { get; set; }
    public WeatherType Type { get; set; }
    public WeatherIntensity Intensity { get; set; }
    public Dictionary<ElementCode, int> Elements { get; set; }
    public int[] RestrictedActs { get; set; }
    public string[] MissionPerkCodes { get; set; }
    public Guid SoundEventId { get; set; }
    public Dictionary<string, string> Settings { get; set; }
    public string AnswerActionDescriptionTranslation { get; set; }

    public void Validate(IGameDataManager gameDataManager)
    {
      // Only clear weather may leave intensity undefined, and every other type gets an error
      // logged.
      if (Type != WeatherType.Clear && Intensity == WeatherIntensity.Undefined)
      {
        Debug.LogError($"{GetType().Name} - {Code}: Intensity is EMPTY! Fill Intensity to continue!");
      }
    }
  }
}
