// The start: plays the host terminal's part. It attaches the plug-in to a host that prints one
// line for every call the plug-in makes on it, and turns each typed line into the host's call.
// The host's own entitlement check of the plug-in is not made here.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Threading;
using System.Windows.Forms;
using InteractiveData.eSignalDesktop.Trading;
using Transact.CommonEnums;

namespace TransactPlugin.Example
{
    /// <summary>
    /// Holds one plug-in and one console host for the whole run. Every command reaches the plug-in
    /// through Run, and everything the plug-in reports comes back through ConsoleHost's methods,
    /// which print it.
    /// </summary>
    internal static class Program
    {
        private static readonly Plugin plugin = new Plugin();
        private static readonly ConsoleHost host = new ConsoleHost();
        /// <summary>
        /// These are the last settings kept, set either by an applied settings page or by connect
        /// with arguments. A bare connect reuses them. The field is null until one of those runs.
        /// </summary>
        private static ConnectionSettings settings;

        /// <summary>
        /// Windows Forms dialogs shown with ShowDialog need a single-threaded apartment.
        /// </summary>
        [STAThread]
        private static void Main()
        {
            // The plug-in runs on this UI thread; what it posts is handled before the next line is read.
            SynchronizationContext.SetSynchronizationContext(new WindowsFormsSynchronizationContext());
            // The plug-in is attached before the first command is read, since every command calls
            // into it or raises one of the host's subscriptions.
            plugin.OnHostAttach(host);

            string line;
            // ReadLine returns null when input ends, which leaves the loop and goes on to
            // shutdown.
            while ((line = Console.ReadLine()) != null)
            {
                // A null separator splits on any whitespace, and RemoveEmptyEntries drops the
                // gaps. For example, "  map ES  H5 " gives the words map, ES and H5.
                var words = line.Split((char[])null, StringSplitOptions.RemoveEmptyEntries);
                if (words.Length == 0)
                {
                    continue;
                }
                try
                {
                    // The rest is the line after the command word, trimmed at both ends with its
                    // inner spacing kept. For "  map ES  H5 " it is "ES  H5". Only map uses it.
                    Run(words, line.Trim().Substring(words[0].Length).Trim());
                }
                catch (IndexOutOfRangeException)
                {
                    // Run indexes words without checking their count, so a command given too few
                    // arguments ends up here. For example, "quote" alone prints "missing argument
                    // for quote".
                    Console.WriteLine("missing argument for " + words[0]);
                }
                catch (Exception exception)
                {
                    // Other failures, such as unparsable numbers, unknown enum names or an unknown
                    // order id, print their message and the loop goes on.
                    Console.WriteLine("error: " + exception.Message);
                }
                // This pumps the UI message queue so that callbacks posted to this thread's
                // context run before the next ReadLine blocks. Callbacks posted while ReadLine
                // waits run only after the next line.
                Application.DoEvents();
            }

            // Connected is set only by EndOfAllHistory, and cleared by ConnectionFailed or the
            // disconnect command. So only a session that finished its history is disconnected at
            // exit.
            if (host.Connected)
            {
                plugin.Disconnect();
            }
            plugin.OnHostDetach();
        }

        /// <summary>
        /// Dispatches on the first word. Arguments are read by position from words, and the raw
        /// remainder is in rest.
        /// </summary>
        private static void Run(string[] words, string rest)
        {
            switch (words[0])
            {
                case "settings":
                    var settingsPage = plugin.CreateConnectionSettingsPage();
                    settingsPage.Data = settings;
                    settingsPage.Form.ShowDialog();
                    // OnApply is called whatever the dialog returned. Only when it returns true is
                    // the page's Data taken as the new settings.
                    var applied = settingsPage.OnApply();
                    if (applied)
                    {
                        settings = settingsPage.Data;
                    }
                    Console.WriteLine(applied ? "settings kept" : "settings not applied");
                    break;
                case "connect":
                    // With arguments, all five are needed in order: login, password, mode, account
                    // and account id, as in "connect L P M A 42". M must name an enumAPIMode value
                    // and is matched case-insensitively. Fewer words end in "missing argument".
                    // With no arguments, the last kept settings are used.
                    if (words.Length > 1)
                    {
                        settings = new TransactConnectionSettings
                            {
                                Login = words[1],
                                Password = words[2],
                                Mode = (enumAPIMode)Enum.Parse(typeof(enumAPIMode), words[3], true),
                                Account = words[4],
                                AccountId = int.Parse(words[5], CultureInfo.InvariantCulture),
                            };
                    }
                    plugin.Connect(settings);
                    break;
                case "disconnect":
                    plugin.Disconnect();
                    // Clearing the flag here keeps Main from disconnecting a second time at exit.
                    host.Connected = false;
                    Console.WriteLine("disconnected");
                    break;
                case "symbol":
                    // Raise invokes the delegate field directly, as the host would raise its
                    // event, handing the symbol to whatever the plug-in subscribed.
                    host.Raise(host.SymbolSubscribed, words[1]);
                    break;
                case "quote":
                    host.Raise(host.QuoteSubscribed, words[1]);
                    break;
                case "unquote":
                    host.Raise(host.QuoteUnsubscribed, words[1]);
                    break;
                case "depth":
                    host.Raise(host.MarketDepthSubscribed, words[1]);
                    break;
                case "undepth":
                    host.Raise(host.MarketDepthUnsubscribed, words[1]);
                    break;
                case "map":
                    // Using the raw remainder keeps a symbol containing spaces whole. For example,
                    // "map ES H5" maps "ES H5".
                    Console.WriteLine("mapped '" + rest + "' to '" + plugin.MapSymbolFrom(new InputSymbol { Symbol = rest }) + "'");
                    break;
                case "lookup":
                    var lookupPage = plugin.CreateSymbolLookupPage();
                    lookupPage.Form.ShowDialog();
                    Console.WriteLine(lookupPage.OnApply() ? "picked " + lookupPage.Data : "nothing picked");
                    break;
                case "place":
                    // The form is "place A T 2 SYM 101.5 100": A names an OrderAction and T names
                    // a StandardOrderType, both matched case-insensitively. After them come the
                    // quantity, the symbol, then an optional limit price and an optional stop
                    // price.
                    var order = new TransactOrder
                        {
                            Action = (OrderAction)Enum.Parse(typeof(OrderAction), words[1], true),
                            Type = new OrderType((StandardOrderType)Enum.Parse(typeof(StandardOrderType), words[2], true)),
                            TotalQuantity = int.Parse(words[3], CultureInfo.InvariantCulture),
                            Symbol = words[4],
                        };
                    SetPrices(order, words, 5);
                    // Each call gets its own Request, so the Succeeded or Failed line that follows
                    // belongs to that call.
                    plugin.PlaceOrder(order, new Request());
                    break;
                case "replace":
                    // This takes the order last reported under that id through SendOrder or
                    // SendOrders, and changes that stored object itself. An unknown id throws
                    // KeyNotFoundException, which the generic handler prints.
                    var sent = host.Orders[words[1]];
                    sent.TotalQuantity = int.Parse(words[2], CultureInfo.InvariantCulture);
                    SetPrices(sent, words, 3);
                    plugin.ReplaceOrder(sent, new Request());
                    break;
                case "cancel":
                    // The id is passed as typed; OrdersStorage parses it as an integer.
                    plugin.CancelOrder(words[1], new Request());
                    break;
                case "ticket":
                    // PriceStep starts at 0, so a symbol that UpdateControls cannot match prints a
                    // price step of 0.
                    var ticket = new OrderTicket { Symbol = words[1] };
                    plugin.UpdateControls(ticket);
                    // Each order type's Value is cast to StandardOrderType so that it prints by
                    // name.
                    Console.WriteLine("ticket " + ticket.Symbol + ": types " + string.Join(", ", ticket.OrderTypes.Select(t => (StandardOrderType)t.Value))
                        + ", price step " + Price(ticket.PriceStep));
                    break;
                case "types":
                    Console.WriteLine("order types: " + string.Join(", ", plugin.GetSupportedOrderTypes().Select(t => t.Type)));
                    break;
                default:
                    Console.WriteLine("unknown command " + words[0]);
                    break;
            }
        }

        /// <summary>
        /// Reads the optional trailing prices: the limit price at first and the stop price at first
        /// + 1. A missing word leaves that price on the order as it was. For example, "replace 7 3
        /// 101.5" with first = 3 sets the limit price to 101.5 and keeps the old stop price.
        /// </summary>
        private static void SetPrices(OrderData order, string[] words, int first)
        {
            if (words.Length > first)
            {
                order.LimitPrice = double.Parse(words[first], CultureInfo.InvariantCulture);
            }
            if (words.Length > first + 1)
            {
                order.StopPrice = double.Parse(words[first + 1], CultureInfo.InvariantCulture);
            }
        }

        /// <summary>
        /// A null price prints as "-". Invariant culture keeps "." as the decimal separator.
        /// </summary>
        private static string Price(double? price)
        {
            return price.HasValue ? price.Value.ToString(CultureInfo.InvariantCulture) : "-";
        }

        private static string Format(OrderData o)
        {
            return "order " + o.Id + " " + o.Action + " " + o.TotalQuantity + " " + o.Symbol + " " + (StandardOrderType)o.Type.Value
                + " limit " + Price(o.LimitPrice) + " stop " + Price(o.StopPrice) + " filled " + o.FilledQuantity
                + " at " + Price(o.AverageFillPrice) + " " + o.State;
        }

        private static string Format(PositionData p)
        {
            return "position " + p.Symbol + " " + p.Quantity + " at " + Price(p.AveragePrice) + " account " + p.AccountId;
        }

        private static string Format(ExecutionData e)
        {
            return "execution " + e.Id + " of order " + e.OrderId + " " + e.Action + " " + e.Quantity + " " + e.Symbol + " at " + Price(e.Price);
        }

        /// <summary>
        /// Prints each depth level as price x size, separated by spaces.
        /// </summary>
        private static string Format(MarketDepthData.Entry[] entries)
        {
            return string.Join(" ", entries.Select(entry => Price(entry.Price) + "x" + entry.Size));
        }

        /// <summary>
        /// An empty sequence prints "none"; otherwise the formatted items are joined with "; ".
        /// </summary>
        private static string List<T>(IEnumerable<T> items, Func<T, string> format)
        {
            return items.Any() ? string.Join("; ", items.Select(format)) : "none";
        }

        /// <summary>
        /// Prints every call the plug-in makes on the host. It also keeps the latest state of each
        /// order by id, for replace, and tracks whether a session reached the end of its history.
        /// </summary>
        private sealed class ConsoleHost : IPluginHost
        {
            /// <summary>
            /// Keyed by order id, with the most recent report of an order replacing the earlier
            /// one.
            /// </summary>
            public readonly Dictionary<string, OrderData> Orders = new Dictionary<string, OrderData>();
            public bool Connected;

            /// <summary>
            /// The no-op defaults let Raise run before anything has subscribed. The fields are
            /// public so that Program can raise them; the plug-in reaches them only through the
            /// explicit event accessors below.
            /// </summary>
            public Action<string> SymbolSubscribed = delegate { };
            public Action<string> QuoteSubscribed = delegate { };
            public Action<string> QuoteUnsubscribed = delegate { };
            public Action<string> MarketDepthSubscribed = delegate { };
            public Action<string> MarketDepthUnsubscribed = delegate { };

            /// <summary>
            /// The explicit interface events add and remove handlers on the matching public fields.
            /// </summary>
            event Action<string> IPluginHost.SymbolSubscribed { add { SymbolSubscribed += value; } remove { SymbolSubscribed -= value; } }
            event Action<string> IPluginHost.QuoteSubscribed { add { QuoteSubscribed += value; } remove { QuoteSubscribed -= value; } }
            event Action<string> IPluginHost.QuoteUnsubscribed { add { QuoteUnsubscribed += value; } remove { QuoteUnsubscribed -= value; } }
            event Action<string> IPluginHost.MarketDepthSubscribed { add { MarketDepthSubscribed += value; } remove { MarketDepthSubscribed -= value; } }
            event Action<string> IPluginHost.MarketDepthUnsubscribed { add { MarketDepthUnsubscribed += value; } remove { MarketDepthUnsubscribed -= value; } }

            public void Raise(Action<string> subscription, string symbol)
            {
                subscription(symbol);
            }

            public void SendAccount(AccountData account)
            {
                Console.WriteLine("account " + account.Id);
            }

            /// <summary>
            /// Every order is recorded before anything is printed. An empty batch prints "orders:
            /// none".
            /// </summary>
            public void SendOrders(IEnumerable<OrderData> orders)
            {
                foreach (var order in orders)
                {
                    Orders[order.Id] = order;
                }
                Console.WriteLine("orders: " + List(orders, Format));
            }

            public void SendPositions(IEnumerable<PositionData> positions)
            {
                Console.WriteLine("positions: " + List(positions, Format));
            }

            public void SendExecutions(IEnumerable<ExecutionData> executions)
            {
                Console.WriteLine("executions: " + List(executions, Format));
            }

            public void EndOfAllHistory()
            {
                // This is the only place Connected becomes true.
                Connected = true;
                Console.WriteLine("end of history");
            }

            public void SendOrder(OrderData order)
            {
                Orders[order.Id] = order;
                Console.WriteLine(Format(order));
            }

            public void SendPosition(PositionData position)
            {
                Console.WriteLine(Format(position));
            }

            public void SendExecution(ExecutionData execution)
            {
                Console.WriteLine(Format(execution));
            }

            public void SendSymbol(string symbol, SymbolData data)
            {
                // " not valid" is appended only when the symbol data reports itself invalid.
                Console.WriteLine("symbol " + symbol + (data.Valid ? "" : " not valid") + ": scale " + data.PriceScale + ", min movement "
                    + data.MinMovement + ", point value " + Price(data.PointValue) + ", " + data.Type);
            }

            public void SendQuote(QuoteData quote)
            {
                Console.WriteLine("quote " + quote.Symbol + ": bid " + Price(quote.BidPrice) + "x" + quote.BidSize + ", ask " + Price(quote.AskPrice)
                    + "x" + quote.AskSize + ", last " + Price(quote.TradePrice) + "x" + quote.TradeSize);
            }

            public void SendMarketDepth(MarketDepthData depth)
            {
                Console.WriteLine("depth " + depth.Symbol + ": bids " + Format(depth.Bids) + " | asks " + Format(depth.Asks));
            }

            public void ConnectionFailed(string reason)
            {
                // Clearing the flag means Main will not call Disconnect at exit after a failed or
                // lost connection.
                Connected = false;
                Console.WriteLine("connection failed: " + reason);
            }
        }

        /// <summary>
        /// Prints the outcome of a single place, replace or cancel call.
        /// </summary>
        private sealed class Request : InteractiveData.eSignalDesktop.Trading.Internals.IMethodRequest
        {
            public void Succeeded(string orderId)
            {
                Console.WriteLine("succeeded " + orderId);
            }

            public void Failed(string reason)
            {
                Console.WriteLine("failed " + reason);
            }
        }

        private sealed class InputSymbol : IInputSymbol
        {
            public string Symbol { get; set; }
        }

        /// <summary>
        /// Holds what UpdateControls writes, so the ticket command can print it.
        /// </summary>
        private sealed class OrderTicket : IOrderTicket
        {
            public string Symbol { get; set; }
            public OrderType[] OrderTypes { get; set; }
            public double PriceStep { get; set; }
        }
    }
}
