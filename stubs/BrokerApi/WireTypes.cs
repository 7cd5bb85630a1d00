// Replacement for the broker's API: the wire types its wrappers hand to the plug-in.
using System;
using Transact.CommonEnums;

namespace TAWireTypesCPPWrapper
{
    public class WireContractWrapper
    {
        public int id;
        public string name;
        public string root;
        public short month;
        public short year;
        public double tickSize;
        public double pointValue;
        public enumPriceFormatCode priceFormat;

        public double TicksToDecimal(int ticks)
        {
            return ticks * tickSize;
        }
    }

    /// <summary>
    /// Prices are in ticks of the contract; zero means no price.
    /// </summary>
    public class WireOrderWrapper
    {
        public int orderID;
        public WireContractWrapper Contract;
        public bool buy;
        public enumOrderTypes orderType;
        public enumOrderRestrictions restriction;
        public int quantity;
        public int remainingQuantity;
        public int price;
        public int stopPrice;
        public int filledPrice;
        public int tag;
        /// <summary>
        /// The last event of the order.
        /// </summary>
        public enumsOrderEvent orderStatus;
        /// <summary>
        /// Why the order was rejected, else null.
        /// </summary>
        public string text;

        internal WireOrderWrapper Copy()
        {
            return (WireOrderWrapper)MemberwiseClone();
        }
    }

    public class WireExecutionWrapper
    {
        public int executionID;
        public int orderID;
        public WireContractWrapper Contract;
        public bool buy;
        public int quantity;
        public int price;
        public DateTime time;
    }

    public class WirePositionWrapper
    {
        public WireContractWrapper Contract;
        public int netQuantity;
        public double averagePrice;

        internal WirePositionWrapper Copy()
        {
            return (WirePositionWrapper)MemberwiseClone();
        }
    }

    /// <summary>
    /// A snapshot of one contract's book and last trade, prices in ticks.
    /// </summary>
    public sealed class WirePriceWrapper : IDisposable
    {
        private readonly WireContractWrapper contract;
        private readonly int[][] bids;
        private readonly int[][] asks;

        internal WirePriceWrapper(WireContractWrapper contract, Book book)
        {
            this.contract = contract;
            bids = book.Bids.ToArray();
            asks = book.Asks.ToArray();
            LastPrice = book.LastPrice;
            LastSize = book.LastSize;
        }

        public int TransactID { get { return contract.id; } }
        public enumPriceFormatCode PriceFormatCode { get { return contract.priceFormat; } }
        public short MaxDepth { get { return (short)Math.Max(bids.Length, asks.Length); } }
        public int LastPrice { get; private set; }
        public int LastSize { get; private set; }

        public void GetBid(short index, out int price, out ushort size)
        {
            Level(bids, index, out price, out size);
        }

        public void GetAsk(short index, out int price, out ushort size)
        {
            Level(asks, index, out price, out size);
        }

        public double TicksToDecimal(int ticks)
        {
            return contract.TicksToDecimal(ticks);
        }

        /// <summary>
        /// The snapshot holds no unmanaged memory, so there is nothing to free.
        /// </summary>
        public void Dispose()
        {
        }

        private static void Level(int[][] side, short index, out int price, out ushort size)
        {
            price = index < side.Length ? side[index][0] : 0;
            size = index < side.Length ? (ushort)side[index][1] : (ushort)0;
        }
    }
}
