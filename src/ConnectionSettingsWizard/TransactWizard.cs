/*
 * Shows the given settings in a dialog and, when OK is pressed, writes every box back into that
 * same settings object. The dialog closes with OK only if IsValid then passes; otherwise it stays
 * open and shows an error line. Cancel closes it through the form's CancelButton without writing
 * anything.
 */
using System;
using System.Globalization;
using System.Linq;
using System.Windows.Forms;
using Transact.CommonEnums;

namespace TransactPlugin.ConnectionSettingsWizard
{
	/// <summary>
	/// Edits the settings it is given; OK closes it only when they are valid.
	/// </summary>
	public partial class TransactWizard : Form
	{
		private readonly TransactConnectionSettings settings;

		public TransactWizard(TransactConnectionSettings settings)
		{
			InitializeComponent();
			this.settings = settings;

			modeBox.Items.AddRange(Enum.GetValues(typeof(enumAPIMode)).Cast<object>().ToArray());
			modeBox.SelectedItem = settings.Mode;
			loginBox.Text = settings.Login;
			passwordBox.Text = settings.Password;
			accountBox.Text = settings.Account;
			// An account id of 0 shows as an empty box. OK turns an empty or non-numeric box back
			// into 0.
			accountIdBox.Text = settings.AccountId == 0 ? "" : settings.AccountId.ToString(CultureInfo.InvariantCulture);
		}

		private void okButton_Click(object sender, EventArgs e)
		{
			int accountId;
			// The TryParse result is ignored, so a failed parse leaves accountId at 0. For
			// example, "12a" becomes 0 and is stored that way.
			int.TryParse(accountIdBox.Text, NumberStyles.Integer, CultureInfo.InvariantCulture, out accountId);

			settings.Login = loginBox.Text;
			settings.Password = passwordBox.Text;
			settings.Mode = (enumAPIMode)modeBox.SelectedItem;
			settings.Account = accountBox.Text;
			settings.AccountId = accountId;

			// The fields above are written before this check, so an attempt that fails still
			// leaves its values in the settings object.
			if (settings.IsValid())
			{
				DialogResult = DialogResult.OK;
				return;
			}

			errorLabel.Text = "Login, password, account and a numeric account id are required.";
		}
	}
}
