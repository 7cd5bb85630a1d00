/*
 * Provides the harness shared by all the tests: two synchronization contexts, a host that records
 * each call, small request, symbol and ticket objects, and Session. Session attaches a Plugin to a
 * RecordingHost and connects unless given a null login. Its constructor installs InlineContext on
 * the current thread before attaching, so posted work runs inside the call that posts it. A test
 * that needs the delay installs QueueContext afterwards. Parallel test runs are switched off for
 * the assembly because sessions change the current directory, an environment variable and the
 * thread's synchronization context.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading;
using InteractiveData.eSignalDesktop.Trading;
using InteractiveData.eSignalDesktop.Trading.Internals;
using TransactPlugin;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace TransactPlugin.Tests
{
    /// <summary>
    /// Runs what is posted at once, on the calling thread.
    /// </summary>
    internal sealed class InlineContext : SynchronizationContext
    {
        /// <summary>
        /// Invokes the callback synchronously, so posted work finishes before Post returns and runs
        /// in the order it was posted.
        /// </summary>
        public override void Post(SendOrPostCallback d, object state)
        {
            d(state);
        }
    }

    /// <summary>
    /// Keeps what is posted until Run, as a UI thread's queue does.
    /// </summary>
    internal sealed class QueueContext : SynchronizationContext
    {
        /// <summary>
        /// A first-in, first-out queue, so Run invokes callbacks in the order they were posted.
        /// </summary>
        private readonly Queue<Action> posted = new Queue<Action>();

        public override void Post(SendOrPostCallback d, object state)
        {
            posted.Enqueue(() => d(state));
        }

        /// <summary>
        /// Count is checked again after each callback, so work posted while the queue drains also
        /// runs before Run returns.
        /// </summary>
        public void Run()
        {
            while (posted.Count > 0)
            {
                // The item is dequeued before it is invoked, so a callback that posts again does
                // not run itself twice.
                posted.Dequeue()();
            }
        }
    }

    /// <summary>
    /// Records each call the plug-in makes on the host, with what it sent.
    /// </summary>
    internal sealed class RecordingHost : IPluginHost
    {
        /// <summary>
        /// Sent[i] is what came with Calls[i]: null for EndOfAllHistory, only the SymbolData for
        /// SendSymbol (the symbol name is dropped), and a list copy for each sequence.
        /// </summary>
        public readonly List<string> Calls = new List<string>();
        public readonly List<object> Sent = new List<object>();

        /// <summary>
        /// Each event starts with an empty handler, so raising it with no subscriber does nothing
        /// instead of throwing.
        /// </summary>
        public event Action<string> SymbolSubscribed = delegate { };
        public event Action<string> QuoteSubscribed = delegate { };
        public event Action<string> QuoteUnsubscribed = delegate { };
        public event Action<string> MarketDepthSubscribed = delegate { };
        public event Action<string> MarketDepthUnsubscribed = delegate { };

        /// <summary>
        /// These raise the host's events as the terminal does when a window asks for data, and they
        /// run the plug-in's handlers on the calling thread.
        /// </summary>
        public void SubscribeSymbol(string symbol) { SymbolSubscribed(symbol); }
        public void SubscribeQuote(string symbol) { QuoteSubscribed(symbol); }
        public void UnsubscribeQuote(string symbol) { QuoteUnsubscribed(symbol); }
        public void SubscribeDepth(string symbol) { MarketDepthSubscribed(symbol); }
        public void UnsubscribeDepth(string symbol) { MarketDepthUnsubscribed(symbol); }

        /// <summary>
        /// Returns the last item of type T sent by any call and throws InvalidOperationException
        /// when there is none; List&lt;OrderData&gt; matches bulk history lists, while OrderData
        /// matches single updates.
        /// </summary>
        public T Last<T>() { return Sent.OfType<T>().Last(); }

        public void SendAccount(AccountData account) { Record("SendAccount", account); }
        /// <summary>
        /// ToList copies the sequence while the call is made, so a lazy sequence is read at once
        /// and later changes to its source do not alter the record.
        /// </summary>
        public void SendOrders(IEnumerable<OrderData> orders) { Record("SendOrders", orders.ToList()); }
        public void SendPositions(IEnumerable<PositionData> positions) { Record("SendPositions", positions.ToList()); }
        public void SendExecutions(IEnumerable<ExecutionData> executions) { Record("SendExecutions", executions.ToList()); }
        public void EndOfAllHistory() { Record("EndOfAllHistory", null); }
        public void SendOrder(OrderData order) { Record("SendOrder", order); }
        public void SendPosition(PositionData position) { Record("SendPosition", position); }
        public void SendExecution(ExecutionData execution) { Record("SendExecution", execution); }
        public void SendSymbol(string symbol, SymbolData symbolData) { Record("SendSymbol", symbolData); }
        public void SendQuote(QuoteData quote) { Record("SendQuote", quote); }
        public void SendMarketDepth(MarketDepthData marketDepth) { Record("SendMarketDepth", marketDepth); }
        public void ConnectionFailed(string reason) { Record("ConnectionFailed", reason); }

        private void Record(string call, object data)
        {
            Calls.Add(call);
            Sent.Add(data);
        }
    }

    internal sealed class Request : IMethodRequest
    {
        /// <summary>
        /// Holds "succeeded &lt;id&gt;" or "failed &lt;reason&gt;", whichever callback ran last,
        /// and stays null until one of them runs.
        /// </summary>
        public string Outcome;

        public void Succeeded(string orderId) { Outcome = "succeeded " + orderId; }
        public void Failed(string reason) { Outcome = "failed " + reason; }
    }

    internal sealed class InputSymbol : IInputSymbol
    {
        public string Symbol { get; set; }
    }

    internal sealed class Ticket : IOrderTicket
    {
        public string Symbol { get; set; }
        public OrderType[] OrderTypes { get; set; }
        public double PriceStep { get; set; }
    }

    /// <summary>
    /// The plug-in attached to a recording host, as the host program joins it, over the broker
    /// replacement fed with TestData.txt.
    /// </summary>
    internal sealed class Session : IDisposable
    {
        public readonly RecordingHost Host = new RecordingHost();
        public readonly Plugin Plugin = new Plugin();

        /// <summary>
        /// Runs once before the first Session: it makes the test output directory current, so that
        /// the relative file name TestData.txt set in TRANSACT_DATA resolves inside it.
        /// </summary>
        static Session()
        {
            Directory.SetCurrentDirectory(AppDomain.CurrentDomain.BaseDirectory);
            Environment.SetEnvironmentVariable("TRANSACT_DATA", "TestData.txt");
        }

        public Session(string login = "ann")
        {
            // The context is replaced on every construction, so a QueueContext left by an earlier
            // test is not inherited.
            SynchronizationContext.SetSynchronizationContext(new InlineContext());
            Plugin.OnHostAttach(Host);
            // A null login attaches without connecting, for tests that call Connect with their own
            // settings.
            if (login != null)
            {
                Plugin.Connect(Settings(login));
            }
        }

        public static TransactConnectionSettings Settings(string login)
        {
            var users = new[] { "ann", "bob", "cat", "dan" };
            // Logins map to 1 to 4 by position, giving ACC1 to ACC4 and ids 11, 22, 33 and 44; an
            // unlisted login gets IndexOf -1 + 1 = 0, so ACC0 and id 0.
            var number = Array.IndexOf(users, login) + 1;
            return new TransactConnectionSettings { Login = login, Password = "pw", Account = "ACC" + number, AccountId = number * 11 };
        }

        public Request Place(OrderAction action, StandardOrderType type, int quantity, string symbol, double? limit = null)
        {
            var request = new Request();
            // A null limit leaves LimitPrice unset, as market orders need.
            Plugin.PlaceOrder(new TransactOrder { Action = action, Type = new OrderType(type), TotalQuantity = quantity, Symbol = symbol, LimitPrice = limit }, request);
            return request;
        }

        /// <summary>
        /// Places an order that must succeed and gives its id.
        /// </summary>
        public string PlaceId(OrderAction action, StandardOrderType type, int quantity, string symbol, double? limit = null)
        {
            // A null outcome means neither callback ran, and StartsWith then fails the test;
            // otherwise the id is the text after the prefix, so "succeeded 17" gives "17".
            var outcome = Place(action, type, quantity, symbol, limit).Outcome;
            Assert.StartsWith("succeeded ", outcome);
            return outcome.Substring("succeeded ".Length);
        }

        public int Count(string call)
        {
            return Host.Calls.Count(c => c == call);
        }

        public void Dispose()
        {
            // Disconnect runs before OnHostDetach, so the login ends while the host is still
            // attached.
            Plugin.Disconnect();
            Plugin.OnHostDetach();
        }
    }
}
