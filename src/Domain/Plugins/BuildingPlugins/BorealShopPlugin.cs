/*
 * Runs a shop of Boreal products for a trading-post building, turning the "BorealProductCodes"
 * setting into one product cell per code. TryStartProduceProduct keeps at most one cell producing.
 * It runs at construction and after each sale, and OnUpdate forwards timing to every cell.
 * SellProduct converts the product price with the souls-to-gold ratio into a rounded amount passed
 * to the gold service for this building.
 */
using System.Linq;
using Orx.Core.Common;
using Orx.Core.GameData;
using Orx.Core.Domain.BorealProducts;
using Orx.Core.Domain.Interfaces;
using Orx.Core.Domain.Services;
using Orx.Core.GameData.Enums;
using Orx.Core.Domain.Messengers;
using Orx.Core.Common.Extensions;
using Orx.Core.GameData.Models;

namespace Orx.Core.Domain.Plugins.BuildingPlugins
{
    public class BorealShopPlugin : BaseTradingPostPlugin, IPluginWithUpdate, IBorealShop
    {
        private readonly IGameDataManager _gameDataManager;
        private readonly MissionMessenger _missionMessenger;
        private readonly GoldService _goldService;
        private readonly IPerkService _perkService;
        private readonly float _soulsToGoldRatio;
        /// <summary>
        /// Set by an explicit cast in the constructor, so a building that is not an ITradingPost
        /// makes construction throw InvalidCastException.
        /// </summary>
        private readonly ITradingPost _tradingPostBuilding;
        public bool IsAlive => _tradingPostBuilding.CurrentBuildingState == Enums.BuildingState.Alive;
        public ITradingPost TradingPost => _tradingPostBuilding;

        /// <summary>
        /// Cells keep the order of the settings codes, and that order decides which empty cell
        /// TryStartProduceProduct picks first.
        /// </summary>
        public IBorealShopProductCell<IBorealProduct>[] ProductCells { get; }

        public BorealShopPlugin(PluginModel pluginModel,
                                IBuilding building,
                                IGameDataManager gameDataManager,
                                IObstacleObserver obstacleObserver,
                                MissionMessenger missionMessenger,
                                GoldService goldService,
                                IPerkService perkService) :
            base(PluginType.BorealShop, building, obstacleObserver, missionMessenger)
        {
            _gameDataManager = gameDataManager;
            _missionMessenger = missionMessenger;
            _goldService = goldService;
            _perkService = perkService;
            _tradingPostBuilding = (ITradingPost)building;

            var productCodesString = pluginModel.Settings["BorealProductCodes"];
            var productCodes = productCodesString.SettingsStringToCodes();
            ProductCells = GenerateProductCells(productCodes);
            // The ratio is copied into a float field once, so SellProduct uses the value read at
            // construction.
            _soulsToGoldRatio = gameDataManager.Settings.SoulsToGoldRatio;

            // Starts production immediately, so a new shop begins filling its first empty cell
            // without waiting for a sale.
            TryStartProduceProduct();
        }

        /// <summary>
        /// The plugin keeps no timers of its own; it just forwards game speed and frame time to
        /// every cell.
        /// </summary>
        public void OnUpdate(float gameSpeed, float deltaTime)
        {
            foreach (var productCell in ProductCells)
                productCell.OnUpdate(gameSpeed, deltaTime);
        }

        /// <summary>
        /// The array length equals the code count. An empty code list gives an empty array, which
        /// makes StockIsFull true because All on an empty sequence returns true, so nothing is ever
        /// started.
        /// </summary>
        private IBorealShopProductCell<IBorealProduct>[] GenerateProductCells(string[] shopAssortmentProductCodes)
        {
            var productCells = new IBorealShopProductCell<IBorealProduct>[shopAssortmentProductCodes.Length];

            for (int i = 0; i < shopAssortmentProductCodes.Length; i++)
            {
                var productModel = _gameDataManager.BorealProducts.GetItem(shopAssortmentProductCodes[i]);
                productCells[i] = CreateProductCell(productModel);
            }

            return productCells;
        }

        /// <summary>
        /// Returns early if any cell is Produces or every cell is Produced or Reserved; otherwise
        /// it starts only the first Empty cell. For example, [Produced, Empty, Empty] starts the
        /// second cell, while [Produces, Empty] starts nothing.
        /// </summary>
        public void TryStartProduceProduct()
        {
            if (ShopIsProduces() || StockIsFull())
                return;

            foreach (var productCell in ProductCells)
            {
                if (productCell.State == ShopCellState.Empty)
                {
                    productCell.StartProduce();
                    break;
                }
            }
        }

        public void SellProduct(IBorealProduct product)
        {
            // Example: price 5 and ratio 0.5 give 2.5, which AwayFromZero rounds to 3, where the
            // default to-even rounding would give 2.
            var soulsAmount = product.Price * _soulsToGoldRatio;
            var roundedSoulsAmount = (int)System.Math.Round(soulsAmount, System.MidpointRounding.AwayFromZero);

            _goldService.UpdateSilverGenerator(Building.Id, roundedSoulsAmount, Building.Location);
            // Production is retried after every sale.
            TryStartProduceProduct();
        }

        private bool StockIsFull()
        {
            // Reserved cells count as stocked, so they block a restart just as produced ones do.
            return ProductCells.All(x => x.State == ShopCellState.Produced || x.State == ShopCellState.Reserved);
        }

        private bool ShopIsProduces()
        {
            return ProductCells.Any(x => x.State == ShopCellState.Produces);
        }

        /// <summary>
        /// Products with ProductionTimeSec above 0 get a producing cell that is given the mission
        /// messenger; zero or negative times get an endless cell without it. An unknown type throws
        /// ArgumentOutOfRangeException, which fails construction of the whole shop. The cast on
        /// each false branch gives both conditional branches the common interface type.
        /// </summary>
        private IBorealShopProductCell<IBorealProduct> CreateProductCell(GameData.Interfaces.IBorealProductModel productModel)
        {
            switch (productModel.Type)
            {
                case BorealProductType.Weapon:
                    var weaponProduct = new BorealWeaponProduct(productModel, _gameDataManager);
                    return weaponProduct.ProductionTimeSec > 0
                        ? new BorealShopProducesProductCell<IBorealWeaponProduct>(weaponProduct, this, _missionMessenger)
                        : (IBorealShopProductCell<IBorealProduct>)new BorealShopEndlessProductCell<IBorealWeaponProduct>(weaponProduct, this);

                case BorealProductType.Polish:
                    var polishProduct = new BorealPolishProduct(productModel, _perkService);
                    return polishProduct.ProductionTimeSec > 0
                        ? new BorealShopProducesProductCell<IBorealPolishProduct>(polishProduct, this, _missionMessenger)
                        : (IBorealShopProductCell<IBorealProduct>)new BorealShopEndlessProductCell<IBorealPolishProduct>(polishProduct, this);

                case BorealProductType.HealPotion:
                    var healPotionProduct = new BorealHealPotionProduct(productModel, _gameDataManager);
                    return healPotionProduct.ProductionTimeSec > 0
                        ? new BorealShopProducesProductCell<IBorealHealPotionProduct>(healPotionProduct, this, _missionMessenger)
                        : (IBorealShopProductCell<IBorealProduct>)new BorealShopEndlessProductCell<IBorealHealPotionProduct>(healPotionProduct, this);

                default:
                    throw new System.ArgumentOutOfRangeException();
            }
        }
    }
}
