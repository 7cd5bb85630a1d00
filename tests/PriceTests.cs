/*
 * Checks that quotes and market depth for 6EZ6 reach the host in the scale the class summary
 * gives, and that they stop once unsubscribed. Prices are rounded to six places before comparison
 * because the scaling is done in floating point. A market order placed through the session changes
 * the last trade and the book, so placing one before and after unsubscribing shows whether updates
 * still flow.
 */
using System;
using System.Linq;
using InteractiveData.eSignalDesktop.Trading;
using Xunit;

namespace TransactPlugin.Tests
{
    /// <summary>
    /// 6EZ6 is priced in the 2_56 format, which the host sees scaled by 100.
    /// </summary>
    public class PriceTests
    {
        [Fact]
        public void QuotesReachTheHostInItsScaleUntilUnsubscribed()
        {
            using (var session = new Session())
            {
                // Subscribing sends a quote straight away, before any order is placed.
                session.Host.SubscribeQuote("6EZ6");
                var quote = session.Host.Last<QuoteData>();
                Assert.Equal(new[] { 110.00, 110.01, 110.00 }, new[] { quote.BidPrice, quote.AskPrice, quote.TradePrice }.Select(p => Math.Round(p, 6)));
                Assert.Equal(new[] { 5, 7 }, new[] { quote.BidSize, quote.AskSize });

                session.PlaceId(OrderAction.Buy, StandardOrderType.Market, 4, "6EZ6");
                // The 4-lot fill shows up as the trade size of the next quote.
                Assert.Equal(4, session.Host.Last<QuoteData>().TradeSize);

                session.Host.UnsubscribeQuote("6EZ6");
                var quotes = session.Count("SendQuote");
                session.PlaceId(OrderAction.Sell, StandardOrderType.Market, 4, "6EZ6");
                // Once the quote is unsubscribed, the sell order adds no SendQuote.
                Assert.Equal(quotes, session.Count("SendQuote"));
            }
        }

        [Fact]
        public void DepthReachesTheHostInItsScaleWhileSubscribed()
        {
            using (var session = new Session())
            {
                session.Host.SubscribeQuote("6EZ6");
                session.Host.SubscribeDepth("6EZ6");
                var depth = session.Host.Last<MarketDepthData>();
                Assert.Equal(new[] { 110.00 }, depth.Bids.Select(entry => Math.Round(entry.Price, 6)));
                Assert.Equal(new[] { 110.01, 110.02 }, depth.Asks.Select(entry => Math.Round(entry.Price, 6)));
                Assert.Equal(new[] { 7, 9 }, depth.Asks.Select(entry => entry.Size));

                // Dropping only the quote subscription leaves depth running, so the order adds one
                // depth update and no quote.
                session.Host.UnsubscribeQuote("6EZ6");
                var quotes = session.Count("SendQuote");
                var depths = session.Count("SendMarketDepth");
                session.PlaceId(OrderAction.Buy, StandardOrderType.Market, 1, "6EZ6");
                Assert.Equal(quotes, session.Count("SendQuote"));
                Assert.Equal(depths + 1, session.Count("SendMarketDepth"));

                session.Host.UnsubscribeDepth("6EZ6");
                session.PlaceId(OrderAction.Sell, StandardOrderType.Market, 1, "6EZ6");
                // After depth is unsubscribed too, the next order adds no depth update.
                Assert.Equal(depths + 1, session.Count("SendMarketDepth"));
            }
        }
    }
}
