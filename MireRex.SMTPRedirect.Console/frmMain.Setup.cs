/*
 * Sets up the main settings form: it wires input handlers onto its text boxes and switches, fills
 * every control from the stored configuration, keeps a connection-string object in step with the
 * SQL log fields, and can build the SQL log database by running a fixed series of embedded
 * scripts. Each method catches its own exceptions, and all but treatException pass them to
 * treatException, which shows them in a message box instead of letting them reach the caller.
 * Every user-facing text is chosen by whether rdoDefaultLanguageEN is checked, so the language
 * radios must be set before any message or interval list is produced. The form fields _config,
 * _connectionString, _connectionStringTest and _extendedTextBox are shared between these methods.
 * _connectionString must exist, through ObjectIniciation or RecreateConnectionStringInstance,
 * before database creation or password loading touch it.
 */
#region libraryDependency
#region C# dll references
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data.SqlClient;
using System.Text;
using System.Windows.Forms;
#endregion
#region MireRex dll's references
using MireRex.Library.Configuration;
using MireRex.Library.Security;
using MireRex.Library.Windows.Forms;
using MireRex.SMTPRedirect.Console.Entities;
using MireRex.SMTPRedirect.Console.Properties;
#endregion
#endregion

namespace MireRex.SMTPRedirect.Console
{
    public partial class frmMain : Form
    {
        #region OBjectManipulation
        /// <summary>
        /// Builds the SQL log database on the server described by _connectionString, after checking
        /// the log fields, and reports progress on pgbLogDatabaseCreation. Every script resource is
        /// formatted with the database name from txtLogSQLDatabase as its {0} argument. Each script
        /// then runs with ExecuteNonQuery, one command per script, in the fixed order below.
        /// </summary>
        private void btnLogCreateDatabase_Click( object sender, EventArgs e)
        {
            // Collects the validation messages from both checks; its text alone decides whether
            // the scripts run.
            StringBuilder _validationResult;

            // Starts as null so the catch block can tell whether any connection was ever created
            // before closing it.
            SqlConnection _connection = null;
            SqlCommand _command;
            
            try
            {
                #region Content validation
                _validationResult = new StringBuilder();
                // Both validators receive the same builder, so messages from the general SQL check
                // and the create-database check end up together in one warning.
                this.ValidateLogSQL(ref _validationResult);
                this.ValidateLogSQLCreateDatabase(ref _validationResult);
                
                // Any text at all in the builder blocks the run. An empty builder, meaning neither
                // check left anything, goes on to the scripts.
                if( _validationResult.ToString().Length > 0)
                {
                    // The warning text and caption follow the chosen interface language;
                    // Portuguese is used whenever the English radio is not checked.
                    if (rdoDefaultLanguageEN.Checked == true)
                    {
                        MessageBox.Show(this, String.Format("Some errors were found:\r\n{0}",
                                                            _validationResult.ToString()),
                                        "Warning",
                                        MessageBoxButtons.OK,
                                        MessageBoxIcon.Warning);
                    }
                    else
                    {
                        MessageBox.Show(this,
                                        String.Format("Ocorreram os seguintes erros:\r\n{0}",
                                                        _validationResult.ToString()),
                                        "Atenção",
                                        MessageBoxButtons.OK,
                                        MessageBoxIcon.Warning);
                    }
                }
                #endregion
                else
                {
                    // One step is counted per script, nineteen in all including the
                    // create-database step. The bar's Maximum must match that count or the
                    // increments overrun it. The button waits for the end of the run.
                    btnLogCreateDatabase.Enabled = false;
                    // Resets the bar so that a second run, after either a failure or a success,
                    // starts counting from zero again.
                    pgbLogDatabaseCreation.Value = 0;

                    // The create-database script runs only when the test connection object reports
                    // the database missing. Otherwise that script is skipped, but its step is
                    // still counted by the next increment.
                    if (_connectionStringTest.DatabaseExists == false)
                    {
                        // Connects to the server's master database, since the target database
                        // cannot be opened before it exists.
                        _connectionString.Database = "master";
                        _connection = _connectionString.GetConnection();
                        _connection.Open();

                        // The create script receives the new database name as its format argument.
                        _command = new SqlCommand(
                            String.Format(Resources.SCR_01_CREATE_DATABASE, txtLogSQLDatabase.Text),
                            _connection);

                        _command.ExecuteNonQuery();

                        // This master connection is closed here because the variable is replaced
                        // below by a connection that points at the target database.
                        _connection.Close();                      
                    }
                    else
                    {
                        // For an existing database a connection to it is built but not opened; the
                        // lines after the increment build and open the one that is actually used.
                        _connectionString.Database = txtLogSQLDatabase.Text;
                        _connection = _connectionString.GetConnection();
                    }

                    pgbLogDatabaseCreation.Value++;
                    // The scripts run on the UI thread, so pumping the message queue here lets the
                    // bar repaint between steps. The disabled button keeps a second click from
                    // starting a nested run meanwhile.
                    Application.DoEvents();

                    // From here on every script runs against the target database, whether it was
                    // just created or already existed.
                    _connectionString.Database = txtLogSQLDatabase.Text;
                    _connection = _connectionString.GetConnection();
                    _connection.Open();

                    // The object verification script runs first, before any schema, table,
                    // function, view or procedure script.
                    _command = new SqlCommand(
                        String.Format(Resources.SCR_01_ObjectsVerification,
                                        txtLogSQLDatabase.Text), _connection);

                    _command.ExecuteNonQuery();

                    pgbLogDatabaseCreation.Value++;
                    Application.DoEvents();

                    // Each script below follows the same pattern: open the same connection object
                    // again, run one script, count one step, then close it, so no connection stays
                    // open between steps.
                    _connection.Close();

                    #region smtpServer
                    _connection.Open();
                    _command = new SqlCommand(String.Format(Resources.SCR_02_CREATE_SCHEMA, txtLogSQLDatabase.Text),
                                                _connection);
                    
                    _command.ExecuteNonQuery();

                    pgbLogDatabaseCreation.Value++;
                    Application.DoEvents();

                    _connection.Close();

                    _connection.Open();
                    _command = new SqlCommand(String.Format(Resources.SCR_03_Business_tblRecipients, txtLogSQLDatabase.Text),
                                                _connection);

                    _command.ExecuteNonQuery();

                    pgbLogDatabaseCreation.Value++;
                    Application.DoEvents();

                    _connection.Close();

                    _connection.Open();
                    _command = new SqlCommand(String.Format(Resources.SCR_04_Business_tblMessageBodies, txtLogSQLDatabase.Text),
                                                _connection);

                    _command.ExecuteNonQuery();

                    pgbLogDatabaseCreation.Value++;
                    Application.DoEvents();

                    _connection.Close();

                    _connection.Open();
                    _command = new SqlCommand(String.Format(Resources.SCR_05_Business_tblMessageSubjects, txtLogSQLDatabase.Text),
                                                _connection);

                    _command.ExecuteNonQuery();

                    pgbLogDatabaseCreation.Value++;
                    Application.DoEvents();

                    _connection.Close();

                    _connection.Open();
                    _command = new SqlCommand(String.Format(Resources.SCR_06_Business_tblMessages, txtLogSQLDatabase.Text),
                                                _connection);

                    _command.ExecuteNonQuery();

                    pgbLogDatabaseCreation.Value++;
                    Application.DoEvents();

                    _connection.Close();

                    _connection.Open();
                    _command = new SqlCommand(String.Format(Resources.SCR_07_Business_tblMessageDestinations, txtLogSQLDatabase.Text),
                                                _connection);

                    _command.ExecuteNonQuery();

                    pgbLogDatabaseCreation.Value++;
                    Application.DoEvents();

                    _connection.Close();

                    _connection.Open();
                    _command = new SqlCommand(String.Format(Resources.SCR_08_Business_tblMessageAttachments, txtLogSQLDatabase.Text),
                                                _connection);

                    _command.ExecuteNonQuery();

                    pgbLogDatabaseCreation.Value++;
                    Application.DoEvents();

                    _connection.Close();

                    _connection.Open();
                    // The domain function script runs after all the table scripts and before the
                    // view scripts.
                    _command = new SqlCommand(String.Format(Resources.SCR_16_Business_fcnGetDomain, txtLogSQLDatabase.Text),
                                                _connection);

                    _command.ExecuteNonQuery();

                    pgbLogDatabaseCreation.Value++;
                    Application.DoEvents();

                    _connection.Close();

                    _connection.Open();
                    // The view scripts run next: messages, attachments, destinations, the index
                    // information script, then recipients.
                    _command = new SqlCommand(String.Format(Resources.SCR_09_Business_vwqMessages, txtLogSQLDatabase.Text),
                                                _connection);

                    _command.ExecuteNonQuery();

                    pgbLogDatabaseCreation.Value++;
                    Application.DoEvents();

                    _connection.Close();

                    _connection.Open();
                    _command = new SqlCommand(String.Format(Resources.SCR_14_Business_vwqMessageAttachments, txtLogSQLDatabase.Text),
                                                _connection);

                    _command.ExecuteNonQuery();

                    pgbLogDatabaseCreation.Value++;
                    Application.DoEvents();

                    _connection.Close();

                    _connection.Open();
                    _command = new SqlCommand(String.Format(Resources.SCR_15_Business_vwqMessageDestinations, txtLogSQLDatabase.Text),
                                                _connection);

                    _command.ExecuteNonQuery();

                    pgbLogDatabaseCreation.Value++;
                    Application.DoEvents();

                    _connection.Close();

                    _connection.Open();
                    _command = new SqlCommand(String.Format(Resources.SCR_17_dmv_INDEXES_INFORMATION, txtLogSQLDatabase.Text),
                                                _connection);

                    _command.ExecuteNonQuery();

                    pgbLogDatabaseCreation.Value++;
                    Application.DoEvents();

                    _connection.Close();

                    _connection.Open();
                    _command = new SqlCommand(String.Format(Resources.SCR_18_Business_vwqRecipients, txtLogSQLDatabase.Text),
                                                _connection);

                    _command.ExecuteNonQuery();

                    pgbLogDatabaseCreation.Value++;
                    Application.DoEvents();

                    _connection.Close();

                    _connection.Open();
                    // The procedure scripts close the sequence, ending with the mail logging
                    // procedure.
                    _command = new SqlCommand(String.Format(Resources.SCR_10_Business_prdRecipeints, txtLogSQLDatabase.Text),
                                                _connection);

                    _command.ExecuteNonQuery();

                    pgbLogDatabaseCreation.Value++;
                    Application.DoEvents();

                    _connection.Close();

                    _connection.Open();
                    _command = new SqlCommand(String.Format(Resources.SCR_11_Business_prdMessageBodies, txtLogSQLDatabase.Text),
                                                _connection);

                    _command.ExecuteNonQuery();

                    pgbLogDatabaseCreation.Value++;
                    Application.DoEvents();

                    _connection.Close();

                    _connection.Open();
                    _command = new SqlCommand(String.Format(Resources.SCR_12_Business_prdMessageSubjects, txtLogSQLDatabase.Text),
                                                _connection);

                    _command.ExecuteNonQuery();

                    pgbLogDatabaseCreation.Value++;
                    Application.DoEvents();

                    _connection.Close();

                    _connection.Open();
                    _command = new SqlCommand(String.Format(Resources.SCR_13_Business_prdLogMail, txtLogSQLDatabase.Text),
                                                _connection);

                    _command.ExecuteNonQuery();

                    pgbLogDatabaseCreation.Value++;
                    Application.DoEvents();

                    _connection.Close();
                    #endregion

                    // Success is reported only after every script ran without an exception; any
                    // failure jumps to the catch instead.
                    if (rdoDefaultLanguageEN.Checked == true)
                    {
                        MessageBox.Show(this, "Database Created with success.", "Warning",
                                        MessageBoxButtons.OK,
                                        MessageBoxIcon.Information);
                    }
                    else
                    {
                        MessageBox.Show(this, "Base de Dados criada com.Sucesso.", "Atenção",
                                        MessageBoxButtons.OK,
                                        MessageBoxIcon.Information);
                    }
                }                
            }
            catch( Exception LauchException )
            {
                // On failure the bar is reset to zero, so a partial run is not shown as progress.
                pgbLogDatabaseCreation.Value = 0;
                // Closing is guarded only against null. SqlConnection.Close may be called on a
                // connection that is already closed, which covers a failure that happens between
                // steps.
                if (_connection != null) _connection.Close();
                treatException(LauchException, "[void] btnLogCreateDatabase_Click(object, e)");
            }
            finally
            {
                // Runs on every path, including the validation warning where the button was never
                // disabled, so the button is usable again after any outcome.
                btnLogCreateDatabase.Enabled = true;
            }
        }

        /// <summary>
        /// Lets the user pick the XML log folder with the fbdOpen dialog.
        /// </summary>
        private void btnLogXMLFind_Click( object sender, EventArgs e)
        {
            // ShowDialog overwrites this value before it is ever read.
            DialogResult _userAction = System.Windows.Forms.DialogResult.Abort;

            try
            {
                _userAction = fbdOpen.ShowDialog();

                // OK or Yes counts as confirmation; Cancel or any other result leaves
                // txtLogXMLPath unchanged.
                if( (_userAction == System.Windows.Forms.DialogResult.OK) ||
                    (_userAction == System.Windows.Forms.DialogResult.Yes))
                {
                    txtLogXMLPath.Text = fbdOpen.SelectedPath;
                }
            }
            catch( Exception LauchException )
            {
                treatException(LauchException, "[void] btnLogXMLFind_Click(object, e)");
            }
        }

        /// <summary>
        /// Attaches input handlers to the form's text boxes and change handlers to its switches and
        /// radios. All text-box handlers come from the single _extendedTextBox instance created
        /// here. Each call subscribes every handler again, because += adds one subscription per
        /// call, so this must run once per form or each handler fires repeatedly.
        /// </summary>
        private void DefaultEventAssociations()
        {
            try
            {
                _extendedTextBox = new MireRex.Library.Windows.Forms.TextBox();

                #region Required Objects
                // Port boxes filter keystrokes to digits and run the port check when focus leaves;
                // the e-mail boxes run the e-mail check on leave.
                this.txtSMTPPort.KeyPress +=
                        new KeyPressEventHandler(_extendedTextBox.JustNumbersKeyPress);

                this.txtEMailTestAddess.Leave += new EventHandler(_extendedTextBox.EMail_Leave);
                this.txtSMTPPort.Leave += new EventHandler(_extendedTextBox.Port_Leave);
                this.txtEMailSender.Leave += new EventHandler(_extendedTextBox.EMail_Leave);
                #endregion

                #region Service
                this.txtAutoReloadServiceEvery.KeyPress
                    += new KeyPressEventHandler(_extendedTextBox.JustNumbersKeyPress);

                this.txtServiceListeningPort.KeyPress
                    += new KeyPressEventHandler(_extendedTextBox.JustNumbersKeyPress);
                this.txtServiceListeningPort.Leave += new EventHandler(_extendedTextBox.Port_Leave);
                #endregion

                #region Sender Permission
                // Both radios of a group are attached to the same handler, so a change to either
                // radio calls it.
                this.chkActivateSenderControl.CheckedChanged +=
                    new EventHandler(this.ActivateAuthentication_CheckedChanged);

                this.rdoAllowOnlyDomainUsers.CheckedChanged
                    += new EventHandler(this.AuthenticationType_CheckedChanged);
                this.rdoAllowUsersList.CheckedChanged
                    += new EventHandler(this.AuthenticationType_CheckedChanged);
                #endregion

                #region Recipients Permission
                // The domain list inputs use the domain check on leave rather than the full e-mail
                // check.
                this.txtDestinationPermissionAllowedDomain.Leave +=
                        new EventHandler(_extendedTextBox.EMailDomain_Leave);

                this.txtDestinationPermissionDeniedDomain.Leave +=
                        new EventHandler(_extendedTextBox.EMailDomain_Leave);

                this.chkActivateDestinationControl.CheckedChanged +=
                        new EventHandler(this.ActivateDestinationPermission_CheckedChanged);

                this.chkActivateDestinationPermissionAllowedDomainList.CheckedChanged +=
                        new EventHandler(this.DestinationPermissionType_CheckedChanged);

                this.chkActivateDestinationPermissionDeniedDomainList.CheckedChanged +=
                        new EventHandler(this.DestinationPermissionType_CheckedChanged);
                #endregion

                #region Logging
                this.chkActivateLog.CheckedChanged += new EventHandler(this.ActivateLog_CheckedChanged);

                #region SQL
                this.txtLogSQLPort.KeyPress +=
                    new KeyPressEventHandler(_extendedTextBox.JustNumbersKeyPress);

                this.txtLogSQLPort.Leave += new EventHandler(_extendedTextBox.Port_Leave);

                // Both log type radios share one handler, and so do both SQL authentication radios
                // below.
                this.rdoLogBySQL.CheckedChanged += new EventHandler(this.LoggingType_CheckedChanged);
                this.rdoLogByXML.CheckedChanged += new EventHandler(this.LoggingType_CheckedChanged);

                this.rdoLogSQLAuthenticationByWindows.CheckedChanged +=
                    new EventHandler(this.LoggingSQLAuthenticationType_CheckedChanged);

                this.rdoLogSQLAuthenticationBySQL.CheckedChanged +=
                        new EventHandler(this.LoggingSQLAuthenticationType_CheckedChanged);

                #endregion
                #endregion
            }
            catch( Exception LauchException )
            {
                treatException(LauchException, "[void] DefaultEventAssociations()");
            }
        }

        /// <summary>
        /// Reads every saved setting through MMConfigurationManager into the form's controls,
        /// section by section: language, real SMTP server, service, sender and destination
        /// permissions, then logging. An exception anywhere jumps to the single catch and leaves
        /// the remaining controls as they were. One example is a boolean or number item that cannot
        /// be converted. Only a failed password decryption is handled in place, so loading can
        /// continue.
        /// </summary>
        private void LoadConfiguration()
        {
            TextMachineEncrypter _decriptor;

            string _storedValue;
            
            try
            {
                _config = new MMConfigurationManager();
                _decriptor = new TextMachineEncrypter();

                // The language is set first because every message shown later in this method, and
                // in treatException, picks its text from the English radio.
                _storedValue = _config.GetItem("Language").Value;

                // Only "pt-BR" selects Portuguese; "en-US", an unknown value and an empty one all
                // fall to English.
                switch (_storedValue)
                {
                    case "pt-BR":
                        rdoDefaultLanguageEN.Checked = false;
                        rdoDefaultLanguagePT.Checked = true;
                        break;
                    case "en-US":
                    default:
                        rdoDefaultLanguageEN.Checked = true;
                        rdoDefaultLanguagePT.Checked = false;
                        // Called directly so that the language handler runs even when the English
                        // radio was already checked. Setting Checked to its current value raises
                        // no CheckedChanged.
                        this.Laguage_CheckedChanged(null, null);
                        break;
                }
                #region RealSMTP

                this.txtEMailSender.Text = _config.GetItem("RealSMTP").GetSubItem("sender").Value;

                this.txtSMTPServer.Text = _config.GetItem("RealSMTP").GetSubItem("server").Value;

                this.txtSMTPPort.Text = _config.GetItem("RealSMTP").GetSubItem("port").Value;

                // Convert.ToBoolean accepts only "True" or "False", in any letter case. Any other
                // text throws FormatException and ends loading here.
                this.chkSSL.Checked = Convert.ToBoolean(_config.GetItem("RealSMTP").GetSubItem("ssl").Value);

                this.txtSMTPUser.Text = _config.GetItem("RealSMTP").GetSubItem("user").Value;

                // The stored password is decrypted with the sender address as the second argument,
                // so the sender text above must be loaded before this step.
                _storedValue = _config.GetItem("RealSMTP").GetSubItem("password").Value;
                // An empty stored password skips decryption and leaves txtSMTPPassword as it was.
                if (_storedValue.Length > 0)
                {
                    // A decryption failure is caught here and shown as a warning. Loading then
                    // carries on with the remaining items, and the password box keeps its earlier
                    // content.
                    try
                    {
                        this.txtSMTPPassword.Text =
                            _decriptor.DecryptFromString(
                                        _storedValue, this.txtEMailSender.Text);
                    }
                    catch (Exception)
                    {
                        if (rdoDefaultLanguageEN.Checked == true)
                        {
                            MessageBox.Show(this,
                                            "This configuration file were created in a different computer, none of the encrypted items will be loaded.",
                                            "Warning",
                                            MessageBoxButtons.OK,
                                            MessageBoxIcon.Warning);
                        }
                        else
                        {
                            MessageBox.Show(this,
                                            "Este arquivo de configuração foi criado em um computador diferente, nenhum dos itens encriptados serão carregados.",
                                            "Atenção",
                                            MessageBoxButtons.OK,
                                            MessageBoxIcon.Warning);
                        }
                    }
                }

                this.txtEMailTestAddess.Text =
                    _config.GetItem("RealSMTP").GetSubItem("emailTest").Value;
                #endregion

                #region Service
                this.chkAutReloadServiceConfiguration.Checked =
                    Convert.ToBoolean(_config.GetItem("Service").GetSubItem("AutoReloadConfiguration").Value);

                this.txtAutoReloadServiceEvery.Text =
                    _config.GetItem("Service").GetSubItem("AutoReloadServiceEvery").Value;

                // The stored interval text is converted to int before it is assigned, so an empty
                // or non-numeric value throws and stops loading.
                this.cboReloadInterval.SelectedValue =
                    Convert.ToInt32(_config.GetItem("Service").GetSubItem("ReloadInterval").Value);

                this.txtServiceListeningPort.Text = _config.GetItem("Service").GetSubItem("ListeningPort").Value;
                #endregion

                #region Sender Permissions
                this.chkActivateSenderControl.Checked = 
                    Convert.ToBoolean(_config.GetItem("Permission").GetSubItem("ActivateSenderControl").Value);

                _storedValue = _config.GetItem("Permission").GetSubItem("AllowUsersFrom").Value;

                // "List" selects the user list; "Domain" and any other value select domain users.
                switch (_storedValue)
                {
                    case "List":
                        rdoAllowOnlyDomainUsers.Checked = false;
                        rdoAllowUsersList.Checked = true;
                        break;
                    case "Domain":
                    default:
                        rdoAllowUsersList.Checked = false;
                        rdoAllowOnlyDomainUsers.Checked = true;
                        break;
                }
                // Called directly after both radios are set, so the dependent controls follow the
                // loaded choice even when neither radio changed state.
                this.AuthenticationType_CheckedChanged(null, null);

                this.txtPermissionDomainName.Text = _config.GetItem("Permission").GetSubItem("DomainName").Value;

                this.txtPermissionTestUser.Text = _config.GetItem("Permission").GetSubItem("LoginTest").Value;

                // Each stored user login becomes a grid row through AddUser, which trims and
                // lowercases it. A ListUsers entry with no sub-items adds no rows.
                foreach (ConfigurationItem _subItem in _config.GetItem("Permission").GetSubItem("ListUsers").SubItem)
                {
                    this.AddUser(_subItem.Value);
                }
                #endregion

                #region Destination Permissions
                this.chkActivateDestinationControl.Checked =
                    Convert.ToBoolean(_config.GetItem("Permission").GetSubItem("ActivateDestinationControl").Value);

                this.chkActivateDestinationPermissionAllowedDomainList.Checked =
                    Convert.ToBoolean(_config.GetItem("Permission").GetSubItem("ActivateAllowedDomainList").Value);

                // Allowed and denied domains are each added through their own helper, one call per
                // stored sub-item.
                foreach (ConfigurationItem _subItem in _config.GetItem("Permission").GetSubItem("AllowedDomains").SubItem)
                {
                    this.AddAllowedDomain(_subItem.Value);
                }

                this.chkActivateDestinationPermissionDeniedDomainList.Checked =
                        Convert.ToBoolean(_config.GetItem("Permission").GetSubItem("ActivateDeniedDomainList").Value);

                foreach (ConfigurationItem _subItem in _config.GetItem("Permission").GetSubItem("DeniedDomains").SubItem)
                {
                    this.AddDeniedDomain(_subItem.Value);
                }
                #endregion

                #region Logging
                this.chkActivateLog.Checked = Convert.ToBoolean(_config.GetItem("Log").GetSubItem("ActivateLog").Value);

                this.chkLogSaveAttachments.Checked = Convert.ToBoolean(_config.GetItem("Log").GetSubItem("SaveAttachments").Value);

                _storedValue = _config.GetItem("Log").GetSubItem("type").Value;

                // "XML" selects XML logging; "SQL" and any other value select SQL logging.
                switch (_storedValue)
                {
                    case "XML":
                        rdoLogBySQL.Checked = false;
                        rdoLogByXML.Checked = true;
                        break;
                    case "SQL":
                    default:
                        rdoLogByXML.Checked = false;
                        rdoLogBySQL.Checked = true;
                        break;
                }

                #region SQL
                this.txtLogSQLServer.Text = _config.GetItem("Log").GetSubItem("SQLServer").Value;

                this.txtLogSQLPort.Text = _config.GetItem("Log").GetSubItem("SQLPort").Value;

                this.txtLogSQLInstance.Text = _config.GetItem("Log").GetSubItem("SQLInstance").Value;

                this.txtLogSQLDatabase.Text = _config.GetItem("Log").GetSubItem("SQLDatabase").Value;

                _storedValue = _config.GetItem("Log").GetSubItem("SQLAuthenticationType").Value;

                // "SQL" selects SQL Server logins; "TrustedConnection" and any other value select
                // Windows authentication.
                switch (_storedValue)
                {
                    case "SQL":
                        rdoLogSQLAuthenticationByWindows.Checked = false;
                        rdoLogSQLAuthenticationBySQL.Checked = true;
                        break;
                    case "TrustedConnection":
                    default:
                        rdoLogSQLAuthenticationBySQL.Checked = false;
                        rdoLogSQLAuthenticationByWindows.Checked = true;
                        break;
                }

                this.txtLogSQLLogin.Text = _config.GetItem("Log").GetSubItem("SQLLogin").Value;

                // Rebuilt only once server, port, instance, database, authentication radios and
                // login are in their boxes, because RecreateConnectionStringInstance reads them
                // from there. The password box is not loaded yet, so the password is set on the
                // object just after this call.
                this.RecreateConnectionStringInstance();

                _storedValue = _config.GetItem("Log").GetSubItem("SQLPassword").Value;

                // A stored password that is blank after trimming clears the password; any other
                // stored text goes to SQLUserEncryptedPassword.
                if (_storedValue.Trim().Length > 0)
                {
                    _connectionString.SQLUserEncryptedPassword = _storedValue;
                }
                else
                {
                    _connectionString.SQLUserPassword = "";
                }

                // The password box is then filled from the same object's SQLUserPassword property,
                // not from the stored text.
                this.txtLogSQLLoginPassword.Text = _connectionString.SQLUserPassword;
                #endregion

                #region XML
                // The XML log folder is loaded as the stored text, with no check that the folder
                // exists.
                this.txtLogXMLPath.Text = _config.GetItem("Log").GetSubItem("XMLPath").Value;
                #endregion

                #endregion

                // A master switch loaded unchanged fires no event, so its handler sets the
                // controls under it here, after the type handlers the loading fired.
                this.ActivateAuthentication_CheckedChanged(null, null);
                this.ActivateDestinationPermission_CheckedChanged(null, null);
                this.ActivateLog_CheckedChanged(null, null);
            }
            catch (Exception LauchException)
            {
                this.treatException(LauchException, "[void] LoadConfiguration()");
            }
        }

        /// <summary>
        /// Builds the seven reload interval choices in the interface language. Values 0 to 6 are
        /// the same in both languages and only the names change, so a stored value keeps its
        /// meaning when the language switches. If an exception occurs after the list is created,
        /// the list filled so far is returned; the result is null only when creating the list
        /// itself fails.
        /// </summary>
        private List<ReloadIterval> GetIntervals()
        {
            List<ReloadIterval> _intervals = null;

            try
            {
                _intervals = new List<ReloadIterval>();

                if (rdoDefaultLanguageEN.Checked == true)
                {
                    _intervals.Add(new ReloadIterval() 
                                        {IntervalValue = 0, IntervalName = "Never"});

                    _intervals.Add(new ReloadIterval()
                                        { IntervalValue = 1, IntervalName = "Seconds" });
                    _intervals.Add(new ReloadIterval()
                                        { IntervalValue = 2, IntervalName = "Minutes" });
                    _intervals.Add(new ReloadIterval()
                                        { IntervalValue = 3, IntervalName = "Hours" });
                    _intervals.Add(new ReloadIterval()
                                        { IntervalValue = 4, IntervalName = "Days" });
                    _intervals.Add(new ReloadIterval()
                                        { IntervalValue = 5, IntervalName = "Months" });
                    _intervals.Add(new ReloadIterval()
                                        { IntervalValue = 6, IntervalName = "Years" });
                }
                else
                {
                    _intervals.Add(new ReloadIterval()
                                        { IntervalValue = 0, IntervalName = "Nuca" });
                    _intervals.Add(new ReloadIterval()
                                        { IntervalValue = 1, IntervalName = "Segundos" });
                    _intervals.Add(new ReloadIterval()
                                        { IntervalValue = 2, IntervalName = "Minutos" });
                    _intervals.Add(new ReloadIterval()
                                        { IntervalValue = 3, IntervalName = "Horas" });
                    _intervals.Add(new ReloadIterval()
                                        { IntervalValue = 4, IntervalName = "Dias" });
                    _intervals.Add(new ReloadIterval()
                                        { IntervalValue = 5, IntervalName = "Meses" });
                    _intervals.Add(new ReloadIterval()
                                        { IntervalValue = 6, IntervalName = "Anos" });
                }
            }
            catch( Exception LauchException )
            {
                this.treatException(LauchException, "[List<ReloadIterval>] GetIntervals()");
            }

            return _intervals;
        }

        /// <summary>
        /// Creates an empty connection-string object, replacing any existing one together with all
        /// its settings.
        /// </summary>
        private void ObjectIniciation()
        {
            try
            {
                _connectionString = new MireRex.Library.SQL.ConnectionString();
            }
            catch (Exception LauchException)
            {
                this.treatException(LauchException, "[void] ObjectIniciation()");
            }
        }

        /// <summary>
        /// Copies the SQL log text boxes into _connectionString, creating the object first when it
        /// is null. All values are trimmed, and an empty port leaves the previous port in place.
        /// </summary>
        private void RecreateConnectionStringInstance()
        {
            try
            {
                if (_connectionString == null)
                {
                    _connectionString = new MireRex.Library.SQL.ConnectionString();
                }

                _connectionString.Server = txtLogSQLServer.Text.Trim();
                if (txtLogSQLPort.Text.Trim().Length > 0)
                {
                    // Non-empty port text is parsed as an int, so "1433" becomes 1433. Text that
                    // is not a number throws, and the fields after the port are then not updated.
                    _connectionString.Port = Convert.ToInt32(txtLogSQLPort.Text.Trim());
                }

                _connectionString.Instance = txtLogSQLInstance.Text.Trim();

                _connectionString.Database = txtLogSQLDatabase.Text.Trim();

                // Windows authentication only sets TrustedConnection; SQLUser and SQLUserPassword
                // keep whatever they held before.
                if (rdoLogSQLAuthenticationByWindows.Checked == true)
                {
                    _connectionString.TrustedConnection = true;
                }
                else
                {
                    _connectionString.SQLUser = txtLogSQLLogin.Text.Trim();
                    // With SQL authentication the login and the password come from their boxes,
                    // trimmed.
                    _connectionString.SQLUserPassword = txtLogSQLLoginPassword.Text.Trim();

                    _connectionString.TrustedConnection = false;
                }
            }
            catch (Exception LauchException)
            {
                this.treatException(LauchException, "[void] RecreateConnectionStringInstance()");
            }
        }

        /// <summary>
        /// Shows an exception in an error box: the method tag given by the caller, the exception
        /// message, then one line per nested inner exception in order. For an exception "A"
        /// wrapping "B" wrapping "C", the English text contains "Error: - A", then the lines "Inner
        /// Error - B" and "Inner Error - C". Any exception raised while building or showing the box
        /// is caught and dropped, so this method never throws into its callers.
        /// </summary>
        private void treatException(Exception LauchException, string Method)
        {
            StringBuilder _errors = null;

            Exception _internalException = null;

            string _title;

            try
            {
                _errors = new StringBuilder();

                if (rdoDefaultLanguageEN.Checked == true)
                {
                    _errors.AppendFormat("Some errors were found:\r\nMethod:\r\n{0}\r\n\r\nError: - {1}",
                                         Method,
                                         LauchException.Message);

                    if (LauchException.InnerException != null)
                    {
                        _internalException = LauchException.InnerException;
                        // Walks the InnerException chain until it reaches null, so every level
                        // appears, not just the first.
                        while (_internalException != null)
                        {
                            _errors.AppendFormat("\r\nInner Error - {0}", _internalException.Message);

                            _internalException = _internalException.InnerException;
                        }
                    }

                    _title = "Warning";
                }
                else
                {
                    // The Portuguese text puts the main message on its own line after the "Erro:"
                    // heading.
                    _errors.AppendFormat("Ocorreram os seguintes erros:\r\nMétodo:\r\n{0}\r\n\r\nErro:\r\nErro - {1}",
                                         Method,
                                         LauchException.Message);

                    if (LauchException.InnerException != null)
                    {
                        _internalException = LauchException.InnerException;
                        while (_internalException != null)
                        {
                            _errors.AppendFormat("\r\nErro Interno - {0}", _internalException.Message);

                            _internalException = _internalException.InnerException;
                        }
                    }

                    _title = "Atenção";
                }
                MessageBox.Show(this, _errors.ToString(), _title,
                                MessageBoxButtons.OK,
                                MessageBoxIcon.Error);
            }
            catch (Exception)
            {

            }
        }

        /// <summary>
        /// Appends a login to the permitted users grid, first building the grid's two columns when
        /// it has none. The login is trimmed and lowercased. No check is made for a login already
        /// in the grid, so adding the same login again gives a second row.
        /// </summary>
        private void AddUser(string UserLogin)
        {
            System.Windows.Forms.DataGridViewButtonColumn _btnRemoveUser = null;
            
            try
            {
                // The columns are made only on the first call, detected by an empty column
                // collection, so they are never added twice.
                if (lstPermissionAddedUsers.Columns.Count == 0)
                {
                    _btnRemoveUser = new System.Windows.Forms.DataGridViewButtonColumn();
                    _btnRemoveUser.Name = "btnPermissionRemoveUserFromList";
                    _btnRemoveUser.Text = "Remove";
                    _btnRemoveUser.HeaderText = "Action";
                    // UseColumnTextForButtonValue makes every row's button show the column text
                    // "Remove" without needing a cell value.
                    _btnRemoveUser.UseColumnTextForButtonValue = true;

                    lstPermissionAddedUsers.Columns.Add("UserLogin", "User Login");
                    lstPermissionAddedUsers.Columns.Add(_btnRemoveUser);

                    lstPermissionAddedUsers.Columns[0].ReadOnly = true;
                    // The fixed widths are 618 pixels for the login column and 147 for the button
                    // column.
                    lstPermissionAddedUsers.Columns[0].Width = 618;

                    lstPermissionAddedUsers.Columns[1].ReadOnly = true;
                    lstPermissionAddedUsers.Columns[1].Width = 147;
                }
                // Only the login cell is supplied, and the button cell takes its text from its
                // column. A null login throws here and is reported through treatException.
                lstPermissionAddedUsers.Rows.Add(new string[] { UserLogin.Trim().ToLower()});
            }
            catch( Exception LauchException )
            {
                this.treatException(LauchException, "[void] AddUser(string)");
            }
        }

        /// <summary>
        /// Removes the grid row at RowIndex. An index outside the row range throws, nothing is
        /// removed, and the error is reported through treatException.
        /// </summary>
        private void btnUserGridViewClick( int RowIndex )
        {
            try
            {
                lstPermissionAddedUsers.Rows.RemoveAt(RowIndex);
            }
            catch (Exception LauchException)
            {
                treatException(LauchException, "[void] btnUserGridViewClick(object, EventArgs)");
            }
        }
        #endregion
    }
}
