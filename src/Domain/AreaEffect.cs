/*
 * Holds an area effect as either a Perk or a buff code; the other property stays null.
 */
namespace Orx.Core.Domain
{
    public class AreaEffect
    {
        public Perk Perk { get; }
        public string BuffCode { get; }
        
        public AreaEffect(Perk perk)
        {
            Perk = perk;
        }
        
        public AreaEffect(string buffCode)
        {
            BuffCode = buffCode;
        }
    }
}
