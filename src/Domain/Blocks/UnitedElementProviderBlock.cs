/*
 * Reports one element for a provider made up of several entities, taking that element from the
 * first dependent entity only. Once a first dependent exists, the block reads that entity's
 * element, announces it if it is not neutral, and subscribes to its changes. Each change is then
 * sent to the mission messenger as an add, remove or change event for the provider. Dispose
 * unsubscribes and always sends a remove event.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using JetBrains.Annotations;
using Orx.Core.Domain.EventArguments;
using Orx.Core.Domain.Interfaces;
using Orx.Core.Domain.Messengers;
using Orx.Core.GameData.Enums;

namespace Orx.Core.Domain.Blocks
{
    public class UnitedElementProviderBlock : IDisposable
    {
        private readonly MissionMessenger _missionMessenger;
        private readonly IElementProvider _provider;
        private IList<IEntityWithElement> _dependentEntities;
        private Element _element;

        public Element Element => _element;

        /// <summary>
        /// Raised each time the united element is read again from the first dependent entity.
        /// </summary>
        public event Action OnElementChanged;

        /// <summary>
        /// The list is copied before the first entity is hooked. Later changes to the source
        /// collection therefore have no effect here.
        /// </summary>
        public UnitedElementProviderBlock([NotNull] IElementProvider provider,
                                          [NotNull] MissionMessenger missionMessenger,
                                          [NotNull] IEnumerable<IEntityWithElement> dependentEntities) : this(provider, missionMessenger)
        {
            _dependentEntities = dependentEntities.ToList();
            OnFirstEntityAdded();
        }

        public UnitedElementProviderBlock(
            [NotNull] IElementProvider provider,
            [NotNull] MissionMessenger missionMessenger)
        {
            _provider = provider;
            _missionMessenger = missionMessenger;
        }

        /// <summary>
        /// The list is created on first use. Only the entity that makes the count 1 is hooked, so
        /// later entities never drive the element.
        /// </summary>
        public void AddDependentEntity(IEntityWithElement dependentEntity)
        {
            if (_dependentEntities == null)
            {
                _dependentEntities = new List<IEntityWithElement>();
            }

            _dependentEntities.Add(dependentEntity);
            if (_dependentEntities.Count == 1)
            {
                OnFirstEntityAdded();
            }
        }

        /// <summary>
        /// The element is read before any announcement, so the add event and OnElementChanged
        /// listeners both see the current value.
        /// </summary>
        private void OnFirstEntityAdded()
        {
            SetElementCode();
            if (_element.Code != ElementCode.Neutral)
            {
                _missionMessenger.Invoke(new ElementProviderAddedEventArgs(_provider, _element));
            }

            _dependentEntities[0].OnElementChanged += DependentEntityElementChanged;
        }

        private void DependentEntityElementChanged()
        {
            var oldElement = _element;

            SetElementCode();
            // Same neutral rules as ElementProviderBlock: leaving neutral counts as an add, and
            // entering neutral sends the previous code as the removed code.
            if (oldElement.Code == ElementCode.Neutral)
            {
                _missionMessenger.Invoke(new ElementProviderAddedEventArgs(_provider, _element));
                return;
            }

            if (_element.Code == ElementCode.Neutral)
            {
                _missionMessenger.Invoke(new ElementProviderRemovedEventArgs(_provider, oldElement.Code));
            }
            else
            {
                _missionMessenger.Invoke(new ElementProviderChangedEventArgs(_provider, _element.Code, oldElement.Code));
            }
        }

        private void SetElementCode()
        {
            _element = _dependentEntities[0].Element;
            OnElementChanged?.Invoke();
        }

        /// <summary>
        /// Unlike ElementProviderBlock, this sends the remove event even when the current code is
        /// neutral.
        /// </summary>
        public void Dispose()
        {
            _dependentEntities[0].OnElementChanged -= DependentEntityElementChanged;
            _missionMessenger.Invoke(new ElementProviderRemovedEventArgs(_provider, _element.Code));
        }
    }
}
