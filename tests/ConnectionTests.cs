/*
 * Checks the plug-in's connection life cycle through Session and its recording host. It covers the
 * history sent on connect, refusal of settings that are not valid, a session ended by Disconnect
 * or by a second login of the same user, broker events still queued at Disconnect, and the
 * settings wizard and page. Host.Calls and Host.Sent grow in step, so Sent[i] holds what came with
 * the i-th recorded call, and each test's assertions read them that way.
 */
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Windows.Forms;
using InteractiveData.eSignalDesktop.Trading;
using TransactPlugin.ConnectionSettingsWizard;
using Xunit;

namespace TransactPlugin.Tests
{
    public class ConnectionTests
    {
        [Fact]
        public void ConnectSendsAccountOrdersPositionsExecutionsThenEndOfAllHistory()
        {
            // The order is placed in an earlier session for the same login, and that session is
            // disposed before the second one connects, so the order has to come back as part of
            // the history the next connect sends.
            string orderId;
            using (var earlier = new Session("bob"))
            {
                orderId = earlier.PlaceId(OrderAction.Buy, StandardOrderType.Market, 2, "ESZ6");
            }

            using (var session = new Session("bob"))
            {
                // Connect must send the history as these five calls, in this order, with
                // EndOfAllHistory last and nothing in between.
                Assert.Equal(new[] { "SendAccount", "SendOrders", "SendPositions", "SendExecutions", "EndOfAllHistory" }, session.Host.Calls);
                // Session.Settings gives bob number 2, so AccountId is 2 * 11 = 22, and the
                // account sent carries that id.
                Assert.Equal("22", session.Host.Last<AccountData>().Id);
                // Single also requires the earlier order's id to appear exactly once in the order
                // list.
                var order = session.Host.Last<List<OrderData>>().Single(o => o.Id == orderId);
                Assert.Equal(OrderState.Completed, order.State);
                // The position only has to be at least the order's 2 lots, so a larger quantity
                // already held for ESZ6 still passes.
                Assert.Contains(session.Host.Last<List<PositionData>>(), p => p.Symbol == "ESZ6" && p.Quantity >= 2);
                Assert.Contains(session.Host.Last<List<ExecutionData>>(), e => e.OrderId == orderId && e.Quantity == 2);
            }
        }

        [Fact]
        public void SettingsThatAreNotValidLogInNowhereAndTheHostIsToldWhy()
        {
            // ann stays connected throughout, while the second session attaches without logging
            // in, so its host records only the three failed attempts.
            using (var connected = new Session("ann"))
            using (var session = new Session(null))
            {
                var settings = Session.Settings("ann");
                // An account id of zero makes the settings not valid, and the reason is expected
                // to name the account id.
                settings.AccountId = 0;
                session.Plugin.Connect(settings);
                session.Plugin.Connect(new ConnectionSettings());
                settings = Session.Settings("ann");
                // These settings are otherwise valid, so the refusal text "Wrong password" is
                // passed to the host unchanged.
                settings.Password = "wrong";
                session.Plugin.Connect(settings);

                Assert.Equal(new[] { "ConnectionFailed", "ConnectionFailed", "ConnectionFailed" }, session.Host.Calls);
                Assert.Contains("account id", (string)session.Host.Sent[0]);
                Assert.Equal("Wrong password", session.Host.Sent[2]);
                // Attempts that use ann's login must not disturb ann's existing session.
                Assert.DoesNotContain("ConnectionFailed", connected.Host.Calls);
            }
        }

        [Fact]
        public void DisconnectAndASecondLoginOfTheSameUserEndTheSession()
        {
            // Both sessions log in as cat, so constructing the second one ends the first.
            using (var dropped = new Session("cat"))
            using (var session = new Session("cat"))
            {
                Assert.Equal("ConnectionFailed", dropped.Host.Calls.Last());
                Assert.Contains("cat", (string)dropped.Host.Sent.Last());
                // Once dropped, a quote subscription must get no answer, so ConnectionFailed is
                // still the last call.
                dropped.Host.SubscribeQuote("ESZ6");
                Assert.Equal("ConnectionFailed", dropped.Host.Calls.Last());

                // After Disconnect the plug-in must stop answering host subscriptions, so no
                // SendQuote is recorded.
                session.Plugin.Disconnect();
                session.Host.SubscribeQuote("ESZ6");
                Assert.Equal(0, session.Count("SendQuote"));
            }
        }

        [Fact]
        public void BrokerEventsStillQueuedAtDisconnectReachNeitherThePlugInNorTheHost()
        {
            using (var session = new Session(null))
            {
                var queue = new QueueContext();
                // This is installed after Session's constructor has set InlineContext, so whatever
                // is posted during Connect and Place is held instead of run at once.
                SynchronizationContext.SetSynchronizationContext(queue);
                session.Plugin.Connect(Session.Settings("dan"));
                session.Place(OrderAction.Buy, StandardOrderType.Limit, 1, "ESZ6", 5000);
                session.Plugin.Disconnect();
                // This count covers the calls made synchronously so far; the queued work run after
                // Disconnect must add none.
                var calls = session.Host.Calls.Count;

                queue.Run();

                Assert.Equal(calls, session.Host.Calls.Count);
            }
        }

        [Fact]
        public void WizardAcceptsOnlyValidSettingsAndThePageAppliesOnlyTransactSettings()
        {
            // The wizard writes into this settings object, which the page check below reuses.
            var settings = new TransactConnectionSettings();
            using (var wizard = new TransactWizard(settings))
            {
                wizard.Show();
                Type(wizard, "loginBox", "ann");
                Type(wizard, "passwordBox", "pw");
                Type(wizard, "accountBox", "ACC1");
                // "x" is not a number, so pressing OK must not close the wizard with
                // DialogResult.OK.
                Type(wizard, "accountIdBox", "x");
                ((Button)wizard.Controls["okButton"]).PerformClick();
                Assert.NotEqual(DialogResult.OK, wizard.DialogResult);

                // Once the account id is numeric, OK is accepted and every field is written back,
                // with the id parsed as the int 11.
                Type(wizard, "accountIdBox", "11");
                ((Button)wizard.Controls["okButton"]).PerformClick();
                Assert.Equal(DialogResult.OK, wizard.DialogResult);
                Assert.Equal(new object[] { "ann", "pw", "ACC1", 11 }, new object[] { settings.Login, settings.Password, settings.Account, settings.AccountId });
            }

            // A fresh page has no Data and refuses to apply; a plain ConnectionSettings is also
            // refused, and only the TransactConnectionSettings filled by the wizard is accepted.
            var page = new Plugin().CreateConnectionSettingsPage();
            Assert.False(page.OnApply());
            page.Data = new ConnectionSettings();
            Assert.False(page.OnApply());
            page.Data = settings;
            Assert.True(page.OnApply());
        }

        /// <summary>
        /// Looks the control up by name among the form's direct child controls only, then sets its
        /// text as if it had been typed.
        /// </summary>
        private static void Type(Form form, string box, string text)
        {
            form.Controls[box].Text = text;
        }
    }
}
