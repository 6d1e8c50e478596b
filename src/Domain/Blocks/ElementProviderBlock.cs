/*
 * Keeps a single element for its owner and reports to the mission messenger whenever that element
 * joins, changes or leaves the mission. Activate, Deactivate, ElementChanged and disposal each
 * turn the current or changing element into one of three messenger events: added, removed or
 * changed. A neutral element is treated as "no element", so it is never announced as added or
 * removed on its own. The stored element changes only through ElementChanged, because SetElement
 * always throws.
 */
using System;
using JetBrains.Annotations;
using Orx.Core.Domain.EventArguments;
using Orx.Core.Domain.Interfaces;
using Orx.Core.Domain.Messengers;
using Orx.Core.GameData.Enums;

namespace Orx.Core.Domain.Blocks
{
    public class ElementProviderBlock : BaseEntity, IElementProvider
    {
        private readonly MissionMessenger _missionMessenger;
        private Element _element;

        public Element Element => _element;

        public event Action OnElementChanged;

        /// <summary>
        /// Should use ElementChanged function
        /// </summary>
        public void SetElement(Element element) => throw new NotSupportedException();

        public ElementProviderBlock(
            Element element,
            [NotNull] MissionMessenger missionMessenger)
        {
            _element = element;
            _missionMessenger = missionMessenger;
        }

        public void Activate()
        {
            // A neutral element is not announced, so a matching Deactivate or disposal also stays
            // silent and the messenger sees balanced add and remove pairs.
            if (_element.Code != ElementCode.Neutral)
            {
                _missionMessenger.Invoke(new ElementProviderAddedEventArgs(this, _element));
            }
        }

        public void Deactivate()
        {
            if (_element.Code != ElementCode.Neutral)
            {
                _missionMessenger.Invoke(new ElementProviderRemovedEventArgs(this, Element.Code));
            }
        }

        /// <summary>
        /// The field is updated and local listeners are notified before the messenger is told. A
        /// change away from a neutral old value is always reported as an add carrying the whole new
        /// Element, whatever the new code is. Otherwise a move to neutral is a remove and any other
        /// move is a change. For example, Fire to Neutral sends a remove with Fire's code.
        /// </summary>
        public void ElementChanged(Element oldValue, Element newValue)
        {
            _element = newValue;
            OnElementChanged?.Invoke();

            var oldCode = oldValue.Code;
            if (oldCode == ElementCode.Neutral)
            {
                _missionMessenger.Invoke(new ElementProviderAddedEventArgs(this, newValue));
                return;
            }

            var newCode = newValue.Code;
            if (newCode == ElementCode.Neutral)
            {
                // Sends the old element's code as the removed code.
                _missionMessenger.Invoke(new ElementProviderRemovedEventArgs(this, oldCode));
            }
            else
            {
                _missionMessenger.Invoke(new ElementProviderChangedEventArgs(this, newCode, oldCode));
            }
        }

        /// <summary>
        /// Runs the base disposal first, then withdraws a non-neutral element from the mission, in
        /// the same way as Deactivate.
        /// </summary>
        protected override void Disposed()
        {
            base.Disposed();

            if (_element.Code != ElementCode.Neutral)
            {
                _missionMessenger.Invoke(new ElementProviderRemovedEventArgs(this, _element.Code));
            }
        }
    }
}
