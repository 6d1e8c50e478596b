/*
 * Copies every field of a weather model into get-only properties, so the weather can be used as
 * IWeatherData.
 */
using System;
using System.Collections.Generic;
using Orx.Core.GameData.Enums;
using Orx.Core.GameData.Models;
using Orx.Core.GameData.Models.Data;

namespace Orx.Core.Domain
{
    public class Weather : IWeatherData
    {
        public string Code { get; }
        public string TitleTranslation { get; }
        public string DescriptionTranslation { get; }
        public string Image { get; }
        public WeatherType Type { get; }
        public string[] MissionPerkCodes { get; }
        public WeatherIntensity Intensity { get; }
        public Guid SoundEventId { get; }
        public Dictionary<ElementCode, int> Elements { get; }
        public Dictionary<string, string> Settings { get; }

        public Weather(WeatherModel weatherModel)
        {
            this.Code = weatherModel.Code;
            this.TitleTranslation = weatherModel.TitleTranslation;
            this.DescriptionTranslation = weatherModel.DescriptionTranslation;
            this.Image = weatherModel.Image;
            this.Type = weatherModel.Type;
            this.MissionPerkCodes = weatherModel.MissionPerkCodes;
            this.Intensity = weatherModel.Intensity;
            this.SoundEventId = weatherModel.SoundEventId;
            // The arrays and dictionaries are assigned by reference, not copied, so a change made
            // through either the model or this object is seen by both.
            this.Elements = weatherModel.Elements;
            this.Settings = weatherModel.Settings;
        }
    }
}
