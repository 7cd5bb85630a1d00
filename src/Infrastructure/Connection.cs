namespace TransactPlugin.Infrastructure
{
    /// <summary>
    /// One live session, handed to the plug-in once the login succeeded.
    /// </summary>
    internal sealed class Connection
    {
        public Connection(ConnectedAccount connectedAccount)
        {
            ConnectedAccount = connectedAccount;
        }

        public ConnectedAccount ConnectedAccount { get; private set; }
    }
}
