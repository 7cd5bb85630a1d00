/*
 * Converts wire price messages into market depth ladders and moves prices between the Transact and
 * desktop scales. Depth levels are read by index, converted from ticks to decimals by the wrapper,
 * then scaled by a multiplier chosen from the price format code. The scaling and its inverse share
 * the same multiplier, and ticks are computed from a contract's tick size.
 */
namespace TransactPlugin.Extensions
{
    using System;
    using System.Collections.Generic;
    using System.Diagnostics.CodeAnalysis;

    using InteractiveData.eSignalDesktop.Trading;

    using TAWireTypesCPPWrapper;

    using Transact.CommonEnums;

    using TransactPlugin.Infrastructure;

    [ExcludeFromCodeCoverage]
    static class PriceExtensions
    {
        public static string Symbol(this WirePriceWrapper priceWrapper, ConnectedAccount connectedAccount)
        {
            // Looks up the contract for the message's Transact identifier on the connected account
            // and uses its name.
            return connectedAccount.ContractForContractId(priceWrapper.TransactID).name;
        }

        public static MarketDepthData.Entry[] GetAsks(this WirePriceWrapper priceWrapper)
        {
            var list = new List<MarketDepthData.Entry>(priceWrapper.MaxDepth);
            // Walks levels 0 to MaxDepth - 1 and keeps only levels with a nonzero size, so the
            // result may be shorter than MaxDepth and positions no longer match depth levels.
            for (short i = 0; i < priceWrapper.MaxDepth; i++)
            {
                int price;
                ushort size;
                priceWrapper.GetAsk(i, out price, out size);
                if (size > 0)
                {
                    list.Add(new MarketDepthData.Entry
                             {
                                 Price = priceWrapper.TicksToDecimal(price).TransactPriceToEsignalPrice(priceWrapper.PriceFormatCode),
                                 Size = size
                             });
                }
            }
            return list.ToArray();
        }

        public static MarketDepthData.Entry[] GetBids(this WirePriceWrapper priceWrapper)
        {
            var list = new List<MarketDepthData.Entry>(priceWrapper.MaxDepth);
            // Same walk as the ask side, reading bid levels; empty levels are dropped the same
            // way.
            for (short i = 0; i < priceWrapper.MaxDepth; i++)
            {
                int price;
                ushort size;
                priceWrapper.GetBid(i, out price, out size);
                if (size > 0)
                {
                    list.Add(new MarketDepthData.Entry
                             {
                                 Price = priceWrapper.TicksToDecimal(price).TransactPriceToEsignalPrice(priceWrapper.PriceFormatCode),
                                 Size = size
                             });
                }
            }
            return list.ToArray();
        }

        public static double TransactPriceToEsignalPrice(this double price, enumPriceFormatCode priceFormat)
        {
            // With format PriceFormatCode_2_56 a price of 1.25 becomes 125; any other format
            // leaves it unchanged.
            return price * PriceMultiplier(priceFormat);
        }
        
        public static double? TransactPriceToEsignalPrice(this double? price, enumPriceFormatCode priceFormat)
        {
            return price.HasValue ? price.Value * PriceMultiplier(priceFormat) : (double?)null;
        }

        public static double? EsignalPriceToTransactPrice(this double? price, enumPriceFormatCode priceFormat)
        {
            // Inverse of the scaling above: 125 with PriceFormatCode_2_56 becomes 1.25, and null
            // stays null.
            return price.HasValue ? price / PriceMultiplier(priceFormat) : (double?)null;
        }

        /// <summary>
        /// Only PriceFormatCode_2_56 is scaled, by 100; every other format code uses 1.
        /// </summary>
        public static int PriceMultiplier(this enumPriceFormatCode priceFormat)
        {
            switch (priceFormat)
            {
                case enumPriceFormatCode.PriceFormatCode_2_56:
                    return 100;
                default:
                    return 1;
            }
        }

        public static int PriceToTicks(this double? price, Contract contract)
        {
            // A missing price becomes zero ticks, the same as a price of zero.
            if (!price.HasValue)
            {
                return 0;
            }
            // Math.Round rounds halves to even, so with a tick size of 0.25 a price of 0.625 (2.5
            // ticks) gives 2 and 0.875 (3.5 ticks) gives 4.
            return (int)Math.Round(price.Value/contract.TickSize);
        }
    }
}
