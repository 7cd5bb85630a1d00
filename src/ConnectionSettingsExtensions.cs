/*
 * Checks that connection settings are complete: Login, Password and Account must be non-empty
 * strings and AccountId must be non-zero.
 */
using System;

namespace TransactPlugin {
    static class ConnectionSettingsExtensions {
        public static bool IsValid(this TransactConnectionSettings connectionSettings) {
            return !(String.IsNullOrEmpty(connectionSettings.Login))
                && !(String.IsNullOrEmpty(connectionSettings.Password))
                && !(String.IsNullOrEmpty(connectionSettings.Account))
                && connectionSettings.AccountId != 0;
        }
    }
}
