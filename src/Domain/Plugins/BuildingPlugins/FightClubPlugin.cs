/*
 * Lets a tile building take camps from the fight club service. It registers with the service on
 * construction and removes itself on disposal. For each camp handed to Register, it adds
 * initiative, resets the camp's units and then handles each warrior. Dead warriors, and warriors
 * already at the building's location, are disposed at once. The rest are sent to a cell offset
 * from the building centre and watched until their location equals the building's, when disposal
 * is requested through the mission messenger.
 */
using Orx.Core.Common;
using Orx.Core.GameData;
using Orx.Core.Domain.BorealProducts;
using Orx.Core.Domain.Interfaces;
using Orx.Core.Domain.Services;
using Orx.Core.GameData.Enums;
using Orx.Core.Domain.Messengers;
using Orx.Core.Common.Extensions;
using Orx.Core.GameData.Models;
using Orx.Core.Domain.Environments;

namespace Orx.Core.Domain.Plugins.BuildingPlugins
{
    public class FightClubPlugin : BaseEntity, IPlugin, Camps.ICamp, IEntityWithLocation
    {
        private readonly MissionMessenger _missionMessenger;
        private readonly FightClubService _fightClubService;
        private readonly RedrawService _redrawService;
        private readonly int _initiativeAmount;
        private readonly ITileBuilding _tileBuilding;
        private readonly Cell _unitDisposeCell;
        /// <summary>
        /// A shared offset applied once to the centre cell in the constructor to get the cell that
        /// warriors are sent to.
        /// </summary>
        private static readonly Cell _unitDisposeCellOffset = new Cell(-2, -2);


        public Point Location => _tileBuilding.Location;
        public UnityEngine.Vector2 Position => _tileBuilding.Position;
        public Cell CenterCell => _tileBuilding.CenterCell;
        /// <summary>
        /// Reports active only while the underlying building is alive.
        /// </summary>
        public bool IsActive => _tileBuilding.AliveState == Enums.AliveState.Alive;

        public FightClubPlugin(
                            PluginModel pluginModel,
                            ITileBuilding tileBuilding,
                            MissionMessenger missionMessenger,
                            FightClubService fightClubService,
                            RedrawService redrawService)
        {

            _missionMessenger = missionMessenger;
            _fightClubService = fightClubService;
            _redrawService = redrawService;
            _tileBuilding = tileBuilding;

            // int.Parse throws FormatException if the setting is not an integer, failing
            // construction.
            _initiativeAmount = int.Parse(pluginModel.Settings["InitiativeAmount"]);
            _unitDisposeCell = CenterCell + _unitDisposeCellOffset;

            _fightClubService.Register(this);
        }

        public void Register(Camps.Camp camp)
        {
            // Initiative is added once per registered camp, whatever the number of units.
            _redrawService.AddInitiative(_initiativeAmount);
            camp.ResetUnitsToDefaultBehaviour();

            foreach (var campUnit in camp.Units)
            {
                // A direct cast, so a camp unit that is not a Warrior throws InvalidCastException.
                var warrior = (Warrior)campUnit;

                // These warriors either cannot walk or have already arrived, so they get no
                // location subscription.
                if (warrior.AliveState == Enums.AliveState.Dead || warrior.Location == _tileBuilding.Location)
                {
                    RequestDispose(warrior);
                }
                else
                {
                    warrior.SendToFightClub(_unitDisposeCell, this);
                    // The handler unsubscribes itself on arrival, so each sent warrior triggers
                    // one disposal request.
                    warrior.OnLocationChanged += OnWarriorLocationChanged;
                }
            }
        }

        private void OnWarriorLocationChanged(object sender, System.EventArgs e)
        {
            var warrior = (Warrior)sender;

            if (warrior.Location == _tileBuilding.Location)
            {
                warrior.OnLocationChanged -= OnWarriorLocationChanged;
                RequestDispose(warrior);
            }
        }

        /// <summary>
        /// Disposal is not done here; it is raised as an event through the mission messenger.
        /// </summary>
        private void RequestDispose(Warrior warrior)
        {
            _missionMessenger
            .Invoke(new EventArguments.RequestDisposeOnErrorEventArgs(warrior));
        }

        protected override void Disposed()
        {
            base.Disposed();
            _fightClubService.Remove(this);
        }
    }
}
