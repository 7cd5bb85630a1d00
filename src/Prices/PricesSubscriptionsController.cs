/*
 * Attaches to the host's four subscribe and unsubscribe events when constructed and detaches them
 * in Dispose. A subscribe event creates a QuoteSubscription or MarketDepthSubscription keyed by
 * symbol. An unsubscribe event goes through one generic helper that disposes and removes the
 * entry. The two dictionaries together decide when the connected account stops the symbol's
 * prices, so the helper checks both. Dispose must be called: until then the host's handler lists
 * keep the controller reachable, and every subscribe event still builds a new subscription.
 */
using System;
using System.Collections.Generic;
using InteractiveData.eSignalDesktop.Trading;
using TransactPlugin.Infrastructure;

namespace TransactPlugin.Prices
{
    /// <summary>
    /// Keeps one quote and one depth subscription per symbol for the host's subscriptions. The
    /// broker's price stream of a symbol is dropped once it has neither.
    /// </summary>
    internal sealed class PricesSubscriptionsController : IDisposable
    {
        private readonly IPluginHost pluginHost;
        private readonly ConnectedAccount connectedAccount;
        /// <summary>
        /// Keys use the dictionary's default string comparison, which is case-sensitive, so symbols
        /// that differ only in case get separate entries.
        /// </summary>
        private readonly IDictionary<string, QuoteSubscription> quotes = new Dictionary<string, QuoteSubscription>();
        private readonly IDictionary<string, MarketDepthSubscription> depths = new Dictionary<string, MarketDepthSubscription>();

        public PricesSubscriptionsController(IPluginHost pluginHost, ConnectedAccount connectedAccount)
        {
            this.pluginHost = pluginHost;
            this.connectedAccount = connectedAccount;

            // The handlers are detached in Dispose by the same method groups; that works because
            // delegates compare equal by target and method.
            pluginHost.QuoteSubscribed += OnQuoteSubscribed;
            pluginHost.QuoteUnsubscribed += OnQuoteUnsubscribed;
            pluginHost.MarketDepthSubscribed += OnMarketDepthSubscribed;
            pluginHost.MarketDepthUnsubscribed += OnMarketDepthUnsubscribed;
        }

        public void Dispose()
        {
            pluginHost.QuoteSubscribed -= OnQuoteSubscribed;
            pluginHost.QuoteUnsubscribed -= OnQuoteUnsubscribed;
            pluginHost.MarketDepthSubscribed -= OnMarketDepthSubscribed;
            pluginHost.MarketDepthUnsubscribed -= OnMarketDepthUnsubscribed;

            // Clear runs only after both loops, because removing entries inside a foreach over
            // Values would invalidate the enumerator.
            foreach (var quote in quotes.Values)
            {
                quote.Dispose();
            }
            foreach (var depth in depths.Values)
            {
                depth.Dispose();
            }
            quotes.Clear();
            depths.Clear();
        }

        private void OnQuoteSubscribed(string symbol)
        {
            // A repeated subscribe for a held symbol is ignored and no count is kept, so a single
            // unsubscribe later removes the entry.
            if (!quotes.ContainsKey(symbol))
            {
                quotes[symbol] = new QuoteSubscription(symbol, pluginHost, connectedAccount);
            }
        }

        private void OnMarketDepthSubscribed(string symbol)
        {
            if (!depths.ContainsKey(symbol))
            {
                depths[symbol] = new MarketDepthSubscription(symbol, pluginHost, connectedAccount);
            }
        }

        private void OnQuoteUnsubscribed(string symbol)
        {
            Unsubscribe(quotes, symbol);
        }

        private void OnMarketDepthUnsubscribed(string symbol)
        {
            Unsubscribe(depths, symbol);
        }

        private void Unsubscribe<T>(IDictionary<string, T> subscriptions, string symbol) where T : IDisposable
        {
            T subscription;
            // A symbol that holds no subscription of this kind returns here, so it never reaches
            // UnsubscribeForPrices.
            if (!subscriptions.TryGetValue(symbol, out subscription))
            {
                return;
            }

            subscription.Dispose();
            subscriptions.Remove(symbol);
            // The entry is removed before this check, so it reads the state after the removal. For
            // example, with both a quote and a depth held for a symbol, dropping the quote leaves
            // the depth and keeps the stream. Dropping the depth afterwards finds neither and
            // stops it.
            if (!quotes.ContainsKey(symbol) && !depths.ContainsKey(symbol))
            {
                connectedAccount.UnsubscribeForPrices(symbol);
            }
        }
    }
}
