/*
 * Creates the soil layer of one tile from a soil model and a fill type. It picks a random image
 * variant for the rotation. If the fill part names an obstacle, it creates that obstacle and
 * registers with the obstacle and anti-decoration observers. The constructor announces the soil to
 * the mission messenger last, after all setup. Destroy undoes the registrations and sends a
 * removal event.
 */
using Orx.Core.Common.Extensions;
using UnityEngine;
using System;
using Orx.Core.Common;
using Orx.Core.Domain.Extensions;
using Orx.Core.Domain.Interfaces;
using Orx.Core.Domain.Messengers;
using Orx.Core.Domain.Obstacles;
using Orx.Core.Extensions;
using Orx.Core.GameData;
using Orx.Core.GameData.Enums;
using Orx.Core.GameData.Models;
using Orx.Core.Helpers;
using Orx.Core.Domain.EventArguments;

namespace Orx.Core.Domain
{
    public class TileSoil : BaseDomainEntity, ITileEntityWithObstacle, IEntityAntiDecor
    {
        private readonly ObstacleObserver _obstacleObserver;
        private readonly MissionMessenger _missionMessenger;
        private readonly IAntiDecorationObserver _antiDecorationObserver;

        public Point Location { get; }
        public Vector2 Position => Location.ToV2();
        public Cell CenterCell => Obstacle.CenterCell;

        public string TitleTranslation { get; }
        public string DescriptionTranslation { get; }

        public string ImageDark { get; }
        public string ImageLight { get; }
        public IObstacle Obstacle { get; }
        public string SortingLayerName { get; }
        public int SortingOrder { get; }
        public bool AvoidPlayerTile { get; }
        public string SoilCode { get; }
        public string AtlasName { get; }
        public SoilFillType SoilFillType { get; }

        public Cell[] ObstacleCells => Obstacle?.Cells;

        /// <summary>
        /// The soil counts as an obstacle for both of these checks no matter which obstacle it
        /// holds.
        /// </summary>
        public bool IsObstacleForBoreal => true;
        public bool IsObstacleForApproachingOrx => true;

        public Cell[] AntiDecorationCells => Obstacle?.Cells;

        public TileSoil(Point location,
            Rotation rotation,
            SoilModel soilModel,
            SoilFillType soilFillType,
            IGameDataManager gameDataManager,
            ObstacleObserver obstacleObserver,
            MissionMessenger missionMessenger,
            IAntiDecorationObserver antiDecorationObserver) : base(EntityType.TileSoil)
        {
            this._obstacleObserver = obstacleObserver;
            this._missionMessenger = missionMessenger;

            this._antiDecorationObserver = antiDecorationObserver;


            // Depends only on whether the model defines a range; the range value is not kept.
            this.AvoidPlayerTile = soilModel.AvoidPlayerTileRange.HasValue;


            // A fill type with no matching part is a data error and stops construction.
            if (!soilModel.Parts.TryGetValue(soilFillType, out SoilPartModel soilPartModel))
                throw new NotSupportedException($"Soil {soilModel.Code} on {location}: The given key {soilFillType} was not present in the dictionary soilModel.Parts");
      
            this.Location = location;
            this.SortingLayerName = soilModel.SortingLayerName;
            this.SortingOrder = soilModel.SortingOrder;

            this.SoilCode = soilModel.Code;

            this.AtlasName = soilModel.AtlasName;

            this.SoilFillType = soilFillType;

            this.TitleTranslation = soilModel.TitleTranslation;
            this.DescriptionTranslation = soilModel.DescriptionTranslation;

            // One random index picks both the dark and light images, so the two stay the same
            // variant. Light images are optional.
            var rnd = RandomHelper.TrueRnd.Next(soilPartModel.DarkImages[rotation].Length);
            this.ImageDark = soilPartModel.DarkImages[rotation][rnd];
            this.ImageLight = soilPartModel.LightImages?[rotation][rnd];

            // Only fill parts that name an obstacle create one; with Undefined, Obstacle stays
            // null and no observer is told.
            if (soilPartModel.ObstacleCode != ObstacleCode.Undefined)
            {
                if (gameDataManager.Obstacles.TryGetItem(soilPartModel.ObstacleCode, out ObstacleModel obstacleModel))
                {
                    Obstacle = new Obstacle(location, rotation.Rotate(soilPartModel.ObstacleRotationIndex), obstacleModel);
                    // Registered with both observers only when an obstacle exists, which matches
                    // the null check in Destroy.
                    obstacleObserver.RegisterTarget(this);
                    antiDecorationObserver.RegisterTarget(this);
                }
                else
                    throw new NotSupportedException($"Invalid ObstacleCode {soilPartModel.ObstacleCode}!");
            }


            this._missionMessenger.TileSoilAdded(this);
        }

        public void Destroy()
        {
            // Unregisters only what the constructor registered; the removal event is sent either
            // way.
            if (Obstacle != null)
            {
                this._obstacleObserver.DeleteTarget(this);
                this._antiDecorationObserver.DeleteTarget(this);
            }

            this._missionMessenger.Invoke<TileSoilRemovedEventArgs>(new TileSoilRemovedEventArgs(this));
        }
    }
}
