/*
 * Plain holder for a single integer gold amount with no event code. The sign is stored unchecked.
 */
namespace Orx.Core.Domain.EventArguments
{
    public class GoldChangedEventArgs
    {
        public int AmountAdded { get; }

        public GoldChangedEventArgs(int amountAdded)
        {
            AmountAdded = amountAdded;
        }
    }
}
