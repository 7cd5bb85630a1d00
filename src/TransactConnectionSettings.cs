/*
 * Connection settings holding login, password, API mode, account text and numeric account id;
 * IsValid checks all of these except Mode.
 */
using InteractiveData.eSignalDesktop.Trading;
using TransactPlugin.Infrastructure;

namespace TransactPlugin
{
    public class TransactConnectionSettings : ConnectionSettings
    {
        public string Login { get; set; }
        public string Password { get; set; }
        public Transact.CommonEnums.enumAPIMode Mode { get; set; }
        public string Account { get; set; }
        public int AccountId { get; set; }
    }
}
