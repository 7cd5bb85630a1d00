/*
 * Forwards order-book snapshots for one symbol to the plugin host. The constructor attaches to the
 * account's PriceUpdated event, which other subscriptions share, and then asks the account for
 * prices on this symbol. Each update is filtered by symbol, and its asks and bids are copied into
 * a MarketDepthData. Dispose detaches the handler.
 */
using System;
using InteractiveData.eSignalDesktop.Trading;
using TransactPlugin.Extensions;
using TransactPlugin.Infrastructure;

namespace TransactPlugin.Prices
{
    internal class MarketDepthSubscription : IDisposable
    {
        private readonly string symbol;
        private readonly IPluginHost pluginHost;
        private readonly ConnectedAccount connectedAccount;

        public MarketDepthSubscription(string symbol, IPluginHost pluginHost, ConnectedAccount connectedAccount)
        {
            this.symbol = symbol;
            this.pluginHost = pluginHost;
            this.connectedAccount = connectedAccount;

            connectedAccount.PriceUpdated += OnPriceUpdated;
            connectedAccount.SubscribeForPrices(symbol);
        }

        public void Dispose()
        {
            connectedAccount.PriceUpdated -= OnPriceUpdated;
        }

        private void OnPriceUpdated(object sender, PriceUpdateEventArgs priceUpdateEventArgs)
        {
            var price = priceUpdateEventArgs.Price;

            // Updates for every subscribed symbol arrive on the same event, so those for other
            // symbols are dropped here.
            if (price.Symbol(connectedAccount) != symbol)
                return;

            var asks = price.GetAsks();
            var bids = price.GetBids();

            var marketDepthUpdate = new MarketDepthData(symbol)
                                        {
                                            Asks = asks,
                                            Bids = bids
                                        };

            // A snapshot is skipped only when both sides are empty; asks without bids, or bids
            // without asks, are still sent.
            if (EmptyMarketDepth(marketDepthUpdate))
                return;

            pluginHost.SendMarketDepth(marketDepthUpdate);
        }

        private static bool EmptyMarketDepth(MarketDepthData marketDepthUpdate)
        {
            return marketDepthUpdate.Asks.Length == 0 && marketDepthUpdate.Bids.Length == 0;
        }
    }
}
