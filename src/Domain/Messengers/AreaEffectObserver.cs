/*
 * Keeps track of which area effects each recipient is inside and tells recipients when one starts
 * or stops applying to them. Requests to register or remove recipients, and to activate or
 * deactivate providers, are queued and only applied when the mission messenger delivers a
 * reset-cache tick to Consume. Location changes and effect updates are pushed to recipients at
 * once, but only for providers already active and recipients already registered. One rule,
 * AreaEffectIsSuitable, decides for every path whether a provider's effect applies to a recipient.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Orx.Core.Domain.Interfaces;
using Orx.Core.Domain.EqualityComparers;
using Orx.Core.Domain.EventArguments;
using Orx.Core.GameData.Enums;

namespace Orx.Core.Domain.Messengers
{
    public class AreaEffectObserver : BaseEntity, IMissionEventConsumer<ResetCacheTickEventArgs>
    {
        /// <summary>
        /// Pending activations and deactivations, waiting for the next tick; a provider is never in
        /// both sets, because queuing one removes it from the other.
        /// </summary>
        private readonly HashSet<IAreaEffectProvider> _providersToActivate =
            new HashSet<IAreaEffectProvider>(new EntityEqualityComparer<IAreaEffectProvider>());

        private readonly HashSet<IAreaEffectProvider> _providersToDeactivate =
            new HashSet<IAreaEffectProvider>(new EntityEqualityComparer<IAreaEffectProvider>());

        /// <summary>
        /// Pending recipient registrations and removals, waiting for the next tick; the most recent
        /// request for a recipient wins.
        /// </summary>
        private readonly HashSet<IAreaEffectRecipient> _recipientsToAdd =
            new HashSet<IAreaEffectRecipient>(new EntityEqualityComparer<IAreaEffectRecipient>());

        private readonly HashSet<IAreaEffectRecipient> _recipientsToRemove =
            new HashSet<IAreaEffectRecipient>(new EntityEqualityComparer<IAreaEffectRecipient>());

        // Keeps track of the active providers
        private readonly HashSet<IAreaEffectProvider> _activeProviders =
            new HashSet<IAreaEffectProvider>(new EntityEqualityComparer<IAreaEffectProvider>());

        // Keeps track of the registered recipients
        private readonly HashSet<IAreaEffectRecipient> _recipients =
            new HashSet<IAreaEffectRecipient>(new EntityEqualityComparer<IAreaEffectRecipient>());

        public AreaEffectObserver(MissionMessenger missionMessenger)
        {
            // Subscribing here is what makes Consume run on each reset-cache tick; without it the
            // queues would never be applied.
            missionMessenger.Register<ResetCacheTickEventArgs>(MissionEvent.ResetCacheTick, this);
        }

        /// <summary>
        /// Applies the queues in a fixed order: new recipients, removed recipients, activated
        /// providers, then deactivated providers. Each queue is copied and cleared before it is
        /// processed, so a request made while processing is kept for the next tick. New recipients
        /// only receive effects from providers that were already active. A provider activated in
        /// the same tick then reaches them through the activation loop, so each effect is added
        /// once.
        /// </summary>
        public void Consume(ResetCacheTickEventArgs eventArgs)
        {
            // Register all new recipients
            var recipientsToAdd = new HashSet<IAreaEffectRecipient>(_recipientsToAdd, new EntityEqualityComparer<IAreaEffectRecipient>());
            _recipientsToAdd.Clear();

            foreach(var recipient in recipientsToAdd)
            {
                _recipients.Add(recipient);
                recipient.OnLocationsChanged += RecipientOnLocationsChanged;
                AddAllAreaEffects(recipient);
            }

            // Remove all obsolete recipients
            var recipientsToRemove = new HashSet<IAreaEffectRecipient>(_recipientsToRemove, new EntityEqualityComparer<IAreaEffectRecipient>());
            _recipientsToRemove.Clear();

            foreach(var recipient in recipientsToRemove)
            {
                recipient.OnLocationsChanged -= RecipientOnLocationsChanged;
                _recipients.Remove(recipient);
            }

            // Activate all new activated providers
            var providersToActivate = new HashSet<IAreaEffectProvider>(_providersToActivate, new EntityEqualityComparer<IAreaEffectProvider>());
            _providersToActivate.Clear();

            foreach(var provider in providersToActivate)
            {
                // Add returns false for a provider that is already active, so recipients are not
                // sent the same effect a second time.
                if (!_activeProviders.Add(provider))
                {
                    continue;
                }

                foreach (var recipient in _recipients)
                {
                    if (AreaEffectIsSuitable(recipient, provider, recipient.Locations))
                    {
                        recipient.AreaEffectAdded(provider.AreaEffect);
                    }
                }
            }

            // Deactivate all deactivated providers
            var providersToDeactivate = new HashSet<IAreaEffectProvider>(_providersToDeactivate, new EntityEqualityComparer<IAreaEffectProvider>());
            _providersToDeactivate.Clear();

            foreach(var provider in providersToDeactivate)
            {
                if (!_activeProviders.Remove(provider))
                {
                    continue;   // Provider is already removed
                }

                foreach(var recipient in _recipients)
                {
                    // Suitability is judged on the recipient's current locations, so a recipient
                    // that moved out of the area is not sent a removal.
                    if(AreaEffectIsSuitable(recipient, provider, recipient.Locations))
                    {
                        recipient.AreaEffectRemoved(provider.AreaEffect);
                    }
                }
            }
        }

        public void RegisterRecipient(IAreaEffectRecipient recipient)
        {
            _recipientsToAdd.Add(recipient);
            _recipientsToRemove.Remove(recipient);
        }

        public void RemoveRecipient(IAreaEffectRecipient recipient)
        {
            _recipientsToRemove.Add(recipient);
            _recipientsToAdd.Remove(recipient);
        }

        /// <summary>
        /// A provider without an effect is skipped entirely, and no handlers are attached to it.
        /// </summary>
        public void RegisterProvider(IAreaEffectProvider provider)
        {
            if(provider.AreaEffect == null)
            {
                return;
            }

            if(provider.HasActiveAreaEffect)          // Add areaEffect if provider is already active when registering
            {
                ActivateProvider(provider);
            }

            provider.OnAreaEffectLocationsChanged += ProviderOnAreaEffectLocationsChanged;
            provider.OnAreaEffectActivated += ProviderOnActivated;
            provider.OnAreaEffectDeactivated += ProviderOnDeactivated;
        }

        /// <summary>
        /// Detaches the handlers at once, but the effect is taken off recipients only at the next
        /// tick, and only if the provider was active.
        /// </summary>
        public void RemoveProvider(IAreaEffectProvider provider)
        {
            provider.OnAreaEffectLocationsChanged -= ProviderOnAreaEffectLocationsChanged;
            provider.OnAreaEffectActivated -= ProviderOnActivated;
            provider.OnAreaEffectDeactivated -= ProviderOnDeactivated;
            
            DeactivateProvider(provider);
        }

        /// <summary>
        /// Runs at once rather than at the next tick, so each matching recipient gets the old
        /// effect removed and the new one added in that order.
        /// </summary>
        public void UpdateAreaEffect(IAreaEffectProvider provider, AreaEffect oldAreaEffect)
        {
            foreach (var recipient in _recipients)
            {
                if (!AreaEffectIsSuitable(recipient, provider, recipient.Locations))
                {
                    continue;
                }

                recipient.AreaEffectRemoved(oldAreaEffect);
                recipient.AreaEffectAdded(provider.AreaEffect);
            }
        }

        private void ProviderOnActivated(object sender, EventArgs e)
        {
            var provider = (IAreaEffectProvider) sender;
            ActivateProvider(provider);
        }

        private void ProviderOnDeactivated(object sender, EventArgs e)
        {
            var provider = (IAreaEffectProvider) sender;
            DeactivateProvider(provider);
        }

        /// <summary>
        /// Runs at once for active providers. A recipient whose locations overlap both the removed
        /// and the added locations gets a removal followed by an addition, and keeps the effect.
        /// </summary>
        private void ProviderOnAreaEffectLocationsChanged(object sender, LocationsChangedEventArgs e)
        {
            var provider = (IAreaEffectProvider) sender;

            if (!_activeProviders.Contains(provider))
            {
                return;
            }

            foreach (var recipient in _recipients)
            {
                // Unlike AreaEffectIsSuitable, recipients with null locations are skipped here, so
                // a provider's move never changes what they hold.
                if (recipient.Id == provider.Id || recipient.Locations == null) // Entity shouldn't affect it-self, or doesn't have locations
                {
                    continue;
                }

                if (e.RemovedLocations?.Intersect(recipient.Locations).Any() == true)
                {
                    recipient.AreaEffectRemoved(provider.AreaEffect);
                }

                if (e.AddedLocations?.Intersect(recipient.Locations).Any() == true)
                {
                    recipient.AreaEffectAdded(provider.AreaEffect);
                }
            }
        }

        private void ActivateProvider(IAreaEffectProvider provider)
        {
            _providersToActivate.Add(provider);
            _providersToDeactivate.Remove(provider);
        }

        private void DeactivateProvider(IAreaEffectProvider provider)
        {
            _providersToDeactivate.Add(provider);
            _providersToActivate.Remove(provider);
        }

        private void AddAllAreaEffects(IAreaEffectRecipient recipient)
        {
            foreach (var provider in _activeProviders)
            {
                if(!AreaEffectIsSuitable(recipient, provider, recipient.Locations))
                {
                    continue;
                }

                recipient.AreaEffectAdded(provider.AreaEffect);
            }
        }

        /// <summary>
        /// Finds the effects that covered the left locations and those that cover the new ones, and
        /// reports only the difference. For example, if provider A covers both a left point and an
        /// entered point and provider B covers only the entered point, A's effect is in both lists
        /// and is skipped, and only B's effect is added.
        /// </summary>
        private void RecipientOnLocationsChanged(object sender, LocationsChangedEventArgs eventArgs)
        {
            var recipient = (IAreaEffectRecipient) sender;

            var removedEffects = GetAreaEffectsByLocations(recipient, eventArgs.RemovedLocations);
            var addedEffects = GetAreaEffectsByLocations(recipient, eventArgs.AddedLocations);

            // Except also drops duplicates, so each effect is reported once even when several
            // providers supply an equal one.
            foreach (var effect in removedEffects.Except(addedEffects))
            {
                recipient.AreaEffectRemoved(effect);
            }

            foreach (var effect in addedEffects.Except(removedEffects))
            {
                recipient.AreaEffectAdded(effect);
            }
        }

        /// <summary>
        /// Uses the given locations instead of the recipient's stored ones, so it can check
        /// locations the recipient is leaving.
        /// </summary>
        private List<AreaEffect> GetAreaEffectsByLocations(IAreaEffectRecipient recipient, HashSet<Common.Point> locations)
        {
            var effects = new List<AreaEffect>();
            foreach (var provider in _activeProviders)
            {
                if (!AreaEffectIsSuitable(recipient, provider, locations))
                {
                    continue;
                }

                effects.Add(provider.AreaEffect);
            }

            return effects;
        }

        /// <summary>
        /// A recipient never receives its own effect. A null location set counts as inside every
        /// area. Otherwise the provider needs non-null locations that share at least one point with
        /// the recipient's, because &amp;&amp; binds tighter than ||.
        /// </summary>
        private static bool AreaEffectIsSuitable(IAreaEffectRecipient recipient, IAreaEffectProvider provider,
            IEnumerable<Common.Point> recipientLocations)
        {

            if (recipient.Id == provider.Id)   // Entity won't be affected by its own AreaEffect
            {
                return false;
            }

            return recipientLocations == null || provider.AreaEffectLocations != null &&
                recipientLocations.Intersect(provider.AreaEffectLocations).Any();
        }
    }
}
