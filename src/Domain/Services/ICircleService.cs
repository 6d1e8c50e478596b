/*
 * Exposes circle platforms keyed by grid point, using the Core Point alias, together with an
 * anti-decoration field model.
 */
using Orx.Core.Domain.Interfaces;
using Orx.Core.GameData.Models;
using System.Collections.Generic;
using Point = Orx.Core.Common.Point;

namespace Orx.Core.Domain.Services
{
    public interface ICircleService
    {
        Dictionary<Point, CirclePlatform> CirclePlatforms { get; }
        AntiDecorationFieldModel AntiDecorationFieldModel { get; }
    }
}
