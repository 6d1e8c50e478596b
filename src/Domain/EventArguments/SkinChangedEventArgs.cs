/*
 * Plain holder for one skin name string, with no event code.
 */
namespace Orx.Core.Domain.EventArguments
{
    public class SkinChangedEventArgs
    {
        public string SkinName { get; }

        public SkinChangedEventArgs(string skinName)
        {
            SkinName = skinName;
        }
    }
}
