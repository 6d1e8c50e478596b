/*
 * EventArgs subclass naming two IDamageSource values. Both share one interface type, so argument
 * order alone tells murderer from victim.
 */
using Orx.Core.Domain.Interfaces;
using System;

namespace Orx.Core.Domain.EventArguments
{
    public class UnitKilledEventArgs : EventArgs
    {
        public IDamageSource Murderer { get; }
        public IDamageSource Victim { get; }

        public UnitKilledEventArgs(IDamageSource murderer, IDamageSource victim)
        {
            Murderer = murderer;
            Victim = victim;
        }
    }
}
