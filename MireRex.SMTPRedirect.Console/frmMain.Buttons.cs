/*
 * Handles the console form's button clicks, and each handler follows one pattern. A Validate
 * method appends any problems to a StringBuilder passed by ref. A non-empty builder is shown as a
 * warning list, and otherwise the action runs. The actions are: sending a test mail through
 * Mailer, checking a user against a domain, adding a user or an allowed or denied domain, saving
 * one settings tab or all of them, and testing the SQL settings. Every message box picks English
 * when rdoDefaultLanguageEN is checked and Portuguese otherwise, and exceptions thrown inside the
 * try blocks go to treatException with a text label.
 */
namespace MireRex.SMTPRedirect.Console {
	using System;
	using System.Text;
	using System.ComponentModel;
	using System.Windows.Forms;

	using MireRex;
	using MireRex.Library.Security;
	using MireRex.Library.Mail;
	using MireRex.Library.SQL;

	public partial class frmMain : Form
	{
		/*######################*
		 * Events - Controllers *
		 *######################*/
		private void btnTestRealMail_Click(object sender, EventArgs e)
		{
			// Both start null and are only assigned inside the try, so the catch sees whatever was
			// built before a failure.
			StringBuilder strBld				= null;
			Mailer		  mailer				= null;

 			try
			{
				// Validates fields
				strBld = new StringBuilder();
				// The validator writes its findings into strBld; the handler never inspects
				// individual errors, only whether anything was appended.
				ValidateRealSMPConfiguration(ref strBld);
				
				// If there are errors, shows them
				if (strBld.ToString().Length > 0)
				{
					// Any appended text counts as failure: the whole builder is shown in one
					// warning box and nothing is sent.
					if (rdoDefaultLanguageEN.Checked)
						MessageBox.Show(this, String.Format("Some errors were found:\r\n{0}", strBld.ToString()), "Warning", MessageBoxButtons.OK, MessageBoxIcon.Warning);
					else
						MessageBox.Show(this, String.Format("Ocorreram os seguintes erros:\r\n{0}", strBld.ToString()), "Atenção", MessageBoxButtons.OK, MessageBoxIcon.Warning);
				}
				else
				{
					// A fresh Mailer is configured entirely from the form's current field values
					// on each click, so edits take effect without saving the tab first.
					mailer				= new Mailer();
					mailer.DisplayMail	= txtEMailSender.Text;
					// The display name is the sender text up to the first "@". If there is no "@",
					// IndexOf returns -1 and Substring throws, which is handled by the catch
					// below.
					mailer.DisplayName	= txtEMailSender.Text.Substring(0, txtEMailSender.Text.IndexOf("@"));
					mailer.SMTPServer	= txtSMTPServer.Text;
					// A non-numeric or out-of-range port makes Convert.ToInt32 throw, which is
					// also routed to treatException.
					mailer.SMTPPort		= Convert.ToInt32(txtSMTPPort.Text);
					
					// Lets verify if IsSSL is checked in the Console so, we can enable SSL in the sender's configuration.
					if (chkSSL.Checked)
						mailer.IsSSL	= true;
					
					// When chkSSL is unchecked, IsSSL is not assigned here and keeps whatever
					// value Mailer starts with. The body is always sent as HTML because the test
					// text below is markup.
					mailer.IsBodyHTML	= true;
					mailer.SMTPUser		= txtSMTPUser.Text;
					mailer.SMTPPassword = txtSMTPPassword.Text;
					// The only recipient is the test address field, so the message goes to exactly
					// one address.
					mailer.Recipients.Add(new Recipient(txtEMailTestAddess.Text));

					// Only the subject and body language differ between the branches; both embed
					// the form caption as the heading and the local send time via DateTime.Now.
					if (rdoDefaultLanguageEN.Checked)
					{
						// Sends the mail
						mailer.Send("MireRex - SMTP Redirect - E-Mail Test", String.Format(@"<div style=""font-family:verdana;text-align:center;"">
	<h3>{0}<h3>
	<div style=""font-size:10px;"">
		This is a Test E-Mail sent at {1}.
	</div>
</div>
", this.Text, DateTime.Now));
						// The success box is reached only if Send returns without throwing; a send
						// failure skips it and lands in the catch.
						MessageBox.Show(this, "Message successfully sent.", "Warning", MessageBoxButtons.OK, MessageBoxIcon.Information);
					}
					else
					{
						// Sends the mail
						mailer.Send("MireRex - SMTP Redirect - E-Mail Teste", String.Format(@"<div style=""font-family:verdana;text-align:center;"">
	<h3>{0}<h3>
	<div style=""font-size:10px;"">
		Este é um e-mail teste enviado as {1}.
	</div>
</div>
", this.Text, DateTime.Now));
						MessageBox.Show(this, "Mensagem enviada com sucesso.", "Atenção", MessageBoxButtons.OK, MessageBoxIcon.Information);
					}
				}
			}
			catch (Exception ex)
			{
				// The label passed here identifies the handler for whatever treatException does
				// with it.
				treatException(ex, "[void] btnTestRealMail_Click(object, EventArgs)");
			}
		}

		private void btnPermissionTestDomainLogin_Click(object sender, EventArgs e)
		{
			bool				  validated			= false;
			StringBuilder		  strBld			= null;
			DomainAuthentication  domainAuth		= null;

			try
			{
				// Validates fields
				strBld = new StringBuilder();
				// This validator covers only the fields the domain test needs, not the whole
				// permission tab.
				ValidateSenderPermissionDomainTest(ref strBld);
				
				// If there are errors, shows them
				if (strBld.ToString().Length > 0)
				{
					if (rdoDefaultLanguageEN.Checked)
						MessageBox.Show(this, String.Format("Some errors were found:\r\n{0}", strBld.ToString()), "Warning", MessageBoxButtons.OK, MessageBoxIcon.Warning);
					else
						MessageBox.Show(this, String.Format("Ocorreram os seguintes erros:\r\n{0}", strBld.ToString()), "Atenção", MessageBoxButtons.OK, MessageBoxIcon.Warning);
				}
				else
				{
					domainAuth	= new DomainAuthentication();
					// The user and domain are trimmed before the lookup, while the messages below
					// echo the untrimmed field text.
					validated	= domainAuth.VerifyUserExistence(txtPermissionTestUser.Text.Trim(), txtPermissionDomainName.Text.Trim());

					// A failed lookup is shown with the Hand icon and a success with the
					// Information icon, in either language.
					if (rdoDefaultLanguageEN.Checked)
					{
						if (validated)
							MessageBox.Show(this, String.Format("\"{0}\" User sucessfully validated in the domain \"{1}\".", txtPermissionTestUser.Text, txtPermissionDomainName.Text), "Warning", MessageBoxButtons.OK, MessageBoxIcon.Information);
						else
							MessageBox.Show(this, String.Format("\"{0}\" User WAS NOT validated in the domain \"{1}\".", txtPermissionTestUser.Text, txtPermissionDomainName.Text), "Warning", MessageBoxButtons.OK, MessageBoxIcon.Hand);
					}
					else
					{
						if (validated)
							MessageBox.Show(this, String.Format("Usuário \"{0}\" validado com sucesso no domínio \"{1}\".", txtPermissionTestUser.Text, txtPermissionDomainName.Text), "Atenção", MessageBoxButtons.OK, MessageBoxIcon.Information);
						else
							MessageBox.Show(this, String.Format("Usuário \"{0}\" NÃO foi validado no domínio \"{1}\".", txtPermissionTestUser.Text, txtPermissionDomainName.Text), "Atenção", MessageBoxButtons.OK, MessageBoxIcon.Hand);
					}
				}
			}
			catch (Exception ex)
			{
				treatException(ex, "[void] btnPermissionTestDomainLogin_Click(object, EventArgs)");
			}
		}

		/// <summary>
		/// Adds a single sender login after checking only the add-user inputs; it does not save the
		/// tab.
		/// </summary>
		private void btnPermissionAddUserLogin_Click(object sender, EventArgs e)
		{
			StringBuilder		  strBld			= null;

			try
			{
				// Validates fields
				strBld = new StringBuilder();
				ValidateSenderPermissionAddUsers(ref strBld);
				
				// If there are errors, shows them
				if (strBld.ToString().Length > 0)
				{
					if (rdoDefaultLanguageEN.Checked)
						MessageBox.Show(this, String.Format("Some errors were found:\r\n{0}", strBld.ToString()), "Warning", MessageBoxButtons.OK, MessageBoxIcon.Warning);
					else
						MessageBox.Show(this, String.Format("Ocorreram os seguintes erros:\r\n{0}", strBld.ToString()), "Atenção", MessageBoxButtons.OK, MessageBoxIcon.Warning);
				}
				else
				{
					// The raw, untrimmed login text is handed to AddUser.
					AddUser(txtPermissionUserLogin.Text);
				}
			}
			catch (Exception ex)
			{
				treatException(ex, "[void] btnServiceApplyChanges_Click(object, EventArgs)");
			}
		}

		/// <summary>
		/// Adds one entry to the allowed destination domains once the add-allowed-domain validator
		/// appends nothing.
		/// </summary>
		private void btnDestinationPermissionAddAllwedDomain_Click(object sender, EventArgs e)
		{
			StringBuilder		  strBld			= null;

			try
			{
				// Validates fields
				strBld = new StringBuilder();
				ValidateDestinationPermissionAddAllowedDomain(ref strBld);
				
				// If there are errors, shows them
				if (strBld.ToString().Length > 0)
				{
					if (rdoDefaultLanguageEN.Checked)
						MessageBox.Show(this, String.Format("Some errors were found:\r\n{0}", strBld.ToString()), "Warning", MessageBoxButtons.OK, MessageBoxIcon.Warning);
					else
						MessageBox.Show(this, String.Format("Ocorreram os seguintes erros:\r\n{0}", strBld.ToString()), "Atenção", MessageBoxButtons.OK, MessageBoxIcon.Warning);
				}
				else
				{
					// The domain text is passed as typed, with no trimming.
					AddAllowedDomain(txtDestinationPermissionAllowedDomain.Text);
				}
			}
			catch (Exception ex)
			{
				treatException(ex, "[void] btnDestinationPermissionAddAllwedDomain_Click(object, EventArgs)");
			}
		}

		/// <summary>
		/// Mirrors the allowed-domain handler but uses the denied-domain validator, field and
		/// AddDeniedDomain.
		/// </summary>
		private void btnDestinationPermissionAddDeniedDomain_Click(object sender, EventArgs e)
		{
			StringBuilder		  strBld			= null;

			try
			{
				// Validates fields
				strBld = new StringBuilder();
				ValidateDestinationPermissionAddDeniedDomain(ref strBld);
				
				// If there are errors, shows them
				if (strBld.ToString().Length > 0)
				{
					if (rdoDefaultLanguageEN.Checked)
						MessageBox.Show(this, String.Format("Some errors were found:\r\n{0}", strBld.ToString()), "Warning", MessageBoxButtons.OK, MessageBoxIcon.Warning);
					else
						MessageBox.Show(this, String.Format("Ocorreram os seguintes erros:\r\n{0}", strBld.ToString()), "Atenção", MessageBoxButtons.OK, MessageBoxIcon.Warning);
				}
				else
				{
					// The domain text is passed untrimmed to the denied list.
					AddDeniedDomain(txtDestinationPermissionDeniedDomain.Text);
				}
			}
			catch (Exception ex)
			{
				treatException(ex, "[void] btnDestinationPermissionAddDeniedDomain_Click(object, EventArgs)");
			}
		}

		/// <summary>
		/// Validates and saves only the service tab. The confirmation is shown only after
		/// SaveServiceTab returns without throwing.
		/// </summary>
		private void btnServiceApplyChanges_Click(object sender, EventArgs e)
		{
			StringBuilder		  strBld			= null;

			try
			{
				// Validates fields
				strBld = new StringBuilder();
				ValidateServieTab(ref strBld);
				
				// If there are errors, shows them
				if (strBld.ToString().Length > 0)
				{
					if (rdoDefaultLanguageEN.Checked)
						MessageBox.Show(this, String.Format("Some errors were found:\r\n{0}", strBld.ToString()), "Warning", MessageBoxButtons.OK, MessageBoxIcon.Warning);
					else
						MessageBox.Show(this, String.Format("Ocorreram os seguintes erros:\r\n{0}", strBld.ToString()), "Atenção", MessageBoxButtons.OK, MessageBoxIcon.Warning);
				}
				else
				{
					// Saves the tab
					SaveServiceTab();

					// Reached only when the save did not throw, so the message means the save call
					// completed.
					if (rdoDefaultLanguageEN.Checked)
						MessageBox.Show(this, "Configuration Saved with success.", "Warning", MessageBoxButtons.OK, MessageBoxIcon.Information);
					else
						MessageBox.Show(this, "Configuração salva com sucesso.", "Atenção", MessageBoxButtons.OK, MessageBoxIcon.Information);
				}
			}
			catch (Exception ex)
			{
				treatException(ex, "[void] btnServiceApplyChanges_Click(object, EventArgs)");
			}
		}
		/// <summary>
		/// Same validate-then-save flow as the service tab, applied to the sender permission tab.
		/// </summary>
		private void btnPermissionApplyChanges_Click(object sender, EventArgs e)
		{
			StringBuilder		  strBld			= null;

			try
			{
				// Validates fields
				strBld = new StringBuilder();
				// Unlike the add-user and domain-test buttons, this runs the full sender
				// permission tab validation.
				ValidateSenderPermissionTab(ref strBld);
				
				// If there are errors, shows them
				if (strBld.ToString().Length > 0)
				{
					if (rdoDefaultLanguageEN.Checked)
						MessageBox.Show(this, String.Format("Some errors were found:\r\n{0}", strBld.ToString()), "Warning", MessageBoxButtons.OK, MessageBoxIcon.Warning);
					else
						MessageBox.Show(this, String.Format("Ocorreram os seguintes erros:\r\n{0}", strBld.ToString()), "Atenção", MessageBoxButtons.OK, MessageBoxIcon.Warning);
				}
				else
				{
					// Saves the tab
					SaveSenderPermissionTab();

					if (rdoDefaultLanguageEN.Checked)
						MessageBox.Show(this, "Configuration Saved with success.", "Warning", MessageBoxButtons.OK, MessageBoxIcon.Information);
					else
						MessageBox.Show(this, "Configuração salva com sucesso.", "Atenção", MessageBoxButtons.OK, MessageBoxIcon.Information);
				}
			}
			catch (Exception ex)
			{
				treatException(ex, "[void] btnPermissionApplyChanges_Click(object, EventArgs)");
			}
		}

		/// <summary>
		/// Same validate-then-save flow as the other tab handlers, applied to the destination
		/// permission tab.
		/// </summary>
		private void btnDestinationPermissionApplyChanges_Click(object sender, EventArgs e)
		{
			StringBuilder		  strBld			= null;

			try
			{
				// Validates fields
				strBld = new StringBuilder();
				// Full tab validation, separate from the per-domain checks used by the add
				// buttons.
				ValidateDestinationPermissionTab(ref strBld);
				
				// If there are errors, shows them
				if (strBld.ToString().Length > 0)
				{
					if (rdoDefaultLanguageEN.Checked)
						MessageBox.Show(this, String.Format("Some errors were found:\r\n{0}", strBld.ToString()), "Warning", MessageBoxButtons.OK, MessageBoxIcon.Warning);
					else
						MessageBox.Show(this, String.Format("Ocorreram os seguintes erros:\r\n{0}", strBld.ToString()), "Atenção", MessageBoxButtons.OK, MessageBoxIcon.Warning);
				}
				else
				{
					// Saves the tab
					SaveDestinationPermissionTab();

					if (rdoDefaultLanguageEN.Checked)
						MessageBox.Show(this, "Configuration Saved with success.", "Warning", MessageBoxButtons.OK, MessageBoxIcon.Information);
					else
						MessageBox.Show(this, "Configuração salva com sucesso.", "Atenção", MessageBoxButtons.OK, MessageBoxIcon.Information);
				}
			}
			catch (Exception ex)
			{
				treatException(ex, "[void] btnDestinationPermissionApplyChanges_Click(object, EventArgs)");
			}
		}

		/// <summary>
		/// Same validate-then-save flow as the other tab handlers, applied to the log tab.
		/// </summary>
		private void btnLogApplyChanges_Click(object sender, EventArgs e)
		{
			StringBuilder		  strBld			= null;

			try
			{
				// Validates fields
				strBld = new StringBuilder();
				// Validates the whole log tab, which is broader than the SQL-only check used by
				// the connection test button.
				ValidateLogTab(ref strBld);
				
				// If there are errors, shows them
				if (strBld.ToString().Length > 0)
				{
					if (rdoDefaultLanguageEN.Checked)
						MessageBox.Show(this, String.Format("Some errors were found:\r\n{0}", strBld.ToString()), "Warning", MessageBoxButtons.OK, MessageBoxIcon.Warning);
					else
						MessageBox.Show(this, String.Format("Ocorreram os seguintes erros:\r\n{0}", strBld.ToString()), "Atenção", MessageBoxButtons.OK, MessageBoxIcon.Warning);
				}
				else
				{
					// Saves the tab
					SaveLogTab();

					if (rdoDefaultLanguageEN.Checked)
						MessageBox.Show(this, "Configuration Saved with success.", "Warning", MessageBoxButtons.OK, MessageBoxIcon.Information);
					else
						MessageBox.Show(this, "Configuração salva com sucesso.", "Atenção", MessageBoxButtons.OK, MessageBoxIcon.Information);
				}
			}
			catch (Exception ex)
			{
				treatException(ex, "[void] btnLogApplyChanges_Click(object, e)");
			}
		}

		/// <summary>
		/// Saves all four tabs, but only if none of them has a validation error.
		/// </summary>
		private void btnApplayAllChanges_Click(object sender, EventArgs e)
		{
			StringBuilder		  strBld			= null;

			try
			{
				// Validates fields
				strBld = new StringBuilder();
				// All four validators append to the same builder, so errors from every tab are
				// collected and shown together in one box instead of stopping at the first tab.
				ValidateServieTab(ref strBld);
				ValidateSenderPermissionTab(ref strBld);
				ValidateDestinationPermissionTab(ref strBld);
				ValidateLogTab(ref strBld);
				
				// If there are errors, shows them
				if (strBld.ToString().Length > 0)
				{
					if (rdoDefaultLanguageEN.Checked)
						MessageBox.Show(this, String.Format("Some errors were found:\r\n{0}", strBld.ToString()), "Warning", MessageBoxButtons.OK, MessageBoxIcon.Warning);
					else
						MessageBox.Show(this, String.Format("Ocorreram os seguintes erros:\r\n{0}", strBld.ToString()), "Atenção", MessageBoxButtons.OK, MessageBoxIcon.Warning);
				}
				else
				{
					// Saves the tabs
					SaveServiceTab();
					// Saves run in a fixed order. If one throws, the tabs before it are already
					// saved, the later ones are skipped, and no success message appears.
					SaveSenderPermissionTab();
					SaveDestinationPermissionTab();
					SaveLogTab();

					if (rdoDefaultLanguageEN.Checked)
						MessageBox.Show(this, "Configuration Saved with success.", "Warning", MessageBoxButtons.OK, MessageBoxIcon.Information);
					else
						MessageBox.Show(this, "Configuração salva com sucesso.", "Atenção", MessageBoxButtons.OK, MessageBoxIcon.Information);
				}
			}
			catch (Exception ex)
			{
				treatException(ex, "[void] btnApplayAllChanges_Click(object, e)");
			}
		}

		/// <summary>
		/// Tests the SQL settings from the log tab and reports each check along with an overall
		/// verdict. It stores nothing beyond _connectionStringTest.
		/// </summary>
		private void btnLogTestSQLConfiguration_Click(object sender, EventArgs e)
		{
			StringBuilder		  strBld			= null;
			String				  result			= null;

			try
			{
				// Validates fields
				strBld = new StringBuilder();
				// Only the SQL-related log fields are validated here, so the test can run while
				// other log settings are still incomplete.
				ValidateLogSQL(ref strBld);

				// If there are errors, shows them
				if (strBld.ToString().Length > 0)
				{
					if (rdoDefaultLanguageEN.Checked)
						MessageBox.Show(this, String.Format("Some errors were found:\r\n{0}", strBld.ToString()), "Warning", MessageBoxButtons.OK, MessageBoxIcon.Warning);
					else
						MessageBox.Show(this, String.Format("Ocorreram os seguintes erros:\r\n{0}", strBld.ToString()), "Atenção", MessageBoxButtons.OK, MessageBoxIcon.Warning);
				}
				else
				{
					// Runs before the test because TestConnectionParameters and the Database name
					// shown below are both read from _connectionString.
					RecreateConnectionStringInstance();

					// The result object is kept in the _connectionStringTest field rather than a
					// local, so it stays available after this handler returns.
					_connectionStringTest	= _connectionString.TestConnectionParameters();

					if (rdoDefaultLanguageEN.Checked)
					{
						// The verdict depends only on CanOpenConnectionMaster and DatabaseExists.
						// Master open with the database present gives full success, master open
						// with it missing gives partial success, and master not open gives failure
						// whatever the other flags say.
						if (_connectionStringTest.CanOpenConnectionMaster && _connectionStringTest.DatabaseExists)
							result = "Success";
						else if (_connectionStringTest.CanOpenConnectionMaster && (! _connectionStringTest.DatabaseExists))
							result = "Success, but needs to create the database to the application.";
						else
							result = "Fail";

						// IsServerAvailable and CanOpenConnection are only listed as lines in the
						// report and do not affect the final verdict. The box always uses the
						// Warning icon, even on success.
						MessageBox.Show(this, String.Format("Teste Results:\r\n\t- Server Availability: {0}.\r\n\t- SQL Connection: {1}.\r\n\t- Access to Database \"Master\": {2}.\r\n\t- Existence of Database \"{3}\": {4}.\r\n\t- Final Result: {5}.", _connectionStringTest.IsServerAvailable ? "OK" : "Fail", _connectionStringTest.CanOpenConnection ? "OK" : "Fail", _connectionStringTest.CanOpenConnectionMaster ? "OK" : "Fail", _connectionString.Database, _connectionStringTest.DatabaseExists ? "OK" : "Fail", result), "Warning", MessageBoxButtons.OK, MessageBoxIcon.Warning);
					}
					else
					{
						// Same three-way verdict as the English branch, with Portuguese text.
						if (_connectionStringTest.CanOpenConnectionMaster && _connectionStringTest.DatabaseExists)
							result = "Sucesso";
						else if (_connectionStringTest.CanOpenConnectionMaster && (! _connectionStringTest.DatabaseExists))
							result = "Sucesso, mas é necesário criar a base de dados para a aplicação";
						else
							result = "Falhou";
						
						MessageBox.Show(this, String.Format("Resultado dos Testes:\r\n\t- Disponibilidade do Servidor: {0}.\r\n\t- Conexão SQL: {1}.\r\n\t- Acesso ao Banco de Dados \"Master\": {2}.\r\n\t- Existência da Base de Dados \"{3}\": {4}.\r\n\t- Resultado Final: {5}.", _connectionStringTest.IsServerAvailable ? "OK" : "Falhou", _connectionStringTest.CanOpenConnection ? "OK" : "Falhou", _connectionStringTest.CanOpenConnectionMaster ? "OK" : "Falhou", _connectionString.Database, _connectionStringTest.DatabaseExists ? "OK" : "Falhou", result), "Atenção", MessageBoxButtons.OK, MessageBoxIcon.Warning);
					}
				}
			}
			catch (Exception ex)
			{
				treatException(ex, "[void] btnLogTestSQLConfiguration_Click(object, e)");
			}
		}
	}
}
