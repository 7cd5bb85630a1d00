/*
 * Account data that copies its id into AccountId, a property marked with a CustomField attribute
 * labelled Account.
 */
using InteractiveData.eSignalDesktop.Trading;
using InteractiveData.eSignalDesktop.Trading.Attributes;

namespace TransactPlugin
{
    public sealed class TransactAccountData : AccountData
    {
        public TransactAccountData(string id) : base(id)
        {
            AccountId = id;
        }

        [CustomField("Account", "Account Id")]
        public string AccountId { get; set; }
    }
}
