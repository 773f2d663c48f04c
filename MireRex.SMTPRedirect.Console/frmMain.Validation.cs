/*
 * Validates the frmMain form's input for the denied-domain Add button and for the log tab. Each
 * check appends one line per problem to a StringBuilder that the caller passes by reference, and
 * sets text boxes to the library's ERROR or NO_ERROR colour. Messages are in English when
 * rdoDefaultLanguageEN is checked and in Portuguese otherwise, and each field is named by its
 * label text with colons removed. ValidateLogTab runs the SQL field checks, then the two
 * connection checks that share the cached _connectionStringTest, then the XML path check. Every
 * method catches its own exceptions and hands them to treatException with its signature text.
 */
#region using
using System;
using System.Data.SqlClient;
using System.Drawing;
using System.Text;
using System.Windows.Forms;
using MireRex.Library.SQL;
#endregion

namespace MireRex.SMTPRedirect.Console {
    public partial class frmMain : Form {

        #region Destination => Permission => Add Button
        /// <summary>
        /// The denied-domain box is checked only while destination control and the denied-domain
        /// list are both active. The trimmed length must be at least 4, so "a.co" passes and " abc
        /// " fails because it trims to 3.
        /// </summary>
        private void ValidateDestinationPermissionAddDeniedDomain(ref StringBuilder output) {
            try {
                if ((chkActivateDestinationControl.Checked) &&
                    (chkActivateDestinationPermissionDeniedDomainList.Checked)) {
                    if (txtDestinationPermissionDeniedDomain.Text.Trim().Length < 4) {
                        if (rdoDefaultLanguageEN.Checked) {
                            output.AppendFormat("{0}\r\n", "The " + lblDestinationPermissionDeniedDomain.Text.Replace(":", "") + " must have at least 4 digits (4 = \"a.com\").");
                        } else {
                            output.AppendFormat("{0}\r\n", "O " + lblDestinationPermissionDeniedDomain.Text.Replace(":", "") + " deve conter no mínimo 4 dígitos (43 = \"a.com\").");
                        }
                        txtDestinationPermissionDeniedDomain.BackColor = Library.Color.Constants.ERROR;
                    } else {
                        txtDestinationPermissionDeniedDomain.BackColor = Library.Color.Constants.NO_ERROR;
                    }
                    // The duplicate check runs even after the length check fails; its else
                    // branch clears the colour only for an entry of the right length.
                    if (ContainsDeniedDomain(txtDestinationPermissionDeniedDomain.Text.ToLower())) {
                        if (rdoDefaultLanguageEN.Checked) {
                            // The message quotes the text as typed, while ContainsDeniedDomain was
                            // given the lowercased, untrimmed text.
                            output.AppendFormat("{0}\r\n", "There is already an Domain Name called \"" + txtDestinationPermissionDeniedDomain.Text + "\".");
                        } else {
                            output.AppendFormat("{0}\r\n", "Já existe um Nome de Domínio chamado \"" + txtDestinationPermissionDeniedDomain.Text + "\".");
                        }
                        txtDestinationPermissionDeniedDomain.BackColor = Library.Color.Constants.ERROR;
                    } else if (txtDestinationPermissionDeniedDomain.Text.Trim().Length >= 4) {
                        txtDestinationPermissionDeniedDomain.BackColor = Library.Color.Constants.NO_ERROR;
                    }
                } else {
                    // With either option off, the box is reset so that an earlier error colour
                    // does not remain.
                    txtDestinationPermissionDeniedDomain.BackColor = Library.Color.Constants.NO_ERROR;
                }
            } catch (Exception ex) {
                treatException(ex, "[void] ValidateDestinationPermissionAddDeniedDomain(ref StringBuilder)");
            }
        }
        #endregion

        #region Log
        /// <summary>
        /// Order matters. Whichever connection check runs first while _connectionStringTest is null
        /// builds the shared test result. Because each sub-check has its own try/catch, an
        /// exception in one still lets the later ones run.
        /// </summary>
        private void ValidateLogTab(ref StringBuilder output) {
            try {
                ValidateLogSQL(ref output);
                ValidateLogSQLCreateDatabase(ref output);
                ValidateDatabaseExistence(ref output);
                ValidateLogXML(ref output);
            } catch (Exception ex) {
                treatException(ex, "[void] ValidateLogTab(ref StringBuilder)");
            }
        }
        /// <summary>
        /// Runs only when logging is on and SQL is the chosen target. The server and database names
        /// each need a trimmed length of at least 3.
        /// </summary>
        private void ValidateLogSQL(ref StringBuilder output) {
            try {
                if ((chkActivateLog.Checked) &&
                    (rdoLogBySQL.Checked)) {
                    if (txtLogSQLServer.Text.Trim().Length < 3) {
                        if (rdoDefaultLanguageEN.Checked) {
                            output.AppendFormat("{0}\r\n", "The " + lblLogSQLServer.Text.Replace(":", "") + " must have at least 3 digits (3 = \"abc\").");
                        } else {
                            output.AppendFormat("{0}\r\n", "O " + lblLogSQLServer.Text.Replace(":", "") + " deve conter no mínimo 3 dígitos (3 = \"abc\").");
                        }
                        txtLogSQLServer.BackColor = Library.Color.Constants.ERROR;
                    } else {
                        txtLogSQLServer.BackColor = Library.Color.Constants.NO_ERROR;
                    }
                    // The port must be a whole number from 1 to 65535.
                    if (!int.TryParse(txtLogSQLPort.Text.Trim(), out int sqlPort) || sqlPort < 1 || sqlPort > 65535) {
                        // For example, "abc" fails parsing and "70000" fails the range. Either one
                        // adds a single message and colours the port box red, while "1433" passes.
                        if (rdoDefaultLanguageEN.Checked) {
                            output.AppendFormat("{0}\r\n", "The " + lblLogSQLPort.Text.Replace(":", "") + " must have a value between 1 and 65535.");
                        } else {
                            output.AppendFormat("{0}\r\n", "O " + lblLogSQLPort.Text.Replace(":", "") + " deve conter valor entre 1 e 65535.");
                        }
                        txtLogSQLPort.BackColor = Library.Color.Constants.ERROR;
                    } else {
                        txtLogSQLPort.BackColor = Library.Color.Constants.NO_ERROR;
                    }
                    if (txtLogSQLDatabase.Text.Trim().Length < 3) {
                        if (rdoDefaultLanguageEN.Checked) {
                            output.AppendFormat("{0}\r\n", "The " + lblLogSQLDatabase.Text.Replace(":", "") + " must have at least 3 digits (3 = \"abc\").");
                        } else {
                            output.AppendFormat("{0}\r\n", "O " + lblLogSQLDatabase.Text.Replace(":", "") + " deve conter no mínimo 3 dígitos (3 = \"abc\").");
                        }
                        txtLogSQLDatabase.BackColor = Library.Color.Constants.ERROR;
                    } else {
                        txtLogSQLDatabase.BackColor = Library.Color.Constants.NO_ERROR;
                    }
                    // A login is required only for SQL authentication. With the other
                    // authentication mode the login box is not checked and shows no error.
                    if (rdoLogSQLAuthenticationBySQL.Checked) {
                        // With SQL authentication, a two-character login such as "sa" fails, since
                        // the trimmed length must be at least 3.
                        if (txtLogSQLLogin.Text.Trim().Length < 3) {
                            if (rdoDefaultLanguageEN.Checked) {
                                output.AppendFormat("{0}\r\n", "The " + lblLogSQLLogin.Text.Replace(":", "") + " must have at least 3 digits (3 = \"abc\").");
                            } else {
                                output.AppendFormat("{0}\r\n", "O " + lblLogSQLLogin.Text.Replace(":", "") + " deve conter no mínimo 3 dígitos (3 = \"abc\").");
                            }
                            txtLogSQLLogin.BackColor = Library.Color.Constants.ERROR;
                        } else {
                            txtLogSQLLogin.BackColor = Library.Color.Constants.NO_ERROR;
                        }
                    } else {
                        txtLogSQLLogin.BackColor = Library.Color.Constants.NO_ERROR;
                    }
                }
            } catch (Exception ex) {
                treatException(ex, "[void] ValidateLogSQL(ref StringBuilder)");
            }
        }
        /// <summary>
        /// Runs only for SQL logging and reports connection problems from the shared test result.
        /// The two flags are read separately, so both messages can be added in one pass.
        /// </summary>
        private void ValidateLogSQLCreateDatabase(ref StringBuilder output) {
            try {
                if ((chkActivateLog.Checked) &&
                    (rdoLogBySQL.Checked)) {
                    // The test runs only while the cached result is null. Once it is set, later
                    // calls here and in ValidateDatabaseExistence read that same result.
                    if (_connectionStringTest == null) {
                        RecreateConnectionStringInstance();
                        _connectionStringTest = _connectionString.TestConnectionParameters();
                    }
                    // These connection messages colour no text box, so the output text is the only
                    // sign of them.
                    if (!_connectionStringTest.IsServerAvailable) {
                        if (rdoDefaultLanguageEN.Checked) {
                            output.AppendFormat("{0}\r\n", "The SQL Server is unavailable.");
                        } else {
                            output.AppendFormat("{0}\r\n", "O Servidor SQL está indiponível.");
                        }
                    }
                    if (!_connectionStringTest.CanOpenConnectionMaster) {
                        if (rdoDefaultLanguageEN.Checked) {
                            output.AppendFormat("{0}\r\n", "The informed user login can not open an conneciton with the SQL Server Database \"MASTER\".");
                        } else {
                            output.AppendFormat("{0}\r\n", "O Login de Usuário informado não pode abrir uma conexão com o a base de dados \"MASTER\" do Servidor SQL.");
                        }
                    }
                }
            } catch (Exception ex) {
                treatException(ex, "[void] ValidateLogSQLCreateDatabase(ref StringBuilder)");
            }
        }
        /// <summary>
        /// Builds the shared test result the same lazy way as ValidateLogSQLCreateDatabase. It adds
        /// one message when DatabaseExists is false, quoting txtLogSQLDatabase as typed.
        /// </summary>
        private void ValidateDatabaseExistence(ref StringBuilder output) {
            try {
                if ((chkActivateLog.Checked) &&
                    (rdoLogBySQL.Checked)) {
                    if (_connectionStringTest == null) {
                        RecreateConnectionStringInstance();
                        _connectionStringTest = _connectionString.TestConnectionParameters();
                    }
                    if (!_connectionStringTest.DatabaseExists) {
                        if (rdoDefaultLanguageEN.Checked) {
                            output.AppendFormat("{0}\r\n", "The SQL Server Databse \"" + txtLogSQLDatabase.Text + "\" does not exists.");
                        } else {
                            output.AppendFormat("{0}\r\n", "A Base de Dados SQL \"" + txtLogSQLDatabase.Text + "\" não existe.");
                        }
                    }
                }
            } catch (Exception ex) {
                treatException(ex, "[void] ValidateDatabaseExistence(ref StringBuilder)");
            }
        }
        /// <summary>
        /// For XML logging only the path length is checked, so a trimmed path shorter than 3
        /// characters, such as "C:", adds a message. No box colour is set here, so the path box
        /// keeps whatever colour it already had.
        /// </summary>
        private void ValidateLogXML(ref StringBuilder output) {
            try {
                if ((chkActivateLog.Checked) &&
                    (rdoLogByXML.Checked)) {
                    if (txtLogXMLPath.Text.Trim().Length < 3) {
                        if (rdoDefaultLanguageEN.Checked) {
                            output.AppendFormat("{0}\r\n", "The " + lblLogXMLPath.Text.Replace(":", "") + " must have at least 3 digits (3 = \"C:\\\").");
                        } else {
                            output.AppendFormat("{0}\r\n", "O " + lblLogXMLPath.Text.Replace(":", "") + " deve conter no mínimo 3 dígitos (3 = \"C:\\\").");
                        }
                    }
                }
            } catch (Exception ex) {
                treatException(ex, "[void] ValidateLogXML(ref StringBuilder)");
            }
        }
        #endregion

    }
}
