/*
 * Handles the settings tabs of the main form. It builds and edits the grids of sender users and of
 * allowed and denied destination domains, copies tab fields into the shared _config object and
 * saves it, and checks field values. Each domain grid gets its two columns on the first add, and a
 * click in column 1 removes that row. Save methods write named items and sub-items of _config,
 * rebuild list sub-items from grid rows and then call _config.Save. Validators append one line per
 * problem to a shared StringBuilder, in English or Portuguese depending on rdoDefaultLanguageEN,
 * and paint each checked box with the ERROR or NO_ERROR color.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data.OleDb;
using System.Data.SqlClient;
using System.Data.SqlTypes;
using System.Drawing;
using System.Net.Mail;
using System.Resources;
using System.Text;
using System.Windows.Forms;

using MireRex.Library.Configuration;
using MireRex.Library.Security;

namespace MireRex.SMTPRedirect.Console
{
    public partial class frmMain : Form
    {

        #region - Refefence permissions tab

        /// <summary>
        /// Handles clicks in the added users grid. Only column 1, the Remove button column, leads
        /// to removal, so a click on the login text in column 0 does nothing.
        /// </summary>
        private void lstPermissionAddedUsers_CellContentClick(object sender, DataGridViewCellEventArgs e)
        {
            // if btn "remove" click event fire
            if (e.ColumnIndex == 1)
            {
                // Removal is passed by row index to btnUserGridViewClick, which lives elsewhere in
                // the form.
                btnUserGridViewClick(e.RowIndex);
            }
        }


        /// <summary>
        /// Reports whether the trimmed login already appears in column 0 of the users grid. Both
        /// sides are trimmed but case is kept, so " bob " matches "bob" while "Bob" does not.
        /// </summary>
        private bool ContainsUser(string UserLogin)
        {
            int counter = 0;
            bool retorno = false;

            try
            {
                // An empty grid skips the loop, and the method returns false.
                if (lstPermissionAddedUsers.Rows.Count > 0)
                {
                    // The loop condition also tests retorno, so the scan stops at the first match.
                    // With rows "ann", "bob", "carl" and login "bob", only two rows are read.
                    for (  ; (counter < lstPermissionAddedUsers.Rows.Count) && (retorno == false) ;  counter ++)
                    {
                        if ( lstPermissionAddedUsers.Rows[counter].Cells[0].Value.ToString().Trim() == UserLogin.Trim() )
                        {
                            retorno = true;
                        }
                    }
                }
            }
            catch (Exception Ex)
            {
                // The scan stops as soon as a match is found, so an exception can only happen
                // before one. In that case the method returns false after the exception is passed
                // here.
                treatException(Ex, "[void] ContainsUser(string)");
            }

            return retorno;
        }


        #endregion


        #region - Destination permissions tab

        
        /// <summary>
        /// Appends a domain row to the allowed-domains grid and creates its columns on first use.
        /// The name is trimmed and lower-cased, so " A.Com " is stored as "a.com".
        /// </summary>
        private void AddAllowedDomain(string DomainName)
        {
            // Add a new row in datagridview.

            DataGridViewButtonColumn btnColumn = null;

            try
            {
                // Columns are created only when the grid has none. The first call lays out "Domain
                // Name" at index 0 and the button column at index 1, and later calls only add
                // rows. The click handler and ContainsAlloedDomain both depend on this column
                // order.
                if( lstDestinationPermissionAddedAllowedDomains.Columns.Count == 0)
                {
                    btnColumn                            = new DataGridViewButtonColumn();
                    btnColumn.Name                       = "btnPermissionRemoveUserFromList";
                    btnColumn.Text                       = "Remove";
                    btnColumn.HeaderText                 = "Action";
                    // With UseColumnTextForButtonValue set, every button shows the column text
                    // "Remove". Rows therefore need a value only for column 0.
                    btnColumn.UseColumnTextForButtonValue = true;

                    lstDestinationPermissionAddedAllowedDomains.Columns.Add("DomainName", "Domain Name");
                    lstDestinationPermissionAddedAllowedDomains.Columns.Add(btnColumn);
                    // Both columns are read-only, so entries change only through the add and
                    // remove paths.
                    lstDestinationPermissionAddedAllowedDomains.Columns[0].ReadOnly = true;
                    lstDestinationPermissionAddedAllowedDomains.Columns[0].Width    = 618;
                    lstDestinationPermissionAddedAllowedDomains.Columns[1].ReadOnly = true;
                    lstDestinationPermissionAddedAllowedDomains.Columns[1].Width    = 147;
                }

                // A one-element array fills column 0, and the button cell takes its caption from
                // the column.
                lstDestinationPermissionAddedAllowedDomains.Rows.Add( new object[]{DomainName.Trim().ToLower()});
            }
            catch (Exception Ex)
            {
                treatException(Ex, "[void] AddAllowedDomain(string)");
            }
        }


        /// <summary>
        /// Deletes the row at RowIndex. An index outside the rows makes RemoveAt throw; the
        /// exception goes to treatException and the grid stays unchanged.
        /// </summary>
        private void btnAllowedDomainGridViewClick(int RowIndex)
        {
            // remove row in datagridview.

            try
            {
                lstDestinationPermissionAddedAllowedDomains.Rows.RemoveAt(RowIndex);
            }
            catch (Exception Ex)
            {
                treatException(Ex, "[void] btnAllowedDomainGridViewClick(object, EventArgs)");
            }
        }


        /// <summary>
        /// Only column 1, the button column added second in AddAllowedDomain, triggers removal of
        /// the clicked row.
        /// </summary>
        private void lstDestinationPermissionAddedAllowedDomains_CellContentClick(object sender, DataGridViewCellEventArgs e)
        {
            // if btn "remove" click event fire
            if (e.ColumnIndex == 1)
            {
                btnAllowedDomainGridViewClick(e.RowIndex);
            }
        }


        /// <summary>
        /// Uses the same trimmed, case-sensitive match as ContainsUser, over column 0 of the
        /// allowed-domains grid. AddAllowedDomain stores lower case, so callers pass a lower-cased
        /// name: "A.COM" becomes "a.com" and is found.
        /// </summary>
        private bool ContainsAlloedDomain(string DomainName)
        {
            int counter = 0;
            bool retorno = false;

            try
            {
                // An empty grid returns false without reading any cell.
                if (lstDestinationPermissionAddedAllowedDomains.Rows.Count > 0)
                {
                    // Stops at the first matching row because the condition checks retorno.
                    for (  ; (counter < lstDestinationPermissionAddedAllowedDomains.Rows.Count) && (retorno == false) ;  counter ++)
                    {
                        if ( lstDestinationPermissionAddedAllowedDomains.Rows[counter].Cells[0].Value.ToString().Trim() == DomainName.Trim() )
                        {
                            retorno = true;
                        }
                    }
                }
            }
            catch (Exception Ex)
            {
                treatException(Ex, "[void] ContainsAlloedDomain(string)");
            }

            return retorno;
        }
        

        #region - Denied domains

        /// <summary>
        /// Mirrors AddAllowedDomain for the denied-domains grid. It uses the same two-column
        /// layout, created on the first call, and trims and lower-cases every stored name.
        /// </summary>
        private void AddDeniedDomain(string DomainName)
        {
            // Add a new row in datagridview.

            DataGridViewButtonColumn btnColumn = null;

            try
            {
                // Columns are built only for an empty column set, so column 0 holds the name and
                // column 1 the Remove button. The denied-domain click handler and
                // ContainsDeniedDomain read this layout.
                if( lstDestinationPermissionAddedDeniedDomains.Columns.Count == 0)
                {
                    btnColumn                            = new DataGridViewButtonColumn();
                    btnColumn.Name                       = "btnPermissionRemoveUserFromList";
                    btnColumn.Text                       = "Remove";
                    btnColumn.HeaderText                 = "Action";
                    btnColumn.UseColumnTextForButtonValue = true;

                    lstDestinationPermissionAddedDeniedDomains.Columns.Add("DomainName", "Domain Name");
                    lstDestinationPermissionAddedDeniedDomains.Columns.Add(btnColumn);
                    lstDestinationPermissionAddedDeniedDomains.Columns[0].ReadOnly = true;
                    lstDestinationPermissionAddedDeniedDomains.Columns[0].Width    = 618;
                    lstDestinationPermissionAddedDeniedDomains.Columns[1].ReadOnly = true;
                    lstDestinationPermissionAddedDeniedDomains.Columns[1].Width    = 147;
                }

                // The stored name is lower-cased, so lookups must lower-case their input to match.
                lstDestinationPermissionAddedDeniedDomains.Rows.Add( new object[]{DomainName.Trim().ToLower()});
            }
            catch (Exception Ex)
            {
                treatException(Ex, "[void] AddAllowedDomain(string)");
            }
        }


        /// <summary>
        /// Removes the clicked row from the denied grid. An invalid index throws inside the try,
        /// and the grid is left as it was.
        /// </summary>
        private void btnDeniedDomainGridViewClick(int RowIndex)
        {
            // remove row in datagridview.

            try
            {
                lstDestinationPermissionAddedDeniedDomains.Rows.RemoveAt(RowIndex);
            }
            catch (Exception Ex)
            {
                treatException(Ex, "[void] btnAllowedDomainGridViewClick(object, EventArgs)");
            }
        }


        /// <summary>
        /// A click in column 1, the Remove button column, removes that row from the denied list.
        /// </summary>
        private void lstDestinationPermissionAddedDeniedDomains_CellContentClick(object sender, DataGridViewCellEventArgs e)
        {
            // if btn "remove" click event fire
            if (e.ColumnIndex == 1)
            {
                btnDeniedDomainGridViewClick(e.RowIndex);
            }
        }


        /// <summary>
        /// Uses an exact match of trimmed text against column 0 of the denied grid. Names are
        /// stored lower-cased, so a caller with mixed case must lower-case first to get a match.
        /// </summary>
        private bool ContainsDeniedDomain(string DomainName)
        {
            int counter = 0;
            bool retorno = false;

            try
            {
                if (lstDestinationPermissionAddedDeniedDomains.Rows.Count > 0)
                {
                    // The scan ends at the first match or at the last row, whichever comes first.
                    for (  ; (counter < lstDestinationPermissionAddedDeniedDomains.Rows.Count) && (retorno == false) ;  counter ++)
                    {
                        if ( lstDestinationPermissionAddedDeniedDomains.Rows[counter].Cells[0].Value.ToString().Trim() == DomainName.Trim() )
                        {
                            retorno = true;
                        }
                    }
                }
            }
            catch (Exception Ex)
            {
                treatException(Ex, "[void] ContainsAlloedDomain(string)");
            }

            return retorno;
        }
        

        #endregion

        #endregion                       
        

        #region - Save and load tabs

        /// <summary>
        /// Copies the service tab into _config and saves it. Language is stored as "en-US" when the
        /// English radio is checked and "pt-BR" otherwise. Checkbox states are stored as
        /// bool.ToString text, "True" or "False".
        /// </summary>
        private void SaveServiceTab()
        {
            TextMachineEncrypter encrypter = null;
            string               password  = null;


            try
            {
                // The encrypter is created before any assignment so that the password step below
                // can use it.
                encrypter = new TextMachineEncrypter();

                // Language
                if ( rdoDefaultLanguageEN.Checked == true)
                {
                    _config.GetItem("Language").Value = "en-US";
                }
                else
                {
                    _config.GetItem("Language").Value = "pt-BR";
                }

                // EMail Sender
                _config.GetItem("RealSMTP").GetSubItem("sender").Value = txtEMailSender.Text;

                // Server
                _config.GetItem("RealSMTP").GetSubItem("server").Value = txtSMTPServer.Text;

                // Port
                _config.GetItem("RealSMTP").GetSubItem("port").Value = txtSMTPPort.Text;

                // SSL
                _config.GetItem("RealSMTP").GetSubItem("ssl").Value = chkSSL.Checked.ToString();

                // User
                _config.GetItem("RealSMTP").GetSubItem("user").Value = txtSMTPUser.Text;

                // Password
                password = txtSMTPPassword.Text;
                // A non-empty password is stored through EncryptToString, with the sender box text
                // as the second argument. An empty password box stores "", so no encrypted value
                // is kept for it.
                if ( password.Length > 0)
                {
                    _config.GetItem("RealSMTP").GetSubItem("password").Value = encrypter.EncryptToString( password, txtEMailSender.Text);
                }
                else
                {
                    _config.GetItem("RealSMTP").GetSubItem("password").Value = "";
                }

                // Email test address
                _config.GetItem("RealSMTP").GetSubItem("emailTest").Value = txtEMailTestAddess.Text;

                #region - Redirect service

                // Auto reload configuration
                _config.GetItem("Service").GetSubItem("AutoReloadConfiguration").Value = chkAutReloadServiceConfiguration.Checked.ToString();

                // Auto reload service every
                _config.GetItem("Service").GetSubItem("AutoReloadServiceEvery").Value = txtAutoReloadServiceEvery.Text;
                
                // SelectedValue is turned into text with ToString, so the combo needs a selected
                // value. If it is null, this line throws and the catch skips _config.Save, so the
                // values set above are held in _config but not written.
                _config.GetItem("Service").GetSubItem("ReloadInterval").Value = cboReloadInterval.SelectedValue.ToString();

                // Listening Port
                _config.GetItem("Service").GetSubItem("ListeningPort").Value = txtServiceListeningPort.Text;

                #endregion
                // Save runs only after every assignment succeeded. Any exception earlier jumps to
                // the catch, and nothing is written.
                _config.Save();
            }
            catch (Exception Ex)
            {
                treatException(Ex, "[void] SaveServiceTab()");
            }
        }


        /// <summary>
        /// Writes the sender permission tab and saves it.
        /// </summary>
        private void SaveSenderPermissionTab()
        {
            try
            {
                // Stored as "True" or "False" through bool.ToString.
                _config.GetItem("Permission").GetSubItem("ActivateSenderControl").Value = chkActivateSenderControl.Checked.ToString();

                // radio button choose
                if ( rdoAllowUsersList.Checked == true)
                {
                    // When rdoAllowUsersList is checked the stored value is "List", and
                    // otherwise it is "Domain", as the console, the service and the report
                    // manager read AllowUsersFrom.
                    _config.GetItem("Permission").GetSubItem("AllowUsersFrom").Value = "List";
                }
                else
                {
                    // Any state other than the list radio being checked stores "Domain", including
                    // the domain-only radio.
                    _config.GetItem("Permission").GetSubItem("AllowUsersFrom").Value = "Domain";
                }

                // domain
                _config.GetItem("Permission").GetSubItem("DomainName").Value = txtPermissionDomainName.Text;

                // test user
                _config.GetItem("Permission").GetSubItem("LoginTest").Value = txtPermissionTestUser.Text;

                // add user login from grid to xml
                _config.GetItem("Permission").GetSubItem("ListUsers").SubItem.Clear();

                // The ListUsers sub-items were cleared just before, so the stored list is rebuilt
                // to match the grid exactly. Three rows give three "user" items in grid order, and
                // an empty grid leaves the list empty.
                foreach (DataGridViewRow mailNode in lstPermissionAddedUsers.Rows)
                {
                    // Each login from column 0 is trimmed again before it is stored.
                    _config.GetItem("Permission").GetSubItem("ListUsers").SubItem.Add( new ConfigurationItem { Name = "user", Value = mailNode.Cells[0].Value.ToString().Trim() });
                }
                // One Save covers the flag, mode, domain, test login and rebuilt user list.
                _config.Save();
            }
            catch (Exception Ex)
            {
                treatException(Ex, "[void] SaveServiceTab()");
            }
        }


        /// <summary>
        /// Writes the destination settings, then writes the same sender fields as
        /// SaveSenderPermissionTab. Saving this tab therefore also stores the current sender tab
        /// values, all in one Save.
        /// </summary>
        private void SaveDestinationPermissionTab()
        {
            try
            {
                // Both flags are stored as "True" or "False".
                _config.GetItem("Permission").GetSubItem("ActivateDestinationControl").Value                  = chkActivateDestinationControl.Checked.ToString();
                _config.GetItem("Permission").GetSubItem("ActivateAllowedDomainList").Value   = chkActivateDestinationPermissionAllowedDomainList.Checked.ToString();

                // add destination mail address from grid to xml
                _config.GetItem("Permission").GetSubItem("AllowedDomains").SubItem.Clear();

                // AllowedDomains was cleared first, so rows removed from the grid disappear from
                // the configuration. Each remaining row becomes one "domain" item, in grid order.
                foreach (DataGridViewRow mailNode in lstDestinationPermissionAddedAllowedDomains.Rows)
                {
                    _config.GetItem("Permission").GetSubItem("AllowedDomains").SubItem.Add( new ConfigurationItem { Name = "domain", Value = mailNode.Cells[0].Value.ToString().Trim() });
                }

                // denied domains
                _config.GetItem("Permission").GetSubItem("ActivateDeniedDomainList").Value                  = chkActivateDestinationPermissionDeniedDomainList.Checked.ToString();

                // add denied mail address from grid to xml
                _config.GetItem("Permission").GetSubItem("DeniedDomains").SubItem.Clear();

                // DeniedDomains is rebuilt the same way, from a cleared list and then one "domain"
                // item per grid row.
                foreach (DataGridViewRow mailNode in lstDestinationPermissionAddedDeniedDomains.Rows)
                {
                    _config.GetItem("Permission").GetSubItem("DeniedDomains").SubItem.Add( new ConfigurationItem { Name = "domain", Value = mailNode.Cells[0].Value.ToString().Trim() });
                }



                // Sender
                _config.GetItem("Permission").GetSubItem("ActivateSenderControl").Value = chkActivateSenderControl.Checked.ToString();

                // radio button choose
                if ( rdoAllowUsersList.Checked == true)
                {
                    // This is the same mapping as in SaveSenderPermissionTab: rdoAllowUsersList
                    // checked stores "List", otherwise "Domain".
                    _config.GetItem("Permission").GetSubItem("AllowUsersFrom").Value = "List";
                }
                else
                {
                    // Any state other than the list radio being checked stores "Domain".
                    _config.GetItem("Permission").GetSubItem("AllowUsersFrom").Value = "Domain";
                }

                // domain
                _config.GetItem("Permission").GetSubItem("DomainName").Value = txtPermissionDomainName.Text;

                // test user
                _config.GetItem("Permission").GetSubItem("LoginTest").Value = txtPermissionTestUser.Text;

                // add user login from grid to xml
                _config.GetItem("Permission").GetSubItem("ListUsers").SubItem.Clear();

                // The user list is cleared and rebuilt from the grid, as in
                // SaveSenderPermissionTab.
                foreach (DataGridViewRow mailNode in lstPermissionAddedUsers.Rows)
                {
                    _config.GetItem("Permission").GetSubItem("ListUsers").SubItem.Add( new ConfigurationItem { Name = "user", Value = mailNode.Cells[0].Value.ToString().Trim() });
                }

                // Nothing is written unless all three list rebuilds and every field assignment
                // succeeded.
                _config.Save();
            }
            catch (Exception Ex)
            {
                treatException(Ex, "[void] SaveDestinationPermissionTab()");
            }
        }


        /// <summary>
        /// Writes the log tab and saves it. type is "SQL" when rdoLogBySQL is checked and "XML"
        /// otherwise. SQLAuthenticationType is "TrustedConnection" for Windows authentication and
        /// "SQL" otherwise. SQL and XML fields are all stored whichever type is chosen.
        /// </summary>
        private void SaveLogTab()
        {
            try
            {
                _config.GetItem("Log").GetSubItem("ActivateLog").Value               = chkActivateLog.Checked.ToString();
                _config.GetItem("Log").GetSubItem("SaveAttachments").Value = chkLogSaveAttachments.Checked.ToString();

                // SQL
                if ( rdoLogBySQL.Checked == true)
                {
                    _config.GetItem("Log").GetSubItem("type").Value = "SQL";
                }
                else
                {
                    _config.GetItem("Log").GetSubItem("type").Value = "XML";
                }



                // Server, port, instance and database are stored as typed; this method does not
                // check them.
                _config.GetItem("Log").GetSubItem("SQLServer").Value   = txtLogSQLServer.Text;
                _config.GetItem("Log").GetSubItem("SQLPort").Value     = txtLogSQLPort.Text;
                _config.GetItem("Log").GetSubItem("SQLInstance").Value = txtLogSQLInstance.Text;
                _config.GetItem("Log").GetSubItem("SQLDatabase").Value = txtLogSQLDatabase.Text;

                if ( rdoLogSQLAuthenticationByWindows.Checked == true)
                {
                    _config.GetItem("Log").GetSubItem("SQLAuthenticationType").Value = "TrustedConnection";
                }
                else
                {
                    _config.GetItem("Log").GetSubItem("SQLAuthenticationType").Value = "SQL";
                }

                // The login is stored even when Windows authentication is selected.
                _config.GetItem("Log").GetSubItem("SQLLogin").Value    = txtLogSQLLogin.Text;
                
                // update credentials and save password
                RecreateConnectionStringInstance();

                // RecreateConnectionStringInstance runs first, so the encrypted password read here
                // comes from the rebuilt _connectionString, not from the text box. The box is
                // trimmed only for the emptiness test, so a password of spaces stores "".
                if ( txtLogSQLLoginPassword.Text.Trim().Length > 0)
                {
                    _config.GetItem("Log").GetSubItem("SQLPassword").Value = _connectionString.SQLUserEncryptedPassword;
                }
                else
                {
                    _config.GetItem("Log").GetSubItem("SQLPassword").Value = "";
                }

                // The XML path is stored as typed, even when SQL logging is selected.
                _config.GetItem("Log").GetSubItem("XMLPath").Value     = txtLogXMLPath.Text;




                // Save runs only if every step above succeeded, including the connection string
                // rebuild.
                _config.Save();
            }
            catch (Exception Ex)
            {
                treatException(Ex, "[void] SaveLogTab()");
            }
        }

        #endregion



        #region - Validate inputs

        /// <summary>
        /// Runs both service-tab validators in order, so messages about the SMTP group come before
        /// the listening-port message.
        /// </summary>
        private void ValidateServieTab(ref StringBuilder output)
        {
            try
            {
                ValidateGroupBoxRealSMTPServer(ref output);
                ValidateGroupBoxRedirectService(ref output);
            }
            catch (Exception Ex)
            {
                treatException(Ex, "[void] ValidateServieTab(ref StringBuilder)");
            }
        }


        /// <summary>
        /// Checks the real SMTP server fields. The trimmed sender must be at least 7 characters,
        /// the server at least 5 and the user at least 2, and the port must be a whole number from
        /// 1 to 65535. Each failure appends one line and paints the box red. Each pass paints
        /// NO_ERROR, so a corrected box loses its red.
        /// </summary>
        private void ValidateGroupBoxRealSMTPServer(ref StringBuilder output)
        {
            try
            {
                // validation leave boxes red
                if ( txtEMailSender.Text.Trim().Length < 7 )
                {
                    if ( rdoDefaultLanguageEN.Checked == true )
                    {
                        // The label text with its colons removed names the field in the message.
                        output.AppendFormat( "{0}\r\n", "The " + lblEMailSender.Text.Replace(":","") + " must have at least 7 digits (7 = \"a@a.com\")." );
                    }
                    else
                    {
                        output.AppendFormat( "{0}\r\n", "O " + lblEMailSender.Text.Replace(":","") + " deve conter no mínimo 7 dígitos (7 = \"a@a.com\")." );
                    }

                    txtEMailSender.BackColor = MireRex.Library.Color.Constants.ERROR;
                }
                else
                {
                    txtEMailSender.BackColor = MireRex.Library.Color.Constants.NO_ERROR;
                }

                // For example, "a.com" is 5 characters and passes, while "a.co" is 4 and fails.
                if ( txtSMTPServer.Text.Trim().Length < 5 )
                {
                    if ( rdoDefaultLanguageEN.Checked == true )
                    {
                        output.AppendFormat( "{0}\r\n", "The " + lblSMTPServer.Text.Replace(":","") + " must have at least 5 digits (5 = \"a.com\")." );
                    }
                    else
                    {
                        output.AppendFormat( "{0}\r\n", "O " + lblSMTPServer.Text.Replace(":","") + " deve conter no mínimo 5 dígitos (5 = \"a.com\")." );
                    }

                    txtSMTPServer.BackColor = MireRex.Library.Color.Constants.ERROR;
                }
                else
                {
                    txtSMTPServer.BackColor = MireRex.Library.Color.Constants.NO_ERROR;
                }

                // The port must be a whole number from 1 to 65535.
                if ( !int.TryParse(txtSMTPPort.Text.Trim(), out int smtpPort) || smtpPort < 1 || smtpPort > 65535 )
                {
                    // Reached when the trimmed port text does not parse as an int, as with "" or
                    // "25a", or parses outside the range, as with "0" or "65536". " 587 " is
                    // trimmed to 587 and passes.
                    if ( rdoDefaultLanguageEN.Checked == true )
                    {
                        output.AppendFormat( "{0}\r\n", "The " + lblSMTPPort.Text.Replace(":","") + " must have a value between 1 and 65535." );
                    }
                    else
                    {
                        output.AppendFormat( "{0}\r\n", "O " + lblSMTPPort.Text.Replace(":","") + " deve conter valor entre 1 e 65535." );
                    }

                    txtSMTPPort.BackColor = MireRex.Library.Color.Constants.ERROR;
                }
                else
                {
                    txtSMTPPort.BackColor = MireRex.Library.Color.Constants.NO_ERROR;
                }

                // A one-character user such as "J" fails; two characters pass.
                if ( txtSMTPUser.Text.Trim().Length < 2 )
                {
                    if ( rdoDefaultLanguageEN.Checked == true )
                    {
                        output.AppendFormat( "{0}\r\n", "The " + lblSMTPUser.Text.Replace(":","") + " must have at least 2 digits (2 = \"Jo\")."  );
                    }
                    else
                    {
                        output.AppendFormat( "{0}\r\n", "O " + lblSMTPUser.Text.Replace(":","") + " deve conter no mínimo 2 dígitos (2 = \"Jô\")." );
                    }

                    txtSMTPUser.BackColor = MireRex.Library.Color.Constants.ERROR;
                }
                else
                {
                    txtSMTPUser.BackColor = MireRex.Library.Color.Constants.NO_ERROR;
                }
            }
            catch (Exception Ex)
            {
                treatException(Ex, "[void] ValidateServieTab(ref StringBuilder)");
            }
        }


        /// <summary>
        /// Checks only the listening port, using the same whole-number rule from 1 to 65535 as the
        /// SMTP port.
        /// </summary>
        private void ValidateGroupBoxRedirectService(ref StringBuilder output)
        {
            try
            {
                // Listening Port
                if ( !int.TryParse(txtServiceListeningPort.Text.Trim(), out int listeningPort) || listeningPort < 1 || listeningPort > 65535 )
                {
                    // Reached for empty or non-numeric text, or for values such as "0" or "70000".
                    // "25" passes and clears the red.
                    if ( rdoDefaultLanguageEN.Checked == true )
                    {
                        output.AppendFormat( "{0}\r\n", "The Listening Port must have a value between 1 and 65535." );
                    }
                    else
                    {
                        output.AppendFormat( "{0}\r\n", "A Porta de Escuta deve conter valor entre 1 e 65535." );
                    }

                    txtServiceListeningPort.BackColor = MireRex.Library.Color.Constants.ERROR;
                }
                else
                {
                    txtServiceListeningPort.BackColor = MireRex.Library.Color.Constants.NO_ERROR;
                }
            }
            catch (Exception Ex)
            {
                treatException(Ex, "[void] ValidateGroupBoxRedirectService(ref StringBuilder)");
            }
        }



        /// <summary>
        /// Used before an SMTP test. It reuses all SMTP group checks, then also requires the test
        /// address to have at least 7 characters, like the sender.
        /// </summary>
        private void ValidateRealSMPConfiguration(ref StringBuilder output)
        {
            try
            {
                ValidateGroupBoxRealSMTPServer(ref output);

                if ( txtEMailTestAddess.Text.Trim().Length < 7 )
                {
                    if ( rdoDefaultLanguageEN.Checked == true )
                    {
                        output.AppendFormat( "{0}\r\n", "The " + lblRealSMTPSendTestTo.Text.Replace(":","") + " must have at least 7 digits (7 = \"a@a.com\")." );
                    }
                    else
                    {
                        output.AppendFormat( "{0}\r\n", "O " + lblRealSMTPSendTestTo.Text.Replace(":","") + " deve conter no mínimo 7 dígitos (7 = \"a@a.com\")." );
                    }

                    txtEMailTestAddess.BackColor = MireRex.Library.Color.Constants.ERROR;
                }
                else
                {
                    txtEMailTestAddess.BackColor = MireRex.Library.Color.Constants.NO_ERROR;
                }
            }
            catch (Exception Ex)
            {
                treatException(Ex, "[void] ValidateRealSMPConfiguration(ref StringBuilder)");
            }
        }



        /// <summary>
        /// Runs both sender checks. Each one decides for itself whether it applies to the current
        /// mode.
        /// </summary>
        private void ValidateSenderPermissionTab(ref StringBuilder output)
        {
            try
            {
                ValidateSenderPermissionDomain(ref output);
                ValidateSenderPermissionListUsers(ref output);
            }
            catch (Exception Ex)
            {
                treatException(Ex, "[void] ValidateServieTab(ref StringBuilder)");
            }
        }

        /// <summary>
        /// The domain box is checked only when sender control is on and the domain-only mode is
        /// selected. In every other state it is reset to NO_ERROR, so red left by an earlier check
        /// clears when the mode changes.
        /// </summary>
        private void ValidateSenderPermissionDomain(ref StringBuilder output)
        {
            try
            {
                if ( chkActivateSenderControl.Checked == true && rdoAllowOnlyDomainUsers.Checked == true)
                {
                    // validation leave boxes red
                    if ( txtPermissionDomainName.Text.Trim().Length < 3 )
                    {
                        // Reached when the trimmed domain has fewer than 3 characters. "ab" fails
                        // and "abc" passes.
                        if ( rdoDefaultLanguageEN.Checked == true )
                        {
                            output.AppendFormat( "{0}\r\n", "The " + lblPermissionDomainName.Text.Replace(":","") + " must have at least 3 digits (3 = \"abc\")." );
                        }
                        else
                        {
                            output.AppendFormat( "{0}\r\n", "O " + lblPermissionDomainName.Text.Replace(":","") + " deve conter no mínimo 3 dígitos (3 = \"abc\")." );
                        }

                        txtPermissionDomainName.BackColor = MireRex.Library.Color.Constants.ERROR;
                    }
                    else
                    {
                        txtPermissionDomainName.BackColor = MireRex.Library.Color.Constants.NO_ERROR;
                    }
                }
                else
                {
                    txtPermissionDomainName.BackColor = MireRex.Library.Color.Constants.NO_ERROR;
                }
            }
            catch (Exception Ex)
            {
                treatException(Ex, "[void] ValidateSenderPermissionDomain(ref StringBuilder)");
            }
        }


        /// <summary>
        /// Adds a message only when sender control is on, list mode is selected and the users grid
        /// has no rows. It paints no box, because the problem is the grid, not a text field.
        /// </summary>
        private void ValidateSenderPermissionListUsers(ref StringBuilder output)
        {
            try
            {
                if ( chkActivateSenderControl.Checked == true && rdoAllowUsersList.Checked == true)
                {
                    // validation leave boxes red
                    if ( lstPermissionAddedUsers.Rows.Count == 0 )
                    {
                        if ( rdoDefaultLanguageEN.Checked == true )
                        {
                            output.AppendFormat( "{0}\r\n", "The List of users must have at least 1 user." );
                        }
                        else
                        {
                            output.AppendFormat( "{0}\r\n", "A Lista de Usuários deve conter no mínimo 1 usuário." );
                        }
                    }
                }
            }
            catch (Exception Ex)
            {
                treatException(Ex, "[void] ValidateSenderPermissionListUsers(ref StringBuilder)");
            }
        }


        /// <summary>
        /// Used before a domain login test. It reruns the domain check first, so its message comes
        /// before the test-user message. The test user then needs at least 3 trimmed characters;
        /// when the mode does not apply, the box is reset.
        /// </summary>
        private void ValidateSenderPermissionDomainTest(ref StringBuilder output)
        {
            try
            {
                if ( chkActivateSenderControl.Checked == true && rdoAllowOnlyDomainUsers.Checked == true)
                {
                    ValidateSenderPermissionDomain(ref output);

                    // validation leave boxes red
                    if ( txtPermissionTestUser.Text.Trim().Length < 3 )
                    {
                        if ( rdoDefaultLanguageEN.Checked == true )
                        {
                            output.AppendFormat( "{0}\r\n", "The " + lblPermissionTestUser.Text.Replace(":","") + " must have at least 3 digits (3 = \"abc\")." );
                        }
                        else
                        {
                            output.AppendFormat( "{0}\r\n", "O " + lblPermissionTestUser.Text.Replace(":","") + " deve conter no mínimo 3 dígitos (3 = \"abc\")." );
                        }

                        txtPermissionTestUser.BackColor = MireRex.Library.Color.Constants.ERROR;
                    }
                    else
                    {
                        txtPermissionTestUser.BackColor = MireRex.Library.Color.Constants.NO_ERROR;
                    }
                }
                else
                {
                    txtPermissionTestUser.BackColor = MireRex.Library.Color.Constants.NO_ERROR;
                }
            }
            catch (Exception Ex)
            {
                treatException(Ex, "[void] ValidateSenderPermissionDomainTest(ref StringBuilder)");
            }
        }


        /// <summary>
        /// Checks a login before it is added to the user list. It must have at least 3 trimmed
        /// characters and must not already be in the grid. Both checks can fail together and add
        /// two lines.
        /// </summary>
        private void ValidateSenderPermissionAddUsers(ref StringBuilder output)
        {
            try
            {
                if ( chkActivateSenderControl.Checked == true && rdoAllowUsersList.Checked == true)
                {
                    // validation leave boxes red
                    if ( txtPermissionUserLogin.Text.Trim().Length < 3 )
                    {
                        if ( rdoDefaultLanguageEN.Checked == true )
                        {
                            output.AppendFormat( "{0}\r\n", "The " + lblPermissionUserLogin.Text.Replace(":","") + " must have at least 3 digits (3 = \"abc\")." );
                        }
                        else
                        {
                            output.AppendFormat( "{0}\r\n", "O " + lblPermissionUserLogin.Text.Replace(":","") + " deve conter no mínimo 3 dígitos (3 = \"abc\")." );
                        }

                        txtPermissionUserLogin.BackColor = MireRex.Library.Color.Constants.ERROR;
                    }
                    else
                    {
                        txtPermissionUserLogin.BackColor = MireRex.Library.Color.Constants.NO_ERROR;
                    }

                    // validation leave boxes red
                    if ( ContainsUser( txtPermissionUserLogin.Text.ToLower() ) == true )
                    {
                        // Reached when ContainsUser finds the lower-cased login. The grid
                        // comparison is case-sensitive, so only lower-case grid entries are
                        // matched.
                        if ( rdoDefaultLanguageEN.Checked == true )
                        {
                            output.AppendFormat( "{0}\r\n", "There is already an user called \"" + txtPermissionUserLogin.Text + "\"." );
                        }
                        else
                        {
                            output.AppendFormat( "{0}\r\n", "Já existe um usuário chamado \"" + txtPermissionUserLogin.Text + "\"." );
                        }

                        txtPermissionUserLogin.BackColor = MireRex.Library.Color.Constants.ERROR;
                    }
                    else if ( txtPermissionUserLogin.Text.Trim().Length >= 3 )
                    {
                        // This branch clears the red only when the length check also passed. A
                        // short login that is not in the list, such as "ab", keeps the red set by
                        // the length check.
                        txtPermissionUserLogin.BackColor = MireRex.Library.Color.Constants.NO_ERROR;
                    }
                }
                else
                {
                    // When sender control is off or the domain mode is chosen, the login box is
                    // cleared of red.
                    txtPermissionUserLogin.BackColor = MireRex.Library.Color.Constants.NO_ERROR;
                }
            }
            catch (Exception Ex)
            {
                treatException(Ex, "[void] ValidateSenderPermissionAddUsers(ref StringBuilder)");
            }
        }



        /// <summary>
        /// Requires each enabled destination list to have at least one row. The allowed and denied
        /// checks are independent, so both messages can appear. No box is painted.
        /// </summary>
        private void ValidateDestinationPermissionTab(ref StringBuilder output)
        {
            try
            {
                if ( chkActivateDestinationControl.Checked == true && chkActivateDestinationPermissionAllowedDomainList.Checked == true )
                {
                    // validation leave boxes red
                    if ( lstDestinationPermissionAddedAllowedDomains.Rows.Count == 0 )
                    {
                        if ( rdoDefaultLanguageEN.Checked == true )
                        {
                            output.AppendFormat( "{0}\r\n", "The of Allowed Destination Domains must have at least 1 Domain when " + chkActivateDestinationPermissionAllowedDomainList.Text.Replace(":","") + " is selected." );
                        }
                        else
                        {
                            output.AppendFormat( "{0}\r\n", "A Lista de Domínios de Destinos Permitidos deve conter no mínimo 1 Domínio caso o campo " + chkActivateDestinationPermissionAllowedDomainList.Text.Replace(":","") + " esteja selecionado." );
                        }
                    }
                }

                // The denied list is checked only when destination control and the denied-list
                // option are both on.
                if ( chkActivateDestinationControl.Checked == true && chkActivateDestinationPermissionDeniedDomainList.Checked == true)
                {
                    // validation leave boxes red
                    if ( lstDestinationPermissionAddedDeniedDomains.Rows.Count == 0 )
                    {
                        if ( rdoDefaultLanguageEN.Checked == true )
                        {
                            output.AppendFormat( "{0}\r\n", "The of Dinied Destination Domains must have at least 1 Domain when " + chkActivateDestinationPermissionDeniedDomainList.Text.Replace(":","") + " is selected." );
                        }
                        else
                        {
                            output.AppendFormat( "{0}\r\n", "A Lista de Domínios de Destinos Negados deve conter no mínimo 1 Domínio caso o campo " + chkActivateDestinationPermissionDeniedDomainList.Text.Replace(":","") + " esteja selecionado." );
                        }
                    }
                }
            }
            catch (Exception Ex)
            {
                treatException(Ex, "[void] ValidateDestinationPermissionTab(ref StringBuilder)");
            }
        }

        /// <summary>
        /// Checks a domain before it is added to the allowed list. It only applies when destination
        /// control and the allowed list are both on. The name needs at least 4 trimmed characters
        /// and must not already be listed.
        /// </summary>
        private void ValidateDestinationPermissionAddAllowedDomain(ref StringBuilder output)
        {
            try
            {
                if ( chkActivateDestinationControl.Checked == true && chkActivateDestinationPermissionAllowedDomainList.Checked == true )
                {
                    // validation leave boxes red
                    if ( txtDestinationPermissionAllowedDomain.Text.Trim().Length < 4 )
                    {
                        if ( rdoDefaultLanguageEN.Checked == true )
                        {
                            output.AppendFormat( "{0}\r\n", "The " + lblDestinationPermissionAllowedDomain.Text.Replace(":","") + " must have at least 4 digits (4 = \"a.com\")." );
                        }
                        else
                        {
                            output.AppendFormat( "{0}\r\n", "O " + lblDestinationPermissionAllowedDomain.Text.Replace(":","") + " deve conter no mínimo 4 dígitos (4 = \"a.com\")." );
                        }

                        txtDestinationPermissionAllowedDomain.BackColor = MireRex.Library.Color.Constants.ERROR;
                    }
                    else
                    {
                        txtDestinationPermissionAllowedDomain.BackColor = MireRex.Library.Color.Constants.NO_ERROR;
                    }

                    // validation leave boxes red
                    if ( ContainsAlloedDomain( txtDestinationPermissionAllowedDomain.Text.ToLower() ) == true )
                    {
                        // Duplicates are found with the lower-cased text, matching how
                        // AddAllowedDomain stores names, so "A.COM" counts as a duplicate of a
                        // stored "a.com".
                        if ( rdoDefaultLanguageEN.Checked == true )
                        {
                            output.AppendFormat( "{0}\r\n", "There is already an Domain Name called \"" + txtDestinationPermissionAllowedDomain.Text + "\"." );
                        }
                        else
                        {
                            output.AppendFormat( "{0}\r\n", "Já existe um Nome de Domínio chamado \"" + txtDestinationPermissionAllowedDomain.Text + "\"." );
                        }

                        txtDestinationPermissionAllowedDomain.BackColor = MireRex.Library.Color.Constants.ERROR;
                    }
                    else if ( txtDestinationPermissionAllowedDomain.Text.Trim().Length >= 4 )
                    {
                        // Red is cleared only when the length check also passed, so a 3-character
                        // name such as "a.c" stays red even when it is not a duplicate.
                        txtDestinationPermissionAllowedDomain.BackColor = MireRex.Library.Color.Constants.NO_ERROR;
                    }
                }
                else
                {
                    // When the allowed list does not apply, the domain box is reset so no earlier
                    // red remains.
                    txtDestinationPermissionAllowedDomain.BackColor = MireRex.Library.Color.Constants.NO_ERROR;
                }
            }
            catch (Exception Ex)
            {
                treatException(Ex, "[void] ValidateDestinationPermissionAddAllowedDomain(ref StringBuilder)");
            }
        }
        #endregion
        
    }
}
