using System;
using Orx.Core.Common;
using Orx.Core.Domain.Interfaces;
using Orx.Core.Domain.Messengers;
using Orx.Core.Domain.Services;
using Orx.Core.Extensions;
using Orx.Core.GameData;
using Orx.Core.GameData.Enums;
using Orx.Core.GameData.Models;

namespace Orx.Core.Domain
{
    /// <summary>
    /// A road tile. Its open sides are the model's sides turned by the building's rotation.
    /// </summary>
    public class RoadPart : StructurePart<Road>, IRoadPart, IEntityWithZoneRange
    {
        private readonly Direction[] _sides;
        /// <summary>
        /// Read on every access, so this reflects changes made later.
        /// </summary>
        public int ZoneRange => AttributeBlock.GetAttributeValue<int>(AttributeEnum.ZoneRange);
        public Direction[] Sides => _sides;

        public event EventHandler OnZoneRangeChanged;

        public RoadPart(Point location,
            TileBuilding tileBuilding,
            IGameDataManager gameDataManager,
            IObstacleObserver obstacleObserver,
            MissionStatisticService missionStatisticService,
            MissionMessenger missionMessenger,
            IPerkService perkService,
            IDamageForwardService damageForwardService,
            ChainHitService chainHitService,
            IAntiDecorationObserver antiDecorationObserver,
            IDeathObserver deathObserver
            ) : base(
        EntityType.RoadPart,
        location,
        tileBuilding,
        PerkTarget.Road,
        gameDataManager,
        obstacleObserver,
        missionStatisticService,
        missionMessenger,
        perkService,
        damageForwardService,
        chainHitService,
        antiDecorationObserver,
        deathObserver)
        {
            _sides = tileBuilding.Rotation.RotateDirections(BuildingModel.Sides);
        }

        /// <summary>
        /// Lets the base handle the change first, then raises OnZoneRangeChanged, so listeners read
        /// the new ZoneRange.
        /// </summary>
        public override void AttributeIntegerValueChanged(AttributeEnum attributeCode, int newValue, int oldValue)
        {
            base.AttributeIntegerValueChanged(attributeCode, newValue, oldValue);
            if (attributeCode == AttributeEnum.ZoneRange)
                OnZoneRangeChanged?.Invoke(this, EventArgs.Empty);
        }
    }
}
