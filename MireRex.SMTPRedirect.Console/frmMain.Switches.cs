/*
 * Holds the main form's constructor and its CheckedChanged handlers. The constructor calls
 * InitializeComponent, DefaultEventAssociations, ObjectIniciation and LoadConfiguration in that
 * order. After that, the handlers keep the captions in the chosen language and enable only the
 * inputs that apply to the current switches. The sender-permission, destination-permission and
 * logging areas each have a master handler, which applies the master checkbox and the choices
 * under it, and one or more sub-handlers. The sub-handlers read only the sub-choices and rely on
 * the master having disabled those choices. The language handler also rebinds the reload-interval
 * combo from GetIntervals and keeps its selection. Every handler catches any exception and passes
 * it to treatException with its own signature string.
 */
using System;
using System.Collections.Generic;
using System.Data.SqlClient;
using System.IO;
using System.Net.Mail;

using System.Windows.Forms;

using MireRex.Library.Configuration;
using MireRex.Library.SQL;

namespace MireRex.SMTPRedirect.Console
{
    /// <summary>
    /// Classe que referencia a interface principal do programa.
    /// </summary>
    public partial class frmMain : Form
    {

        /// <summary>
        /// Declared with its full namespace because System.Windows.Forms, imported above, has its
        /// own TextBox type, and a bare TextBox here would resolve to that one. The field starts
        /// null.
        /// </summary>
        private MireRex.Library.Windows.Forms.TextBox _extendedTextBox = null;

        /// <summary>
        /// The configuration object, the connection string and the availability-test object all
        /// start null, so any member that reads them has to allow for null until they are assigned.
        /// </summary>
        private MMConfigurationManager _config = null;
        private ConnectionString _connectionString = null;
        private ConnectionStringAvailability _connectionStringTest = null;

        #region --- Construtor ---

        /// <summary>
        /// Construtor padrão.
        /// </summary>
        public frmMain()
        {
            // InitializeComponent must run first; everything after it uses the designer-created
            // controls.
            InitializeComponent();
            // Events are wired before the configuration loads, so setting the loaded values can
            // fire the CheckedChanged handlers that relabel the form and set which controls are
            // enabled.
            DefaultEventAssociations();
            ObjectIniciation();
            LoadConfiguration();
        }

        #endregion

        #region --- Methods ---

        #region ---------- enable/disable others objects ----------

        /// <summary>
        /// Handles the language radio buttons and rewrites every visible text and tooltip in
        /// English or Portuguese. English is used only when the English radio is checked; any other
        /// state, including neither being checked, falls to Portuguese. A control added to the form
        /// needs a line in both branches.
        /// </summary>
        private void Laguage_CheckedChanged(object sender, System.EventArgs e)
        {
            // Reload interval kept selected when no earlier selection exists, i.e. the first time
            // the combo is filled. 6 is passed to SelectedValue, so it must match an IntervalValue
            // returned by GetIntervals or the combo is left with no valid selection.
            Int32 lngIntervalSelected = 6;

            // The whole relabelling runs in one try block. If a line fails part way through, the
            // controls before it already show the new language and the controls after it keep the
            // old one.
            try
            {
                // Only rdoDefaultLanguageEN is read and rdoDefaultLanguagePT never decides the
                // branch. The handler therefore ends in the same state whichever of the two radios
                // raised the event.
                if (rdoDefaultLanguageEN.Checked == true)
                {
                    #region English

                    // The language radios are relabelled too, so their own captions switch
                    // language as soon as one of them is clicked. This handler changes only Text,
                    // tooltips and the interval combo, and never any Enabled value.
                    lblDefaultLanguage.Text = "Default Language:";
                    rdoDefaultLanguageEN.Text = "English";
                    rdoDefaultLanguagePT.Text = "Portuguese (BR)";

                    // Only the Text of the tab pages changes. Their order and contents are left as
                    // they are.
                    tabService.Text = "Service";
                    tabSenderPermission.Text = "Sender Permission";
                    tabDestinationPermission.Text = "Destination Permission";
                    tabLog.Text = "Log";
                    btnApplayAllChanges.Text = "Apply All Changes";

                    //++ Real SMTP Server

                    grbRealSMTPServer.Text = "Real SMTP Server (SMTP Resposible for send information through the internet):";
                    // The Replace used for each derived tooltip removes every colon in the label
                    // text, not only the last one. "SMTP Server Address:" therefore gives the
                    // tooltip "SMTP Server Address", but a label with a colon in the middle would
                    // lose that colon as well.
                    lblSMTPServer.Text = "SMTP Server Address:";
                    // Tooltips reuse the label text with its colon removed, so they change
                    // language along with the label.
                    this.tltTips.SetToolTip(this.txtSMTPServer, lblSMTPServer.Text.Replace(":", ""));

                    // Each label is set before its tooltip line because the tooltip reads the
                    // label's new Text. Swapping the two lines would leave the tooltip in the
                    // previous language. Here "Port:" gives the tooltip "Port".
                    lblSMTPPort.Text = "Port:";
                    this.tltTips.SetToolTip(this.txtSMTPPort, lblSMTPPort.Text.Replace(":", ""));
                    // The text is the same in both branches but is set in each one, so this
                    // caption never depends on which branch ran last.
                    chkSSL.Text = "SSL";

                    lblSMTPUser.Text = "SMTP User:";
                    this.tltTips.SetToolTip(this.txtSMTPUser, lblSMTPUser.Text.Replace(":", ""));

                    lblSMTPPassword.Text = "SMTP Password:";
                    this.tltTips.SetToolTip(this.txtSMTPPassword, lblSMTPPassword.Text.Replace(":", ""));

                    lblEMailSender.Text = "E-Mail of the Sender:";
                    this.tltTips.SetToolTip(this.txtEMailSender, lblEMailSender.Text.Replace(":", ""));

                    // The tooltip for the test address below is a fixed sentence, not taken from
                    // this label, so editing the label does not change it. Both languages need
                    // their own text for it.
                    lblRealSMTPSendTestTo.Text = "Send Test To:";
                    this.tltTips.SetToolTip(this.txtEMailTestAddess, "E-Mail that will receive the e-mail test.");

                    btnTestRealMail.Text = "Test Configuration";
                    //--

                    //++ Service

                    grbService.Text = "Redirect Service:";

                    chkAutReloadServiceConfiguration.Text = "Auto Reload configuration next time service runs.";
                    // This label ends with a space instead of a colon, and the tooltip for
                    // txtAutoReloadServiceEvery below is its own sentence rather than a Replace of
                    // this text.
                    lblAutoReloadServiceEvery.Text = "Auto reload Service configuration every ";
                    this.tltTips.SetToolTip(this.txtAutoReloadServiceEvery, "Value of interval to automatic reload the configuration.");

                    // The current selection is read before DataSource is replaced, because
                    // rebinding resets SelectedValue. Without this, switching language would drop
                    // the user's chosen interval back to the default.
                    if (cboReloadInterval.Items.Count > 0) { lngIntervalSelected = Convert.ToInt32(cboReloadInterval.SelectedValue); }
                    cboReloadInterval.DisplayMember = "IntervalName";
                    cboReloadInterval.ValueMember = "IntervalValue";
                    // The interval list is rebound on every language switch so the IntervalName
                    // texts follow the chosen language. DisplayMember and ValueMember are set
                    // before DataSource so the combo binds to the right properties from the start.
                    cboReloadInterval.DataSource = GetIntervals();
                    // Restores the interval chosen before rebinding; on the first fill this is the
                    // default of 6.
                    cboReloadInterval.SelectedValue = lngIntervalSelected;

                    // Caption only. The button keeps whatever Enabled state it had before the
                    // language switch.
                    btnServiceApplyChanges.Text = "Apply Changes";

                    // The long sentence ends in a colon, so its tooltip below is the same sentence
                    // without it.
                    lblServiceListeningPort.Text = "The Redirect service will listen all incoming message in all IP Addresses at the port:";
                    this.tltTips.SetToolTip(this.txtServiceListeningPort, lblServiceListeningPort.Text.Replace(":", ""));
                    //--

                    //++ Sender Permission

                    chkActivateSenderControl.Text = "Activate Sender Control";

                    // Sender-permission captions only. Which of these controls can be used is
                    // decided by ActivateAuthentication_CheckedChanged and
                    // AuthenticationType_CheckedChanged.
                    btnPermissionApplyChanges.Text = "Apply Changes";

                    // The two radio captions name the same domain-versus-list split that
                    // AuthenticationType_CheckedChanged uses to enable one group of inputs and
                    // disable the other.
                    rdoAllowOnlyDomainUsers.Text = "Allow Only Users that belong in the Domain";
                    rdoAllowUsersList.Text = "Allow Only users that belong to the list below";

                    // "Domain Name (FQDN):" yields the tooltip "Domain Name (FQDN)". The
                    // parentheses stay because only colons are removed.
                    lblPermissionDomainName.Text = "Domain Name (FQDN):";
                    this.tltTips.SetToolTip(this.txtPermissionDomainName, lblPermissionDomainName.Text.Replace(":", ""));

                    lblPermissionTestUser.Text = "User Login for Test:";
                    this.tltTips.SetToolTip(this.txtPermissionTestUser, lblPermissionTestUser.Text.Replace(":", ""));

                    btnPermissionTestDomainLogin.Text = "Test User Login";

                    grbPermissionAuthenticationByDomain.Text = "Authentication by Domain:";

                    lblPermissionUserLogin.Text = "User Login:";
                    this.tltTips.SetToolTip(this.txtPermissionUserLogin, lblPermissionUserLogin.Text.Replace(":", ""));

                    btnPermissionAddUserLogin.Text = "Add User Login";

                    // The added-users list has no label of its own, so its tooltip is a fixed
                    // string in each language.
                    this.tltTips.SetToolTip(this.lstPermissionAddedUsers, "List of added users");

                    grbPermissionAuthenticationByList.Text = "Authentication by Users List:";
                    //--

                    //++ Destination Permission

                    chkActivateDestinationControl.Text = "Activate Destination Control";
                    btnDestinationPermissionApplyChanges.Text = "Apply Changes";

                    // Each of the two domain lists gets six settings: a checkbox caption, a group
                    // caption, a label, an add-button caption and two tooltips. The Portuguese
                    // branch sets the same six for each list.
                    chkActivateDestinationPermissionAllowedDomainList.Text = "Activate Allowed Domain List";
                    grbDestinationPermissionAllwedDomainList.Text = "Allowed Domains List:";
                    lblDestinationPermissionAllowedDomain.Text = "Domain:";
                    // Both domain labels read "Domain:", so these tooltips are written out in
                    // full. Taking them from the labels would give two identical "Domain" tips.
                    this.tltTips.SetToolTip(this.txtDestinationPermissionAllowedDomain, "Allowed Domain Name (e. g.: for \"user@company.example\" you must type \"company.example\".");
                    btnDestinationPermissionAddAllwedDomain.Text = "Add Domain";
                    this.tltTips.SetToolTip(this.lstDestinationPermissionAddedAllowedDomains, "Allowed Domains Names List.");

                    chkActivateDestinationPermissionDeniedDomainList.Text = "Activate Denied Domain List";
                    grbDestinationPermissionDeniedDomainList.Text = "Denied Domains List:";
                    lblDestinationPermissionDeniedDomain.Text = "Domain:";
                    this.tltTips.SetToolTip(this.txtDestinationPermissionDeniedDomain, "Denied Domain Name (e. g.: for \"user@company.example\" you must type \"company.example\".");
                    btnDestinationPermissionAddDeniedDomain.Text = "Add Domain";
                    this.tltTips.SetToolTip(this.lstDestinationPermissionAddedDeniedDomains, "Denied Domains Names List.");
                    //--

                    //++ Logging

                    chkActivateLog.Text = "Activate Log";
                    // Caption only. Whether this option can be changed is set in
                    // ActivateLog_CheckedChanged, from chkActivateLog alone.
                    chkLogSaveAttachments.Text = "When an e-mail is logged it must also save the attachments";

                    btnLogApplyChanges.Text = "Apply Changes";

                    grbLogSQL.Text = "SQL Logging:";
                    rdoLogBySQL.Text = "Log by SQL";
                    lblLogSQLServer.Text = "SQL Server:";
                    this.tltTips.SetToolTip(this.txtLogSQLServer, lblLogSQLServer.Text.Replace(":", ""));

                    // This English label has no colon, so Replace leaves it unchanged and the
                    // tooltip is "Port". The Portuguese "Porta:" gives "Porta".
                    lblLogSQLPort.Text = "Port";
                    this.tltTips.SetToolTip(this.txtLogSQLPort, lblLogSQLPort.Text.Replace(":", ""));

                    lblLogSQLInstance.Text = "Instance:";
                    this.tltTips.SetToolTip(this.txtLogSQLInstance, lblLogSQLInstance.Text.Replace(":", ""));

                    lblLogSQLDatabase.Text = "Database:";
                    this.tltTips.SetToolTip(this.txtLogSQLDatabase, lblLogSQLDatabase.Text.Replace(":", ""));

                    grbLogSQLAuthenticationType.Text = "SQL Authentication Type:";
                    rdoLogSQLAuthenticationByWindows.Text = "Windows Authentication";
                    rdoLogSQLAuthenticationBySQL.Text = "SQL Authentication";
                    lblLogSQLLogin.Text = "SQL Login:";
                    this.tltTips.SetToolTip(this.txtLogSQLLogin, lblLogSQLLogin.Text.Replace(":", ""));

                    btnLogTestSQLConfiguration.Text = "Test Configuration";

                    btnLogCreateDatabase.Text = "Create Database";

                    lblLogDatabaseCreation.Text = "Database Creation:";
                    // The progress bar also takes its tooltip from its label, so "Database
                    // Creation:" becomes "Database Creation".
                    this.tltTips.SetToolTip(this.pgbLogDatabaseCreation, lblLogDatabaseCreation.Text.Replace(":", ""));

                    rdoLogByXML.Text = "Log by XML";
                    grbLogXML.Text = "XML Logging:";

                    lblLogXMLPath.Text = "Path:";
                    this.tltTips.SetToolTip(this.txtLogXMLPath, lblLogXMLPath.Text.Replace(":", ""));

                    // The path-search button has no label, so its tooltip is a fixed string in
                    // each language.
                    this.tltTips.SetToolTip(this.btnLogXMLFind, "Select Path");

                    #endregion
                }
                else
                {
                    #region Portuguese

                    lblDefaultLanguage.Text = "Liguagem Padrão:";
                    rdoDefaultLanguageEN.Text = "Inglês";
                    rdoDefaultLanguagePT.Text = "Português (BR)";

                    // The same tab pages as in the English branch. Setting a control in only one
                    // branch would leave the other language's text on it after switching back.
                    tabService.Text = "Serviço";
                    tabSenderPermission.Text = "Permissão de Envio";
                    tabDestinationPermission.Text = "Permissão de Destino";
                    tabLog.Text = "Rastreamento";
                    btnApplayAllChanges.Text = "Aplicar Todas as Alterações";

                    //++ Real SMTP Server

                    grbRealSMTPServer.Text = "Servidor SMTP Verdadeiro (SMTP responsável pelo envio das informações via internet):";
                    lblSMTPServer.Text = "Endereço Servidor SMTP:";
                    this.tltTips.SetToolTip(this.txtSMTPServer, lblSMTPServer.Text.Replace(":", ""));

                    lblSMTPPort.Text = "Porta:";
                    this.tltTips.SetToolTip(this.txtSMTPPort, lblSMTPPort.Text.Replace(":", ""));
                    chkSSL.Text = "SSL";

                    lblSMTPUser.Text = "Usuário SMTP:";
                    this.tltTips.SetToolTip(this.txtSMTPUser, lblSMTPUser.Text.Replace(":", ""));

                    lblSMTPPassword.Text = "Senha SMTP:";
                    this.tltTips.SetToolTip(this.txtSMTPPassword, lblSMTPPassword.Text.Replace(":", ""));

                    lblEMailSender.Text = "E-Mail de Envio:";
                    this.tltTips.SetToolTip(this.txtEMailSender, lblEMailSender.Text.Replace(":", ""));

                    lblRealSMTPSendTestTo.Text = "Enviar E-Mail Teste Para:";
                    // This is a fixed tooltip, as in the English branch, so translating the label
                    // above does not change it.
                    this.tltTips.SetToolTip(this.txtEMailTestAddess, "E-Mail que receberá o e-mail de teste.");

                    btnTestRealMail.Text = "Testar Configurações";
                    //--

                    //++ Service
                    grbService.Text = "Serviço de Redirecionamento:";

                    chkAutReloadServiceConfiguration.Text = "Recarregar automaticamente a configuração na proxima vez que o serviço rodar.";
                    lblAutoReloadServiceEvery.Text = "Recarregar automaticamente a configuração do serviço a cada ";
                    this.tltTips.SetToolTip(this.txtAutoReloadServiceEvery, "Valor do intervalo de recarregamento das configurações.");

                    // Same order as in the English branch: read the selection, rebind, then
                    // restore it. Both branches must stay in step, or one language would lose the
                    // interval choice.
                    if (cboReloadInterval.Items.Count > 0) { lngIntervalSelected = Convert.ToInt32(cboReloadInterval.SelectedValue); }
                    cboReloadInterval.DisplayMember = "IntervalName";
                    cboReloadInterval.ValueMember = "IntervalValue";
                    cboReloadInterval.DataSource = GetIntervals();
                    // Restores the value of lngIntervalSelected read just above. An interval
                    // picked while the form is in English therefore survives a switch to
                    // Portuguese and back.
                    cboReloadInterval.SelectedValue = lngIntervalSelected;

                    // Here the listening-port label and tooltip come before the apply button, the
                    // reverse of the English order. The order has no effect, because the only line
                    // that reads another is the tooltip reading its label.
                    lblServiceListeningPort.Text = "O Serviço de Redirecionamento irá escutar todoas as mensagens recebidas em todos os Endereços IPs na porta:";
                    this.tltTips.SetToolTip(this.txtServiceListeningPort, lblServiceListeningPort.Text.Replace(":", ""));

                    btnServiceApplyChanges.Text = "Aplicar Alterações";
                    //--

                    //++ Sender Permission

                    chkActivateSenderControl.Text = "Ativar Controle de Permissão de Envio";

                    btnPermissionApplyChanges.Text = "Aplicar Alterações";

                    rdoAllowOnlyDomainUsers.Text = "Permitir somente usuários que pertencem ao domínio";
                    rdoAllowUsersList.Text = "Permitir somente usuários que pertencem a lista abaixo";

                    lblPermissionDomainName.Text = "Nome do Domínio (FQDN):";
                    this.tltTips.SetToolTip(this.txtPermissionDomainName, lblPermissionDomainName.Text.Replace(":", ""));

                    lblPermissionTestUser.Text = "Login do Usuário para Teste:";
                    this.tltTips.SetToolTip(this.txtPermissionTestUser, lblPermissionTestUser.Text.Replace(":", ""));

                    btnPermissionTestDomainLogin.Text = "Testar Login no Domínio";

                    grbPermissionAuthenticationByDomain.Text = "Autenticação por Domínio:";

                    // The Portuguese label is shorter than the English one, and the tooltip still
                    // comes from it, so it becomes "Login".
                    lblPermissionUserLogin.Text = "Login:";
                    this.tltTips.SetToolTip(this.txtPermissionUserLogin, lblPermissionUserLogin.Text.Replace(":", ""));

                    btnPermissionAddUserLogin.Text = "Adicionar Login";

                    this.tltTips.SetToolTip(this.lstPermissionAddedUsers, "Lista de usuários adicionados");

                    grbPermissionAuthenticationByList.Text = "Autenticação por Lista de Usuários:";
                    //--

                    //++ Destination Permission

                    chkActivateDestinationControl.Text = "Ativar Controle de Permissão de Destino";
                    btnDestinationPermissionApplyChanges.Text = "Aplicar Alterações";

                    chkActivateDestinationPermissionAllowedDomainList.Text = "Ativar Lista de Domínios Permitidos";
                    grbDestinationPermissionAllwedDomainList.Text = "Lista de Domínios Permitidos:";
                    lblDestinationPermissionAllowedDomain.Text = "Domínio:";
                    // The example domain inside the tooltip is the same in both languages; only
                    // the words around it change.
                    this.tltTips.SetToolTip(this.txtDestinationPermissionAllowedDomain, "Nome do Domínio Permitido (exemplo: para \"user@company.example\" você precisa digitar \"company.example\".");
                    btnDestinationPermissionAddAllwedDomain.Text = "Adicionar Domínio";
                    this.tltTips.SetToolTip(this.lstDestinationPermissionAddedAllowedDomains, "Lista de Domínios Permitidos.");

                    chkActivateDestinationPermissionDeniedDomainList.Text = "Ativar Lista de Domínios Negados";
                    grbDestinationPermissionDeniedDomainList.Text = "Lista de Domínios Negados:";
                    lblDestinationPermissionDeniedDomain.Text = "Domínio:";
                    this.tltTips.SetToolTip(this.txtDestinationPermissionDeniedDomain, "Nome do Domínio Negado (exemplo: para \"user@company.example\" você precisa digitar \"company.example\".");
                    btnDestinationPermissionAddDeniedDomain.Text = "Adicionar Domínio";
                    this.tltTips.SetToolTip(this.lstDestinationPermissionAddedDeniedDomains, "Lista de Domínios Negados.");
                    //--

                    //++ Logging

                    chkActivateLog.Text = "Ativar Rastreamento";
                    chkLogSaveAttachments.Text = "Quando um e-mail for rastreado os anexos do mesmo precisam ser salvos";

                    btnLogApplyChanges.Text = "Aplicar Alterações";

                    grbLogSQL.Text = "Rastreamento SQL:";
                    rdoLogBySQL.Text = "Rastreamento por SQL";
                    lblLogSQLServer.Text = "Servidor SQL:";
                    this.tltTips.SetToolTip(this.txtLogSQLServer, lblLogSQLServer.Text.Replace(":", ""));

                    // "Porta:" keeps its colon here, so its tooltip becomes "Porta", in the same
                    // form as the other field tooltips.
                    lblLogSQLPort.Text = "Porta:";
                    this.tltTips.SetToolTip(this.txtLogSQLPort, lblLogSQLPort.Text.Replace(":", ""));

                    lblLogSQLInstance.Text = "Instância:";
                    this.tltTips.SetToolTip(this.txtLogSQLInstance, lblLogSQLInstance.Text.Replace(":", ""));

                    lblLogSQLDatabase.Text = "Base de Dados:";
                    this.tltTips.SetToolTip(this.txtLogSQLDatabase, lblLogSQLDatabase.Text.Replace(":", ""));

                    grbLogSQLAuthenticationType.Text = "Tipo de Authenticação SQL:";
                    rdoLogSQLAuthenticationByWindows.Text = "Autenticação pelo Windows";
                    rdoLogSQLAuthenticationBySQL.Text = "Autenticação pelo SQL Server";
                    lblLogSQLLogin.Text = "Login SQL:";
                    this.tltTips.SetToolTip(this.txtLogSQLLogin, lblLogSQLLogin.Text.Replace(":", ""));

                    btnLogTestSQLConfiguration.Text = "Testar Configuração";

                    btnLogCreateDatabase.Text = "Criar Banco de Dados";

                    lblLogDatabaseCreation.Text = "Criação do Banco de Dados:";
                    this.tltTips.SetToolTip(this.pgbLogDatabaseCreation, lblLogDatabaseCreation.Text.Replace(":", ""));

                    rdoLogByXML.Text = "Rastreamento por XML";
                    grbLogXML.Text = "Rastreamento XML:";

                    lblLogXMLPath.Text = "Caminho:";
                    this.tltTips.SetToolTip(this.txtLogXMLPath, lblLogXMLPath.Text.Replace(":", ""));

                    this.tltTips.SetToolTip(this.btnLogXMLFind, "Selecionar Pasta");

                    #endregion
                }
            }
            catch (Exception ex)
            {
                // Any failure while relabelling is passed to treatException with the method
                // signature as its context, so the form stays open.
                treatException(ex, "[void] Laguage_CheckedChanged(object, e)");
            }
        }

        #region Sender Permission

        /// <summary>
        /// Handles the sender-control checkbox. When it is off, every sender-permission input is
        /// disabled. When it is on, each group follows its own radio, so only one group can be
        /// edited at a time.
        /// </summary>
        private void ActivateAuthentication_CheckedChanged(object sender, System.EventArgs e)
        {
            // Both groups are computed only from the current Checked states, and the handler keeps
            // no state of its own. Running it again at any time therefore gives the same result.
            try
            {
                #region Authentication by Domain

                // The radio buttons follow the master checkbox, so the authentication mode can
                // only change while sender control is active.
                rdoAllowOnlyDomainUsers.Enabled = chkActivateSenderControl.Checked;

                // Example: with the master on and rdoAllowOnlyDomainUsers checked, the domain
                // name, test user and test button are enabled. The list group below gets false
                // from rdoAllowUsersList.
                if (chkActivateSenderControl.Checked == true)
                {
                    txtPermissionDomainName.Enabled = rdoAllowOnlyDomainUsers.Checked;
                    txtPermissionTestUser.Enabled = rdoAllowOnlyDomainUsers.Checked;
                    btnPermissionTestDomainLogin.Enabled = rdoAllowOnlyDomainUsers.Checked;
                }
                else
                {
                    // With the master off, these inputs are forced to false whatever the radio
                    // says, so a checked radio cannot leave its inputs enabled.
                    txtPermissionDomainName.Enabled = false;
                    txtPermissionTestUser.Enabled = false;
                    btnPermissionTestDomainLogin.Enabled = false;
                }

                #endregion

                #region Authentication by Users List

                // Same pattern as the domain group. The radio's Enabled follows the master, and
                // its inputs follow the radio only while the master is on.
                rdoAllowUsersList.Enabled = chkActivateSenderControl.Checked;

                if (chkActivateSenderControl.Checked == true)
                {
                    // The text box, the add button and the list share one Enabled value, so the
                    // three are always enabled or disabled together.
                    txtPermissionUserLogin.Enabled = rdoAllowUsersList.Checked;
                    btnPermissionAddUserLogin.Enabled = rdoAllowUsersList.Checked;
                    lstPermissionAddedUsers.Enabled = rdoAllowUsersList.Checked;
                }
                else
                {
                    txtPermissionUserLogin.Enabled = false;
                    btnPermissionAddUserLogin.Enabled = false;
                    lstPermissionAddedUsers.Enabled = false;
                }

                #endregion
            }
            catch (Exception ex)
            {
                // The context string names this handler in the "[return type] name(parameters)"
                // form that every handler here uses, so a reported error points to the handler it
                // came from.
                treatException(ex, "[void] ActivateAuthentication_CheckedChanged(object, e)");
            }
        }

        /// <summary>
        /// Handles a change between domain authentication and user-list authentication. This
        /// handler does not look at chkActivateSenderControl, so it relies on the radios being
        /// disabled while sender control is off.
        /// </summary>
        private void AuthenticationType_CheckedChanged(object sender, System.EventArgs e)
        {
            try
            {
                // Domain authentication is taken as the default whenever the user-list radio is
                // not checked.
                if (rdoAllowUsersList.Checked == true)
                {
                    // The two groups always get opposite values here: one set of three inputs is
                    // enabled and the other is disabled.
                    txtPermissionDomainName.Enabled = false;
                    txtPermissionTestUser.Enabled = false;
                    btnPermissionTestDomainLogin.Enabled = false;

                    // Both radios can raise this handler, one unchecking and one checking. Both
                    // calls end in the same state because only rdoAllowUsersList is read.
                    txtPermissionUserLogin.Enabled = true;
                    btnPermissionAddUserLogin.Enabled = true;
                    lstPermissionAddedUsers.Enabled = true;
                }
                else
                {
                    txtPermissionDomainName.Enabled = true;
                    txtPermissionTestUser.Enabled = true;
                    btnPermissionTestDomainLogin.Enabled = true;

                    txtPermissionUserLogin.Enabled = false;
                    btnPermissionAddUserLogin.Enabled = false;
                    lstPermissionAddedUsers.Enabled = false;
                }
            }
            catch (Exception ex)
            {
                treatException(ex, "[void] AuthenticationType_CheckedChanged(object, e)");
            }
        }

        #endregion

        #region Destination Permission

        /// <summary>
        /// Handles the destination-control checkbox. The allowed list and the denied list are
        /// checked separately, so both can be active together.
        /// </summary>
        private void ActivateDestinationPermission_CheckedChanged(object sender, System.EventArgs e)
        {
            // The allowed and denied lists are handled by two matching blocks. Neither block reads
            // the other list's checkbox.
            try
            {
                // Each list checkbox can only be toggled while destination control is on, and its
                // input controls also require that list's own checkbox to be checked.
                chkActivateDestinationPermissionAllowedDomainList.Enabled = chkActivateDestinationControl.Checked;

                // Example: master on, allowed list checked and denied list unchecked. The allowed
                // text box, list and add button are enabled, the denied ones are disabled, and
                // both list checkboxes stay enabled.
                if (chkActivateDestinationControl.Checked == true)
                {
                    txtDestinationPermissionAllowedDomain.Enabled = chkActivateDestinationPermissionAllowedDomainList.Checked;
                    lstDestinationPermissionAddedAllowedDomains.Enabled = chkActivateDestinationPermissionAllowedDomainList.Checked;
                    btnDestinationPermissionAddAllwedDomain.Enabled = chkActivateDestinationPermissionAllowedDomainList.Checked;
                }
                else
                {
                    // With the master off, the inputs are disabled directly, while the list
                    // checkboxes keep their Checked values. Turning the master on again restores
                    // the same inputs as before.
                    txtDestinationPermissionAllowedDomain.Enabled = false;
                    lstDestinationPermissionAddedAllowedDomains.Enabled = false;
                    btnDestinationPermissionAddAllwedDomain.Enabled = false;
                }

                chkActivateDestinationPermissionDeniedDomainList.Enabled = chkActivateDestinationControl.Checked;

                if (chkActivateDestinationControl.Checked == true)
                {
                    // Same rule as for the allowed list, read from the denied list's own checkbox.
                    txtDestinationPermissionDeniedDomain.Enabled = chkActivateDestinationPermissionDeniedDomainList.Checked;
                    lstDestinationPermissionAddedDeniedDomains.Enabled = chkActivateDestinationPermissionDeniedDomainList.Checked;
                    btnDestinationPermissionAddDeniedDomain.Enabled = chkActivateDestinationPermissionDeniedDomainList.Checked;
                }
                else
                {
                    txtDestinationPermissionDeniedDomain.Enabled = false;
                    lstDestinationPermissionAddedDeniedDomains.Enabled = false;
                    btnDestinationPermissionAddDeniedDomain.Enabled = false;
                }
            }
            catch (Exception ex)
            {
                treatException(ex, "[void] ActivateDestinationPermission_CheckedChanged(object, e)");
            }
        }

        /// <summary>
        /// Handles the two list checkboxes. It does not check chkActivateDestinationControl and
        /// relies on those checkboxes being disabled while destination control is off.
        /// </summary>
        private void DestinationPermissionType_CheckedChanged(object sender, System.EventArgs e)
        {
            // Both lists are recomputed on every call, so it does not matter which checkbox raised
            // the event; sender is never read.
            try
            {
                txtDestinationPermissionAllowedDomain.Enabled = chkActivateDestinationPermissionAllowedDomainList.Checked;
                lstDestinationPermissionAddedAllowedDomains.Enabled = chkActivateDestinationPermissionAllowedDomainList.Checked;
                btnDestinationPermissionAddAllwedDomain.Enabled = chkActivateDestinationPermissionAllowedDomainList.Checked;

                txtDestinationPermissionDeniedDomain.Enabled = chkActivateDestinationPermissionDeniedDomainList.Checked;
                lstDestinationPermissionAddedDeniedDomains.Enabled = chkActivateDestinationPermissionDeniedDomainList.Checked;
                btnDestinationPermissionAddDeniedDomain.Enabled = chkActivateDestinationPermissionDeniedDomainList.Checked;
            }
            catch (Exception ex)
            {
                treatException(ex, "[void] DestinationPermissionType_CheckedChanged(object, e)");
            }
        }

        #endregion

        #region Logging

        /// <summary>
        /// Handles the logging checkbox. With logging off, every SQL and XML control is disabled.
        /// With logging on, only the controls for the selected target are enabled, and the SQL
        /// login fields need SQL authentication as well.
        /// </summary>
        private void ActivateLog_CheckedChanged(object sender, System.EventArgs e)
        {
            // The states are nested: the master logging switch, then the SQL or XML target, then,
            // for SQL, the authentication type. Each level only counts when the level above allows
            // it.
            try
            {
                // The save-attachments option follows the master logging switch alone, whichever
                // log target is chosen.
                chkLogSaveAttachments.Enabled = chkActivateLog.Checked;

                if (chkActivateLog.Checked == true)
                {
                    // Inside this branch chkActivateLog.Checked is true, so this line enables the
                    // SQL radio. The same holds for rdoLogByXML further down.
                    rdoLogBySQL.Enabled = chkActivateLog.Checked;

                    // Example: logging on, SQL selected and SQL authentication chosen. Server,
                    // port, instance, database, both authentication radios, login, password, the
                    // test and create buttons and the progress bar are all enabled.
                    if (rdoLogBySQL.Checked == true)
                    {
                        // Inside this branch rdoLogBySQL.Checked is true, so each of these
                        // assignments enables its control.
                        txtLogSQLServer.Enabled = rdoLogBySQL.Checked;
                        txtLogSQLPort.Enabled = rdoLogBySQL.Checked;
                        txtLogSQLInstance.Enabled = rdoLogBySQL.Checked;
                        txtLogSQLDatabase.Enabled = rdoLogBySQL.Checked;

                        rdoLogSQLAuthenticationByWindows.Enabled = rdoLogBySQL.Checked;
                        rdoLogSQLAuthenticationBySQL.Enabled = rdoLogBySQL.Checked;

                        // The login and password are needed only for SQL authentication; Windows
                        // authentication uses the service account, so those fields stay disabled.
                        if (rdoLogSQLAuthenticationByWindows.Checked == false)
                        {
                            txtLogSQLLogin.Enabled = rdoLogBySQL.Checked;
                            txtLogSQLLoginPassword.Enabled = rdoLogBySQL.Checked;
                        }
                        else
                        {
                            txtLogSQLLogin.Enabled = false;
                            txtLogSQLLoginPassword.Enabled = false;
                        }

                        // The test and create buttons and the progress bar follow the SQL target
                        // only, not the authentication type.
                        btnLogTestSQLConfiguration.Enabled = rdoLogBySQL.Checked;
                        btnLogCreateDatabase.Enabled = rdoLogBySQL.Checked;
                        pgbLogDatabaseCreation.Enabled = rdoLogBySQL.Checked;
                    }
                    else
                    {
                        // When the SQL target is not selected, every SQL control is disabled,
                        // including the authentication radios. Those radios then cannot be clicked
                        // to enable the login fields.
                        txtLogSQLServer.Enabled = false;
                        txtLogSQLPort.Enabled = false;
                        txtLogSQLInstance.Enabled = false;
                        txtLogSQLDatabase.Enabled = false;

                        rdoLogSQLAuthenticationByWindows.Enabled = false;
                        rdoLogSQLAuthenticationBySQL.Enabled = false;

                        txtLogSQLLogin.Enabled = false;
                        txtLogSQLLoginPassword.Enabled = false;

                        btnLogTestSQLConfiguration.Enabled = false;
                        btnLogCreateDatabase.Enabled = false;
                        pgbLogDatabaseCreation.Enabled = false;
                    }


                    // This is evaluated from rdoLogByXML alone, separately from the SQL block
                    // above. If neither target is checked, both groups end up disabled.
                    rdoLogByXML.Enabled = chkActivateLog.Checked;

                    if (rdoLogByXML.Checked == true)
                    {
                        txtLogXMLPath.Enabled = rdoLogByXML.Checked;
                        btnLogXMLFind.Enabled = rdoLogByXML.Checked;
                    }
                    else
                    {
                        txtLogXMLPath.Enabled = false;
                        btnLogXMLFind.Enabled = false;
                    }
                }
                else
                {
                    // Logging off disables the same controls as the two target branches plus both
                    // target radios. The apply button and the group boxes are not touched by this
                    // handler.
                    rdoLogBySQL.Enabled = false;
                    txtLogSQLServer.Enabled = false;
                    txtLogSQLPort.Enabled = false;
                    txtLogSQLInstance.Enabled = false;
                    txtLogSQLDatabase.Enabled = false;

                    rdoLogSQLAuthenticationByWindows.Enabled = false;
                    rdoLogSQLAuthenticationBySQL.Enabled = false;

                    txtLogSQLLogin.Enabled = false;
                    txtLogSQLLoginPassword.Enabled = false;

                    btnLogTestSQLConfiguration.Enabled = false;
                    btnLogCreateDatabase.Enabled = false;
                    pgbLogDatabaseCreation.Enabled = false;

                    rdoLogByXML.Enabled = false;
                    txtLogXMLPath.Enabled = false;
                    btnLogXMLFind.Enabled = false;
                }
            }
            catch (Exception ex)
            {
                treatException(ex, "[void] ActivateLog_CheckedChanged(object, e)");
            }
        }

        /// <summary>
        /// Handles the change between SQL and XML logging. It does not read chkActivateLog and
        /// relies on the target radios being disabled while logging is off.
        /// </summary>
        private void LoggingType_CheckedChanged(object sender, System.EventArgs e)
        {
            // Each call sets every SQL control and both XML controls, so the result does not
            // depend on which target radio raised the event.
            try
            {
                if (rdoLogBySQL.Checked == true)
                {
                    txtLogSQLServer.Enabled = rdoLogBySQL.Checked;
                    txtLogSQLPort.Enabled = rdoLogBySQL.Checked;
                    txtLogSQLInstance.Enabled = rdoLogBySQL.Checked;
                    txtLogSQLDatabase.Enabled = rdoLogBySQL.Checked;

                    rdoLogSQLAuthenticationByWindows.Enabled = rdoLogBySQL.Checked;
                    rdoLogSQLAuthenticationBySQL.Enabled = rdoLogBySQL.Checked;

                    // As in ActivateLog_CheckedChanged, the test is whether the Windows radio is
                    // unchecked. With no authentication radio checked, the login fields are
                    // therefore enabled.
                    if (rdoLogSQLAuthenticationByWindows.Checked == false)
                    {
                        txtLogSQLLogin.Enabled = rdoLogBySQL.Checked;
                        txtLogSQLLoginPassword.Enabled = rdoLogBySQL.Checked;
                    }
                    else
                    {
                        txtLogSQLLogin.Enabled = false;
                        txtLogSQLLoginPassword.Enabled = false;
                    }

                    // These three follow the SQL target only, as in ActivateLog_CheckedChanged.
                    btnLogTestSQLConfiguration.Enabled = rdoLogBySQL.Checked;
                    btnLogCreateDatabase.Enabled = rdoLogBySQL.Checked;
                    pgbLogDatabaseCreation.Enabled = rdoLogBySQL.Checked;

                    // The XML controls are disabled explicitly here because a radio's
                    // CheckedChanged may run before its partner has been unchecked.
                    txtLogXMLPath.Enabled = false;
                    btnLogXMLFind.Enabled = false;
                }
                else
                {
                    // Example: with XML selected, every SQL control is disabled and the path box
                    // and find button become enabled from rdoLogByXML.
                    txtLogSQLServer.Enabled = false;
                    txtLogSQLPort.Enabled = false;
                    txtLogSQLInstance.Enabled = false;
                    txtLogSQLDatabase.Enabled = false;

                    rdoLogSQLAuthenticationByWindows.Enabled = false;
                    rdoLogSQLAuthenticationBySQL.Enabled = false;

                    txtLogSQLLogin.Enabled = false;
                    txtLogSQLLoginPassword.Enabled = false;

                    btnLogTestSQLConfiguration.Enabled = false;
                    btnLogCreateDatabase.Enabled = false;
                    pgbLogDatabaseCreation.Enabled = false;

                    // The XML controls take their state from rdoLogByXML rather than being forced
                    // on, so they stay off when neither target is selected.
                    txtLogXMLPath.Enabled = rdoLogByXML.Checked;
                    btnLogXMLFind.Enabled = rdoLogByXML.Checked;
                }
            }
            catch (Exception ex)
            {
                treatException(ex, "[void] LoggingType_CheckedChanged(object, e)");
            }
        }

        /// <summary>
        /// Handles the change of SQL authentication type. The login fields are enabled only when
        /// SQL logging is the selected target and Windows authentication is not chosen.
        /// </summary>
        private void LoggingSQLAuthenticationType_CheckedChanged(object sender, System.EventArgs e)
        {
            // Only the two login fields are touched. The Enabled state of the authentication
            // radios is left to the handlers above.
            try
            {
                // Both fields are set on every call from rdoLogSQLAuthenticationByWindows and
                // rdoLogBySQL alone, so the result is the same whichever authentication radio
                // raised the event.
                if (rdoLogSQLAuthenticationByWindows.Checked == false)
                {
                    // Takes its value from rdoLogBySQL rather than true, so SQL credentials cannot
                    // be edited while XML logging is selected.
                    txtLogSQLLogin.Enabled = rdoLogBySQL.Checked;
                    txtLogSQLLoginPassword.Enabled = rdoLogBySQL.Checked;
                }
                else
                {
                    // Windows authentication disables both fields whatever the logging target is.
                    txtLogSQLLogin.Enabled = false;
                    txtLogSQLLoginPassword.Enabled = false;
                }
            }
            catch (Exception ex)
            {
                // Same treatException pattern as the other handlers, with this handler's own
                // signature as the context.
                treatException(ex, "[void] LoggingSQLAuthenticationType_CheckedChanged(object, e)");
            }
        }

        #endregion

        #endregion
        #endregion
    }
}
