using System;
using System.Threading;
using InteractiveData.eSignalDesktop.Trading;
using TAOrderAPIWrapper;
using TAPriceEngineAPIWrapper;
using TransactPlugin.Extensions;
using TransactPlugin.Infrastructure;

namespace TransactPlugin
{
    /// <summary>
    /// Logs in to the broker's price and order APIs and owns the resulting session. A session that
    /// the broker drops is torn down, reported to the plug-in through connectionLost and to the host.
    /// </summary>
    internal sealed class ConnectionController
    {
        private readonly IPluginHost pluginHost;
        private readonly Action connectionLost;
        private OrderAPIWrapper orderApi;
        private ConnectedAccount connectedAccount;

        public ConnectionController(IPluginHost pluginHost, Action connectionLost)
        {
            this.pluginHost = pluginHost;
            this.connectionLost = connectionLost;
        }

        public void Connect(ConnectionSettings settings, Action<Connection> connected)
        {
            var transactSettings = settings as TransactConnectionSettings;
            if (transactSettings == null || !transactSettings.IsValid())
            {
                pluginHost.ConnectionFailed("Set up the Transact account first: login, password, account and account id are required.");
                return;
            }

            // The fields change only after both logins, since a login may drop this user's earlier
            // session and so tear down the fields' one.
            var priceApi = new TAPriceAPIWrapper();
            var newOrderApi = new OrderAPIWrapper();
            try
            {
                priceApi.Login(transactSettings.Login, transactSettings.Password, transactSettings.Mode,
                    transactSettings.Account, transactSettings.AccountId).ThrowOnError(priceApi);
                newOrderApi.Login(transactSettings.Login, transactSettings.Password, transactSettings.Mode,
                    transactSettings.Account, transactSettings.AccountId).ThrowOnError(newOrderApi);
            }
            catch (InvalidOperationException exception)
            {
                priceApi.Logoff();
                pluginHost.ConnectionFailed(exception.Message);
                return;
            }

            orderApi = newOrderApi;
            connectedAccount = new ConnectedAccount(priceApi, orderApi, SynchronizationContext.Current);
            connectedAccount.Disconnected += OnDisconnected;
            connected(new Connection(connectedAccount));
        }

        public void Disconnect()
        {
            if (connectedAccount != null)
            {
                Close();
            }
        }

        private void OnDisconnected(object sender, DisconnectEventArgs e)
        {
            Close();
            connectionLost();
            pluginHost.ConnectionFailed(e.Message);
        }

        private void Close()
        {
            connectedAccount.Disconnected -= OnDisconnected;
            connectedAccount.Dispose();
            orderApi.Logoff();
            connectedAccount = null;
            orderApi = null;
        }
    }
}
