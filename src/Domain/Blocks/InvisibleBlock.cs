/*
 * Tracks whether an entity is invisible by combining stealth, stun, taunt, state and fog flags
 * with a reveal override. Hiding needs stealth, no stun, no taunt and a state that supports
 * invisibility, and invisibility is hiding while not revealed. The change callback fires only when
 * IsInvisible actually flips, and the entity is registered with or removed from the reveal
 * observer as its hiding and fog flags change. Dispose removes the entity from the observer.
 */
using Orx.Core.Domain.Interfaces;
using Orx.Core.Domain.Messengers;
using Orx.Core.GameData.Enums;
using System;

namespace Orx.Core.Domain.Blocks
{
    public class InvisibleBlock : IDisposable
    {
        private readonly RevealObserver _revealObserver;
        private readonly Action _invisibleChangedAction;
        private readonly IInvisibleEntity _entity;

        private bool _hasStealth;
        private bool _isStunned;
        private bool _isTaunt;
        private bool _stateSupportInvisibility;
        private bool _isFogged;
        private bool _isRevealed;
        private bool _isInvisible;
        private bool _isHiding;
        private bool _isInObserver;

        public bool IsInvisible
        {
            get => this._isInvisible;
            private set
            {
                if (this._isInvisible != value)
                {
                    this._isInvisible = value;
                    this._invisibleChangedAction();
                }
            }
        }

        public bool IsRevealed => this._isRevealed;

        private bool IsInObserver
        {
            set
            {
                if (this._isInObserver != value)
                {
                    this._isInObserver = value;
                    if (this._isInObserver)
                    {
                        this._revealObserver.RegisterInvisibleEntity(this._entity);
                    }
                    else
                    {
                        this._revealObserver.DeleteInvisibleEntity(this._entity);
                    }
                }
            }
        }

        /// <summary>
        /// Flags are stored before RecalculateIsHiding runs; because _isHiding starts false, an
        /// entity that hides from the start turns invisible and registers here, firing the callback
        /// once during construction.
        /// </summary>
        public InvisibleBlock(bool hasStealth, bool isStunned, bool isTaunt, bool stateSupportInvisibility, bool isFogged, IInvisibleEntity entity, RevealObserver revealObserver, Action invisibleChangedAction)
        {
            this._hasStealth = hasStealth;
            this._isStunned = isStunned;
            this._isTaunt = isTaunt;
            this._stateSupportInvisibility = stateSupportInvisibility;
            this._isFogged = isFogged;
            this._entity = entity;
            this._revealObserver = revealObserver;
            this._invisibleChangedAction = invisibleChangedAction;
            this.RecalculateIsHiding();
        }

        /// <summary>
        /// Returns true only on the first reveal; later calls do nothing until CancelReveal.
        /// Revealing forces visibility but leaves observer registration as it is.
        /// </summary>
        public bool TryReveal()
        {
            if (!this._isRevealed)
            {
                this._isRevealed = true;
                this.IsInvisible = false;
                return true;
            }
            return false;
        }

        public void CancelReveal()
        {
            if (this._isRevealed)
            {
                this._isRevealed = false;
                // Visibility falls back to the hiding flag, so an entity that stopped hiding while
                // revealed stays visible.
                this.IsInvisible = this._isHiding;
            }
        }

        public void OnStateChanged(bool stateSupportInvisibility)
        {
            this._stateSupportInvisibility = stateSupportInvisibility;
            this.RecalculateIsHiding();
        }

        public void OnIsFoggedChanged(bool isFogged)
        {
            this._isFogged = isFogged;
            // Entering fog sets visibility from the hiding flag alone, so a hiding entity turns
            // invisible even if _isRevealed is still true; leaving fog keeps the current
            // visibility.
            if (isFogged)
            {
                this.IsInvisible = this._isHiding;
            }
            // A hiding entity joins the observer outside fog and leaves it inside fog.
            this.IsInObserver = this._isHiding && !this._isFogged;
        }

        public void OnAttributeBoolValueChanged(AttributeEnum attributeCode, bool newValue)
        {
            // Other attribute codes change no flag, so the recalculation below then changes
            // nothing.
            switch (attributeCode)
            {
                case AttributeEnum.Stealth:
                    this._hasStealth = newValue;
                    break;
                case AttributeEnum.Taunt:
                    this._isTaunt = newValue;
                    break;
                case AttributeEnum.Stunned:
                    this._isStunned = newValue;
                    break;
            }

            this.RecalculateIsHiding();
        }

        private void RecalculateIsHiding()
        {
            var isHiding = this._hasStealth && !this._isStunned && !this._isTaunt && this._stateSupportInvisibility;
            // Derived values move only when hiding flips, so repeated calls with the same inputs
            // fire no callback. Example: stealth true, stunned false, taunt false, state true
            // gives hiding true, and the entity is invisible unless revealed.
            if (this._isHiding != isHiding)
            {
                this._isHiding = isHiding;
                this.IsInvisible = isHiding && !this._isRevealed;
                this.IsInObserver = (this._isHiding && !this._isFogged) || this._isRevealed;
            }
        }

        /// <summary>
        /// Removes the entity whatever the current registration flag is.
        /// </summary>
        public void Dispose()
        {
            this._revealObserver.DeleteInvisibleEntity(this._entity);
        }
    }
}
