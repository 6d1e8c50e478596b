/*
 * Holds the circle platforms keyed by grid point, together with an anti-decoration field model.
 * That model is looked up once by a fixed code when the service is built.
 */
using Orx.Core.Common;
using Orx.Core.Common.Extensions;
using Orx.Core.GameData;
using Orx.Core.GameData.Enums;
using Orx.Core.GameData.Models;
using System.Collections.Generic;

namespace Orx.Core.Domain.Services
{
    public class CircleService : ICircleService
    {
        private const string CirclePlatformAntiDecorationFieldCode = "anti_decoration_field_full_circle";

        public AntiDecorationFieldModel AntiDecorationFieldModel { get; }
        public Dictionary<Point, CirclePlatform> CirclePlatforms { get; } = new Dictionary<Point, CirclePlatform>();

        public CircleService(IGameDataManager gameDataManager)
        {
            // Fetched once here, so every reader of the property shares the same model instance.
            AntiDecorationFieldModel = gameDataManager.AntiDecorationFields.GetItem(CirclePlatformAntiDecorationFieldCode);
        }
    }
}
