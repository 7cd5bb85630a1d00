/*
 * A settings page for the Transact connection that shows the current login and account, and lets
 * the user edit them in a wizard. The wizard works on a fresh settings object, and Data takes that
 * object only when the wizard returns OK. The labels refresh after a successful edit and each time
 * the form's visibility changes.
 */
using System;
using System.Windows.Forms;
using InteractiveData.eSignalDesktop.Trading;

namespace TransactPlugin.ConnectionSettingsWizard
{
	public partial class TransactConnectionSettingsForm : Form, IConnectionSettingsPage
	{
		public ConnectionSettings Data { get; set; }

		public Form Form
		{
			get { return this; }
		}

		public TransactConnectionSettingsForm()
		{
			InitializeComponent();
		}

		/// <summary>
		/// Apply succeeds only when Data holds a TransactConnectionSettings; a null Data or any
		/// other ConnectionSettings type blocks it.
		/// </summary>
		public bool OnApply()
		{
			return ConnectionSettings != null;
		}

		TransactConnectionSettings ConnectionSettings
		{
            get { return Data as TransactConnectionSettings; }
	    }

		private void setupAccountButton_Click(object sender, EventArgs e)
		{
			TransactConnectionSettings cs;

			// Copying field by field into a new object means that cancelling the wizard leaves the
			// existing Data untouched.
			if (ConnectionSettings != null)
			{
                cs = new TransactConnectionSettings();
                cs.Login = ConnectionSettings.Login;
                cs.Mode = ConnectionSettings.Mode;
                cs.Password = ConnectionSettings.Password;
                cs.Account = ConnectionSettings.Account;
                cs.AccountId = ConnectionSettings.AccountId;
			}
			else
			{
				cs = new TransactConnectionSettings();
			}

			var wiz = new TransactWizard(cs);

            if (wiz.ShowDialog(this) != System.Windows.Forms.DialogResult.OK)
            {
                return;
            }

            Data = cs;
			UpdateLabels();
		}

		private void UpdateLabels()
		{
			// Both labels show N/A unless login and password are both non-empty; the account is
			// then shown as it is, even if it is empty.
			if (ConnectionSettings == null || String.IsNullOrEmpty(ConnectionSettings.Login) ||
				String.IsNullOrEmpty(ConnectionSettings.Password))
			{
				loginLabel.Text = "N/A";
				accountLabel.Text = "N/A";
			}
			else
			{
				loginLabel.Text = ConnectionSettings.Login;
				accountLabel.Text = ConnectionSettings.Account;
			}
		}

		private void TransactConnectionSettingsForm_VisibleChanged(object sender, EventArgs e)
		{
			UpdateLabels();
		}
	}
}
