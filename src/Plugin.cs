/*
 * Connects the host to a trading account and mirrors that account's orders, positions and
 * executions to the host. OnHostAttach must come first, because it creates the connection
 * controller that Connect uses. Once a connection is established, OnConnected builds the
 * per-account controllers, sends the full history, then attaches event handlers that forward live
 * changes. Order events also pass through OrdersOperationsController, so pending place and replace
 * requests are resolved before the host sees the order. DisconnectInternal clears all of this, and
 * the order, ticket and symbol methods expect a live connection, since they use fields set only in
 * OnConnected.
 */
using System.Diagnostics;
using System.Linq;
using InteractiveData.eSignalDesktop.Trading;
using InteractiveData.eSignalDesktop.Trading.Attributes;
using InteractiveData.eSignalDesktop.Trading.Internals;
using TransactPlugin.ConnectionSettingsWizard;
using TransactPlugin.Extensions;
using TransactPlugin.Infrastructure;
using TransactPlugin.Prices;

namespace TransactPlugin
{
    [Plugin(SupportOfMMSShouldBeEnabled = false,
            AreOrderIDsPermanent = false,
            DataStreamingSupported = true,
            EntitlementBit = "TRANSACT")]
    [SupportedSymbolTypes(SymbolType.RegularUs)]
    [Dependency("Core", "12.0.0.0")]
    public sealed class Plugin : IPlugin
    {
        private IPluginHost pluginHost;
        private Connection connection;
        private PricesSubscriptionsController pricesSubscriptionsController;
        private SymbolInformation symbolInformation;
        private OrderTicketController orderTicketController;
        private OrdersOperationsController orderOperationsController;
        private ConnectionController connectionController;

        public void OnHostAttach(IPluginHost host)
        {
            Trace.TraceInformation("Plugin.OnHostAttach");
            pluginHost = host;
            // DisconnectInternal is handed over as a callback, so clearing state can also start
            // from the connection controller, not only from Disconnect.
            connectionController = new ConnectionController(pluginHost, DisconnectInternal);
        }

        public void OnHostDetach()
        {
            Trace.TraceInformation("Plugin.OnHostDetach");
            connectionController = null;
            pluginHost = null;
        }

        public void Connect(ConnectionSettings settings)
        {
            Trace.TraceInformation("Plugin.Connect");
            connectionController.Connect(settings, OnConnected);
        }

        private void OnConnected(Connection establishedConnection)
        {
            // Must be set before the controllers are built, because ConnectedAccount() reads it.
            connection = establishedConnection;
            pricesSubscriptionsController = new PricesSubscriptionsController(pluginHost, ConnectedAccount());
            symbolInformation = new SymbolInformation(pluginHost, ConnectedAccount());
            orderTicketController = new OrderTicketController(ConnectedAccount());
            orderOperationsController = new OrdersOperationsController(ConnectedAccount());

            // The history, ending with EndOfAllHistory, goes out before any handler is attached,
            // so live updates reach the host after the snapshot.
            SendHistory();
            SubscribeOnOrders();
            SubscribeOnPositions();
            SubscribeOnExecutions();
        }

        public void Disconnect()
        {
            Trace.TraceInformation("Plugin.Disconnect");
            // Local state is cleared and the handlers detached before the connection is closed, so
            // no event reaches the plug-in during or after the close.
            DisconnectInternal();
            connectionController.Disconnect();
        }

        private void DisconnectInternal()
        {
            Trace.TraceInformation("Plugin.DisconnectInternal");
            orderOperationsController = null;
            orderTicketController = null;
            // The null checks let DisconnectInternal run when never connected or a second time,
            // since both Disconnect and the controller callback can reach it.
            if (symbolInformation != null)
            {
                symbolInformation.Dispose();
                symbolInformation = null;
            }

            if (pricesSubscriptionsController != null)
            {
                pricesSubscriptionsController.Dispose();
                pricesSubscriptionsController = null;
            }

            // Handlers are only detached while a connection exists, because ConnectedAccount()
            // dereferences it.
            if (connection != null)
            {
                foreach (var order in ConnectedAccount().OrdersStorage.Orders)
                {
                    order.OrderChanged -= OnOrderChanged;
                }
                ConnectedAccount().OrdersStorage.OrderAdded -= OnOrderAdded;
                foreach (var position in ConnectedAccount().PositionsStorage.Positions)
                {
                    position.PositionChanged -= OnPositionChanged;
                }
                ConnectedAccount().PositionsStorage.PositionAdded -= OnPositionAdded;
                ConnectedAccount().ExecutionsStorage.ExecutionAdded -= OnExecutionAdded;
            }

            connection = null;
        }

        private void SubscribeOnOrders()
        {
            // Handlers attached here are detached in DisconnectInternal; a later connect subscribes
            // afresh on the new account.
            foreach (var order in ConnectedAccount().OrdersStorage.Orders.Where(order => !order.State.IsFinalState()))
            {
                // Orders already in a final state get no handler. Orders added later get one in
                // OnOrderAdded whatever their state.
                order.OrderChanged += OnOrderChanged;
            }
            ConnectedAccount().OrdersStorage.OrderAdded += OnOrderAdded;
        }

        private void OnOrderAdded(object sender, OrderAddedEventArgs e)
        {
            // The handler is attached before the order is forwarded, so later changes to this
            // order are also reported.
            e.Order.OrderChanged += OnOrderChanged;
            // The pending request is resolved before the host receives the order.
            orderOperationsController.OnNewOrder(e.Order);
            pluginHost.SendOrder(e.Order);
        }

        private void OnOrderChanged(object sender, OrderChangedEventArgs e)
        {
            orderOperationsController.OnChangedOrder(e.Order);
            pluginHost.SendOrder(e.Order);
        }

        private void SubscribeOnPositions()
        {
            foreach (var position in ConnectedAccount().PositionsStorage.Positions)
            {
                position.PositionChanged += OnPositionChanged;
            }
            ConnectedAccount().PositionsStorage.PositionAdded += OnPositionAdded;
        }

        private void OnPositionAdded(object sender, PositionAddedEventArgs e)
        {
            e.Position.PositionChanged += OnPositionChanged;
            pluginHost.SendPosition(e.Position);
        }

        private void OnPositionChanged(object sender, PositionChangedEventArgs e)
        {
            pluginHost.SendPosition(e.Position);
        }

        private void SubscribeOnExecutions()
        {
            ConnectedAccount().ExecutionsStorage.ExecutionAdded += OnExecutionAdded;
        }

        private void OnExecutionAdded(object sender, ExecutionAddedEventArgs e)
        {
            pluginHost.SendExecution(e.Execution);
        }

        private void SendHistory()
        {
            // Invariant culture keeps the account Id's text independent of the machine's locale.
            pluginHost.SendAccount(new TransactAccountData(ConnectedAccount().Id.ToString(System.Globalization.CultureInfo.InvariantCulture)));
            pluginHost.SendOrders(ConnectedAccount().OrdersStorage.Orders);
            pluginHost.SendPositions(ConnectedAccount().PositionsStorage.Positions);
            pluginHost.SendExecutions(ConnectedAccount().ExecutionsStorage.Executions);
            pluginHost.EndOfAllHistory();
        }

        public IConnectionSettingsPage CreateConnectionSettingsPage()
        {
            return new TransactConnectionSettingsForm();
        }

        public ISymbolLookupPage CreateSymbolLookupPage()
        {
            return new SymbolLookup(ConnectedAccount());
        }

        /// <summary>
        /// Throws NullReferenceException when called with no connection, which includes
        /// CreateSymbolLookupPage before a connect.
        /// </summary>
        private ConnectedAccount ConnectedAccount() { return connection.ConnectedAccount; }

        public void UpdateControls(IOrderTicket orderTicket)
        {
            orderTicketController.UpdateControls(orderTicket);
        }

        public void PlaceOrder(OrderData order, IMethodRequest request)
        {
            // The cast throws InvalidCastException if the host passes an OrderData that is not a
            // TransactOrder.
            orderOperationsController.PlaceOrder((TransactOrder)order, request);
        }

        public void ReplaceOrder(OrderData order, IMethodRequest request)
        {
            orderOperationsController.ReplaceOrder((TransactOrder)order, request);
        }

        public void CancelOrder(string orderId, IMethodRequest request)
        {
            orderOperationsController.CancelOrder(orderId, request);
        }

        public OrderTypeDeclaration[] GetSupportedOrderTypes()
        {
            return OrderTypes.SupportedOrderTypes;
        }

        public string MapSymbolFrom(IInputSymbol symbol)
        {
            // symbolInformation exists only between OnConnected and DisconnectInternal.
            return symbolInformation.MapEsignalSymbolToTransactSymbol(symbol);
        }
    }
}
