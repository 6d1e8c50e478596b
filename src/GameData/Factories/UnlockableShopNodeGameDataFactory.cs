/*
 * Builds shop nodes through the base factory, then attaches to each product the first reward whose
 * code matches its reward code. A product with no matching reward gets null from FirstOrDefault,
 * and the rewards list is scanned once per product.
 */
using System.Collections.Generic;
using System.Linq;
using Orx.Core.GameData.Models;

namespace Orx.Core.GameData.Factories
{
    public class UnlockableShopNodeGameDataFactory
        : BaseGameDataFactory<UnlockableShopNodeModel, string>
    {
        public UnlockableShopNodeGameDataFactory(IEnumerable<UnlockableShopNodeModel> shopNodes, string sourceFile,
            List<RewardModel> rewards, GameDataModel gameDataModel)
            : base(shopNodes, gameDataModel, sourceFile)
        {
            foreach (UnlockableShopNodeModel shopNode in Items.Values)
            {
                foreach (UnlockableShopProductModel productModel in shopNode.Products)
                {
                    RewardModel reward = rewards.FirstOrDefault(x => x.Code == productModel.RewardCode);
                    productModel.SetReward(reward);
                }
            }
        }
    }
}
