/*
 * Plain payload naming the Guid of a destroyed gold generator; it implements no event interface.
 */
using System;

namespace Orx.Core.Domain.EventArguments
{
    public class GoldGeneratorDestroyedEventArgs
    {
        public Guid GeneratorId { get; }

        public GoldGeneratorDestroyedEventArgs(Guid generatorId)
        {
            GeneratorId = generatorId;
        }
    }
}
