using System.Collections.Generic;
using System.Linq;
using InteractiveData.eSignalDesktop.Trading;
using Xunit;

namespace TransactPlugin.Tests
{
    public class ConnectionTests
    {
        [Fact]
        public void ConnectSendsAccountOrdersPositionsExecutionsThenEndOfAllHistory()
        {
            string orderId;
            using (var earlier = new Session("bob"))
            {
                orderId = earlier.Place(OrderAction.Buy, StandardOrderType.Market, 2, "ESZ6").Outcome.Split(' ')[1];
            }

            using (var session = new Session("bob"))
            {
                Assert.Equal(new[] { "SendAccount", "SendOrders", "SendPositions", "SendExecutions", "EndOfAllHistory" }, session.Host.Calls);
                Assert.Equal("22", session.Host.Last<AccountData>().Id);
                var order = session.Host.Last<List<OrderData>>().Single(o => o.Id == orderId);
                Assert.Equal(OrderState.Completed, order.State);
                Assert.Contains(session.Host.Last<List<PositionData>>(), p => p.Symbol == "ESZ6" && p.Quantity >= 2);
                Assert.Contains(session.Host.Last<List<ExecutionData>>(), e => e.OrderId == orderId && e.Quantity == 2);
            }
        }

        [Fact]
        public void SettingsThatAreNotValidLogInNowhereAndTheHostIsToldWhy()
        {
            using (var connected = new Session("ann"))
            using (var session = new Session(null))
            {
                var settings = Session.Settings("ann");
                settings.AccountId = 0;
                session.Plugin.Connect(settings);
                session.Plugin.Connect(new ConnectionSettings());
                settings = Session.Settings("ann");
                settings.Password = "wrong";
                session.Plugin.Connect(settings);

                Assert.Equal(new[] { "ConnectionFailed", "ConnectionFailed", "ConnectionFailed" }, session.Host.Calls);
                Assert.Contains("account id", (string)session.Host.Sent[0]);
                Assert.Equal("Wrong password", session.Host.Sent[2]);
                Assert.DoesNotContain("ConnectionFailed", connected.Host.Calls);
            }
        }
    }
}
