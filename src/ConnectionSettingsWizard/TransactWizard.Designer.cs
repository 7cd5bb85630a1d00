namespace TransactPlugin.ConnectionSettingsWizard
{
	partial class TransactWizard
	{
		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.IContainer components = null;

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		/// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
		protected override void Dispose(bool disposing)
		{
			if (disposing && (components != null))
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		#region Windows Form Designer generated code

		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.loginLabel = new System.Windows.Forms.Label();
			this.passwordLabel = new System.Windows.Forms.Label();
			this.modeLabel = new System.Windows.Forms.Label();
			this.accountLabel = new System.Windows.Forms.Label();
			this.accountIdLabel = new System.Windows.Forms.Label();
			this.loginBox = new System.Windows.Forms.TextBox();
			this.passwordBox = new System.Windows.Forms.TextBox();
			this.modeBox = new System.Windows.Forms.ComboBox();
			this.accountBox = new System.Windows.Forms.TextBox();
			this.accountIdBox = new System.Windows.Forms.TextBox();
			this.errorLabel = new System.Windows.Forms.Label();
			this.okButton = new System.Windows.Forms.Button();
			this.cancelButton = new System.Windows.Forms.Button();
			this.SuspendLayout();
			// 
			// loginLabel
			// 
			this.loginLabel.AutoSize = true;
			this.loginLabel.Location = new System.Drawing.Point(12, 15);
			this.loginLabel.Name = "loginLabel";
			this.loginLabel.Text = "Login:";
			// 
			// passwordLabel
			// 
			this.passwordLabel.AutoSize = true;
			this.passwordLabel.Location = new System.Drawing.Point(12, 41);
			this.passwordLabel.Name = "passwordLabel";
			this.passwordLabel.Text = "Password:";
			// 
			// modeLabel
			// 
			this.modeLabel.AutoSize = true;
			this.modeLabel.Location = new System.Drawing.Point(12, 67);
			this.modeLabel.Name = "modeLabel";
			this.modeLabel.Text = "Mode:";
			// 
			// accountLabel
			// 
			this.accountLabel.AutoSize = true;
			this.accountLabel.Location = new System.Drawing.Point(12, 93);
			this.accountLabel.Name = "accountLabel";
			this.accountLabel.Text = "Account:";
			// 
			// accountIdLabel
			// 
			this.accountIdLabel.AutoSize = true;
			this.accountIdLabel.Location = new System.Drawing.Point(12, 119);
			this.accountIdLabel.Name = "accountIdLabel";
			this.accountIdLabel.Text = "Account id:";
			// 
			// loginBox
			// 
			this.loginBox.Location = new System.Drawing.Point(90, 12);
			this.loginBox.Name = "loginBox";
			this.loginBox.Size = new System.Drawing.Size(180, 20);
			this.loginBox.TabIndex = 0;
			// 
			// passwordBox
			// 
			this.passwordBox.Location = new System.Drawing.Point(90, 38);
			this.passwordBox.Name = "passwordBox";
			this.passwordBox.Size = new System.Drawing.Size(180, 20);
			this.passwordBox.TabIndex = 1;
			this.passwordBox.UseSystemPasswordChar = true;
			// 
			// modeBox
			// 
			this.modeBox.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.modeBox.Location = new System.Drawing.Point(90, 64);
			this.modeBox.Name = "modeBox";
			this.modeBox.Size = new System.Drawing.Size(180, 21);
			this.modeBox.TabIndex = 2;
			// 
			// accountBox
			// 
			this.accountBox.Location = new System.Drawing.Point(90, 90);
			this.accountBox.Name = "accountBox";
			this.accountBox.Size = new System.Drawing.Size(180, 20);
			this.accountBox.TabIndex = 3;
			// 
			// accountIdBox
			// 
			this.accountIdBox.Location = new System.Drawing.Point(90, 116);
			this.accountIdBox.Name = "accountIdBox";
			this.accountIdBox.Size = new System.Drawing.Size(180, 20);
			this.accountIdBox.TabIndex = 4;
			// 
			// errorLabel
			// 
			this.errorLabel.ForeColor = System.Drawing.Color.Red;
			this.errorLabel.Location = new System.Drawing.Point(12, 142);
			this.errorLabel.Name = "errorLabel";
			this.errorLabel.Size = new System.Drawing.Size(258, 30);
			// 
			// okButton
			// 
			this.okButton.Location = new System.Drawing.Point(114, 178);
			this.okButton.Name = "okButton";
			this.okButton.Size = new System.Drawing.Size(75, 23);
			this.okButton.TabIndex = 5;
			this.okButton.Text = "OK";
			this.okButton.UseVisualStyleBackColor = true;
			this.okButton.Click += new System.EventHandler(this.okButton_Click);
			// 
			// cancelButton
			// 
			this.cancelButton.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.cancelButton.Location = new System.Drawing.Point(195, 178);
			this.cancelButton.Name = "cancelButton";
			this.cancelButton.Size = new System.Drawing.Size(75, 23);
			this.cancelButton.TabIndex = 6;
			this.cancelButton.Text = "Cancel";
			this.cancelButton.UseVisualStyleBackColor = true;
			// 
			// TransactWizard
			// 
			this.AcceptButton = this.okButton;
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.CancelButton = this.cancelButton;
			this.ClientSize = new System.Drawing.Size(284, 213);
			this.Controls.Add(this.loginLabel);
			this.Controls.Add(this.passwordLabel);
			this.Controls.Add(this.modeLabel);
			this.Controls.Add(this.accountLabel);
			this.Controls.Add(this.accountIdLabel);
			this.Controls.Add(this.loginBox);
			this.Controls.Add(this.passwordBox);
			this.Controls.Add(this.modeBox);
			this.Controls.Add(this.accountBox);
			this.Controls.Add(this.accountIdBox);
			this.Controls.Add(this.errorLabel);
			this.Controls.Add(this.okButton);
			this.Controls.Add(this.cancelButton);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "TransactWizard";
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
			this.Text = "Transact Account";
			this.ResumeLayout(false);
			this.PerformLayout();

		}

		#endregion

		private System.Windows.Forms.Label loginLabel;
		private System.Windows.Forms.Label passwordLabel;
		private System.Windows.Forms.Label modeLabel;
		private System.Windows.Forms.Label accountLabel;
		private System.Windows.Forms.Label accountIdLabel;
		private System.Windows.Forms.TextBox loginBox;
		private System.Windows.Forms.TextBox passwordBox;
		private System.Windows.Forms.ComboBox modeBox;
		private System.Windows.Forms.TextBox accountBox;
		private System.Windows.Forms.TextBox accountIdBox;
		private System.Windows.Forms.Label errorLabel;
		private System.Windows.Forms.Button okButton;
		private System.Windows.Forms.Button cancelButton;
	}
}
