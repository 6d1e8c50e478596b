/*
 * Pairs a fortification tier with its list of buildings. The tier can change later through
 * SetTier, while the list reference stays fixed.
 */
using System.Collections.Generic;

namespace Orx.Core.Domain.Services
{
    public class Fortification
    {
        public int FortificationTier { get; private set; }
        public List<Building> FortificationBuildings { get; }

        public Fortification(int fortificationTier, List<Building> fortificationBuildings)
        {
            FortificationTier = fortificationTier;
            FortificationBuildings = fortificationBuildings;
        }

        public void SetTier(int value)
        {
            FortificationTier = value;
        }
    }
}
