// Stand-in for the host program's trading API: data classes and enums that only hold data.
using System;

namespace InteractiveData.eSignalDesktop.Trading
{
    public enum OrderState { Active, Completed, Cancelled, Rejected, Failed }

    public enum OrderAction { Buy, Sell, BuyCover, SellShort }

    public enum StateReason { LastOperationSuccess, LastOperationFail }

    public enum StandardOrderType { Market, Limit, Stop, StopLimit }

    public enum SymbolType { RegularUs, Future }

    public class ConnectionSettings
    {
    }

    public class AccountData
    {
        public AccountData(string id)
        {
            Id = id;
        }

        public string Id { get; private set; }
    }

    public class OrderType
    {
        public OrderType(StandardOrderType type)
        {
            Value = (int)type;
        }

        public int Value { get; private set; }
    }

    public class OrderTypeDeclaration
    {
        public OrderTypeDeclaration(StandardOrderType type)
        {
            Type = type;
        }

        public StandardOrderType Type { get; private set; }
    }

    public class OrderData
    {
        public string Id { get; set; }
        public string Symbol { get; set; }
        public OrderAction Action { get; set; }
        public OrderType Type { get; set; }
        public int TotalQuantity { get; set; }
        public int FilledQuantity { get; set; }
        public double? LimitPrice { get; set; }
        public double? StopPrice { get; set; }
        public double? AverageFillPrice { get; set; }
        public OrderState State { get; set; }
    }

    public class PositionData
    {
        public string AccountId { get; set; }
        public string Symbol { get; set; }
        public int Quantity { get; set; }
        public double AveragePrice { get; set; }
    }

    public class ExecutionData
    {
        public string Id { get; set; }
        public string OrderId { get; set; }
        public string Symbol { get; set; }
        public OrderAction Action { get; set; }
        public int Quantity { get; set; }
        public double Price { get; set; }
        public DateTime Time { get; set; }
    }

    public class SymbolData
    {
        public SymbolData(string symbol)
        {
            Symbol = symbol;
        }

        public string Symbol { get; private set; }
        public bool Valid { get; set; }
        public int MinMovement { get; set; }
        public int PriceScale { get; set; }
        public double PointValue { get; set; }
        public SymbolType Type { get; set; }
    }

    public class QuoteData
    {
        public QuoteData(string symbol)
        {
            Symbol = symbol;
        }

        public string Symbol { get; private set; }
        public double AskPrice { get; set; }
        public int AskSize { get; set; }
        public double BidPrice { get; set; }
        public int BidSize { get; set; }
        public double TradePrice { get; set; }
        public int TradeSize { get; set; }
    }

    public class MarketDepthData
    {
        public MarketDepthData(string symbol)
        {
            Symbol = symbol;
        }

        public string Symbol { get; private set; }
        public Entry[] Asks { get; set; }
        public Entry[] Bids { get; set; }

        public class Entry
        {
            public double Price { get; set; }
            public int Size { get; set; }
        }
    }
}

namespace InteractiveData.eSignalDesktop.Trading.Attributes
{
    [AttributeUsage(AttributeTargets.Class)]
    public sealed class PluginAttribute : Attribute
    {
        public bool SupportOfMMSShouldBeEnabled { get; set; }
        public bool AreOrderIDsPermanent { get; set; }
        public bool DataStreamingSupported { get; set; }
        public string EntitlementBit { get; set; }
    }

    [AttributeUsage(AttributeTargets.Class)]
    public sealed class SupportedSymbolTypesAttribute : Attribute
    {
        public SupportedSymbolTypesAttribute(params SymbolType[] types)
        {
            Types = types;
        }

        public SymbolType[] Types { get; private set; }
    }

    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
    public sealed class DependencyAttribute : Attribute
    {
        public DependencyAttribute(string name, string version)
        {
            Name = name;
            Version = version;
        }

        public string Name { get; private set; }
        public string Version { get; private set; }
    }

    [AttributeUsage(AttributeTargets.Property)]
    public sealed class CustomFieldAttribute : Attribute
    {
        public CustomFieldAttribute(string category, string name)
        {
            Category = category;
            Name = name;
        }

        public string Category { get; private set; }
        public string Name { get; private set; }
    }
}
