// Replacement for the broker's API: the in-process broker behind both wrappers. Its users,
// contracts and market data come from the text file that TRANSACT_DATA names; orders, executions
// and positions live in memory for the process, per account.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using TAPriceEngineAPIWrapper;
using Transact.CommonEnums;

namespace TAWireTypesCPPWrapper
{
    internal static class Broker
    {
        public static readonly List<User> Users = new List<User>();
        public static readonly List<WireContractWrapper> Contracts = new List<WireContractWrapper>();
        public static readonly Dictionary<int, Book> Books = new Dictionary<int, Book>();
        public static readonly List<TAPriceAPIWrapper> PriceSessions = new List<TAPriceAPIWrapper>();
        private static readonly Dictionary<int, Ledger> ledgers = new Dictionary<int, Ledger>();
        public static int LastOrderId;
        public static int LastExecutionId;

        private static readonly Dictionary<enumErrors, string> errorTexts = new Dictionary<enumErrors, string>
            {
                {enumErrors.OK, "No error"},
                {enumErrors.UnknownLogin, "Unknown login"},
                {enumErrors.WrongPassword, "Wrong password"},
                {enumErrors.AccountNotAllowed, "The account does not belong to this user"},
                {enumErrors.UnknownContract, "Unknown contract"},
                {enumErrors.InvalidQuantity, "The quantity must be at least one"},
                {enumErrors.UnknownOrder, "Unknown order"},
                {enumErrors.OrderNotLive, "The order is no longer live"},
            };

        /// <summary>
        /// Lines: user LOGIN PASSWORD ACCOUNT ACCOUNTID; contract ID SYMBOL ROOT MONTH YEAR TICKSIZE
        /// POINTVALUE PRICEFORMAT; bid|ask SYMBOL PRICE SIZE, best level first; last SYMBOL PRICE SIZE.
        /// </summary>
        static Broker()
        {
            var path = Environment.GetEnvironmentVariable("TRANSACT_DATA");
            if (path == null)
            {
                throw new InvalidOperationException("TRANSACT_DATA must name the broker's data file.");
            }

            foreach (var line in File.ReadAllLines(path))
            {
                var fields = line.Split((char[])null, StringSplitOptions.RemoveEmptyEntries);
                if (fields.Length == 0 || fields[0].StartsWith("#"))
                {
                    continue;
                }

                if (fields[0] == "user")
                {
                    Users.Add(new User { Login = fields[1], Password = fields[2], Account = fields[3], AccountId = int.Parse(fields[4]) });
                    continue;
                }

                if (fields[0] == "contract")
                {
                    var added = new WireContractWrapper
                        {
                            id = int.Parse(fields[1]),
                            name = fields[2],
                            root = fields[3],
                            month = short.Parse(fields[4]),
                            year = short.Parse(fields[5]),
                            tickSize = double.Parse(fields[6], CultureInfo.InvariantCulture),
                            pointValue = double.Parse(fields[7], CultureInfo.InvariantCulture),
                            priceFormat = (enumPriceFormatCode)Enum.Parse(typeof(enumPriceFormatCode), fields[8]),
                        };
                    Contracts.Add(added);
                    Books[added.id] = new Book();
                    continue;
                }

                var contract = Contracts.First(c => c.name == fields[1]);
                var book = Books[contract.id];
                var ticks = (int)Math.Round(double.Parse(fields[2], CultureInfo.InvariantCulture) / contract.tickSize);
                var size = int.Parse(fields[3]);
                if (fields[0] == "last")
                {
                    book.LastPrice = ticks;
                    book.LastSize = size;
                }
                else
                {
                    (fields[0] == "bid" ? book.Bids : book.Asks).Add(new[] { ticks, size });
                }
            }
        }

        public static enumErrors CheckLogin(string login, string password, string account, int accountId)
        {
            var user = Users.FirstOrDefault(u => u.Login == login);
            if (user == null)
            {
                return enumErrors.UnknownLogin;
            }
            if (user.Password != password)
            {
                return enumErrors.WrongPassword;
            }
            return user.Account == account && user.AccountId == accountId ? enumErrors.OK : enumErrors.AccountNotAllowed;
        }

        public static Ledger LedgerOf(int accountId)
        {
            Ledger ledger;
            if (!ledgers.TryGetValue(accountId, out ledger))
            {
                ledger = ledgers[accountId] = new Ledger();
            }
            return ledger;
        }

        public static string ErrorText(enumErrors error)
        {
            return errorTexts[error];
        }

        /// <summary>
        /// Sends the contract's current book and last trade to every session subscribed to it.
        /// </summary>
        public static void SendPrice(WireContractWrapper contract)
        {
            foreach (var session in PriceSessions.ToArray())
            {
                session.Send(contract);
            }
        }
    }

    internal sealed class User
    {
        public string Login;
        public string Password;
        public string Account;
        public int AccountId;
    }

    /// <summary>
    /// Levels are { ticks, size }.
    /// </summary>
    internal sealed class Book
    {
        public readonly List<int[]> Bids = new List<int[]>();
        public readonly List<int[]> Asks = new List<int[]>();
        public int LastPrice;
        public int LastSize;
    }

    internal sealed class Ledger
    {
        public readonly List<WireOrderWrapper> Orders = new List<WireOrderWrapper>();
        public readonly List<WireExecutionWrapper> Executions = new List<WireExecutionWrapper>();
        public readonly List<WirePositionWrapper> Positions = new List<WirePositionWrapper>();
    }
}
