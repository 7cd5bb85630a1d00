// Stand-in for the host program's trading API (the desktop terminal that loads the plug-in).
// The host is not rebuilt: these are only the interfaces the plug-in implements or calls.
using System;
using System.Collections.Generic;
using System.Windows.Forms;

namespace InteractiveData.eSignalDesktop.Trading.Internals
{
    public interface IPlugin
    {
        void OnHostAttach(IPluginHost host);
        void OnHostDetach();
        void Connect(ConnectionSettings settings);
        void Disconnect();
        IConnectionSettingsPage CreateConnectionSettingsPage();
        ISymbolLookupPage CreateSymbolLookupPage();
        void UpdateControls(IOrderTicket orderTicket);
        void PlaceOrder(OrderData order, IMethodRequest request);
        void ReplaceOrder(OrderData order, IMethodRequest request);
        void CancelOrder(string orderId, IMethodRequest request);
        OrderTypeDeclaration[] GetSupportedOrderTypes();
        string MapSymbolFrom(IInputSymbol symbol);
    }

    /// <summary>
    /// Outcome of one request of the host: exactly one of the two is called.
    /// </summary>
    public interface IMethodRequest
    {
        void Succeeded(string orderId);
        void Failed(string reason);
    }
}

namespace InteractiveData.eSignalDesktop.Trading
{
    public interface IPluginHost
    {
        event Action<string> SymbolSubscribed;
        event Action<string> QuoteSubscribed;
        event Action<string> QuoteUnsubscribed;
        event Action<string> MarketDepthSubscribed;
        event Action<string> MarketDepthUnsubscribed;

        void SendAccount(AccountData account);
        void SendOrders(IEnumerable<OrderData> orders);
        void SendPositions(IEnumerable<PositionData> positions);
        void SendExecutions(IEnumerable<ExecutionData> executions);
        void EndOfAllHistory();
        void SendOrder(OrderData order);
        void SendPosition(PositionData position);
        void SendExecution(ExecutionData execution);
        void SendSymbol(string symbol, SymbolData symbolData);
        void SendQuote(QuoteData quote);
        void SendMarketDepth(MarketDepthData marketDepth);

        /// <summary>
        /// A connection could not be made or was lost; the reason is shown to the user.
        /// </summary>
        void ConnectionFailed(string reason);
    }

    public interface ISettingsPage
    {
        Form Form { get; }
        bool OnApply();
    }

    public interface IConnectionSettingsPage : ISettingsPage
    {
        ConnectionSettings Data { get; set; }
    }

    public interface ISymbolLookupPage : ISettingsPage
    {
        string Data { get; set; }
    }

    public interface IOrderTicket
    {
        string Symbol { get; }
        OrderType[] OrderTypes { get; set; }
        double PriceStep { get; set; }
    }

    public interface IInputSymbol
    {
        string Symbol { get; }
    }
}
