/*
 * Immutable EventArgs subclass. It bundles a CurrencyStorage with a building Guid and a Point
 * location, each assigned once in the constructor.
 */
using Orx.Core.Common;
using System;

namespace Orx.Core.Domain.EventArguments
{
    public class CurrencyStorageAddedEventArgs: EventArgs {
        public CurrencyStorage CurrencyStorage { get; }
        public Guid BuildingId { get; }
        public Point Location { get; }
        public CurrencyStorageAddedEventArgs(CurrencyStorage currencyStorage, Guid buildingId, Point location) {
            CurrencyStorage = currencyStorage;
            BuildingId = buildingId;
            Location = location;
        }
    }
}
