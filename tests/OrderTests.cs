/*
 * Exercises order requests through Session: placing, replacing and cancelling orders, fills that
 * yield executions and positions, and the fields the plug-in sets on an order ticket. Each
 * request's result is read from Request.Outcome. The order, execution and position data sent to
 * the host is read from the host's last recorded item of that type, straight after the call,
 * because InlineContext delivers updates synchronously.
 */
using System.Linq;
using InteractiveData.eSignalDesktop.Trading;
using Xunit;

namespace TransactPlugin.Tests
{
    public class OrderTests
    {
        [Fact]
        public void PlacedOrderSucceedsWithItsIdAndARefusedOneFailsWithTheBrokersText()
        {
            using (var session = new Session())
            {
                // The limit order stays Active, and the id passed to Succeeded is the id of the
                // order sent to the host.
                var id = session.PlaceId(OrderAction.Buy, StandardOrderType.Limit, 1, "ESZ6", 4990);
                var order = session.Host.Last<OrderData>();
                Assert.Equal(id, order.Id);
                Assert.Equal(OrderState.Active, order.State);
                Assert.Equal(4990, order.LimitPrice);

                // A zero quantity is refused, and Failed receives the broker's text after the
                // "failed " prefix.
                Assert.Equal("failed The quantity must be at least one", session.Place(OrderAction.Buy, StandardOrderType.Market, 0, "ESZ6").Outcome);
            }
        }

        [Fact]
        public void ReplaceCompletesOnTheOrdersChange()
        {
            using (var session = new Session())
            {
                session.PlaceId(OrderAction.Buy, StandardOrderType.Limit, 1, "ESZ6", 4990);
                var order = session.Host.Last<OrderData>();
                // The host's own OrderData object is edited and passed back as the replacement.
                order.TotalQuantity = 3;
                order.LimitPrice = 4991.3;
                var request = new Request();
                session.Plugin.ReplaceOrder(order, request);

                Assert.Equal("succeeded " + order.Id, request.Outcome);
                // The limit 4991.3 comes back as 4991.25, which matches a 0.25 tick: 4991.3 / 0.25
                // = 19965.2 rounds to 19965 ticks, and 19965 * 0.25 = 4991.25.
                Assert.Equal(4991.25, session.Host.Last<OrderData>().LimitPrice);

                // A market order completes at once, so a later replace of that order fails.
                session.PlaceId(OrderAction.Buy, StandardOrderType.Market, 1, "ESZ6");
                request = new Request();
                session.Plugin.ReplaceOrder(session.Host.Last<OrderData>(), request);
                Assert.Equal("failed The order is no longer live", request.Outcome);
            }
        }

        [Fact]
        public void CancelSucceedsForALiveOrderAndFailsForAnUnknownId()
        {
            using (var session = new Session())
            {
                var id = session.PlaceId(OrderAction.Sell, StandardOrderType.Limit, 1, "ESZ6", 5100);
                var request = new Request();
                session.Plugin.CancelOrder(id, request);
                Assert.Equal("succeeded " + id, request.Outcome);
                Assert.Equal(OrderState.Cancelled, session.Host.Last<OrderData>().State);

                // The same Request is reused, so Failed overwrites the earlier success.
                session.Plugin.CancelOrder("999999", request);
                Assert.Equal("failed Unknown order", request.Outcome);
            }
        }

        [Fact]
        public void FillsSendAnExecutionAndThePosition()
        {
            using (var session = new Session("dan"))
            {
                var id = session.PlaceId(OrderAction.Buy, StandardOrderType.Market, 2, "6EZ6");
                Assert.Equal(OrderState.Completed, session.Host.Last<OrderData>().State);
                var execution = session.Host.Last<ExecutionData>();
                // Prices for 6EZ6 are rounded to six places because they pass through the
                // floating-point 2_56 scaling.
                Assert.Equal(new object[] { id, 2, 110.0 }, new object[] { execution.OrderId, execution.Quantity, System.Math.Round(execution.Price, 6) });
                var position = session.Host.Last<PositionData>();
                // dan's account id is 4 * 11 = 44.
                Assert.Equal(new object[] { "44", 2, 110.0 }, new object[] { position.AccountId, position.Quantity, System.Math.Round(position.AveragePrice, 6) });

                // Selling the 2 lots bought brings the position to 0, and each of the two fills
                // sends one execution.
                session.PlaceId(OrderAction.Sell, StandardOrderType.Market, 2, "6EZ6");
                Assert.Equal(2, session.Count("SendExecution"));
                Assert.Equal(0, session.Host.Last<PositionData>().Quantity);
            }
        }

        [Fact]
        public void TicketGetsOrderTypesAndPriceStepAndTheFourTypesAreSupported()
        {
            using (var session = new Session())
            {
                var ticket = new Ticket { Symbol = "6EZ6", PriceStep = 1 };
                session.Plugin.UpdateControls(ticket);
                Assert.Equal(new[] { 0, 1, 2, 3 }, ticket.OrderTypes.Select(type => type.Value));
                // For 6EZ6 the ticket's step becomes 0.01 in the host's scale; NQZ6 is missing
                // from the contract list, so its ticket keeps the step it already had.
                Assert.Equal(0.01, ticket.PriceStep, 9);

                var unknown = new Ticket { Symbol = "NQZ6", PriceStep = 1 };
                session.Plugin.UpdateControls(unknown);
                Assert.Equal(1, unknown.PriceStep);

                // GetSupportedOrderTypes must declare exactly these four types, in this order.
                var supported = new[] { StandardOrderType.Market, StandardOrderType.Limit, StandardOrderType.Stop, StandardOrderType.StopLimit };
                Assert.Equal(supported, session.Plugin.GetSupportedOrderTypes().Select(type => type.Type).ToArray());
            }
        }
    }
}
