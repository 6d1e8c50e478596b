/*
 * Shared base for wonders. It holds the wonder's model data, a fixed map position given either as
 * a corner or a point, an optional participant limit and an optional contract. Subclasses decide
 * how the bounty is shared. FinishWonder runs their DistributeBounty, then finishes the contract
 * if one is set, and then sends a wonder-finished event through the mission messenger.
 */
using Orx.Core.Common;
using Orx.Core.Domain.Blocks;
using Orx.Core.Domain.Contracts;
using Orx.Core.Domain.EventArguments;
using Orx.Core.Domain.Messengers;
using Orx.Core.Domain.Units;
using Orx.Core.GameData.Enums;
using Orx.Core.GameData.Interfaces;
using UnityEngine;

namespace Orx.Core.Domain.Wonders
{
    public abstract class BaseWonder : BaseDomainEntity, IWonder
    {
        private readonly MissionMessenger _missionMessenger;
        private readonly IWonderModel _wonderModel;
        private readonly StaticPositionBlock _staticPositionBlock;
        private IContract _contract;
        public abstract System.Collections.Generic.HashSet<IBorealUnit> Participants { get; }

        public Point Location => _staticPositionBlock.Location;
        public Vector2 Position => _staticPositionBlock.Position;
        public Cell CenterCell => _staticPositionBlock.Cell;
        public string TitleTranslation => _wonderModel.TitleTranslation;
        public string DescriptionTranslation => _wonderModel.DescriptionTranslation;
        public WonderType Type => _wonderModel.Type;
        public int Bounty => _wonderModel.Bounty;
        public IContract Contract => _contract;

        /// <summary>
        /// The private constructor runs first and sets the messenger, model and limit. This body
        /// then builds the position block from the corner.
        /// </summary>
        protected BaseWonder(IWonderModel wonderModel, Corner corner, MissionMessenger missionMessenger, int? participantsLimit) : this(EntityType.Wonder, wonderModel, missionMessenger, participantsLimit)
        {
            _staticPositionBlock = new StaticPositionBlock(corner);
        }
        
        protected BaseWonder(IWonderModel wonderModel, Point location, MissionMessenger missionMessenger, int? participantsLimit) : this(EntityType.Wonder, wonderModel, missionMessenger, participantsLimit)
        {
            _staticPositionBlock = new StaticPositionBlock(location);
        }

        private BaseWonder(EntityType entityType, IWonderModel wonderModel, MissionMessenger missionMessenger, int? participantsLimit) : base(entityType)
        {
            _missionMessenger = missionMessenger;
            _wonderModel = wonderModel;
            ParticipantsLimit = participantsLimit;
        }

        /// <summary>
        /// Null means no limit. The attack base passes null, and the reservable base passes one.
        /// </summary>
        public int? ParticipantsLimit { get; }

        public void SetContract(IContract contract)
        {
            // The contract is stored before ContractAdded runs, so an override can already read
            // Contract.
            _contract = contract;
            ContractAdded(contract);
        }

        /// <summary>
        /// Hook for subclasses. It does nothing by default.
        /// </summary>
        protected virtual void ContractAdded(IContract contract)
        {
        }
        
        protected void FinishWonder()
        {
            // The bounty is handed out before the contract finishes and before listeners hear that
            // the wonder has finished.
            DistributeBounty();
            _contract?.Finish();
            _missionMessenger.Invoke(new WonderFinishedEventArgs(this));
        }

        protected abstract void DistributeBounty();
    }
}
