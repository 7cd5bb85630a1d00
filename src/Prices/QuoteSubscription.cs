/*
 * Builds top-of-book quotes for one symbol and sends them to the plugin host. Like the market
 * depth subscription, it listens on the account's shared PriceUpdated event and filters by symbol.
 * Ask, bid and last trade prices arrive as integer ticks. The price object turns them into
 * decimals, and then the price format code adjusts them before the quote is sent.
 */
using InteractiveData.eSignalDesktop.Trading;
using TransactPlugin.Extensions;
using TransactPlugin.Infrastructure;

namespace TransactPlugin.Prices
{
    internal class QuoteSubscription : System.IDisposable
    {
        private readonly string symbol;
        private readonly IPluginHost pluginHost;
        private readonly ConnectedAccount connectedAccount;

        public QuoteSubscription(string symbol, IPluginHost pluginHost, ConnectedAccount connectedAccount)
        {
            this.symbol = symbol;
            this.pluginHost = pluginHost;
            this.connectedAccount = connectedAccount;

            connectedAccount.PriceUpdated += OnPriceUpdated;
            connectedAccount.SubscribeForPrices(symbol);
        }

        private void OnPriceUpdated(object sender, PriceUpdateEventArgs priceUpdateEventArgs)
        {
            var price = priceUpdateEventArgs.Price;

            if (price.Symbol(connectedAccount) != symbol)
                return;

            int askTicks;
            ushort askQuantity;
            // Level 0 is read for both sides; the out parameters receive that level's tick count
            // and quantity.
            price.GetAsk(0, out askTicks, out askQuantity);

            int bidTicks;
            ushort bidQuantity;
            price.GetBid(0, out bidTicks, out bidQuantity);

            // All three prices take the same two steps: ticks to decimal through the price object,
            // then TransactPriceToEsignalPrice with this update's format code.
            var quoteUpdated = new QuoteData(symbol)
            {
                AskPrice = price.TicksToDecimal(askTicks).TransactPriceToEsignalPrice(price.PriceFormatCode),
                AskSize = askQuantity,
                BidPrice = price.TicksToDecimal(bidTicks).TransactPriceToEsignalPrice(price.PriceFormatCode),
                BidSize =  bidQuantity,
                TradePrice = price.TicksToDecimal(price.LastPrice).TransactPriceToEsignalPrice(price.PriceFormatCode),
                TradeSize = price.LastSize,
            };

            // Only sizes are tested: a quote is dropped when ask, bid and trade sizes are all
            // zero, whatever the prices hold.
            if (EmptyQuote(quoteUpdated))
                return;

            pluginHost.SendQuote(quoteUpdated);
        }

        private static bool EmptyQuote(QuoteData quote)
        {
            return quote.AskSize == 0 && quote.BidSize == 0 && quote.TradeSize == 0;
        }

        public void Dispose()
        {
            connectedAccount.PriceUpdated -= OnPriceUpdated;
        }
    }
}
