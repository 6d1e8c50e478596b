/*
 * Builds caravan states on demand, and every getter returns a new instance. Each state receives
 * the shared context and this factory, so it can ask for its successor. The active and alive
 * requests resolve through the unit's IsLoaded flag. Every other state is created directly without
 * checks.
 */
using Orx.Core.Domain.Interfaces.StateFactories;
using Orx.Core.Domain.Units.Caravan.States;

namespace Orx.Core.Domain.Units.Caravan
{
    public class CaravanUnitStateFactory : IBaseAliveStateFactory<ICaravanUnitState>, IBaseActiveStateFactory<ICaravanUnitState>, IBaseDeadStateFactory<ICaravanUnitState>, IBaseStunnedStateFactory<ICaravanUnitState>, IBaseWaitingToResurrectStateFactory<ICaravanUnitState>
    {
        private readonly CaravanUnitStateContext _context;


        public CaravanUnitStateFactory(CaravanUnitStateContext context)
        {
            _context = context;
        }
        

        #region InitialState

        public ICaravanUnitState GetInitialState()
        {
            // The initial state does not consult IsLoaded and always begins the loading leg.
            return new CaravanMovingToLoadState(_context, this);
        }

        #endregion
        
        
        #region Dead

        public ICaravanUnitState GetDeadState()
        {
            return new CaravanDeadState(_context, this);
        }

        #endregion

        
        #region WaitingToResurrect

        public ICaravanUnitState GetWaitingToResurrectState()
        {
            return new CaravanWaitingToResurrectState(_context, this);
        }

        #endregion

        
        #region Active

        public ICaravanUnitState GetActiveState()
        {
            // Chooses the leg from IsLoaded at the moment of the call. True yields the
            // moving-to-unload state, and false yields the moving-to-load state.
            return _context.Entity.IsLoaded ? GetMovingToUnloadState() : GetMovingToLoadState();
        }
        
        #endregion


        #region Stunned

        public ICaravanUnitState GetStunnedState()
        {
            return new CaravanStunnedState(_context, this);
        }

        #endregion
        
        
        #region Alive

        public ICaravanUnitState GetAliveState()
        {
            // There is no separate alive state: it resolves to the active leg, and stun is not
            // considered here.
            return GetActiveState();
        }

        #endregion


        #region Active (Destination reached)

        /// <summary>
        /// These builders check nothing about the caravan's position or load, so the calling state
        /// must decide when a destination has been reached.
        /// </summary>
        public ICaravanUnitState GetWaitingToLoadState()
        {
            return new CaravanWaitingToLoadState(_context, this);
        }

        public ICaravanUnitState GetMovingToLoadState()
        {
            return new CaravanMovingToLoadState(_context, this);
        }

        public ICaravanUnitState GetWaitingToUnloadState()
        {
            return new CaravanWaitingToUnloadState(_context, this);
        }

        public ICaravanUnitState GetMovingToUnloadState()
        {
            return new CaravanMovingToUnloadState(_context, this);
        }

        public ICaravanUnitState GetUnloadingState()
        {
            return new CaravanUnloadingState(_context, this);
        }

        public ICaravanUnitState GetNoPathState()
        {
            return new CaravanNoPathState(_context, this);
        }

        #endregion
    }
}
