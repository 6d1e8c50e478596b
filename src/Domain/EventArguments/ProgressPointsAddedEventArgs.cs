/*
 * EventArgs subclass pairing an integer points amount with a fraction code string, both fixed at
 * construction.
 */
using System;

namespace Orx.Core.Domain.EventArguments {
    public class ProgressPointsAddedEventArgs: EventArgs {
        public int AddedPoints { get; }
        public string FractionCode { get; }

        public ProgressPointsAddedEventArgs(int addedPoints, string fractionCode) {
            AddedPoints = addedPoints;
            FractionCode = fractionCode;
        }
    }
}
