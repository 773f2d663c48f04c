/*
 * Runs a report window over logged messages. On load it reads configuration to set the display
 * language, turn reporting on or off, fill the sender list and choose an SQL or XML store. The
 * user sets filters on up to four tabs and picks one of three report types. Generate validates the
 * dates, turns each filter group into a nullable value or list, fetches rows from the store,
 * copies them into a typed DataSet with localized captions and binds a Crystal Reports document to
 * the viewer. Fields set at load drive later methods, and most methods show their own exceptions
 * through treatException.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Text;
using System.Windows.Forms;
using MireRex.Library.Color;
using MireRex.Library.Configuration;
using MireRex.Library.SQL;
using MireRex.Library.Security;
using MireRex.SMTPRedirect.DataAccessLayer;
using MireRex.SMTPRedirect.DataAccessLayer.Entities;
using MireRex.SMTPRedirect.DataAccessLayer.Entities.ReportEntities;
using MireRex.SMTPRedirect.ResportManager.CrystalReports;
using MireRex.SMTPRedirect.ResportManager.CrystalReports.DataSources;

namespace MireRex.SMTPRedirect.ResportManager
{
    public partial class frmMain : Form
    {
        #region Atributos

        /// <summary>
        /// Configuration source created in the constructor. LoadConfiguration reads the language,
        /// log, SQL and permission items from it once at load, and no other method touches it.
        /// </summary>
        private MMConfigurationManager _config = null;
        /// <summary>
        /// True selects English texts and false Portuguese; every message, label and date layout
        /// branches on it. It starts true and LoadConfiguration sets it, falling back to true for
        /// any language value other than the two it knows.
        /// </summary>
        private Boolean _languageENUS = true;
        /// <summary>
        /// Helper object whose handler methods EventMapper attaches to the date, hour and
        /// destination-domain boxes; it is never added to the form's controls.
        /// </summary>
        private MireRex.Library.Windows.Forms.TextBox _extendedTextBox = null;
        /// <summary>
        /// Built in LoadConfiguration only when logging is on and the log type is not XML. Each SQL
        /// fetch method passes it to a new Manager; in every other case it stays null.
        /// </summary>
        private ConnectionString _connectionString = null;
        /// <summary>
        /// Read from the XMLPath item only when logging is on and the log type is XML. The XML
        /// fetch methods pass it to XMLManager.
        /// </summary>
        private String _xmlPath = null;
        /// <summary>
        /// Chooses the data store. True routes every report fetch to XMLManager and makes Generate
        /// show a slow-generation notice first; false routes fetches to Manager over SQL.
        /// </summary>
        private Boolean _isLogXML = false;
        /// <summary>
        /// Mirrors the ActivateSenderControl setting. When false, LoadConfiguration removes the
        /// Originating Users tab and GetReportOriginatingUsers returns null without reading the
        /// list box.
        /// </summary>
        private Boolean _activateSenderControl = false;

        #endregion

        #region - Construtores

        public frmMain()
        {
            // Builds all designer controls. Configuration is not read here but in the Load
            // handler, once the form and its controls exist.
            InitializeComponent();

            _config = new MMConfigurationManager();
            _extendedTextBox = new Library.Windows.Forms.TextBox();
        }

        #endregion

        #region - Métodos Auxiliares

        /// <summary>
        /// Collapses or expands the filter area and reflows the controls below it. When collapsed,
        /// the button moves up to the tab control's top (Y 19) and the group shrinks to 47. The
        /// report type group then sits at 2 + 47 + 1 = 50 and the viewer at 50 + 44 + 6 = 100.
        /// Expanding restores the designer values 171, 200, 203 and 253, which follow the same
        /// sums: 2 + 200 + 1 = 203 and 203 + 44 + 6 = 253.
        /// </summary>
        private void btnFilterHideShow_Click(object sender, EventArgs e)
        {
            try
            {
                if (tabCtrlFilter.Visible)
                {
                    tabCtrlFilter.Visible = false;
                    if (_languageENUS)
                    {
                        btnFilterHideShow.Text = "Show Filters";
                    }
                    else
                    {
                        btnFilterHideShow.Text = "Exibir Filtros";
                    }                    
                    btnFilterHideShow.Location = new Point(btnFilterHideShow.Location.X, tabCtrlFilter.Location.Y);
                    grbFilter.Height = 47;
                    grbReportType.Location = new Point(grbReportType.Location.X, (grbFilter.Location.Y + grbFilter.Height + 1));
                    crViewer.Location = new Point(crViewer.Location.X, (grbReportType.Location.Y + grbReportType.Height + 6));
                    // The viewer fills the form below its new top, minus a 30-pixel margin. Its
                    // designer minimum size of 719 by 441 keeps the height from dropping under 441
                    // on a short form.
                    crViewer.Height = (this.Height - crViewer.Location.Y - 30);
                }
                else
                {
                    tabCtrlFilter.Visible = true;
                    if (_languageENUS)
                    {
                        btnFilterHideShow.Text = "Hide Filters";
                    }
                    else
                    {
                        btnFilterHideShow.Text = "Ocultar Filtros";
                    }
                    // Fixed designer coordinates are restored here rather than recomputed.
                    // Changing the designer layout therefore means changing these four numbers as
                    // well.
                    btnFilterHideShow.Location = new Point(btnFilterHideShow.Location.X, 171);
                    grbFilter.Height = 200;
                    grbReportType.Location = new Point(grbReportType.Location.X, 203);
                    crViewer.Location = new Point(crViewer.Location.X, 253);
                    crViewer.Height = (this.Height - crViewer.Location.Y - 30);
                }
            }
            catch (Exception ex)
            {
                this.treatException(ex, "[void] btnFilterHideShow_Click(object, EventArgs)");
            }
        }

        /// <summary>
        /// Runs the domain checks and then does one of two things. It either lists every collected
        /// problem in one warning box or adds the typed domain to the grid. Nothing is added when
        /// any check has written to output.
        /// </summary>
        private void btnDestinationAddDomain_Click(object sender, EventArgs e)
        {
            StringBuilder output = null;

            try
            {
                output = new StringBuilder();

                ValidateDestinationDomain(ref output);

                if (output.ToString().Length > 0)
                {
                    if (_languageENUS)
                    {
                        MessageBox.Show(this, string.Format("Some errors were found:\r\n{0}", output.ToString()), "Warning", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                    }
                    else
                    {
                        MessageBox.Show(this, string.Format("Ocorreram os seguintes erros:\r\n{0}", output.ToString()), "Atenção", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                    }
                }
                else
                {
                    AddDomain(txtDestinationDomain.Text);
                }
            }
            catch (Exception ex)
            {
                this.treatException(ex, "[void] btnDestinationAddDomain_Click(object, EventArgs)");
            }
        }

        private void AddDomain(String DomainName)
        {
            DataGridViewButtonColumn btnActionCell = null;

            try
            {
                if (DomainName.Contains("@"))
                {
                    DomainName = DomainName.Substring((DomainName.IndexOf("@") + 1)).ToLower();
                }

                // The two columns are created on the first add, not in the designer. Column 0
                // holds the name and column 1 a Remove button;
                // lstDestinationAddedDomains_CellContentClick relies on that column by its index.
                if (lstDestinationAddedDomains.Columns.Count == 0)
                {
                    btnActionCell = new DataGridViewButtonColumn();
                    btnActionCell.Name = "btnPermissionRemoveUserFromList";
                    btnActionCell.Text = "Remove";
                    btnActionCell.HeaderText = "Action";
                    // Makes every button cell show the column's Text, so each new row needs only
                    // the domain value.
                    btnActionCell.UseColumnTextForButtonValue = true;

                    lstDestinationAddedDomains.Columns.Add("DomainName", "Domain Name");
                    lstDestinationAddedDomains.Columns.Add(btnActionCell);

                    // Both columns are read-only, so names change only through add and remove. The
                    // widths 537 + 147 = 684 fit the 687-pixel grid, which has no row headers.
                    lstDestinationAddedDomains.Columns[0].ReadOnly = true;
                    lstDestinationAddedDomains.Columns[0].Width = 537;

                    lstDestinationAddedDomains.Columns[1].ReadOnly = true;
                    lstDestinationAddedDomains.Columns[1].Width = 147;

                }

                // The name is stored trimmed and lower-cased. ContainsDomain and
                // GetReportDestinationsDomains later read this cell 0 value back.
                lstDestinationAddedDomains.Rows.Add(DomainName.Trim().ToLower());

            }
            catch (Exception ex)
            {
                this.treatException(ex, "[void] AddDomain(string)");
            }
        }

        private void lstDestinationAddedDomains_CellContentClick(object sender, DataGridViewCellEventArgs e)
        {
            try
            {
                // Only clicks in column 1, the Remove button column built in AddDomain, delete a
                // row. Clicks on the name column do nothing.
                if (e.ColumnIndex == 1)
                {
                    this.btnDomainGridViewClick(e.RowIndex);
                }
            }
            catch (Exception ex)
            {
                this.treatException(ex, "[void] lstDestinationAddedDomains_CellContentClick(object, DataGridViewCellEventArgs)");
            }
        }

        private void btnDomainGridViewClick(Int32 RowIndex)
        {
            try
            {
                // Removes the row at the clicked index. An index out of range raises an exception,
                // which is shown in an error box.
                lstDestinationAddedDomains.Rows.RemoveAt(RowIndex);
            }
            catch (Exception e)
            {
                this.treatException(e, "[void] btnDomainGridViewClick(int)");
            }
        }

        /// <summary>
        /// Entry point for reports. It validates the four date and hour boxes, then clears the
        /// viewer and calls the generator for the checked report type. Because the dates are
        /// validated here, the generators can read GetDate(...).Value without a null check.
        /// </summary>
        private void btnGenerate_Click(object sender, EventArgs e)
        {
            StringBuilder output = null;

            try
            {
                output = new StringBuilder();

                ValidateDates(ref output);

                // All date problems found are listed together, and no report is generated.
                if (output.ToString().Length > 0)
                {
                    if (_languageENUS)
                    {
                        MessageBox.Show(this, string.Format("Some errors were found:\r\n{0}", output.ToString()), "Warning", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                    }
                    else
                    {
                        MessageBox.Show(this, string.Format("Ocorreram os seguintes erros:\r\n{0}", output.ToString()), "Atenção", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                    }
                }
                else
                {
                    // Detaches the previous report and redraws the viewer before fetching. An
                    // empty result or a failed fetch then leaves a blank viewer rather than the
                    // old report.
                    crViewer.ReportSource = null;
                    crViewer.Refresh();

                    // This box only informs; generation continues once it is closed.
                    if (_isLogXML)
                    {
                        if (_languageENUS)
                        {
                            MessageBox.Show(this, "Your Logs are being registered by XML File, and XML Files take a long time to generate the reports.", "Warning", MessageBoxButtons.OK, MessageBoxIcon.Information);
                        }
                        else
                        {
                            MessageBox.Show(this, "Seus Logs estão sendo registrados por Arquivo XML, e Arquivos XML requerem uma grande quantidade de tempo para gerar os relatórios.", "Atenção", MessageBoxButtons.OK, MessageBoxIcon.Information);
                        }
                    }

                    // The three radio buttons share one group box, so only one of these three
                    // calls runs per click.
                    if(rdoDescriptive.Checked)
                    {
                        this.GenerateDescriptiveReport();
                    }

                    if (rdoAnalytical.Checked)
                    {
                        this.GenerateAnalyticalReport();
                    }

                    if (rdoByDestination.Checked)
                    {
                        this.GenerateByDestinationReport();
                    }

                }
            }
            catch (Exception ex)
            {
                this.treatException(ex, "[void] btnGenerate_Click(object, EventArgs)");
            }
        }

        /// <summary>
        /// Sets every listed user to the Mark All state. Checking or unchecking single items
        /// afterward does not change the Mark All box. Every item is added checked in
        /// LoadConfiguration, and the box starts checked to match.
        /// </summary>
        private void chkOriginatingUsersMarkAll_CheckedChanged(object sender, EventArgs e)
        {
            try
            {
                for (Int32 i = 0; i < chkListOrigitingUsers.Items.Count; i++)
                {
                    chkListOrigitingUsers.SetItemChecked(i, chkOriginatingUsersMarkAll.Checked);
                }
            }
            catch (Exception ex)
            {
                this.treatException(ex, "[void] btnGenerate_Click(object, EventArgs)");
            }
        }

        #endregion

        #region - Métodos d

        /// <summary>
        /// The order of these calls matters. LoadConfiguration sets the language flag and may
        /// remove the sender tab before ApplayLanguage reads both. PrimeryValues needs the language
        /// to choose the date layout that GetDate later parses.
        /// </summary>
        private void frmMain_Load(object sender, EventArgs e)
        {
            try
            {
                this.LoadConfiguration();
                this.ApplayLanguage();
                this.EventMapper();
                this.PrimeryValues();
            }
            catch (Exception ex)
            {
                this.treatException(ex, "[void] frmMain_Load(object, EventArgs)");
            }
        }

        /// <summary>
        /// Reads every setting the window depends on. With logging off, it disables the filter,
        /// report type and viewer areas and shows a warning, leaving the connection data, XML path
        /// and sender flag unset. With logging on, it fills the sender list and prepares either the
        /// SQL connection data or the XML path.
        /// </summary>
        private void LoadConfiguration()
        {
            Boolean usersFromDomain = false;
            DomainAuthentication da = null;

            try
            {
                // Only "en-US" and "pt-BR" are recognized; any other value falls back to English.
                switch (_config.GetItem("Language").Value)
                {
                    case "en-US":
                        _languageENUS = true;
                        break;

                    case "pt-BR":
                        _languageENUS = false;
                        break;

                    default:
                        _languageENUS = true;
                        break;
                }

                // Convert.ToBoolean accepts "True" or "False" in any letter case. Any other text
                // throws, and the outer catch reports it, so the remaining settings are not read.
                if (!Convert.ToBoolean(_config.GetItem("Log").GetSubItem("ActivateLog").Value))
                {
                    grbFilter.Enabled = false;
                    grbReportType.Enabled = false;
                    crViewer.Enabled = false;
                    // Calls the hide/show handler directly to toggle the filter area. The handler
                    // ignores its sender and event arguments, so passing nulls has no effect on
                    // it.
                    this.btnFilterHideShow_Click(null, null);

                    if (_languageENUS)
                    {
                        MessageBox.Show(this, string.Format("Some errors were found:\r\n{0}", "You need to activate the Log to allow reports generation."), "Warning", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                    }
                    else
                    {
                        MessageBox.Show(this, string.Format("Ocorreram os seguintes erros:\r\n{0}", "Você precisa ativar o Ratreamento para permitir geração de relatórios."), "Atenção", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                    }
                }
                else
                {
                    // Read only when logging is active; with logging off this flag keeps its
                    // initial false.
                    _activateSenderControl = Convert.ToBoolean(_config.GetItem("Permission").GetSubItem("ActivateSenderControl").Value);

                    // The tab page is removed from the tab control, not just hidden.
                    // ApplayLanguage tests for exactly this with TabPages.Contains.
                    if (!_activateSenderControl)
                    {
                        //Hiding Tab "Originating User"
                        tabCtrlFilter.TabPages.Remove(tabOriginatingUsers);
                    }
                    else
                    {
                        // "List" fills the list from the ListUsers sub-items and "Domain" from a
                        // directory lookup. Any other value is treated as "List".
                        switch (_config.GetItem("Permission").GetSubItem("AllowUsersFrom").Value)
                        {
                            case "List":
                                usersFromDomain = false;
                                break;

                            case "Domain":
                                usersFromDomain = true;
                                break;

                            default:
                                usersFromDomain = false;
                                break;
                        }

                        if (!usersFromDomain)
                        {
                            foreach (ConfigurationItem ci in _config.GetItem("Permission").GetSubItem("ListUsers").SubItem)
                            {
                                chkListOrigitingUsers.Items.Add(ci.Value);
                                // Each user is added checked. With no changes by the user, all
                                // users are checked and GetReportOriginatingUsers returns null.
                                chkListOrigitingUsers.SetItemChecked((chkListOrigitingUsers.Items.Count - 1), true);
                            }
                        }
                        else
                        {
                            da = new DomainAuthentication();

                            // Users come from the domain named in the DomainName setting.
                            // GetReportOriginatingUsers later cuts each entry's combined text at "
                            // - " to get the login.
                            foreach (DomainUser du in da.GetUsers(_config.GetItem("Permission").GetSubItem("DomainName").Value))
                            {
                                chkListOrigitingUsers.Items.Add(du.CombinedUserDomainIDandName);
                                chkListOrigitingUsers.SetItemChecked((chkListOrigitingUsers.Items.Count - 1), true);
                            }
                        }
                    }

                    // "XML" selects the XML store; "SQL" and any unknown value select SQL.
                    switch (_config.GetItem("Log").GetSubItem("type").Value)
                    {
                        case "SQL":
                            _isLogXML = false;
                            break;

                        case "XML":
                            _isLogXML = true;
                            break;

                        default:
                            _isLogXML = false;
                            break;
                    }

                    // SQL connection data is filled only for the SQL store and the XML path only
                    // for the XML store. Whichever one goes unused stays null.
                    if (!_isLogXML)
                    {
                        _connectionString = new ConnectionString();

                        _connectionString.Server = _config.GetItem("Log").GetSubItem("SQLServer").Value;

                        // A non-numeric SQLPort makes Convert.ToInt32 throw. The outer catch
                        // reports it, and the remaining SQL settings are not read.
                        _connectionString.Port = Convert.ToInt32(_config.GetItem("Log").GetSubItem("SQLPort").Value);

                        _connectionString.Instance = _config.GetItem("Log").GetSubItem("SQLInstance").Value;
                        _connectionString.Database = _config.GetItem("Log").GetSubItem("SQLDatabase").Value;

                        // "SQL" turns the trusted connection off. "TrustedConnection" and any
                        // other value turn it on.
                        switch (_config.GetItem("Log").GetSubItem("SQLAuthenticationType").Value)
                        {
                            case "TrustedConnection":
                                _connectionString.TrustedConnection = true;
                                break;

                            case "SQL":
                                _connectionString.TrustedConnection = false;
                                break;

                            default:
                                _connectionString.TrustedConnection = true;
                                break;
                        }

                        _connectionString.SQLUser = _config.GetItem("Log").GetSubItem("SQLLogin").Value;

                        // The password read sits in its own try with an empty catch. A failure
                        // here leaves the password unset while the load still completes without an
                        // error box.
                        try
                        {
                            _connectionString.SQLUserEncryptedPassword = _config.GetItem("Log").GetSubItem("SQLPassword").Value;
                        }
                        catch (Exception)
                        {
                        }
                    }
                    else
                    {
                        _xmlPath = _config.GetItem("Log").GetSubItem("XMLPath").Value;
                    }
                }

            }
            catch (Exception ex)
            {
                this.treatException(ex, "[void] LoadConfiguration()");
            }
        }

        /// <summary>
        /// Sets every visible text for the chosen language. The date tooltips matter beyond
        /// display: ValidateDates builds its error messages from tltTips.GetToolTip, so they must
        /// be set before Generate is used.
        /// </summary>
        private void ApplayLanguage()
        {
            try
            {
                if (_languageENUS)
                {
                    grbFilter.Text = "Filters";
                    // The button text follows the current filter state, so it names the action the
                    // next click will perform.
                    if (tabCtrlFilter.Visible)
                    {
                        btnFilterHideShow.Text = "Hide Filters";
                    }
                    else
                    {
                        btnFilterHideShow.Text = "Show Filters";
                    }

                    //1 - tabMessageProperties
                    tabMessageProperties.Text = "Message Properties";

                    grbDate.Text = "Dates";
                        lblDatesStart.Text = "Start:";
                        lblDatesEnd.Text = "End:";
                        tltTips.SetToolTip(txtDatesStartDate, "Start Date");
                        tltTips.SetToolTip(txtDatesEndDate, "End Date");
                        tltTips.SetToolTip(txtDatesStartHour, "Start Hour");
                        tltTips.SetToolTip(txtDatesEndHour, "End Hour");

                    grbBodyType.Text = "Body Types";
                        chkBodyTypeHTML.Text = "HTML";
                        chkBodyTypeText.Text = "Text";

                    grbPriority.Text = "Priority";
                        chkPriorityHigh.Text = "High";
                        chkPriorityNormal.Text = "Normal";
                        chkPriorityLow.Text = "Low";

                    grbValidationStatus.Text = "Validation Status";
                        chkValidationStatusAuthenticationFailed.Text = "Authentication Failed";
                        chkValidationStatusAuthenticationSucceed.Text = "Authentication Succeed";
                        chkValidationStatusDestinationDenied.Text = "Destination Denied";
                        chkValidationStatusDestinationAllowed.Text = "Destination Allowed";
                        chkValidationStatusMessageConsistencySucceed.Text = "Message Consistency Succeed";
                        chkValidationStatusMessageConsistencyFailed.Text = "Message Consistency Failed";

                    //2 - tabNotifications
                    tabNotifications.Text = "Notifications";

                    grbReadNotification.Text = "Read Notification";
                        chkReadNotificationRequested.Text = "Requested";
                        chkReadNotificationNonRequested.Text = "Non-Requested";

                    grbDeliveryNotification.Text = "Delivery Notification";
                        chkDeliveryNotificationRequested.Text = "Requested";
                        chkDeliveryNotificationNonRequested.Text = "Non-Requested";

                    //3 - tabOriginatingUsers
                    if (tabCtrlFilter.TabPages.Contains(tabOriginatingUsers))
                    {
                        // These texts are set only while the tab is still in the control. When
                        // sender control is off and the tab was removed, they are left alone.
                        chkOriginatingUsersMarkAll.Text = "Mark All";
                        tabOriginatingUsers.Text = "Originating Users";
                        tltTips.SetToolTip(chkListOrigitingUsers, "List of Users");
                    }

                    //4 - tabDestinationEMailDomains
                    tabDestinationEMailDomains.Text = "Destination E-Mail Domains";
                        // This label has no colon. ValidateDestinationDomain strips any colon
                        // anyway before quoting the label in its message.
                        lblDestinationDomain.Text = "Domain";
                        tltTips.SetToolTip(txtDestinationDomain, "Domain Name, e. g.: yahoo.com.br");
                        btnDestinationAddDomain.Text = "Add Domain";
                        tltTips.SetToolTip(lstDestinationAddedDomains, "List of Destination Domains to filter");

                    //1 - grbReportType
                    grbReportType.Text = "Report Type";
                        rdoDescriptive.Text = "Descriptive";
                        rdoAnalytical.Text = "Analytical";
                        rdoByDestination.Text = "By Destination";

                    btnGenerate.Text = "Generate";
                }
                else
                {
                    // The Portuguese branch mirrors the English one control for control, so a
                    // control added to one branch needs a line in the other.
                    grbFilter.Text = "Filtros";
                    if (tabCtrlFilter.Visible)
                    {
                        btnFilterHideShow.Text = "Ocultar Filtros";
                    }
                    else
                    {
                        btnFilterHideShow.Text = "Exibir Filtros";
                    }

                    //1 - tabMessageProperties
                    tabMessageProperties.Text = "Propriedades da Mensagem";

                    grbDate.Text = "Datas";
                        lblDatesStart.Text = "Inicial:";
                        lblDatesEnd.Text = "Final:";
                        tltTips.SetToolTip(txtDatesStartDate, "Data Inicial");
                        tltTips.SetToolTip(txtDatesEndDate, "Data Final");
                        tltTips.SetToolTip(txtDatesStartHour, "Hora Inicial");
                        tltTips.SetToolTip(txtDatesEndHour, "Hora Final");

                    grbBodyType.Text = "Tipos de Corpo";
                        chkBodyTypeHTML.Text = "HTML";
                        chkBodyTypeText.Text = "Texto";

                    grbPriority.Text = "Prioridade";
                        chkPriorityHigh.Text = "Alta";
                        chkPriorityNormal.Text = "Normal";
                        chkPriorityLow.Text = "Baixa";

                    grbValidationStatus.Text = "Status das Validações";
                        chkValidationStatusAuthenticationFailed.Text = "Falha na Autenticação";
                        chkValidationStatusAuthenticationSucceed.Text = "Sucesso na Autenticação";
                        chkValidationStatusDestinationDenied.Text = "Destino Negado";
                        chkValidationStatusDestinationAllowed.Text = "Destino Permitido";
                        chkValidationStatusMessageConsistencySucceed.Text = "Sucesso na Consistência do E-Mail";
                        chkValidationStatusMessageConsistencyFailed.Text = "Falha na Consistência do E-Mail";

                    //2 - tabNotifications
                    tabNotifications.Text = "Notificações";

                    grbReadNotification.Text = "Notificação de Leitura";
                        chkReadNotificationRequested.Text = "Requerida";
                        chkReadNotificationNonRequested.Text = "Não Requerida";

                    grbDeliveryNotification.Text = "Notificação de Entrega";
                        chkDeliveryNotificationRequested.Text = "Requerida";
                        chkDeliveryNotificationNonRequested.Text = "Não Requerida";

                    //3 - tabOriginatingUsers
                    if (tabCtrlFilter.TabPages.Contains(tabOriginatingUsers))
                    {
                        chkOriginatingUsersMarkAll.Text = "Marcar Todos";
                        tabOriginatingUsers.Text = "Usuários Originatários";
                        tltTips.SetToolTip(chkListOrigitingUsers, "Lista de Usuários");
                    }

                    //4 - tabDestinationEMailDomains
                    tabDestinationEMailDomains.Text = "Domínios dos E-Mails de Destino";
                        lblDestinationDomain.Text = "Domínio";
                        tltTips.SetToolTip(txtDestinationDomain, "Nome do Domínio, exemplo: yahoo.com.br");
                        btnDestinationAddDomain.Text = "Adicionar Domínio";
                        tltTips.SetToolTip(lstDestinationAddedDomains, "Lista de Domínios de Destino para filtrar");

                    //1 - grbReportType
                    grbReportType.Text = "Tipos de Relatórios";
                        rdoDescriptive.Text = "Descritivo";
                        rdoAnalytical.Text = "Analítico";
                        rdoByDestination.Text = "Por Destino";

                    btnGenerate.Text = "Gerar";
                }
            }
            catch (Exception ex)
            {
                this.treatException(ex, "[void] ApplayLanguage()");
            }
        }

        /// <summary>
        /// Attaches handlers from _extendedTextBox to the KeyPress event of the four date and hour
        /// boxes and to the domain box's Leave event. It runs once, from Load; a second call would
        /// attach each handler again.
        /// </summary>
        private void EventMapper()
        {
            try
            {
                //Dates
                txtDatesStartDate.KeyPress += _extendedTextBox.JustNumbersKeyPress;
                txtDatesStartHour.KeyPress += _extendedTextBox.JustNumbersKeyPress;
                txtDatesEndDate.KeyPress += _extendedTextBox.JustNumbersKeyPress;
                txtDatesEndHour.KeyPress += _extendedTextBox.JustNumbersKeyPress;

                //Destination Domain
                txtDestinationDomain.Leave += _extendedTextBox.EMailDomain_Leave;
            }
            catch (Exception ex)
            {
                this.treatException(ex, "[void] EventMapper()");
            }
        }

        /// <summary>
        /// Fills the date boxes with the first and last day of the current month, in the layout
        /// GetDate expects: month/day/year for English and day/month/year for Portuguese. For a
        /// month with 30 days, English gives "MM/01/yyyy" and "MM/30/yyyy", with today's month and
        /// year. The hours keep the designer defaults 00 and 23, so the default range runs from the
        /// first second of the month to 23:59:59 on its last day.
        /// </summary>
        private void PrimeryValues()
        {
            DateTime today = DateTime.Today;

            try
            {
                if (_languageENUS)
                {
                    // {1:00} pads the day to two digits, and the same today value supplies both
                    // the month and the year.
                    txtDatesStartDate.Text = string.Format("{0:MM}/{1:00}/{0:yyyy}", today, 1);
                    txtDatesEndDate.Text = string.Format("{0:MM}/{1:00}/{0:yyyy}", today, DateTime.DaysInMonth(today.Year, today.Month));
                }
                else
                {
                    txtDatesStartDate.Text = string.Format("{1:00}/{0:MM/yyyy}", today, 1);
                    txtDatesEndDate.Text = string.Format("{1:00}/{0:MM/yyyy}", today, DateTime.DaysInMonth(today.Year, today.Month));
                }
            }
            catch (Exception ex)
            {
                this.treatException(ex, "[void] PrimeryValues()");
            }
        }

        /// <summary>
        /// Shows one error box in the current language. It holds the method label, the exception's
        /// message and the message of each inner exception down the chain. The whole body sits in a
        /// try with an empty catch, so an error while building or showing the box never reaches the
        /// caller.
        /// </summary>
        private void treatException(Exception LauchException, String Method)
        {
            StringBuilder sbMessage = null;
            Exception ex = null;
            String captionMessage = null;

            try
            {
                sbMessage = new StringBuilder();

                if (_languageENUS)
                {
                    sbMessage.AppendFormat("Some errors were found:\r\nMethod:\r\n{0}\r\n\r\nError: - {1}", Method, LauchException.Message);

                    if (LauchException.InnerException != null)
                    {
                        ex = LauchException.InnerException;

                        // Follows InnerException until it is null, adding one line per level. An
                        // exception that wraps two nested ones adds two lines.
                        while (ex != null)
                        {
                            sbMessage.AppendFormat("\r\nInner Error - {0}", ex.Message);
                            ex = ex.InnerException;
                        }
                    }

                    captionMessage = "Warning";
                }
                else
                {
                    sbMessage.AppendFormat("Ocorreram os seguintes erros:\r\nMétodo:\r\n{0}\r\n\r\nErro:\r\nErro - {1}", Method, LauchException.Message);

                    if (LauchException.InnerException != null)
                    {
                        ex = LauchException.InnerException;

                        while (ex != null)
                        {
                            sbMessage.AppendFormat("\r\nErro Interno - {0}", ex.Message);
                            ex = ex.InnerException;
                        }
                    }

                    captionMessage = "Atenção";
                }
                
                MessageBox.Show(this, sbMessage.ToString(), captionMessage, MessageBoxButtons.OK, MessageBoxIcon.Error);

            }
            catch (Exception)
            {
            }

        }

        /// <summary>
        /// Checks the typed domain and appends one line per problem to output. The caller adds the
        /// domain only when output stays empty, which lets several checks collect into one warning
        /// box.
        /// </summary>
        private void ValidateDestinationDomain(ref StringBuilder output)
        {
            try
            {
                // Text whose trimmed length is under 3 is rejected. A 3-character text such as
                // "a.c" passes, while "ab" does not.
                if (txtDestinationDomain.Text.Trim().Length < 3)
                {
                    if (_languageENUS)
                    {
                        output.AppendFormat("{0}\r\n", "The " + lblDestinationDomain.Text.Replace(":", "") + " must have at least 4 digits (4 = \"a.com\").");
                    }
                    else
                    {
                        output.AppendFormat("{0}\r\n", "O " + lblDestinationDomain.Text.Replace(":", "") + " deve conter no mínimo 4 dígitos (4 = \"a.com\").");
                    }

                    // Constants.ERROR and Constants.NO_ERROR are background colors from the color
                    // library that mark the box's state.
                    txtDestinationDomain.BackColor = Constants.ERROR;
                }
                else
                {
                    txtDestinationDomain.BackColor = Constants.NO_ERROR;
                }

                // Looks for the lower-cased text among the names already in the grid.
                if (ContainsDomain(txtDestinationDomain.Text.ToLower()))
                {
                    if (_languageENUS)
                    {
                        output.AppendFormat("{0}\r\n", "There is already an Domain Name called \"" + txtDestinationDomain.Text + "\".");
                    }
                    else
                    {
                        output.AppendFormat("{0}\r\n", "Já existe um Nome de Domínio chamado \"" + txtDestinationDomain.Text + "\".");
                    }

                    txtDestinationDomain.BackColor = Constants.ERROR;
                }
                else
                {
                    txtDestinationDomain.BackColor = Constants.NO_ERROR;
                }

            }
            catch (Exception Ex)
            {
                this.treatException(Ex, "[void] ValidateDestinationDomain(ref StringBuilder)");
            }
        }

        /// <summary>
        /// Scans the grid rows in order and stops at the first row whose trimmed cell 0 equals the
        /// trimmed argument. The comparison is exact, so callers lower-case the argument first. An
        /// empty grid gives false, and so does any exception, after the error box.
        /// </summary>
        private Boolean ContainsDomain(String DomainName)
        {
            Int32 counter = 0;
            Boolean returnValue = false;

            try
            {
                if (lstDestinationAddedDomains.Rows.Count > 0)
                {
                    while (counter < lstDestinationAddedDomains.Rows.Count && !returnValue)
                    {
                        if (lstDestinationAddedDomains.Rows[counter].Cells[0].Value.ToString().Trim() == DomainName.Trim())
                        {
                            returnValue = true;
                        }
                        counter++;
                    }
                }
            }
            catch(Exception ex)
            {
                this.treatException(ex, "[void] ContainsDomain(string)");
            }

            return returnValue;
        }

        /// <summary>
        /// Runs its checks in stages. It first checks each date box for at least 8 characters and
        /// each hour box for any text, then tries a full parse of each pair, then requires the
        /// start to be no later than the end. Each later stage runs only while output is still
        /// empty, so the user sees errors from the earliest failing stage. For example, a blank
        /// start hour hides any parse error in the end pair.
        /// </summary>
        private void ValidateDates(ref StringBuilder output)
        {
            DateTime? start = null;
            DateTime? end = null;

            try
            {
                // A trimmed length under 8 is rejected before any parse. A 7-character text fails
                // here, while an 8-character one goes on to GetDate.
                if (txtDatesStartDate.Text.Trim().Length < 8)
                {
                    if (_languageENUS)
                    {
                        output.AppendFormat("{0}\r\n", "The " + tltTips.GetToolTip(txtDatesStartDate) + " must have a valid Date (e.g.: \"01/31/1985\" or \"01/31/85\").");
                    }
                    else
                    {
                        output.AppendFormat("{0}\r\n", "O Campo " + tltTips.GetToolTip(txtDatesStartDate) + " deve conter uma Data válida (exemplo: \"31/01/1985\" ou \"31/01/85\").");
                    }

                    txtDatesStartDate.BackColor = Constants.ERROR;
                }
                else
                {
                    txtDatesStartDate.BackColor = Constants.NO_ERROR;
                }

                if (txtDatesStartHour.Text.Trim().Length == 0)
                {
                    if (_languageENUS)
                    {
                        output.AppendFormat("{0}\r\n", "The " + tltTips.GetToolTip(txtDatesStartHour) + " must have a number between 0 and 23.");
                    }
                    else
                    {
                        output.AppendFormat("{0}\r\n", "O Campo " + tltTips.GetToolTip(txtDatesStartHour) + " deve conter um valor entre 0 e 23.");
                    }

                    txtDatesStartHour.BackColor = Constants.ERROR;
                }
                else
                {
                    txtDatesStartHour.BackColor = Constants.NO_ERROR;
                }

                // Reached only when both start boxes passed the simple checks; ValidateDate then
                // tries the real conversion.
                if (output.ToString().Length == 0)
                {
                    if (!this.ValidateDate(ref txtDatesStartDate, ref txtDatesStartHour))
                    {
                        if (_languageENUS)
                        {
                            output.AppendFormat("{0}\r\n", "The " + tltTips.GetToolTip(txtDatesStartDate) + " and " + tltTips.GetToolTip(txtDatesStartHour) + " must have a valid Date (e.g.: \"01/31/1985 00:00:00\" or \"01/31/85 00:00:00\").");
                        }
                        else
                        {
                            output.AppendFormat("{0}\r\n", "Os Campos " + tltTips.GetToolTip(txtDatesStartDate) + " e " + tltTips.GetToolTip(txtDatesStartHour) + " deve conter uma Data válida (exemplo: \"31/01/1985 00:00:00\" ou \"31/01/85 00:00:00\").");
                        }

                        txtDatesStartDate.BackColor = Constants.ERROR;
                        txtDatesStartHour.BackColor = Constants.ERROR;
                    }
                    else
                    {
                        txtDatesStartDate.BackColor = Constants.NO_ERROR;
                        txtDatesStartHour.BackColor = Constants.NO_ERROR;
                    }
                }

                if (txtDatesEndDate.Text.Trim().Length < 8)
                {
                    if (_languageENUS)
                    {
                        output.AppendFormat("{0}\r\n", "The " + tltTips.GetToolTip(txtDatesEndDate) + " must have a valid Date (e.g.: \"01/31/1985\" or \"01/31/85\").");
                    }
                    else
                    {
                        output.AppendFormat("{0}\r\n", "O Campo " + tltTips.GetToolTip(txtDatesEndDate) + " deve conter uma Data válida (exemplo: \"31/01/1985\" ou \"31/01/85\").");
                    }

                    txtDatesEndDate.BackColor = Constants.ERROR;
                }
                else
                {
                    txtDatesEndDate.BackColor = Constants.NO_ERROR;
                }

                if (txtDatesEndHour.Text.Trim().Length == 0)
                {
                    if (_languageENUS)
                    {
                        output.AppendFormat("{0}\r\n", "The " + tltTips.GetToolTip(txtDatesEndHour) + " must have a number between 0 and 23.");
                    }
                    else
                    {
                        output.AppendFormat("{0}\r\n", "O Campo " + tltTips.GetToolTip(txtDatesEndHour) + " deve conter um valor entre 0 e 23.");
                    }

                    txtDatesEndHour.BackColor = Constants.ERROR;
                }
                else
                {
                    txtDatesEndHour.BackColor = Constants.NO_ERROR;
                }

                // Also skipped when any start check failed, because output then already holds that
                // earlier error.
                if (output.ToString().Length == 0)
                {
                    if (!this.ValidateDate(ref txtDatesEndDate, ref txtDatesEndHour))
                    {
                        if (_languageENUS)
                        {
                            output.AppendFormat("{0}\r\n", "The " + tltTips.GetToolTip(txtDatesEndDate) + " and " + tltTips.GetToolTip(txtDatesEndHour) + " must have a valid Date (e.g.: \"01/31/1985 00:00:00\" or \"01/31/85 00:00:00\").");
                        }
                        else
                        {
                            output.AppendFormat("{0}\r\n", "Os Campos " + tltTips.GetToolTip(txtDatesEndDate) + " e " + tltTips.GetToolTip(txtDatesEndHour) + " deve conter uma Data válida (exemplo: \"31/01/1985 00:00:00\" ou \"31/01/85 00:00:00\").");
                        }

                        txtDatesEndDate.BackColor = Constants.ERROR;
                        txtDatesEndHour.BackColor = Constants.ERROR;
                    }
                    else
                    {
                        txtDatesEndDate.BackColor = Constants.NO_ERROR;
                        txtDatesEndHour.BackColor = Constants.NO_ERROR;
                    }
                }

                if (output.ToString().Length == 0)
                {

                    // Both calls succeed here because both pairs just parsed, so the comparison
                    // below sees two real values. An equal start and end pass.
                    start = this.GetDate(ref txtDatesStartDate, ref txtDatesStartHour);
                    end = this.GetDate(ref txtDatesEndDate, ref txtDatesEndHour);

                    if (start > end)
                    {
                        if (_languageENUS)
                        {
                            output.AppendFormat("{0}\r\n", "The Start Date must be minor or equal to the End Date.");
                        }
                        else
                        {
                            output.AppendFormat("{0}\r\n", "A Data Inicial deve ser menor ou igual a Data Final.");
                        }

                        txtDatesStartDate.BackColor = Constants.ERROR;
                        txtDatesStartHour.BackColor = Constants.ERROR;
                        txtDatesEndDate.BackColor = Constants.ERROR;
                        txtDatesEndHour.BackColor = Constants.ERROR;
                    }
                    else
                    {
                        txtDatesStartDate.BackColor = Constants.NO_ERROR;
                        txtDatesStartHour.BackColor = Constants.NO_ERROR;
                        txtDatesEndDate.BackColor = Constants.NO_ERROR;
                        txtDatesEndHour.BackColor = Constants.NO_ERROR;
                    }
                }

            }
            catch (Exception ex)
            {
                this.treatException(ex, "[void] ValidateDestinationDomain(ref StringBuilder)");
            }
        }

        /// <summary>
        /// Treats any exception from GetDate as an invalid pair. The parsed value is discarded; the
        /// generators call GetDate again to rebuild it.
        /// </summary>
        private Boolean ValidateDate(ref TextBox Date, ref TextBox Hour)
        {
            Boolean returnValue = false;
            DateTime? dateTimeFormated = null;

            try
            {
                dateTimeFormated = this.GetDate(ref Date, ref Hour);
                returnValue = true;
            }
            catch (Exception)
            {
                returnValue = false;
            }

            return returnValue;

        }

        /// <summary>
        /// Rebuilds the two boxes into a "year-month-day hour:mm:ss" text and converts it. Minutes
        /// and seconds are 00:00 for the start box and 59:59 for any other box, so an end hour of
        /// 23 covers up to 23:59:59. Any failure clears the result and is thrown again, which is
        /// how ValidateDate detects bad input.
        /// </summary>
        private DateTime? GetDate(ref TextBox Date, ref TextBox Hour)
        {
            DateTime? dateTimeFormated = null;
            StringBuilder sbDate = null;

            try
            {
                sbDate = new StringBuilder();

                // For English, the date box is read as MM/dd/yyyy. Year is the text after the last
                // slash, month is the text before the first slash, and day is the text between the
                // two slashes. For example, "3/17/2024" gives month "3" and day "17".
                if (_languageENUS)
                {
                    sbDate.Append(Date.Text.Substring(Date.Text.LastIndexOf("/") + 1)); //year
                    sbDate.Append("-");
                    sbDate.Append(Date.Text.Substring(0, Date.Text.IndexOf("/"))); //month
                    sbDate.Append("-");
                    // The day's length is LastIndexOf minus IndexOf minus 1. For text with slashes
                    // at positions 2 and 5, it takes 5 - 2 - 1 = 2 characters from index 3. Text
                    // with no slash makes IndexOf return -1, and Substring then throws.
                    sbDate.Append(Date.Text.Substring(Date.Text.IndexOf("/") + 1, (Date.Text.LastIndexOf("/") - Date.Text.IndexOf("/") - 1))); //day
                    sbDate.Append(" ");
                    // The hour is padded to two digits, so "7" becomes "07". Empty or non-numeric
                    // hour text makes Convert.ToInt32 throw.
                    sbDate.AppendFormat("{0:00}", Convert.ToInt32(Hour.Text)); //hour
                }
                else
                {
                    // For Portuguese, the date box is read as dd/MM/yyyy: the month is the text
                    // between the two slashes. For example, "5/12/2024" gives month "12" and day "5".
                    sbDate.Append(Date.Text.Substring(Date.Text.LastIndexOf("/") + 1)); //year
                    sbDate.Append("-");
                    // Uses the same index arithmetic as the English branch, with the day and month
                    // positions swapped.
                    sbDate.Append(Date.Text.Substring((Date.Text.IndexOf("/") + 1), (Date.Text.LastIndexOf("/") - Date.Text.IndexOf("/") - 1))); //month
                    sbDate.Append("-");
                    sbDate.Append(Date.Text.Substring(0, Date.Text.IndexOf("/"))); //day
                    sbDate.Append(" ");
                    sbDate.AppendFormat("{0:00}", Convert.ToInt32(Hour.Text)); //hour
                }

                sbDate.Append(":");

                // Chooses the seconds by comparing box names. Only txtDatesStartDate gets the
                // start of its hour; the end box gets the last second of it.
                if (Date.Name == txtDatesStartDate.Name)
                {
                    sbDate.Append("00:00"); //minute and seconds
                }
                else
                {
                    sbDate.Append("59:59"); //minute and seconds
                }

                // Convert.ToDateTime parses under the current culture. An hour past 23 or a day
                // past the end of the month makes it throw.
                dateTimeFormated = Convert.ToDateTime(sbDate.ToString());
            }
            catch (Exception Ex)
            {
                dateTimeFormated = null;
                throw Ex;
            }
            
            return dateTimeFormated;
        }
        
        #endregion

        #region - Crystal Reports Generating Methods

        #region - Descriptive

        /// <summary>
        /// Builds the descriptive report. It reads both dates, fetches messages from XML or SQL,
        /// shapes them into the dsDescriptive tables and binds a new crDescriptive document to the
        /// viewer. An empty list gives an information box and leaves the viewer as
        /// btnGenerate_Click cleared it.
        /// </summary>
        private void GenerateDescriptiveReport()
        {
            DateTime dtStart;
            DateTime dtEnd;

            List<Messages> unformatedData = null;
            DataSet formatedData = null;
            crDescriptive crReport = null;

            try
            {
                // Value is read without a null check because btnGenerate_Click validated both
                // pairs before calling here.
                dtStart = this.GetDate(ref txtDatesStartDate, ref txtDatesStartHour).Value;
                dtEnd = this.GetDate(ref txtDatesEndDate, ref txtDatesEndHour).Value;
                                
                if (_isLogXML)
                {
                    unformatedData = this.GetDescriptiveReportXML(ref dtStart, ref dtEnd);
                }
                else
                {
                    unformatedData = this.GetDescriptiveReportSQL(ref dtStart, ref dtEnd);
                }

                // A failed fetch has shown its own error and gives no list.
                if (unformatedData == null) return;
                if (unformatedData.Count > 0)
                {
                    formatedData = this.GetDescriptiveReportDataSet(ref unformatedData);
                    // The raw list is dropped once it is copied into the DataSet; the report reads
                    // only formatedData.
                    unformatedData = null;
                    crReport = new crDescriptive();
                    crReport.SetDataSource(formatedData);
                    crViewer.ReportSource = crReport;
                    crViewer.Zoom(1);
                }
                else
                {
                    if (_languageENUS)
                    {
                        MessageBox.Show(this, "There is no data with passed filter.", "Warning", MessageBoxButtons.OK, MessageBoxIcon.Information);
                    }
                    else
                    {
                        MessageBox.Show(this, "Não existem dados com os filtros passados.", "Atenção", MessageBoxButtons.OK, MessageBoxIcon.Information);
                    }
                }
            }
            catch (Exception ex)
            {
                this.treatException(ex, "[void] GenerateDescriptiveReport()");
            }
        }

        /// <summary>
        /// Creates a Manager over _connectionString and passes it the date range and every filter
        /// getter's result. The getters return null for a group whose options are all on or all
        /// off. Any exception is shown and null is returned, which GenerateDescriptiveReport treats
        /// as a fetch that has already reported its error.
        /// </summary>
        private List<Messages> GetDescriptiveReportSQL(ref DateTime StartDate, ref DateTime EndDate)
        {
            Manager dalManager = null;

            List<Messages> messagesCollection = null;

            try
            {
                dalManager = new Manager(_connectionString);

                messagesCollection = dalManager.GetMessages(null, null, null, null, null, this.GetReportDataBodyType(), null, null, null, this.GetReportDataAuthenticationStatus(), this.GetReportDataAuthenticationStatus(), this.GetReportDataDestinationStatus(), this.GetReportDataConsistencyStatus(), StartDate, EndDate, true, false, this.GetReportDataReadNotification(), this.GetReportDeliveryNotification(), this.GetReportOriginatingUsers(), this.GetReportDestinationsDomains(), this.GetReportPriorities(), _isLogXML, _languageENUS);


            }
            catch (Exception ex)
            {
                this.treatException(ex, "[void] GetDescriptiveReportSQL(ref DateTime, ref DateTime)");
            }

            return messagesCollection;
        }

        /// <summary>
        /// XML counterpart of the SQL fetch. XMLManager is built from _xmlPath and takes fewer
        /// leading arguments, but receives the same filter getters and date range. An exception is
        /// shown and gives null.
        /// </summary>
        private List<Messages> GetDescriptiveReportXML(ref DateTime StartDate, ref DateTime EndDate)
        {
            XMLManager xmlManager = null;

            List<Messages> messagesCollection = null;

            try
            {
                xmlManager = new XMLManager(_xmlPath);

                messagesCollection = xmlManager.GetMessages(this.GetReportDataBodyType(), null, this.GetReportDataAuthenticationStatus(), this.GetReportDataAuthenticationStatus(), this.GetReportDataDestinationStatus(), this.GetReportDataConsistencyStatus(), StartDate, EndDate, true, false, this.GetReportDataReadNotification(), this.GetReportDeliveryNotification(), this.GetReportOriginatingUsers(), this.GetReportDestinationsDomains(), this.GetReportPriorities(), _isLogXML, _languageENUS);


            }
            catch (Exception ex)
            {
                this.treatException(ex, "[void] GetDescriptiveReportXML(ref DateTime, ref DateTime)");
            }

            return messagesCollection;
        }

        /// <summary>
        /// Copies each message into typed tables. Each message gets one Messages row; its
        /// destinations go to MessageDestinations and its attachments to MessageAttachments or
        /// EmbedItems. Flags become localized words here, so the report shows text rather than
        /// booleans. On an exception, the partly filled DataSet is still returned after the error
        /// box.
        /// </summary>
        private DataSet GetDescriptiveReportDataSet(ref List<Messages> ReportData)
        {
            dsDescriptive formatedData = null;

            try
            {
                formatedData = new dsDescriptive();

                // Captions go in first, as a single row in Header and a single row in Captions,
                // holding every label the report prints.
                this.GetDescriptiveCaptions(ref formatedData);

                String readNotificationStatus = null;
                String deliveryNotificationStatus = null;
                String priorityStatus = null;
                String status = null;
                String statusTrue = null;
                String statusFalse = null;
                String bodyTypeStatus = null;
                String recipientName = null;

                foreach (Messages m in ReportData)
                {
                    // The per-message values are reset on each pass so that nothing from the
                    // previous message carries over.
                    bodyTypeStatus = null;
                    statusTrue = null;
                    statusFalse = null;
                    readNotificationStatus = null;
                    deliveryNotificationStatus = null;
                    priorityStatus = null;

                    if (m.IsHTMLBody)
                    {
                        bodyTypeStatus = "HTML";
                    }
                    else
                    {
                        if (_languageENUS)
                        {
                            bodyTypeStatus = "Text";
                        }
                        else
                        {
                            bodyTypeStatus = "Texto";
                        }
                    }

                    if (_languageENUS)
                    {
                        statusTrue = "Succeed";
                        statusFalse = "Failed";
                    }
                    else
                    {
                        statusTrue = "Sucesso";
                        statusFalse = "Falho";
                    }

                    if (_languageENUS)
                    {
                        if (m.ReadNotification)
                        {
                            readNotificationStatus = "Requested";
                        }
                        else
                        {
                            readNotificationStatus = "Non-Requested";
                        }
                    }
                    else
                    {
                        if (m.ReadNotification)
                        {
                            readNotificationStatus = "Requisitado";
                        }
                        else
                        {
                            readNotificationStatus = "Não Requisitado";
                        }
                    }

                    if (_languageENUS)
                    {
                        if (m.DeliveryNotification)
                        {
                            deliveryNotificationStatus = "Requested";
                        }
                        else
                        {
                            deliveryNotificationStatus = "Non-Requested";
                        }
                    }
                    else
                    {
                        if (m.DeliveryNotification)
                        {
                            deliveryNotificationStatus = "Requisitado";
                        }
                        else
                        {
                            deliveryNotificationStatus = "Não Requisitado";
                        }
                    }

                    if (_languageENUS)
                    {
                        // Priority codes 0, 1 and 2 show as Normal, High and Low; these are the
                        // same codes GetReportPriorities sends as filters. Any other code leaves
                        // the column null.
                        switch (m.Priority)
                        {
                            case 0:
                                priorityStatus = "Normal";
                                break;

                            case 1:
                                priorityStatus = "High";
                                break;

                            case 2:
                                priorityStatus = "Low";
                                break;
                        }
                    }
                    else
                    {
                        switch (m.Priority)
                        {
                            case 0:
                                priorityStatus = "Normal";
                                break;

                            case 1:
                                priorityStatus = "Alta";
                                break;

                            case 2:
                                priorityStatus = "Baixo";
                                break;
                        }
                    }

                    // DataRowCollection.Add fills columns by position, so this argument order must
                    // match the column order of the Messages table. Each true flag shows
                    // statusTrue and each false one statusFalse.
                    formatedData.Messages.Rows.Add(m.MessageID, m.SenderEmail, m.SenderName, bodyTypeStatus, m.Subject, m.BodyMessage, (m.HandShakeStatus ? statusTrue : statusFalse), (m.AuthenticationStatus ? statusTrue : statusFalse), (m.RecipientsAllowedStatus ? statusTrue : statusFalse), (m.ConsistencyStatus ? statusTrue : statusFalse), m.FormatedSentDate, m.Code, m.DateCode, priorityStatus, readNotificationStatus, deliveryNotificationStatus);

                    foreach (MessageDestinations md in m.Destinations)
                    {
                        status = null;
                        recipientName = null;

                        // The checks run in order, and each true flag overwrites the one before.
                        // An entry marked both To and CC therefore shows CC, and an entry with no
                        // flag gets a null type.
                        if (_languageENUS)
                        {
                            if (md.IsTo)
                            {
                                status = "To";
                            }

                            if (md.IsCC)
                            {
                                status = "CC";
                            }

                            if (md.IsBCC)
                            {
                                status = "BCC";
                            }

                            if (md.IsReplayTo)
                            {
                                status = "Replay To";
                            }
                        }
                        else
                        {
                            if (md.IsTo)
                            {
                                status = "Para";
                            }

                            if (md.IsCC)
                            {
                                status = "CC";
                            }

                            if (md.IsBCC)
                            {
                                status = "CCO";
                            }

                            if (md.IsReplayTo)
                            {
                                status = "Resp. Para";
                            }
                        }

                        if (_languageENUS)
                        {
                            recipientName = "[No Name]";
                        }
                        else
                        {
                            recipientName = "[Sem Nome]";
                        }

                        // Recipient names that are blank after trimming are replaced by the
                        // placeholder; all other names are stored trimmed.
                        formatedData.MessageDestinations.Rows.Add(md.MessageCode, md.MessageDateCode, md.RecipientCode, status, md.Recipient.EMail, (md.Recipient.Name.Trim().Length == 0 ? recipientName : md.Recipient.Name.Trim()));
                    }

                    foreach (MessageAttachments ma in m.Attachments)
                    {
                        // Embedded attachments go to EmbedItems and the rest to
                        // MessageAttachments; both tables get the same five values.
                        if (!(ma.Embed))
                        {
                            formatedData.MessageAttachments.Rows.Add(ma.MessageCode, ma.MessageDateCode, ma.Sequence, ma.Name, ma.Size);
                        }
                        else
                        {
                            formatedData.EmbedItems.Rows.Add(ma.MessageCode, ma.MessageDateCode, ma.Sequence, ma.Name, ma.Size);
                        }
                    }
                }

            }
            catch (Exception ex)
            {
                this.treatException(ex, "[DataSet] GetDescriptiveReportDataSet(ref List<MessagesEntity>)");
            }

            return formatedData;
        }

        /// <summary>
        /// Adds one Header row with the title, footer text and page words, and one Captions row
        /// with thirty labels. Both rows are filled by position, so adding or reordering a dataset
        /// column means changing this argument list to match.
        /// </summary>
        private void GetDescriptiveCaptions(ref dsDescriptive dsReprot)
        {
            try
            {
                dsReprot.Header.Rows.Add((_languageENUS ? "Descriptive Report" : "Relatório Descritivo"), (_languageENUS ? "MireRex - All Rights Reserved." : "MireRex - Todos os Direitos Reservados."), (_languageENUS ? "Page" : "Página"), (_languageENUS ? "of" : "de"));

                dsReprot.Captions.Rows.Add((_languageENUS ? "Message ID:" : "ID da Mensagem:"),
                                           (_languageENUS ? "Sender's E-Mail:" : "E-Mail do Remetente:"),
                                           (_languageENUS ? "Sender's Name:" : "Nome do Remetente:"),
                                           (_languageENUS ? "Body Type:" : "Tipo do Corpo:"),
                                           (_languageENUS ? "Subject:" : "Assunto:"),
                                           (_languageENUS ? "Message:" : "Mensagem:"),
                                           (_languageENUS ? "Handshake" : "Comunicação"),
                                           (_languageENUS ? "Authentication" : "Autenticação"),
                                           (_languageENUS ? "Destination Permission" : "Permissão de Destino"),
                                           (_languageENUS ? "Consistency" : "Consistência"),
                                           (_languageENUS ? "Sent Date:" : "Data de Envio:"),
                                           (_languageENUS ? "Message Code" : "Código da Mensagem"),
                                           (_languageENUS ? "Message Date Code" : "Código de Data da Mensagem:"),
                                           (_languageENUS ? "Priority" : "Prioridade"),
                                           (_languageENUS ? "Read Notification:" : "Notificação de Leitura:"),
                                           (_languageENUS ? "Delivery Notification:" : "Notificação de Entrega:"),
                                           (_languageENUS ? "Recipient Code" : "Código do Destinatário"),
                                           (_languageENUS ? "Type" : "Tipo"),
                                           "E-Mail",
                                           (_languageENUS ? "Name" : "Nome"),
                                           (_languageENUS ? "Sequence" : "Sequência"),
                                           (_languageENUS ? "Name" : "Nome"),
                                           (_languageENUS ? "Size(MB)" : "Tam.(MB)"),
                                           (_languageENUS ? "Sequence" : "Sequência"),
                                           (_languageENUS ? "Name" : "Nome"),
                                           (_languageENUS ? "Size" : "Tamanho"),
                                           (_languageENUS ? "Validation Status" : "Status das Validações"),
                                           (_languageENUS ? "Recipients" : "Destinatários"),
                                           (_languageENUS ? "Attachments" : "Anexos"),
                                           (_languageENUS ? "Embed Items" : "Itens Incorporados")
                                          );
            }
            catch (Exception ex)
            {
                this.treatException(ex, "[void] GetDescriptiveCaptions(ref List<MessagesEntity>)");
            }
        }

        #endregion

        #region - Analytical

        /// <summary>
        /// Follows the same flow as the descriptive report, using AnalyticalReport entries, the
        /// dsAnalytical tables and the crAnalytical document.
        /// </summary>
        private void GenerateAnalyticalReport()
        {
            DateTime dtStart;
            DateTime dtEnd;

            List<AnalyticalReport> unformatedData = null;
            DataSet formatedData = null;
            crAnalytical crReport = null;

            try
            {
                // Both values are read without a null check, since btnGenerate_Click validated the
                // pairs first.
                dtStart = this.GetDate(ref txtDatesStartDate, ref txtDatesStartHour).Value;
                dtEnd = this.GetDate(ref txtDatesEndDate, ref txtDatesEndHour).Value;

                if (_isLogXML)
                {
                    unformatedData = this.GetAnalyticalReportXML(ref dtStart, ref dtEnd);
                }
                else
                {
                    unformatedData = this.GetAnalyticalReportSQL(ref dtStart, ref dtEnd);
                }

                // A failed fetch has shown its own error and gives no list.
                if (unformatedData == null) return;
                if (unformatedData.Count > 0)
                {
                    formatedData = this.GetAnalyticalReportDataSet(ref unformatedData);
                    unformatedData = null;
                    crReport = new crAnalytical();
                    crReport.SetDataSource(formatedData);
                    crViewer.ReportSource = crReport;
                    crViewer.Zoom(1);
                }
                else
                {
                    if (_languageENUS)
                    {
                        MessageBox.Show(this, "There is no data with passed filter.", "Warning", MessageBoxButtons.OK, MessageBoxIcon.Information);
                    }
                    else
                    {
                        MessageBox.Show(this, "Não existem dados com os filtros passados.", "Atenção", MessageBoxButtons.OK, MessageBoxIcon.Information);
                    }
                }
            }
            catch (Exception ex)
            {
                this.treatException(ex, "[void] GenerateAnalyticalReport()");
            }
        }

        /// <summary>
        /// Calls GetAnalyticalReport on a new Manager with the filter getters and the date range.
        /// Errors are shown and give null, which the generator treats as a failed fetch.
        /// </summary>
        private List<AnalyticalReport> GetAnalyticalReportSQL(ref DateTime StartDate, ref DateTime EndDate)
        {
            Manager dalManager = null;

            List<AnalyticalReport> reportData = null;

            try
            {
                dalManager = new Manager(_connectionString);

                reportData = dalManager.GetAnalyticalReport(this.GetReportDataBodyType(), null, null, null, this.GetReportDataAuthenticationStatus(), this.GetReportDataAuthenticationStatus(), this.GetReportDataDestinationStatus(), this.GetReportDataConsistencyStatus(), StartDate, EndDate, this.GetReportDataReadNotification(), this.GetReportDeliveryNotification(), this.GetReportOriginatingUsers(), this.GetReportDestinationsDomains(), this.GetReportPriorities(), _isLogXML, _languageENUS);


            }
            catch (Exception ex)
            {
                this.treatException(ex, "[void] GetAnalyticalReportSQL(ref DateTime, ref DateTime)");
            }

            return reportData;
        }

        /// <summary>
        /// XML version of the analytical fetch: XMLManager is built from _xmlPath and given the
        /// same filters and dates, and an error is shown and gives null.
        /// </summary>
        private List<AnalyticalReport> GetAnalyticalReportXML(ref DateTime StartDate, ref DateTime EndDate)
        {
            XMLManager xmlManager = null;

            List<AnalyticalReport> reportData = null;

            try
            {
                xmlManager = new XMLManager(_xmlPath);

                reportData = xmlManager.GetAnalyticalReport(this.GetReportDataBodyType(), null, this.GetReportDataAuthenticationStatus(), this.GetReportDataAuthenticationStatus(), this.GetReportDataDestinationStatus(), this.GetReportDataConsistencyStatus(), StartDate, EndDate, this.GetReportDataReadNotification(), this.GetReportDeliveryNotification(), this.GetReportOriginatingUsers(), this.GetReportDestinationsDomains(), this.GetReportPriorities(), _isLogXML, _languageENUS);

            }
            catch (Exception ex)
            {
                this.treatException(ex, "[void] GetAnalyticalReportXML(ref DateTime, ref DateTime)");
            }

            return reportData;
        }

        /// <summary>
        /// Adds one Analytical row per entry with the sent date, sender e-mail, size and quantity,
        /// in that column order. Captions are added first.
        /// </summary>
        private DataSet GetAnalyticalReportDataSet(ref List<AnalyticalReport> ReportData)
        {
            dsAnalytical formatedData = null;

            try
            {
                formatedData = new dsAnalytical();

                this.GetAnalyticalCaptions(ref formatedData);

                foreach (AnalyticalReport ar in ReportData)
                {
                    formatedData.Analytical.Rows.Add(ar.FormatedSentDate, ar.SenderEmail, ar.Size, ar.Quantity);
                }

            }
            catch (Exception ex)
            {
                this.treatException(ex, "[DataSet] GetAnalyticalReportDataSet(ref List<MessagesEntity>)");
            }

            return formatedData;
        }

        /// <summary>
        /// Adds a Header row plus four column captions, matching the four values each Analytical
        /// row carries.
        /// </summary>
        private void GetAnalyticalCaptions(ref dsAnalytical dsReprot)
        {
            try
            {
                dsReprot.Header.Rows.Add((_languageENUS ? "Analytical Report" : "Relatório Analítico"), (_languageENUS ? "MireRex - All Rights Reserved." : "MireRex - Todos os Direitos Reservados."), (_languageENUS ? "Page" : "Página"), (_languageENUS ? "of" : "de"));

                dsReprot.Captions.Rows.Add((_languageENUS ? "Sent Date" : "Data de Envio"),
                                           (_languageENUS ? "Sender's E-Mail" : "E-Mail do Remetente"),
                                           (_languageENUS ? "Size(MB)" : "Tam.(MB)"),
                                           (_languageENUS ? "Qtty" : "Qtde")
                                          );
            }
            catch (Exception ex)
            {
                this.treatException(ex, "[void] GetAnalyticalCaptions(ref List<MessagesEntity>)");
            }
        }

        #endregion

        #region - By Destination

        /// <summary>
        /// Follows the same flow again, using ByDestinationReport entries, the dsByDestination
        /// tables and the crByDestination document.
        /// </summary>
        private void GenerateByDestinationReport()
        {
            DateTime dtStart;
            DateTime dtEnd;

            List<ByDestinationReport> unformatedData = null;
            DataSet formatedData = null;
            crByDestination crReport = null;
            try
            {

                dtStart = this.GetDate(ref txtDatesStartDate, ref txtDatesStartHour).Value;
                dtEnd = this.GetDate(ref txtDatesEndDate, ref txtDatesEndHour).Value;

                if (_isLogXML)
                {
                    unformatedData = this.GetByDestinationReportXML(ref dtStart, ref dtEnd);
                }
                else
                {
                    unformatedData = this.GetByDestinationReportSQL(ref dtStart, ref dtEnd);
                }

                // A failed fetch has shown its own error and gives no list.
                if (unformatedData == null) return;
                if (unformatedData.Count > 0)
                {
                    formatedData = this.GetByDestinationReportDataSet(ref unformatedData);
                    unformatedData = null;
                    crReport = new crByDestination();
                    crReport.SetDataSource(formatedData);
                    crViewer.ReportSource = crReport;
                    crViewer.Zoom(1);
                }
                else
                {
                    if (_languageENUS)
                    {
                        MessageBox.Show(this, "There is no data with passed filter.", "Warning", MessageBoxButtons.OK, MessageBoxIcon.Information);
                    }
                    else
                    {
                        MessageBox.Show(this, "Não existem dados com os filtros passados.", "Atenção", MessageBoxButtons.OK, MessageBoxIcon.Information);
                    }
                }
            }
            catch (Exception ex)
            {
                this.treatException(ex, "[void] GenerateByDestinationReport()");
            }
        }

        /// <summary>
        /// Calls GetByDestinationReport on a new Manager with the filter getters and the date
        /// range. Errors are shown and give null.
        /// </summary>
        private List<ByDestinationReport> GetByDestinationReportSQL(ref DateTime StartDate, ref DateTime EndDate)
        {
            Manager dalManager = null;

            List<ByDestinationReport> reportData = null;

            try
            {
                dalManager = new Manager(_connectionString);

                reportData = dalManager.GetByDestinationReport(this.GetReportDataBodyType(), null, null, null, this.GetReportDataAuthenticationStatus(), this.GetReportDataAuthenticationStatus(), this.GetReportDataDestinationStatus(), this.GetReportDataConsistencyStatus(), StartDate, EndDate, this.GetReportDataReadNotification(), this.GetReportDeliveryNotification(), this.GetReportOriginatingUsers(), this.GetReportDestinationsDomains(), this.GetReportPriorities(), _isLogXML, _languageENUS);


            }
            catch (Exception ex)
            {
                this.treatException(ex, "[void] GetByDestinationReportSQL(ref DateTime, ref DateTime)");
            }

            return reportData;
        }

        /// <summary>
        /// XML version of the by-destination fetch, built on _xmlPath with the same filters and
        /// dates.
        /// </summary>
        private List<ByDestinationReport> GetByDestinationReportXML(ref DateTime StartDate, ref DateTime EndDate)
        {
            XMLManager xmlManager = null;

            List<ByDestinationReport> reportData = null;

            try
            {
                xmlManager = new XMLManager(_xmlPath);

                reportData = xmlManager.GetByDestinationReport(this.GetReportDataBodyType(), null, this.GetReportDataAuthenticationStatus(), this.GetReportDataAuthenticationStatus(), this.GetReportDataDestinationStatus(), this.GetReportDataConsistencyStatus(), StartDate, EndDate, this.GetReportDataReadNotification(), this.GetReportDeliveryNotification(), this.GetReportOriginatingUsers(), this.GetReportDestinationsDomains(), this.GetReportPriorities(), _isLogXML, _languageENUS);

            }
            catch (Exception ex)
            {
                this.treatException(ex, "[void] GetByDestinationReportXML(ref DateTime, ref DateTime)");
            }

            return reportData;
        }

        /// <summary>
        /// Adds one ByDestination row per entry: sent date, destination domain, size and quantity.
        /// </summary>
        private DataSet GetByDestinationReportDataSet(ref List<ByDestinationReport> ReportData)
        {
            dsByDestination formatedData = null;

            try
            {
                formatedData = new dsByDestination();

                this.GetByDestinationCaptions(ref formatedData);

                foreach (ByDestinationReport bd in ReportData)
                {
                    formatedData.ByDestination.Rows.Add(bd.FormatedSentDate, bd.DestinationDomain, bd.Size, bd.Quantity);
                }

            }
            catch (Exception ex)
            {
                this.treatException(ex, "[DataSet] GetByDestinationReportDataSet(ref List<MessagesEntity>)");
            }

            return formatedData;
        }

        /// <summary>
        /// Adds a Header row plus four captions; the second caption labels the destination domain
        /// column.
        /// </summary>
        private void GetByDestinationCaptions(ref dsByDestination dsReprot)
        {
            try
            {
                dsReprot.Header.Rows.Add((_languageENUS ? "By Destination Report" : "Relatório \"Por Destino\""), (_languageENUS ? "MireRex - All Rights Reserved." : "MireRex - Todos os Direitos Reservados."), (_languageENUS ? "Page" : "Página"), (_languageENUS ? "of" : "de"));

                dsReprot.Captions.Rows.Add((_languageENUS ? "Sent Date" : "Data de Envio"),
                                           (_languageENUS ? "E-Mail Domain" : "Domínio do Destinatário"),
                                           (_languageENUS ? "Size(MB)" : "Tam.(MB)"),
                                           (_languageENUS ? "Qtty" : "Qtde")
                                          );
            }
            catch (Exception ex)
            {
                this.treatException(ex, "[void] GetAnalyticalCaptions(ref List<MessagesEntity>)");
            }
        }

        #endregion

        #endregion

        #region - Get Report Filters

        #region - Get Report Tab 1

        /// <summary>
        /// Turns the HTML and Text boxes into one nullable value. Only HTML checked gives true and
        /// only Text gives false. Both checked, like neither, gives null.
        /// </summary>
        private Boolean? GetReportDataBodyType()
        {
            Boolean? returnValue = null;

            try
            {
                if (chkBodyTypeHTML.Checked != chkBodyTypeText.Checked) //Not treating the possibility of none is checked
                {
                    if (chkBodyTypeHTML.Checked)
                    {
                        returnValue = true;
                    }
                    else
                    {
                        returnValue = false;
                    }
                }
            }
            catch (Exception ex)
            {
                this.treatException(ex, "[void] GenerateDescriptiveReportXML()");
                returnValue = null;
            }

            return returnValue;
        }

        /// <summary>
        /// Only Succeed checked gives true and only Failed gives false. Both checked, or neither,
        /// gives null.
        /// </summary>
        private Boolean? GetReportDataAuthenticationStatus()
        {
            Boolean? returnValue = null;

            try
            {
                if (chkValidationStatusAuthenticationSucceed.Checked != chkValidationStatusAuthenticationFailed.Checked) //Not treating the possibility of none is checked
                {
                    if (chkValidationStatusAuthenticationSucceed.Checked)
                    {
                        returnValue = true;
                    }
                    else
                    {
                        returnValue = false;
                    }
                }
            }
            catch (Exception ex)
            {
                this.treatException(ex, "[void] GetReportDataAuthenticationStatus()");
                returnValue = null;
            }

            return returnValue;
        }

        /// <summary>
        /// Only Allowed checked gives true and only Denied gives false. Both checked, or neither,
        /// gives null.
        /// </summary>
        private Boolean? GetReportDataDestinationStatus()
        {
            Boolean? returnValue = null;

            try
            {
                if (chkValidationStatusDestinationAllowed.Checked != chkValidationStatusDestinationDenied.Checked) //Not treating the possibility of none is checked
                {
                    if (chkValidationStatusDestinationAllowed.Checked)
                    {
                        returnValue = true;
                    }
                    else
                    {
                        returnValue = false;
                    }
                }
            }
            catch (Exception ex)
            {
                this.treatException(ex, "[void] GetReportDataDestinationStatus()");
                returnValue = null;
            }

            return returnValue;
        }

        /// <summary>
        /// Only Succeed checked gives true and only Failed gives false. Both checked, or neither,
        /// gives null.
        /// </summary>
        private Boolean? GetReportDataConsistencyStatus()
        {
            Boolean? returnValue = null;

            try
            {
                if (chkValidationStatusMessageConsistencySucceed.Checked != chkValidationStatusMessageConsistencyFailed.Checked) //Not treating the possibility of none is checked
                {
                    if (chkValidationStatusMessageConsistencySucceed.Checked)
                    {
                        returnValue = true;
                    }
                    else
                    {
                        returnValue = false;
                    }
                }
            }
            catch (Exception ex)
            {
                this.treatException(ex, "[void] GetReportDataConsistencyStatus()");
                returnValue = null;
            }

            return returnValue;
        }

        #endregion

        #region - Get Report Tab 2

        /// <summary>
        /// Only Requested checked gives true and only Non-Requested gives false. Both checked, or
        /// neither, gives null.
        /// </summary>
        private Boolean? GetReportDataReadNotification()
        {
            Boolean? returnValue = null;

            try
            {
                if (chkReadNotificationRequested.Checked != chkReadNotificationNonRequested.Checked) //Not treating the possibility of none is checked
                {
                    if (chkReadNotificationRequested.Checked)
                    {
                        returnValue = true;
                    }
                    else
                    {
                        returnValue = false;
                    }
                }
            }
            catch (Exception ex)
            {
                this.treatException(ex, "[void] GetReportDataReadNotification()");
                returnValue = null;
            }

            return returnValue;
        }

        /// <summary>
        /// Delivery counterpart of the read notification filter. Only Requested gives true, only
        /// Non-Requested gives false, and both or neither give null.
        /// </summary>
        private Boolean? GetReportDeliveryNotification()
        {
            Boolean? returnValue = null;

            try
            {
                if (chkDeliveryNotificationRequested.Checked != chkDeliveryNotificationNonRequested.Checked) //Not treating the possibility of none is checked
                {
                    if (chkDeliveryNotificationRequested.Checked)
                    {
                        returnValue = true;
                    }
                    else
                    {
                        returnValue = false;
                    }
                }
            }
            catch (Exception ex)
            {
                this.treatException(ex, "[void] GetReportDeliveryNotification()");
                returnValue = null;
            }

            return returnValue;
        }

        #endregion

        #region - Get Report Tab 3

        /// <summary>
        /// Returns the login part of each checked user, meaning the text before " - " (a directory
        /// user), or the whole entry (a login of the user list). The result is null when sender control is off, or when all or
        /// none of the users are checked, and null means no sender filter is applied.
        /// </summary>
        private List<String> GetReportOriginatingUsers()
        {
            List<String> returnValue = null;

            String tempUser = null;

            try
            {
                if (_activateSenderControl)
                {
                    // The list is built only while sender control is on. With it off, the method
                    // returns null without reading the list box.
                    returnValue = new List<string>();

                    for (int i = 0; i < chkListOrigitingUsers.Items.Count; i++)
                    {
                        if (chkListOrigitingUsers.GetItemChecked(i))
                        {
                            tempUser = chkListOrigitingUsers.Items[i].ToString();

                            if (tempUser.Contains(" - "))
                            {
                                // Cuts at the first " - ", so an entry "u1 - Some Name" yields
                                // "u1". Entries without the separator are kept whole.
                                tempUser = tempUser.Substring(0, tempUser.IndexOf(" - "));
                            }
                            returnValue.Add(tempUser);
                        }
                    }

                    // With 5 users listed, checking 2 sends a list of 2 logins, while checking all
                    // 5, or none, sends null.
                    if (returnValue.Count == chkListOrigitingUsers.Items.Count || returnValue.Count == 0)
                    {
                        returnValue = null;
                    }
                }

            }
            catch (Exception ex)
            {
                this.treatException(ex, "[void] GetReportDataReadNotification()");
                returnValue = null;
            }

            return returnValue;
        }

        #endregion

        #region - Get Report Tab 4

        /// <summary>
        /// Returns the grid's names, trimmed and lower-cased, in row order, or null when no domain
        /// has been added. AllowUserToAddRows is off, so the grid never holds an empty new-row line
        /// and every row has a value in cell 0.
        /// </summary>
        private List<String> GetReportDestinationsDomains()
        {
            List<String> returnValue = null;

            try
            {
                if (lstDestinationAddedDomains.Rows.Count > 0)
                {
                    returnValue = new List<string>();

                    for (int i = 0; i < lstDestinationAddedDomains.Rows.Count; i++)
                    {
                        returnValue.Add(lstDestinationAddedDomains.Rows[i].Cells[0].Value.ToString().Trim().ToLower());
                    }
                }
            }
            catch (Exception ex)
            {
                this.treatException(ex, "[void] GetReportDestinationsDomains()");
                returnValue = null;
            }

            return returnValue;
        }

        #endregion

        #region - Get Report Tab 5

        /// <summary>
        /// Collects priority codes in the order High 1, Normal 0, Low 2, the same codes the
        /// descriptive report maps back to words. For example, High and Low checked give [1, 2].
        /// All three checked, or none, give null.
        /// </summary>
        private List<Int16> GetReportPriorities()
        {
            List<Int16> returnValue = null;

            try
            {
                returnValue = new List<Int16>();

                if (chkPriorityHigh.Checked)
                {
                    returnValue.Add(1);
                }

                if (chkPriorityNormal.Checked)
                {
                    returnValue.Add(0);
                }

                if (chkPriorityLow.Checked)
                {
                    returnValue.Add(2);
                }

                if (returnValue.Count == 0 || returnValue.Count == 3)
                {
                    returnValue = null;
                }
            }
            catch (Exception ex)
            {
                this.treatException(ex, "[void] GetReportPriorities()");
                returnValue = null;
            }

            return returnValue;
        }

        #endregion

        #endregion
    }
}
