using System;
using System.IO;
using System.Windows.Forms;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using MireRex.Library;
using MireRex.SMTPRedirect.Service;

namespace MireRex.SMTPRedirect.Console
{
    public partial class frmMain : Form
    {
        /// <summary>
        /// Builds every control; EN is checked by default so Laguage_CheckedChanged sees "en-US"
        /// first.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(frmMain));
            this.lblDefaultLanguage = new System.Windows.Forms.Label();
            this.rdoDefaultLanguageEN = new System.Windows.Forms.RadioButton();
            this.rdoDefaultLanguagePT = new System.Windows.Forms.RadioButton();
            this.tbcMain = new System.Windows.Forms.TabControl();
            this.tabService = new System.Windows.Forms.TabPage();
            this.grbService = new System.Windows.Forms.GroupBox();
            this.txtServiceListeningPort = new System.Windows.Forms.TextBox();
            this.lblServiceListeningPort = new System.Windows.Forms.Label();
            this.cboReloadInterval = new System.Windows.Forms.ComboBox();
            this.txtAutoReloadServiceEvery = new System.Windows.Forms.TextBox();
            this.lblAutoReloadServiceEvery = new System.Windows.Forms.Label();
            this.chkAutReloadServiceConfiguration = new System.Windows.Forms.CheckBox();
            this.btnServiceApplyChanges = new System.Windows.Forms.Button();
            this.grbRealSMTPServer = new System.Windows.Forms.GroupBox();
            this.txtEMailSender = new System.Windows.Forms.TextBox();
            this.lblEMailSender = new System.Windows.Forms.Label();
            this.lblRealSMTPSendTestTo = new System.Windows.Forms.Label();
            this.txtEMailTestAddess = new System.Windows.Forms.TextBox();
            this.btnTestRealMail = new System.Windows.Forms.Button();
            this.txtSMTPPassword = new System.Windows.Forms.TextBox();
            this.lblSMTPPassword = new System.Windows.Forms.Label();
            this.chkSSL = new System.Windows.Forms.CheckBox();
            this.txtSMTPUser = new System.Windows.Forms.TextBox();
            this.lblSMTPUser = new System.Windows.Forms.Label();
            this.txtSMTPPort = new System.Windows.Forms.TextBox();
            this.lblSMTPPort = new System.Windows.Forms.Label();
            this.txtSMTPServer = new System.Windows.Forms.TextBox();
            this.lblSMTPServer = new System.Windows.Forms.Label();
            this.tabSenderPermission = new System.Windows.Forms.TabPage();
            this.rdoAllowUsersList = new System.Windows.Forms.RadioButton();
            this.grbPermissionAuthenticationByList = new System.Windows.Forms.GroupBox();
            this.lblPermissionUserLogin = new System.Windows.Forms.Label();
            this.txtPermissionUserLogin = new System.Windows.Forms.TextBox();
            this.lstPermissionAddedUsers = new System.Windows.Forms.DataGridView();
            this.btnPermissionAddUserLogin = new System.Windows.Forms.Button();
            this.rdoAllowOnlyDomainUsers = new System.Windows.Forms.RadioButton();
            this.grbPermissionAuthenticationByDomain = new System.Windows.Forms.GroupBox();
            this.lblPermissionDomainName = new System.Windows.Forms.Label();
            this.txtPermissionDomainName = new System.Windows.Forms.TextBox();
            this.lblPermissionTestUser = new System.Windows.Forms.Label();
            this.txtPermissionTestUser = new System.Windows.Forms.TextBox();
            this.btnPermissionTestDomainLogin = new System.Windows.Forms.Button();
            this.btnPermissionApplyChanges = new System.Windows.Forms.Button();
            this.chkActivateSenderControl = new System.Windows.Forms.CheckBox();
            this.tabDestinationPermission = new System.Windows.Forms.TabPage();
            this.btnDestinationPermissionApplyChanges = new System.Windows.Forms.Button();
            this.grbDestinationPermissionDeniedDomainList = new System.Windows.Forms.GroupBox();
            this.lblDestinationPermissionDemiedAt = new System.Windows.Forms.Label();
            this.lblDestinationPermissionDeniedDomain = new System.Windows.Forms.Label();
            this.txtDestinationPermissionDeniedDomain = new System.Windows.Forms.TextBox();
            this.lstDestinationPermissionAddedDeniedDomains = new System.Windows.Forms.DataGridView();
            this.btnDestinationPermissionAddDeniedDomain = new System.Windows.Forms.Button();
            this.chkActivateDestinationPermissionDeniedDomainList = new System.Windows.Forms.CheckBox();
            this.grbDestinationPermissionAllwedDomainList = new System.Windows.Forms.GroupBox();
            this.lblDestinationPermissionAllowedAt = new System.Windows.Forms.Label();
            this.lblDestinationPermissionAllowedDomain = new System.Windows.Forms.Label();
            this.txtDestinationPermissionAllowedDomain = new System.Windows.Forms.TextBox();
            this.lstDestinationPermissionAddedAllowedDomains = new System.Windows.Forms.DataGridView();
            this.btnDestinationPermissionAddAllwedDomain = new System.Windows.Forms.Button();
            this.chkActivateDestinationPermissionAllowedDomainList = new System.Windows.Forms.CheckBox();
            this.chkActivateDestinationControl = new System.Windows.Forms.CheckBox();
            this.tabLog = new System.Windows.Forms.TabPage();
            this.btnLogApplyChanges = new System.Windows.Forms.Button();
            this.grbLogXML = new System.Windows.Forms.GroupBox();
            this.btnLogXMLFind = new System.Windows.Forms.Button();
            this.txtLogXMLPath = new System.Windows.Forms.TextBox();
            this.lblLogXMLPath = new System.Windows.Forms.Label();
            this.rdoLogByXML = new System.Windows.Forms.RadioButton();
            this.chkLogSaveAttachments = new System.Windows.Forms.CheckBox();
            this.grbLogSQL = new System.Windows.Forms.GroupBox();
            this.lblLogDatabaseCreation = new System.Windows.Forms.Label();
            this.pgbLogDatabaseCreation = new System.Windows.Forms.ProgressBar();
            this.btnLogCreateDatabase = new System.Windows.Forms.Button();
            this.btnLogTestSQLConfiguration = new System.Windows.Forms.Button();
            this.grbLogSQLAuthenticationType = new System.Windows.Forms.GroupBox();
            this.txtLogSQLLoginPassword = new System.Windows.Forms.TextBox();
            this.lblLogSQLLoginPassword = new System.Windows.Forms.Label();
            this.txtLogSQLLogin = new System.Windows.Forms.TextBox();
            this.lblLogSQLLogin = new System.Windows.Forms.Label();
            this.rdoLogSQLAuthenticationBySQL = new System.Windows.Forms.RadioButton();
            this.rdoLogSQLAuthenticationByWindows = new System.Windows.Forms.RadioButton();
            this.txtLogSQLDatabase = new System.Windows.Forms.TextBox();
            this.lblLogSQLDatabase = new System.Windows.Forms.Label();
            this.txtLogSQLInstance = new System.Windows.Forms.TextBox();
            this.lblLogSQLInstance = new System.Windows.Forms.Label();
            this.txtLogSQLPort = new System.Windows.Forms.TextBox();
            this.lblLogSQLPort = new System.Windows.Forms.Label();
            this.txtLogSQLServer = new System.Windows.Forms.TextBox();
            this.lblLogSQLServer = new System.Windows.Forms.Label();
            this.chkActivateLog = new System.Windows.Forms.CheckBox();
            this.rdoLogBySQL = new System.Windows.Forms.RadioButton();
            this.tltTips = new System.Windows.Forms.ToolTip(this.components);
            this.fbdOpen = new System.Windows.Forms.FolderBrowserDialog();
            this.btnApplayAllChanges = new System.Windows.Forms.Button();
            this.tbcMain.SuspendLayout();
            this.tabService.SuspendLayout();
            this.grbService.SuspendLayout();
            this.grbRealSMTPServer.SuspendLayout();
            this.tabSenderPermission.SuspendLayout();
            this.grbPermissionAuthenticationByList.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.lstPermissionAddedUsers)).BeginInit();
            this.grbPermissionAuthenticationByDomain.SuspendLayout();
            this.tabDestinationPermission.SuspendLayout();
            this.grbDestinationPermissionDeniedDomainList.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.lstDestinationPermissionAddedDeniedDomains)).BeginInit();
            this.grbDestinationPermissionAllwedDomainList.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.lstDestinationPermissionAddedAllowedDomains)).BeginInit();
            this.tabLog.SuspendLayout();
            this.grbLogXML.SuspendLayout();
            this.grbLogSQL.SuspendLayout();
            this.grbLogSQLAuthenticationType.SuspendLayout();
            this.SuspendLayout();
            // 
            // lblDefaultLanguage
            // 
            this.lblDefaultLanguage.AutoSize = true;
            this.lblDefaultLanguage.Location = new System.Drawing.Point(12, 9);
            this.lblDefaultLanguage.Name = "lblDefaultLanguage";
            this.lblDefaultLanguage.Size = new System.Drawing.Size(95, 13);
            this.lblDefaultLanguage.TabIndex = 0;
            this.lblDefaultLanguage.Text = "Default Language:";
            // 
            // rdoDefaultLanguageEN
            // 
            this.rdoDefaultLanguageEN.AutoSize = true;
            this.rdoDefaultLanguageEN.Checked = true;
            this.rdoDefaultLanguageEN.Location = new System.Drawing.Point(113, 7);
            this.rdoDefaultLanguageEN.Name = "rdoDefaultLanguageEN";
            this.rdoDefaultLanguageEN.Size = new System.Drawing.Size(59, 17);
            this.rdoDefaultLanguageEN.TabIndex = 9998;
            this.rdoDefaultLanguageEN.TabStop = true;
            this.rdoDefaultLanguageEN.Tag = "en-US";
            this.rdoDefaultLanguageEN.Text = "English";
            this.rdoDefaultLanguageEN.UseVisualStyleBackColor = true;
            this.rdoDefaultLanguageEN.CheckedChanged += new System.EventHandler(this.Laguage_CheckedChanged);
            // 
            // rdoDefaultLanguagePT
            // 
            this.rdoDefaultLanguagePT.AutoSize = true;
            this.rdoDefaultLanguagePT.Location = new System.Drawing.Point(178, 7);
            this.rdoDefaultLanguagePT.Name = "rdoDefaultLanguagePT";
            this.rdoDefaultLanguagePT.Size = new System.Drawing.Size(103, 17);
            this.rdoDefaultLanguagePT.TabIndex = 9999;
            this.rdoDefaultLanguagePT.Tag = "pt-BR";
            this.rdoDefaultLanguagePT.Text = "Portuguese (BR)";
            this.rdoDefaultLanguagePT.UseVisualStyleBackColor = true;
            this.rdoDefaultLanguagePT.CheckedChanged += new System.EventHandler(this.Laguage_CheckedChanged);
            // 
            // tbcMain
            // 
            this.tbcMain.Controls.Add(this.tabService);
            this.tbcMain.Controls.Add(this.tabSenderPermission);
            this.tbcMain.Controls.Add(this.tabDestinationPermission);
            this.tbcMain.Controls.Add(this.tabLog);
            this.tbcMain.Location = new System.Drawing.Point(15, 30);
            this.tbcMain.Name = "tbcMain";
            this.tbcMain.SelectedIndex = 0;
            this.tbcMain.Size = new System.Drawing.Size(800, 420);
            this.tbcMain.TabIndex = 0;
            // 
            // tabService
            // 
            this.tabService.Controls.Add(this.grbService);
            this.tabService.Controls.Add(this.btnServiceApplyChanges);
            this.tabService.Controls.Add(this.grbRealSMTPServer);
            this.tabService.Location = new System.Drawing.Point(4, 22);
            this.tabService.Name = "tabService";
            this.tabService.Padding = new System.Windows.Forms.Padding(3);
            this.tabService.Size = new System.Drawing.Size(792, 394);
            this.tabService.TabIndex = 0;
            this.tabService.Text = "Service";
            this.tabService.UseVisualStyleBackColor = true;
            // 
            // grbService
            // 
            this.grbService.Controls.Add(this.txtServiceListeningPort);
            this.grbService.Controls.Add(this.lblServiceListeningPort);
            this.grbService.Controls.Add(this.cboReloadInterval);
            this.grbService.Controls.Add(this.txtAutoReloadServiceEvery);
            this.grbService.Controls.Add(this.lblAutoReloadServiceEvery);
            this.grbService.Controls.Add(this.chkAutReloadServiceConfiguration);
            this.grbService.Location = new System.Drawing.Point(6, 139);
            this.grbService.Name = "grbService";
            this.grbService.Size = new System.Drawing.Size(780, 105);
            this.grbService.TabIndex = 2;
            this.grbService.TabStop = false;
            this.grbService.Text = "Redirect Service:";
            // 
            // txtServiceListeningPort
            // 
            this.txtServiceListeningPort.Location = new System.Drawing.Point(554, 63);
            this.txtServiceListeningPort.MaxLength = 5;
            this.txtServiceListeningPort.Name = "txtServiceListeningPort";
            this.txtServiceListeningPort.Size = new System.Drawing.Size(43, 20);
            this.txtServiceListeningPort.TabIndex = 7;
            this.txtServiceListeningPort.Text = "1985";
            this.txtServiceListeningPort.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            // 
            // lblServiceListeningPort
            // 
            this.lblServiceListeningPort.Location = new System.Drawing.Point(6, 66);
            this.lblServiceListeningPort.Name = "lblServiceListeningPort";
            this.lblServiceListeningPort.Size = new System.Drawing.Size(542, 13);
            this.lblServiceListeningPort.TabIndex = 6;
            this.lblServiceListeningPort.Text = "The Redirect service will listen all incoming message in all IP Addresses at the po" +
                "rt:";
            this.lblServiceListeningPort.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // cboReloadInterval
            // 
            this.cboReloadInterval.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cboReloadInterval.FormattingEnabled = true;
            this.cboReloadInterval.Location = new System.Drawing.Point(357, 36);
            this.cboReloadInterval.Name = "cboReloadInterval";
            this.cboReloadInterval.Size = new System.Drawing.Size(76, 21);
            this.cboReloadInterval.TabIndex = 3;
            // 
            // txtAutoReloadServiceEvery
            // 
            this.txtAutoReloadServiceEvery.Location = new System.Drawing.Point(320, 36);
            this.txtAutoReloadServiceEvery.MaxLength = 3;
            this.txtAutoReloadServiceEvery.Name = "txtAutoReloadServiceEvery";
            this.txtAutoReloadServiceEvery.Size = new System.Drawing.Size(31, 20);
            this.txtAutoReloadServiceEvery.TabIndex = 2;
            this.txtAutoReloadServiceEvery.Text = "1";
            this.txtAutoReloadServiceEvery.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            // 
            // lblAutoReloadServiceEvery
            // 
            this.lblAutoReloadServiceEvery.AutoSize = true;
            this.lblAutoReloadServiceEvery.Location = new System.Drawing.Point(6, 39);
            this.lblAutoReloadServiceEvery.Name = "lblAutoReloadServiceEvery";
            this.lblAutoReloadServiceEvery.Size = new System.Drawing.Size(196, 13);
            this.lblAutoReloadServiceEvery.TabIndex = 1;
            this.lblAutoReloadServiceEvery.Text = "Auto reload Service configuration every ";
            // 
            // chkAutReloadServiceConfiguration
            // 
            this.chkAutReloadServiceConfiguration.AutoSize = true;
            this.chkAutReloadServiceConfiguration.Location = new System.Drawing.Point(9, 19);
            this.chkAutReloadServiceConfiguration.Name = "chkAutReloadServiceConfiguration";
            this.chkAutReloadServiceConfiguration.Size = new System.Drawing.Size(257, 17);
            this.chkAutReloadServiceConfiguration.TabIndex = 0;
            this.chkAutReloadServiceConfiguration.Text = "Auto Reload configuration next time service runs.";
            this.chkAutReloadServiceConfiguration.UseVisualStyleBackColor = true;
            // 
            // btnServiceApplyChanges
            // 
            this.btnServiceApplyChanges.Location = new System.Drawing.Point(685, 365);
            this.btnServiceApplyChanges.Name = "btnServiceApplyChanges";
            this.btnServiceApplyChanges.Size = new System.Drawing.Size(101, 23);
            this.btnServiceApplyChanges.TabIndex = 1;
            this.btnServiceApplyChanges.Text = "Apply Changes";
            this.btnServiceApplyChanges.UseVisualStyleBackColor = true;
            this.btnServiceApplyChanges.Click += new System.EventHandler(this.btnServiceApplyChanges_Click);
            // 
            // grbRealSMTPServer
            // 
            this.grbRealSMTPServer.Controls.Add(this.txtEMailSender);
            this.grbRealSMTPServer.Controls.Add(this.lblEMailSender);
            this.grbRealSMTPServer.Controls.Add(this.lblRealSMTPSendTestTo);
            this.grbRealSMTPServer.Controls.Add(this.txtEMailTestAddess);
            this.grbRealSMTPServer.Controls.Add(this.btnTestRealMail);
            this.grbRealSMTPServer.Controls.Add(this.txtSMTPPassword);
            this.grbRealSMTPServer.Controls.Add(this.lblSMTPPassword);
            this.grbRealSMTPServer.Controls.Add(this.chkSSL);
            this.grbRealSMTPServer.Controls.Add(this.txtSMTPUser);
            this.grbRealSMTPServer.Controls.Add(this.lblSMTPUser);
            this.grbRealSMTPServer.Controls.Add(this.txtSMTPPort);
            this.grbRealSMTPServer.Controls.Add(this.lblSMTPPort);
            this.grbRealSMTPServer.Controls.Add(this.txtSMTPServer);
            this.grbRealSMTPServer.Controls.Add(this.lblSMTPServer);
            this.grbRealSMTPServer.Location = new System.Drawing.Point(6, 6);
            this.grbRealSMTPServer.Name = "grbRealSMTPServer";
            this.grbRealSMTPServer.Size = new System.Drawing.Size(780, 127);
            this.grbRealSMTPServer.TabIndex = 0;
            this.grbRealSMTPServer.TabStop = false;
            this.grbRealSMTPServer.Text = "Real SMTP Server (SMTP Resposible for send information through the internet):";
            // 
            // txtEMailSender
            // 
            this.txtEMailSender.Location = new System.Drawing.Point(118, 19);
            this.txtEMailSender.Name = "txtEMailSender";
            this.txtEMailSender.Size = new System.Drawing.Size(656, 20);
            this.txtEMailSender.TabIndex = 1;
            // 
            // lblEMailSender
            // 
            this.lblEMailSender.AutoSize = true;
            this.lblEMailSender.Location = new System.Drawing.Point(6, 22);
            this.lblEMailSender.Name = "lblEMailSender";
            this.lblEMailSender.Size = new System.Drawing.Size(106, 13);
            this.lblEMailSender.TabIndex = 0;
            this.lblEMailSender.Text = "E-Mail of the Sender:";
            // 
            // lblRealSMTPSendTestTo
            // 
            this.lblRealSMTPSendTestTo.AutoSize = true;
            this.lblRealSMTPSendTestTo.Location = new System.Drawing.Point(5, 100);
            this.lblRealSMTPSendTestTo.Name = "lblRealSMTPSendTestTo";
            this.lblRealSMTPSendTestTo.Size = new System.Drawing.Size(75, 13);
            this.lblRealSMTPSendTestTo.TabIndex = 11;
            this.lblRealSMTPSendTestTo.Text = "Send Test To:";
            // 
            // txtEMailTestAddess
            // 
            this.txtEMailTestAddess.Location = new System.Drawing.Point(138, 97);
            this.txtEMailTestAddess.Name = "txtEMailTestAddess";
            this.txtEMailTestAddess.Size = new System.Drawing.Size(509, 20);
            this.txtEMailTestAddess.TabIndex = 12;
            // 
            // btnTestRealMail
            // 
            this.btnTestRealMail.Location = new System.Drawing.Point(648, 97);
            this.btnTestRealMail.Name = "btnTestRealMail";
            this.btnTestRealMail.Size = new System.Drawing.Size(126, 23);
            this.btnTestRealMail.TabIndex = 13;
            this.btnTestRealMail.Text = "Test Configuration";
            this.btnTestRealMail.UseVisualStyleBackColor = true;
            this.btnTestRealMail.Click += new System.EventHandler(this.btnTestRealMail_Click);
            // 
            // txtSMTPPassword
            // 
            this.txtSMTPPassword.Location = new System.Drawing.Point(498, 71);
            this.txtSMTPPassword.Name = "txtSMTPPassword";
            this.txtSMTPPassword.PasswordChar = '*';
            this.txtSMTPPassword.Size = new System.Drawing.Size(275, 20);
            this.txtSMTPPassword.TabIndex = 10;
            // 
            // lblSMTPPassword
            // 
            this.lblSMTPPassword.AutoSize = true;
            this.lblSMTPPassword.Location = new System.Drawing.Point(403, 74);
            this.lblSMTPPassword.Name = "lblSMTPPassword";
            this.lblSMTPPassword.Size = new System.Drawing.Size(89, 13);
            this.lblSMTPPassword.TabIndex = 9;
            this.lblSMTPPassword.Text = "SMTP Password:";
            // 
            // chkSSL
            // 
            this.chkSSL.AutoSize = true;
            this.chkSSL.Location = new System.Drawing.Point(727, 47);
            this.chkSSL.Name = "chkSSL";
            this.chkSSL.Size = new System.Drawing.Size(46, 17);
            this.chkSSL.TabIndex = 6;
            this.chkSSL.Text = "SSL";
            this.chkSSL.UseVisualStyleBackColor = true;
            // 
            // txtSMTPUser
            // 
            this.txtSMTPUser.Location = new System.Drawing.Point(87, 71);
            this.txtSMTPUser.Name = "txtSMTPUser";
            this.txtSMTPUser.Size = new System.Drawing.Size(288, 20);
            this.txtSMTPUser.TabIndex = 8;
            // 
            // lblSMTPUser
            // 
            this.lblSMTPUser.AutoSize = true;
            this.lblSMTPUser.Location = new System.Drawing.Point(5, 74);
            this.lblSMTPUser.Name = "lblSMTPUser";
            this.lblSMTPUser.Size = new System.Drawing.Size(65, 13);
            this.lblSMTPUser.TabIndex = 7;
            this.lblSMTPUser.Text = "SMTP User:";
            // 
            // txtSMTPPort
            // 
            this.txtSMTPPort.Location = new System.Drawing.Point(678, 45);
            this.txtSMTPPort.MaxLength = 5;
            this.txtSMTPPort.Name = "txtSMTPPort";
            this.txtSMTPPort.Size = new System.Drawing.Size(43, 20);
            this.txtSMTPPort.TabIndex = 5;
            this.txtSMTPPort.Text = "1985";
            this.txtSMTPPort.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            // 
            // lblSMTPPort
            // 
            this.lblSMTPPort.AutoSize = true;
            this.lblSMTPPort.Location = new System.Drawing.Point(637, 48);
            this.lblSMTPPort.Name = "lblSMTPPort";
            this.lblSMTPPort.Size = new System.Drawing.Size(29, 13);
            this.lblSMTPPort.TabIndex = 4;
            this.lblSMTPPort.Text = "Port:";
            // 
            // txtSMTPServer
            // 
            this.txtSMTPServer.Location = new System.Drawing.Point(143, 45);
            this.txtSMTPServer.Name = "txtSMTPServer";
            this.txtSMTPServer.Size = new System.Drawing.Size(488, 20);
            this.txtSMTPServer.TabIndex = 3;
            this.tltTips.SetToolTip(this.txtSMTPServer, "SMTP Server Address");
            // 
            // lblSMTPServer
            // 
            this.lblSMTPServer.AutoSize = true;
            this.lblSMTPServer.Location = new System.Drawing.Point(5, 48);
            this.lblSMTPServer.Name = "lblSMTPServer";
            this.lblSMTPServer.Size = new System.Drawing.Size(115, 13);
            this.lblSMTPServer.TabIndex = 2;
            this.lblSMTPServer.Text = "SMTP Server Address:";
            // 
            // tabSenderPermission
            // 
            this.tabSenderPermission.Controls.Add(this.rdoAllowUsersList);
            this.tabSenderPermission.Controls.Add(this.grbPermissionAuthenticationByList);
            this.tabSenderPermission.Controls.Add(this.rdoAllowOnlyDomainUsers);
            this.tabSenderPermission.Controls.Add(this.grbPermissionAuthenticationByDomain);
            this.tabSenderPermission.Controls.Add(this.btnPermissionApplyChanges);
            this.tabSenderPermission.Controls.Add(this.chkActivateSenderControl);
            this.tabSenderPermission.Location = new System.Drawing.Point(4, 22);
            this.tabSenderPermission.Name = "tabSenderPermission";
            this.tabSenderPermission.Padding = new System.Windows.Forms.Padding(3);
            this.tabSenderPermission.Size = new System.Drawing.Size(792, 394);
            this.tabSenderPermission.TabIndex = 1;
            this.tabSenderPermission.Text = "Sender Permission";
            this.tabSenderPermission.UseVisualStyleBackColor = true;
            // 
            // rdoAllowUsersList
            // 
            this.rdoAllowUsersList.AutoSize = true;
            this.rdoAllowUsersList.Enabled = false;
            this.rdoAllowUsersList.Location = new System.Drawing.Point(9, 133);
            this.rdoAllowUsersList.Name = "rdoAllowUsersList";
            this.rdoAllowUsersList.Size = new System.Drawing.Size(234, 17);
            this.rdoAllowUsersList.TabIndex = 0;
            this.rdoAllowUsersList.Tag = "List";
            this.rdoAllowUsersList.Text = "Allow Only users that belong to the list below";
            this.rdoAllowUsersList.UseVisualStyleBackColor = true;
            // 
            // grbPermissionAuthenticationByList
            // 
            this.grbPermissionAuthenticationByList.Controls.Add(this.lblPermissionUserLogin);
            this.grbPermissionAuthenticationByList.Controls.Add(this.txtPermissionUserLogin);
            this.grbPermissionAuthenticationByList.Controls.Add(this.lstPermissionAddedUsers);
            this.grbPermissionAuthenticationByList.Controls.Add(this.btnPermissionAddUserLogin);
            this.grbPermissionAuthenticationByList.Location = new System.Drawing.Point(9, 156);
            this.grbPermissionAuthenticationByList.Name = "grbPermissionAuthenticationByList";
            this.grbPermissionAuthenticationByList.Size = new System.Drawing.Size(780, 208);
            this.grbPermissionAuthenticationByList.TabIndex = 2;
            this.grbPermissionAuthenticationByList.TabStop = false;
            this.grbPermissionAuthenticationByList.Text = "Authentication by Users List:";
            // 
            // lblPermissionUserLogin
            // 
            this.lblPermissionUserLogin.AutoSize = true;
            this.lblPermissionUserLogin.Location = new System.Drawing.Point(9, 22);
            this.lblPermissionUserLogin.Name = "lblPermissionUserLogin";
            this.lblPermissionUserLogin.Size = new System.Drawing.Size(61, 13);
            this.lblPermissionUserLogin.TabIndex = 1;
            this.lblPermissionUserLogin.Text = "User Login:";
            // 
            // txtPermissionUserLogin
            // 
            this.txtPermissionUserLogin.Enabled = false;
            this.txtPermissionUserLogin.Location = new System.Drawing.Point(76, 19);
            this.txtPermissionUserLogin.Name = "txtPermissionUserLogin";
            this.txtPermissionUserLogin.Size = new System.Drawing.Size(551, 20);
            this.txtPermissionUserLogin.TabIndex = 2;
            // 
            // lstPermissionAddedUsers
            // 
            this.lstPermissionAddedUsers.AllowUserToAddRows = false;
            this.lstPermissionAddedUsers.AllowUserToDeleteRows = false;
            this.lstPermissionAddedUsers.AllowUserToResizeColumns = false;
            this.lstPermissionAddedUsers.AllowUserToResizeRows = false;
            this.lstPermissionAddedUsers.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.lstPermissionAddedUsers.ColumnHeadersVisible = false;
            this.lstPermissionAddedUsers.Enabled = false;
            this.lstPermissionAddedUsers.Location = new System.Drawing.Point(9, 49);
            this.lstPermissionAddedUsers.Name = "lstPermissionAddedUsers";
            this.lstPermissionAddedUsers.RowHeadersVisible = false;
            this.lstPermissionAddedUsers.Size = new System.Drawing.Size(768, 149);
            this.lstPermissionAddedUsers.TabIndex = 4;
            this.lstPermissionAddedUsers.CellContentClick += new System.Windows.Forms.DataGridViewCellEventHandler(this.lstPermissionAddedUsers_CellContentClick);
            // 
            // btnPermissionAddUserLogin
            // 
            this.btnPermissionAddUserLogin.Enabled = false;
            this.btnPermissionAddUserLogin.Location = new System.Drawing.Point(636, 16);
            this.btnPermissionAddUserLogin.Name = "btnPermissionAddUserLogin";
            this.btnPermissionAddUserLogin.Size = new System.Drawing.Size(141, 23);
            this.btnPermissionAddUserLogin.TabIndex = 3;
            this.btnPermissionAddUserLogin.Text = "Add User Login";
            this.btnPermissionAddUserLogin.UseVisualStyleBackColor = true;
            this.btnPermissionAddUserLogin.Click += new System.EventHandler(this.btnPermissionAddUserLogin_Click);
            // 
            // rdoAllowOnlyDomainUsers
            // 
            this.rdoAllowOnlyDomainUsers.AutoSize = true;
            this.rdoAllowOnlyDomainUsers.Checked = true;
            this.rdoAllowOnlyDomainUsers.Enabled = false;
            this.rdoAllowOnlyDomainUsers.Location = new System.Drawing.Point(9, 26);
            this.rdoAllowOnlyDomainUsers.Name = "rdoAllowOnlyDomainUsers";
            this.rdoAllowOnlyDomainUsers.Size = new System.Drawing.Size(228, 17);
            this.rdoAllowOnlyDomainUsers.TabIndex = 0;
            this.rdoAllowOnlyDomainUsers.TabStop = true;
            this.rdoAllowOnlyDomainUsers.Tag = "Domain";
            this.rdoAllowOnlyDomainUsers.Text = "Allow Only Users that belong in the Domain";
            this.rdoAllowOnlyDomainUsers.UseVisualStyleBackColor = true;
            // 
            // grbPermissionAuthenticationByDomain
            // 
            this.grbPermissionAuthenticationByDomain.Controls.Add(this.lblPermissionDomainName);
            this.grbPermissionAuthenticationByDomain.Controls.Add(this.txtPermissionDomainName);
            this.grbPermissionAuthenticationByDomain.Controls.Add(this.lblPermissionTestUser);
            this.grbPermissionAuthenticationByDomain.Controls.Add(this.txtPermissionTestUser);
            this.grbPermissionAuthenticationByDomain.Controls.Add(this.btnPermissionTestDomainLogin);
            this.grbPermissionAuthenticationByDomain.Location = new System.Drawing.Point(9, 49);
            this.grbPermissionAuthenticationByDomain.Name = "grbPermissionAuthenticationByDomain";
            this.grbPermissionAuthenticationByDomain.Size = new System.Drawing.Size(780, 78);
            this.grbPermissionAuthenticationByDomain.TabIndex = 1;
            this.grbPermissionAuthenticationByDomain.TabStop = false;
            this.grbPermissionAuthenticationByDomain.Text = "Authentication by Domain:";
            // 
            // lblPermissionDomainName
            // 
            this.lblPermissionDomainName.AutoSize = true;
            this.lblPermissionDomainName.Location = new System.Drawing.Point(6, 22);
            this.lblPermissionDomainName.Name = "lblPermissionDomainName";
            this.lblPermissionDomainName.Size = new System.Drawing.Size(116, 13);
            this.lblPermissionDomainName.TabIndex = 1;
            this.lblPermissionDomainName.Text = "Domain Name (FQDN):";
            // 
            // txtPermissionDomainName
            // 
            this.txtPermissionDomainName.Enabled = false;
            this.txtPermissionDomainName.Location = new System.Drawing.Point(156, 19);
            this.txtPermissionDomainName.Name = "txtPermissionDomainName";
            this.txtPermissionDomainName.Size = new System.Drawing.Size(618, 20);
            this.txtPermissionDomainName.TabIndex = 2;
            // 
            // lblPermissionTestUser
            // 
            this.lblPermissionTestUser.AutoSize = true;
            this.lblPermissionTestUser.Location = new System.Drawing.Point(6, 48);
            this.lblPermissionTestUser.Name = "lblPermissionTestUser";
            this.lblPermissionTestUser.Size = new System.Drawing.Size(100, 13);
            this.lblPermissionTestUser.TabIndex = 3;
            this.lblPermissionTestUser.Text = "User Login for Test:";
            // 
            // txtPermissionTestUser
            // 
            this.txtPermissionTestUser.Enabled = false;
            this.txtPermissionTestUser.Location = new System.Drawing.Point(156, 45);
            this.txtPermissionTestUser.MaxLength = 128;
            this.txtPermissionTestUser.Name = "txtPermissionTestUser";
            this.txtPermissionTestUser.Size = new System.Drawing.Size(468, 20);
            this.txtPermissionTestUser.TabIndex = 4;
            // 
            // btnPermissionTestDomainLogin
            // 
            this.btnPermissionTestDomainLogin.Enabled = false;
            this.btnPermissionTestDomainLogin.Location = new System.Drawing.Point(633, 43);
            this.btnPermissionTestDomainLogin.Name = "btnPermissionTestDomainLogin";
            this.btnPermissionTestDomainLogin.Size = new System.Drawing.Size(141, 23);
            this.btnPermissionTestDomainLogin.TabIndex = 5;
            this.btnPermissionTestDomainLogin.Text = "Test User Login";
            this.btnPermissionTestDomainLogin.UseVisualStyleBackColor = true;
            this.btnPermissionTestDomainLogin.Click += new System.EventHandler(this.btnPermissionTestDomainLogin_Click);
            // 
            // btnPermissionApplyChanges
            // 
            this.btnPermissionApplyChanges.Location = new System.Drawing.Point(685, 365);
            this.btnPermissionApplyChanges.Name = "btnPermissionApplyChanges";
            this.btnPermissionApplyChanges.Size = new System.Drawing.Size(101, 23);
            this.btnPermissionApplyChanges.TabIndex = 3;
            this.btnPermissionApplyChanges.Text = "Apply Changes";
            this.btnPermissionApplyChanges.UseVisualStyleBackColor = true;
            this.btnPermissionApplyChanges.Click += new System.EventHandler(this.btnPermissionApplyChanges_Click);
            // 
            // chkActivateSenderControl
            // 
            this.chkActivateSenderControl.AutoSize = true;
            this.chkActivateSenderControl.Location = new System.Drawing.Point(6, 6);
            this.chkActivateSenderControl.Name = "chkActivateSenderControl";
            this.chkActivateSenderControl.Size = new System.Drawing.Size(138, 17);
            this.chkActivateSenderControl.TabIndex = 0;
            this.chkActivateSenderControl.Text = "Activate Sender Control";
            this.chkActivateSenderControl.UseVisualStyleBackColor = true;
            // 
            // tabDestinationPermission
            // 
            this.tabDestinationPermission.Controls.Add(this.btnDestinationPermissionApplyChanges);
            this.tabDestinationPermission.Controls.Add(this.grbDestinationPermissionDeniedDomainList);
            this.tabDestinationPermission.Controls.Add(this.chkActivateDestinationPermissionDeniedDomainList);
            this.tabDestinationPermission.Controls.Add(this.grbDestinationPermissionAllwedDomainList);
            this.tabDestinationPermission.Controls.Add(this.chkActivateDestinationPermissionAllowedDomainList);
            this.tabDestinationPermission.Controls.Add(this.chkActivateDestinationControl);
            this.tabDestinationPermission.Location = new System.Drawing.Point(4, 22);
            this.tabDestinationPermission.Name = "tabDestinationPermission";
            this.tabDestinationPermission.Size = new System.Drawing.Size(792, 394);
            this.tabDestinationPermission.TabIndex = 3;
            this.tabDestinationPermission.Text = "Destination Permission";
            this.tabDestinationPermission.UseVisualStyleBackColor = true;
            // 
            // btnDestinationPermissionApplyChanges
            // 
            this.btnDestinationPermissionApplyChanges.Location = new System.Drawing.Point(685, 365);
            this.btnDestinationPermissionApplyChanges.Name = "btnDestinationPermissionApplyChanges";
            this.btnDestinationPermissionApplyChanges.Size = new System.Drawing.Size(101, 23);
            this.btnDestinationPermissionApplyChanges.TabIndex = 6;
            this.btnDestinationPermissionApplyChanges.Text = "Apply Changes";
            this.btnDestinationPermissionApplyChanges.UseVisualStyleBackColor = true;
            this.btnDestinationPermissionApplyChanges.Click += new System.EventHandler(this.btnDestinationPermissionApplyChanges_Click);
            // 
            // grbDestinationPermissionDeniedDomainList
            // 
            this.grbDestinationPermissionDeniedDomainList.Controls.Add(this.lblDestinationPermissionDemiedAt);
            this.grbDestinationPermissionDeniedDomainList.Controls.Add(this.lblDestinationPermissionDeniedDomain);
            this.grbDestinationPermissionDeniedDomainList.Controls.Add(this.txtDestinationPermissionDeniedDomain);
            this.grbDestinationPermissionDeniedDomainList.Controls.Add(this.lstDestinationPermissionAddedDeniedDomains);
            this.grbDestinationPermissionDeniedDomainList.Controls.Add(this.btnDestinationPermissionAddDeniedDomain);
            this.grbDestinationPermissionDeniedDomainList.Location = new System.Drawing.Point(6, 219);
            this.grbDestinationPermissionDeniedDomainList.Name = "grbDestinationPermissionDeniedDomainList";
            this.grbDestinationPermissionDeniedDomainList.Size = new System.Drawing.Size(780, 138);
            this.grbDestinationPermissionDeniedDomainList.TabIndex = 5;
            this.grbDestinationPermissionDeniedDomainList.TabStop = false;
            this.grbDestinationPermissionDeniedDomainList.Text = "Denied Domains List:";
            // 
            // lblDestinationPermissionDemiedAt
            // 
            this.lblDestinationPermissionDemiedAt.AutoSize = true;
            this.lblDestinationPermissionDemiedAt.Location = new System.Drawing.Point(73, 21);
            this.lblDestinationPermissionDemiedAt.Name = "lblDestinationPermissionDemiedAt";
            this.lblDestinationPermissionDemiedAt.Size = new System.Drawing.Size(18, 13);
            this.lblDestinationPermissionDemiedAt.TabIndex = 5;
            this.lblDestinationPermissionDemiedAt.Text = "@";
            // 
            // lblDestinationPermissionDeniedDomain
            // 
            this.lblDestinationPermissionDeniedDomain.AutoSize = true;
            this.lblDestinationPermissionDeniedDomain.Location = new System.Drawing.Point(9, 22);
            this.lblDestinationPermissionDeniedDomain.Name = "lblDestinationPermissionDeniedDomain";
            this.lblDestinationPermissionDeniedDomain.Size = new System.Drawing.Size(46, 13);
            this.lblDestinationPermissionDeniedDomain.TabIndex = 1;
            this.lblDestinationPermissionDeniedDomain.Text = "Domain:";
            // 
            // txtDestinationPermissionDeniedDomain
            // 
            this.txtDestinationPermissionDeniedDomain.Enabled = false;
            this.txtDestinationPermissionDeniedDomain.Location = new System.Drawing.Point(97, 19);
            this.txtDestinationPermissionDeniedDomain.Name = "txtDestinationPermissionDeniedDomain";
            this.txtDestinationPermissionDeniedDomain.Size = new System.Drawing.Size(530, 20);
            this.txtDestinationPermissionDeniedDomain.TabIndex = 2;
            // 
            // lstDestinationPermissionAddedDeniedDomains
            // 
            this.lstDestinationPermissionAddedDeniedDomains.AllowUserToAddRows = false;
            this.lstDestinationPermissionAddedDeniedDomains.AllowUserToDeleteRows = false;
            this.lstDestinationPermissionAddedDeniedDomains.AllowUserToResizeColumns = false;
            this.lstDestinationPermissionAddedDeniedDomains.AllowUserToResizeRows = false;
            this.lstDestinationPermissionAddedDeniedDomains.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.lstDestinationPermissionAddedDeniedDomains.ColumnHeadersVisible = false;
            this.lstDestinationPermissionAddedDeniedDomains.Enabled = false;
            this.lstDestinationPermissionAddedDeniedDomains.Location = new System.Drawing.Point(9, 49);
            this.lstDestinationPermissionAddedDeniedDomains.Name = "lstDestinationPermissionAddedDeniedDomains";
            this.lstDestinationPermissionAddedDeniedDomains.RowHeadersVisible = false;
            this.lstDestinationPermissionAddedDeniedDomains.Size = new System.Drawing.Size(768, 80);
            this.lstDestinationPermissionAddedDeniedDomains.TabIndex = 4;
            this.lstDestinationPermissionAddedDeniedDomains.CellContentClick += new System.Windows.Forms.DataGridViewCellEventHandler(this.lstDestinationPermissionAddedDeniedDomains_CellContentClick);
            // 
            // btnDestinationPermissionAddDeniedDomain
            // 
            this.btnDestinationPermissionAddDeniedDomain.Enabled = false;
            this.btnDestinationPermissionAddDeniedDomain.Location = new System.Drawing.Point(636, 16);
            this.btnDestinationPermissionAddDeniedDomain.Name = "btnDestinationPermissionAddDeniedDomain";
            this.btnDestinationPermissionAddDeniedDomain.Size = new System.Drawing.Size(141, 23);
            this.btnDestinationPermissionAddDeniedDomain.TabIndex = 3;
            this.btnDestinationPermissionAddDeniedDomain.Text = "Add Domain";
            this.btnDestinationPermissionAddDeniedDomain.UseVisualStyleBackColor = true;
            this.btnDestinationPermissionAddDeniedDomain.Click += new System.EventHandler(this.btnDestinationPermissionAddDeniedDomain_Click);
            // 
            // chkActivateDestinationPermissionDeniedDomainList
            // 
            this.chkActivateDestinationPermissionDeniedDomainList.AutoSize = true;
            this.chkActivateDestinationPermissionDeniedDomainList.Enabled = false;
            this.chkActivateDestinationPermissionDeniedDomainList.Location = new System.Drawing.Point(6, 196);
            this.chkActivateDestinationPermissionDeniedDomainList.Name = "chkActivateDestinationPermissionDeniedDomainList";
            this.chkActivateDestinationPermissionDeniedDomainList.Size = new System.Drawing.Size(160, 17);
            this.chkActivateDestinationPermissionDeniedDomainList.TabIndex = 4;
            this.chkActivateDestinationPermissionDeniedDomainList.Text = "Activate Denied Domain List";
            this.chkActivateDestinationPermissionDeniedDomainList.UseVisualStyleBackColor = true;
            // 
            // grbDestinationPermissionAllwedDomainList
            // 
            this.grbDestinationPermissionAllwedDomainList.Controls.Add(this.lblDestinationPermissionAllowedAt);
            this.grbDestinationPermissionAllwedDomainList.Controls.Add(this.lblDestinationPermissionAllowedDomain);
            this.grbDestinationPermissionAllwedDomainList.Controls.Add(this.txtDestinationPermissionAllowedDomain);
            this.grbDestinationPermissionAllwedDomainList.Controls.Add(this.lstDestinationPermissionAddedAllowedDomains);
            this.grbDestinationPermissionAllwedDomainList.Controls.Add(this.btnDestinationPermissionAddAllwedDomain);
            this.grbDestinationPermissionAllwedDomainList.Location = new System.Drawing.Point(6, 52);
            this.grbDestinationPermissionAllwedDomainList.Name = "grbDestinationPermissionAllwedDomainList";
            this.grbDestinationPermissionAllwedDomainList.Size = new System.Drawing.Size(780, 138);
            this.grbDestinationPermissionAllwedDomainList.TabIndex = 3;
            this.grbDestinationPermissionAllwedDomainList.TabStop = false;
            this.grbDestinationPermissionAllwedDomainList.Text = "Allowed Domains List:";
            // 
            // lblDestinationPermissionAllowedAt
            // 
            this.lblDestinationPermissionAllowedAt.AutoSize = true;
            this.lblDestinationPermissionAllowedAt.Location = new System.Drawing.Point(73, 21);
            this.lblDestinationPermissionAllowedAt.Name = "lblDestinationPermissionAllowedAt";
            this.lblDestinationPermissionAllowedAt.Size = new System.Drawing.Size(18, 13);
            this.lblDestinationPermissionAllowedAt.TabIndex = 5;
            this.lblDestinationPermissionAllowedAt.Text = "@";
            // 
            // lblDestinationPermissionAllowedDomain
            // 
            this.lblDestinationPermissionAllowedDomain.AutoSize = true;
            this.lblDestinationPermissionAllowedDomain.Location = new System.Drawing.Point(9, 22);
            this.lblDestinationPermissionAllowedDomain.Name = "lblDestinationPermissionAllowedDomain";
            this.lblDestinationPermissionAllowedDomain.Size = new System.Drawing.Size(46, 13);
            this.lblDestinationPermissionAllowedDomain.TabIndex = 1;
            this.lblDestinationPermissionAllowedDomain.Text = "Domain:";
            // 
            // txtDestinationPermissionAllowedDomain
            // 
            this.txtDestinationPermissionAllowedDomain.Enabled = false;
            this.txtDestinationPermissionAllowedDomain.Location = new System.Drawing.Point(97, 19);
            this.txtDestinationPermissionAllowedDomain.Name = "txtDestinationPermissionAllowedDomain";
            this.txtDestinationPermissionAllowedDomain.Size = new System.Drawing.Size(530, 20);
            this.txtDestinationPermissionAllowedDomain.TabIndex = 2;
            // 
            // lstDestinationPermissionAddedAllowedDomains
            // 
            this.lstDestinationPermissionAddedAllowedDomains.AllowUserToAddRows = false;
            this.lstDestinationPermissionAddedAllowedDomains.AllowUserToDeleteRows = false;
            this.lstDestinationPermissionAddedAllowedDomains.AllowUserToResizeColumns = false;
            this.lstDestinationPermissionAddedAllowedDomains.AllowUserToResizeRows = false;
            this.lstDestinationPermissionAddedAllowedDomains.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.lstDestinationPermissionAddedAllowedDomains.ColumnHeadersVisible = false;
            this.lstDestinationPermissionAddedAllowedDomains.Enabled = false;
            this.lstDestinationPermissionAddedAllowedDomains.Location = new System.Drawing.Point(9, 49);
            this.lstDestinationPermissionAddedAllowedDomains.Name = "lstDestinationPermissionAddedAllowedDomains";
            this.lstDestinationPermissionAddedAllowedDomains.RowHeadersVisible = false;
            this.lstDestinationPermissionAddedAllowedDomains.Size = new System.Drawing.Size(768, 80);
            this.lstDestinationPermissionAddedAllowedDomains.TabIndex = 4;
            this.lstDestinationPermissionAddedAllowedDomains.CellContentClick += new System.Windows.Forms.DataGridViewCellEventHandler(this.lstDestinationPermissionAddedAllowedDomains_CellContentClick);
            // 
            // btnDestinationPermissionAddAllwedDomain
            // 
            this.btnDestinationPermissionAddAllwedDomain.Enabled = false;
            this.btnDestinationPermissionAddAllwedDomain.Location = new System.Drawing.Point(636, 16);
            this.btnDestinationPermissionAddAllwedDomain.Name = "btnDestinationPermissionAddAllwedDomain";
            this.btnDestinationPermissionAddAllwedDomain.Size = new System.Drawing.Size(141, 23);
            this.btnDestinationPermissionAddAllwedDomain.TabIndex = 3;
            this.btnDestinationPermissionAddAllwedDomain.Text = "Add Domain";
            this.btnDestinationPermissionAddAllwedDomain.UseVisualStyleBackColor = true;
            this.btnDestinationPermissionAddAllwedDomain.Click += new System.EventHandler(this.btnDestinationPermissionAddAllwedDomain_Click);
            // 
            // chkActivateDestinationPermissionAllowedDomainList
            // 
            this.chkActivateDestinationPermissionAllowedDomainList.AutoSize = true;
            this.chkActivateDestinationPermissionAllowedDomainList.Enabled = false;
            this.chkActivateDestinationPermissionAllowedDomainList.Location = new System.Drawing.Point(6, 29);
            this.chkActivateDestinationPermissionAllowedDomainList.Name = "chkActivateDestinationPermissionAllowedDomainList";
            this.chkActivateDestinationPermissionAllowedDomainList.Size = new System.Drawing.Size(163, 17);
            this.chkActivateDestinationPermissionAllowedDomainList.TabIndex = 2;
            this.chkActivateDestinationPermissionAllowedDomainList.Text = "Activate Allowed Domain List";
            this.chkActivateDestinationPermissionAllowedDomainList.UseVisualStyleBackColor = true;
            // 
            // chkActivateDestinationControl
            // 
            this.chkActivateDestinationControl.AutoSize = true;
            this.chkActivateDestinationControl.Location = new System.Drawing.Point(6, 6);
            this.chkActivateDestinationControl.Name = "chkActivateDestinationControl";
            this.chkActivateDestinationControl.Size = new System.Drawing.Size(157, 17);
            this.chkActivateDestinationControl.TabIndex = 1;
            this.chkActivateDestinationControl.Text = "Activate Destination Control";
            this.chkActivateDestinationControl.UseVisualStyleBackColor = true;
            // 
            // tabLog
            // 
            this.tabLog.Controls.Add(this.btnLogApplyChanges);
            this.tabLog.Controls.Add(this.grbLogXML);
            this.tabLog.Controls.Add(this.rdoLogByXML);
            this.tabLog.Controls.Add(this.chkLogSaveAttachments);
            this.tabLog.Controls.Add(this.grbLogSQL);
            this.tabLog.Controls.Add(this.chkActivateLog);
            this.tabLog.Controls.Add(this.rdoLogBySQL);
            this.tabLog.Location = new System.Drawing.Point(4, 22);
            this.tabLog.Name = "tabLog";
            this.tabLog.Padding = new System.Windows.Forms.Padding(3);
            this.tabLog.Size = new System.Drawing.Size(792, 394);
            this.tabLog.TabIndex = 2;
            this.tabLog.Text = "Log";
            this.tabLog.UseVisualStyleBackColor = true;
            // 
            // btnLogApplyChanges
            // 
            this.btnLogApplyChanges.Location = new System.Drawing.Point(685, 365);
            this.btnLogApplyChanges.Name = "btnLogApplyChanges";
            this.btnLogApplyChanges.Size = new System.Drawing.Size(101, 23);
            this.btnLogApplyChanges.TabIndex = 4;
            this.btnLogApplyChanges.Text = "Apply Changes";
            this.btnLogApplyChanges.UseVisualStyleBackColor = true;
            this.btnLogApplyChanges.Click += new System.EventHandler(this.btnLogApplyChanges_Click);
            // 
            // grbLogXML
            // 
            this.grbLogXML.Controls.Add(this.btnLogXMLFind);
            this.grbLogXML.Controls.Add(this.txtLogXMLPath);
            this.grbLogXML.Controls.Add(this.lblLogXMLPath);
            this.grbLogXML.Location = new System.Drawing.Point(6, 306);
            this.grbLogXML.Name = "grbLogXML";
            this.grbLogXML.Size = new System.Drawing.Size(780, 53);
            this.grbLogXML.TabIndex = 3;
            this.grbLogXML.TabStop = false;
            this.grbLogXML.Text = "XML Logging:";
            // 
            // btnLogXMLFind
            // 
            this.btnLogXMLFind.Enabled = false;
            this.btnLogXMLFind.Location = new System.Drawing.Point(733, 19);
            this.btnLogXMLFind.Name = "btnLogXMLFind";
            this.btnLogXMLFind.Size = new System.Drawing.Size(41, 23);
            this.btnLogXMLFind.TabIndex = 3;
            this.btnLogXMLFind.Text = "...";
            this.btnLogXMLFind.UseVisualStyleBackColor = true;
            this.btnLogXMLFind.Click += new System.EventHandler(this.btnLogXMLFind_Click);
            // 
            // txtLogXMLPath
            // 
            this.txtLogXMLPath.Enabled = false;
            this.txtLogXMLPath.Location = new System.Drawing.Point(63, 22);
            this.txtLogXMLPath.Name = "txtLogXMLPath";
            this.txtLogXMLPath.ReadOnly = true;
            this.txtLogXMLPath.Size = new System.Drawing.Size(664, 20);
            this.txtLogXMLPath.TabIndex = 2;
            // 
            // lblLogXMLPath
            // 
            this.lblLogXMLPath.AutoSize = true;
            this.lblLogXMLPath.Location = new System.Drawing.Point(6, 25);
            this.lblLogXMLPath.Name = "lblLogXMLPath";
            this.lblLogXMLPath.Size = new System.Drawing.Size(32, 13);
            this.lblLogXMLPath.TabIndex = 1;
            this.lblLogXMLPath.Text = "Path:";
            // 
            // rdoLogByXML
            // 
            this.rdoLogByXML.AutoSize = true;
            this.rdoLogByXML.Checked = true;
            this.rdoLogByXML.Enabled = false;
            this.rdoLogByXML.Location = new System.Drawing.Point(6, 283);
            this.rdoLogByXML.Name = "rdoLogByXML";
            this.rdoLogByXML.Size = new System.Drawing.Size(82, 17);
            this.rdoLogByXML.TabIndex = 0;
            this.rdoLogByXML.TabStop = true;
            this.rdoLogByXML.Tag = "SQL";
            this.rdoLogByXML.Text = "Log by XML";
            this.rdoLogByXML.UseVisualStyleBackColor = true;
            // 
            // chkLogSaveAttachments
            // 
            this.chkLogSaveAttachments.AutoSize = true;
            this.chkLogSaveAttachments.Checked = true;
            this.chkLogSaveAttachments.CheckState = System.Windows.Forms.CheckState.Checked;
            this.chkLogSaveAttachments.Enabled = false;
            this.chkLogSaveAttachments.Location = new System.Drawing.Point(6, 29);
            this.chkLogSaveAttachments.Name = "chkLogSaveAttachments";
            this.chkLogSaveAttachments.Size = new System.Drawing.Size(305, 17);
            this.chkLogSaveAttachments.TabIndex = 1;
            this.chkLogSaveAttachments.Text = "When an e-mail is logged it must also save the attachments";
            this.chkLogSaveAttachments.UseVisualStyleBackColor = true;
            // 
            // grbLogSQL
            // 
            this.grbLogSQL.Controls.Add(this.lblLogDatabaseCreation);
            this.grbLogSQL.Controls.Add(this.pgbLogDatabaseCreation);
            this.grbLogSQL.Controls.Add(this.btnLogCreateDatabase);
            this.grbLogSQL.Controls.Add(this.btnLogTestSQLConfiguration);
            this.grbLogSQL.Controls.Add(this.grbLogSQLAuthenticationType);
            this.grbLogSQL.Controls.Add(this.txtLogSQLDatabase);
            this.grbLogSQL.Controls.Add(this.lblLogSQLDatabase);
            this.grbLogSQL.Controls.Add(this.txtLogSQLInstance);
            this.grbLogSQL.Controls.Add(this.lblLogSQLInstance);
            this.grbLogSQL.Controls.Add(this.txtLogSQLPort);
            this.grbLogSQL.Controls.Add(this.lblLogSQLPort);
            this.grbLogSQL.Controls.Add(this.txtLogSQLServer);
            this.grbLogSQL.Controls.Add(this.lblLogSQLServer);
            this.grbLogSQL.Location = new System.Drawing.Point(6, 86);
            this.grbLogSQL.Name = "grbLogSQL";
            this.grbLogSQL.Size = new System.Drawing.Size(780, 191);
            this.grbLogSQL.TabIndex = 2;
            this.grbLogSQL.TabStop = false;
            this.grbLogSQL.Text = "SQL Logging:";
            // 
            // lblLogDatabaseCreation
            // 
            this.lblLogDatabaseCreation.AutoSize = true;
            this.lblLogDatabaseCreation.Location = new System.Drawing.Point(9, 168);
            this.lblLogDatabaseCreation.Name = "lblLogDatabaseCreation";
            this.lblLogDatabaseCreation.Size = new System.Drawing.Size(144, 13);
            this.lblLogDatabaseCreation.TabIndex = 13;
            this.lblLogDatabaseCreation.Text = "Criação do Banco de Dados:";
            // 
            // pgbLogDatabaseCreation
            // 
            this.pgbLogDatabaseCreation.Location = new System.Drawing.Point(153, 166);
            this.pgbLogDatabaseCreation.Maximum = 19;
            this.pgbLogDatabaseCreation.Name = "pgbLogDatabaseCreation";
            this.pgbLogDatabaseCreation.Size = new System.Drawing.Size(621, 17);
            this.pgbLogDatabaseCreation.TabIndex = 12;
            // 
            // btnLogCreateDatabase
            // 
            this.btnLogCreateDatabase.Enabled = false;
            this.btnLogCreateDatabase.Location = new System.Drawing.Point(642, 141);
            this.btnLogCreateDatabase.Name = "btnLogCreateDatabase";
            this.btnLogCreateDatabase.Size = new System.Drawing.Size(132, 23);
            this.btnLogCreateDatabase.TabIndex = 11;
            this.btnLogCreateDatabase.Text = "Create Database";
            this.btnLogCreateDatabase.UseVisualStyleBackColor = true;
            this.btnLogCreateDatabase.Click += new System.EventHandler(this.btnLogCreateDatabase_Click);
            // 
            // btnLogTestSQLConfiguration
            // 
            this.btnLogTestSQLConfiguration.Enabled = false;
            this.btnLogTestSQLConfiguration.Location = new System.Drawing.Point(6, 141);
            this.btnLogTestSQLConfiguration.Name = "btnLogTestSQLConfiguration";
            this.btnLogTestSQLConfiguration.Size = new System.Drawing.Size(137, 23);
            this.btnLogTestSQLConfiguration.TabIndex = 10;
            this.btnLogTestSQLConfiguration.Text = "Test Configuration";
            this.btnLogTestSQLConfiguration.UseVisualStyleBackColor = true;
            this.btnLogTestSQLConfiguration.Click += new System.EventHandler(this.btnLogTestSQLConfiguration_Click);
            // 
            // grbLogSQLAuthenticationType
            // 
            this.grbLogSQLAuthenticationType.Controls.Add(this.txtLogSQLLoginPassword);
            this.grbLogSQLAuthenticationType.Controls.Add(this.lblLogSQLLoginPassword);
            this.grbLogSQLAuthenticationType.Controls.Add(this.txtLogSQLLogin);
            this.grbLogSQLAuthenticationType.Controls.Add(this.lblLogSQLLogin);
            this.grbLogSQLAuthenticationType.Controls.Add(this.rdoLogSQLAuthenticationBySQL);
            this.grbLogSQLAuthenticationType.Controls.Add(this.rdoLogSQLAuthenticationByWindows);
            this.grbLogSQLAuthenticationType.Location = new System.Drawing.Point(6, 71);
            this.grbLogSQLAuthenticationType.Name = "grbLogSQLAuthenticationType";
            this.grbLogSQLAuthenticationType.Size = new System.Drawing.Size(768, 64);
            this.grbLogSQLAuthenticationType.TabIndex = 9;
            this.grbLogSQLAuthenticationType.TabStop = false;
            this.grbLogSQLAuthenticationType.Text = "SQL Authentication Type:";
            // 
            // txtLogSQLLoginPassword
            // 
            this.txtLogSQLLoginPassword.Enabled = false;
            this.txtLogSQLLoginPassword.Location = new System.Drawing.Point(549, 40);
            this.txtLogSQLLoginPassword.Name = "txtLogSQLLoginPassword";
            this.txtLogSQLLoginPassword.PasswordChar = '*';
            this.txtLogSQLLoginPassword.Size = new System.Drawing.Size(213, 20);
            this.txtLogSQLLoginPassword.TabIndex = 5;
            // 
            // lblLogSQLLoginPassword
            // 
            this.lblLogSQLLoginPassword.AutoSize = true;
            this.lblLogSQLLoginPassword.Location = new System.Drawing.Point(463, 43);
            this.lblLogSQLLoginPassword.Name = "lblLogSQLLoginPassword";
            this.lblLogSQLLoginPassword.Size = new System.Drawing.Size(80, 13);
            this.lblLogSQLLoginPassword.TabIndex = 4;
            this.lblLogSQLLoginPassword.Text = "SQL Password:";
            // 
            // txtLogSQLLogin
            // 
            this.txtLogSQLLogin.Enabled = false;
            this.txtLogSQLLogin.Location = new System.Drawing.Point(247, 40);
            this.txtLogSQLLogin.MaxLength = 128;
            this.txtLogSQLLogin.Name = "txtLogSQLLogin";
            this.txtLogSQLLogin.Size = new System.Drawing.Size(213, 20);
            this.txtLogSQLLogin.TabIndex = 3;
            // 
            // lblLogSQLLogin
            // 
            this.lblLogSQLLogin.AutoSize = true;
            this.lblLogSQLLogin.Location = new System.Drawing.Point(181, 43);
            this.lblLogSQLLogin.Name = "lblLogSQLLogin";
            this.lblLogSQLLogin.Size = new System.Drawing.Size(60, 13);
            this.lblLogSQLLogin.TabIndex = 2;
            this.lblLogSQLLogin.Text = "SQL Login:";
            // 
            // rdoLogSQLAuthenticationBySQL
            // 
            this.rdoLogSQLAuthenticationBySQL.AutoSize = true;
            this.rdoLogSQLAuthenticationBySQL.Enabled = false;
            this.rdoLogSQLAuthenticationBySQL.Location = new System.Drawing.Point(6, 41);
            this.rdoLogSQLAuthenticationBySQL.Name = "rdoLogSQLAuthenticationBySQL";
            this.rdoLogSQLAuthenticationBySQL.Size = new System.Drawing.Size(117, 17);
            this.rdoLogSQLAuthenticationBySQL.TabIndex = 1;
            this.rdoLogSQLAuthenticationBySQL.Tag = "SQL";
            this.rdoLogSQLAuthenticationBySQL.Text = "SQL Authentication";
            this.rdoLogSQLAuthenticationBySQL.UseVisualStyleBackColor = true;
            // 
            // rdoLogSQLAuthenticationByWindows
            // 
            this.rdoLogSQLAuthenticationByWindows.AutoSize = true;
            this.rdoLogSQLAuthenticationByWindows.Checked = true;
            this.rdoLogSQLAuthenticationByWindows.Enabled = false;
            this.rdoLogSQLAuthenticationByWindows.Location = new System.Drawing.Point(6, 19);
            this.rdoLogSQLAuthenticationByWindows.Name = "rdoLogSQLAuthenticationByWindows";
            this.rdoLogSQLAuthenticationByWindows.Size = new System.Drawing.Size(140, 17);
            this.rdoLogSQLAuthenticationByWindows.TabIndex = 0;
            this.rdoLogSQLAuthenticationByWindows.TabStop = true;
            this.rdoLogSQLAuthenticationByWindows.Tag = "TrustedConnection";
            this.rdoLogSQLAuthenticationByWindows.Text = "Windows Authentication";
            this.rdoLogSQLAuthenticationByWindows.UseVisualStyleBackColor = true;
            // 
            // txtLogSQLDatabase
            // 
            this.txtLogSQLDatabase.Enabled = false;
            this.txtLogSQLDatabase.Location = new System.Drawing.Point(674, 45);
            this.txtLogSQLDatabase.MaxLength = 128;
            this.txtLogSQLDatabase.Name = "txtLogSQLDatabase";
            this.txtLogSQLDatabase.Size = new System.Drawing.Size(100, 20);
            this.txtLogSQLDatabase.TabIndex = 8;
            // 
            // lblLogSQLDatabase
            // 
            this.lblLogSQLDatabase.AutoSize = true;
            this.lblLogSQLDatabase.Location = new System.Drawing.Point(582, 48);
            this.lblLogSQLDatabase.Name = "lblLogSQLDatabase";
            this.lblLogSQLDatabase.Size = new System.Drawing.Size(56, 13);
            this.lblLogSQLDatabase.TabIndex = 7;
            this.lblLogSQLDatabase.Text = "Database:";
            // 
            // txtLogSQLInstance
            // 
            this.txtLogSQLInstance.Enabled = false;
            this.txtLogSQLInstance.Location = new System.Drawing.Point(151, 45);
            this.txtLogSQLInstance.Name = "txtLogSQLInstance";
            this.txtLogSQLInstance.Size = new System.Drawing.Size(425, 20);
            this.txtLogSQLInstance.TabIndex = 6;
            // 
            // lblLogSQLInstance
            // 
            this.lblLogSQLInstance.AutoSize = true;
            this.lblLogSQLInstance.Location = new System.Drawing.Point(92, 48);
            this.lblLogSQLInstance.Name = "lblLogSQLInstance";
            this.lblLogSQLInstance.Size = new System.Drawing.Size(51, 13);
            this.lblLogSQLInstance.TabIndex = 5;
            this.lblLogSQLInstance.Text = "Instance:";
            // 
            // txtLogSQLPort
            // 
            this.txtLogSQLPort.Enabled = false;
            this.txtLogSQLPort.Location = new System.Drawing.Point(43, 45);
            this.txtLogSQLPort.MaxLength = 5;
            this.txtLogSQLPort.Name = "txtLogSQLPort";
            this.txtLogSQLPort.Size = new System.Drawing.Size(43, 20);
            this.txtLogSQLPort.TabIndex = 4;
            this.txtLogSQLPort.Text = "1433";
            this.txtLogSQLPort.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            // 
            // lblLogSQLPort
            // 
            this.lblLogSQLPort.AutoSize = true;
            this.lblLogSQLPort.Location = new System.Drawing.Point(3, 48);
            this.lblLogSQLPort.Name = "lblLogSQLPort";
            this.lblLogSQLPort.Size = new System.Drawing.Size(29, 13);
            this.lblLogSQLPort.TabIndex = 3;
            this.lblLogSQLPort.Text = "Port:";
            // 
            // txtLogSQLServer
            // 
            this.txtLogSQLServer.Enabled = false;
            this.txtLogSQLServer.Location = new System.Drawing.Point(95, 19);
            this.txtLogSQLServer.Name = "txtLogSQLServer";
            this.txtLogSQLServer.Size = new System.Drawing.Size(679, 20);
            this.txtLogSQLServer.TabIndex = 2;
            // 
            // lblLogSQLServer
            // 
            this.lblLogSQLServer.AutoSize = true;
            this.lblLogSQLServer.Location = new System.Drawing.Point(3, 22);
            this.lblLogSQLServer.Name = "lblLogSQLServer";
            this.lblLogSQLServer.Size = new System.Drawing.Size(65, 13);
            this.lblLogSQLServer.TabIndex = 1;
            this.lblLogSQLServer.Text = "SQL Server:";
            // 
            // chkActivateLog
            // 
            this.chkActivateLog.AutoSize = true;
            this.chkActivateLog.Location = new System.Drawing.Point(6, 6);
            this.chkActivateLog.Name = "chkActivateLog";
            this.chkActivateLog.Size = new System.Drawing.Size(86, 17);
            this.chkActivateLog.TabIndex = 0;
            this.chkActivateLog.Text = "Activate Log";
            this.chkActivateLog.UseVisualStyleBackColor = true;
            // 
            // rdoLogBySQL
            // 
            this.rdoLogBySQL.AutoSize = true;
            this.rdoLogBySQL.Location = new System.Drawing.Point(6, 63);
            this.rdoLogBySQL.Name = "rdoLogBySQL";
            this.rdoLogBySQL.Size = new System.Drawing.Size(81, 17);
            this.rdoLogBySQL.TabIndex = 0;
            this.rdoLogBySQL.Tag = "SQL";
            this.rdoLogBySQL.Text = "Log by SQL";
            this.rdoLogBySQL.UseVisualStyleBackColor = true;
            // 
            // tltTips
            // 
            this.tltTips.AutoPopDelay = 5000;
            this.tltTips.InitialDelay = 100;
            this.tltTips.ReshowDelay = 100;
            this.tltTips.ShowAlways = true;
            // 
            // fbdOpen
            // 
            this.fbdOpen.RootFolder = Environment.SpecialFolder.MyComputer;
            // 
            // btnApplayAllChanges
            // 
            this.btnApplayAllChanges.Location = new System.Drawing.Point(15, 456);
            this.btnApplayAllChanges.Name = "btnApplayAllChanges";
            this.btnApplayAllChanges.Size = new System.Drawing.Size(227, 23);
            this.btnApplayAllChanges.TabIndex = 10000;
            this.btnApplayAllChanges.Text = "Apply All Changes";
            this.btnApplayAllChanges.UseVisualStyleBackColor = true;
            this.btnApplayAllChanges.Click += new System.EventHandler(this.btnApplayAllChanges_Click);
            // 
            // frmMain
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(827, 485);
            this.Controls.Add(this.btnApplayAllChanges);
            this.Controls.Add(this.tbcMain);
            this.Controls.Add(this.rdoDefaultLanguagePT);
            this.Controls.Add(this.rdoDefaultLanguageEN);
            this.Controls.Add(this.lblDefaultLanguage);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.KeyPreview = true;
            this.MaximizeBox = false;
            this.Name = "frmMain";
            this.Text = "Console: MireRex - SMTP Redirect";
            this.tbcMain.ResumeLayout(false);
            this.tabService.ResumeLayout(false);
            this.grbService.ResumeLayout(false);
            this.grbService.PerformLayout();
            this.grbRealSMTPServer.ResumeLayout(false);
            this.grbRealSMTPServer.PerformLayout();
            this.tabSenderPermission.ResumeLayout(false);
            this.tabSenderPermission.PerformLayout();
            this.grbPermissionAuthenticationByList.ResumeLayout(false);
            this.grbPermissionAuthenticationByList.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.lstPermissionAddedUsers)).EndInit();
            this.grbPermissionAuthenticationByDomain.ResumeLayout(false);
            this.grbPermissionAuthenticationByDomain.PerformLayout();
            this.tabDestinationPermission.ResumeLayout(false);
            this.tabDestinationPermission.PerformLayout();
            this.grbDestinationPermissionDeniedDomainList.ResumeLayout(false);
            this.grbDestinationPermissionDeniedDomainList.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.lstDestinationPermissionAddedDeniedDomains)).EndInit();
            this.grbDestinationPermissionAllwedDomainList.ResumeLayout(false);
            this.grbDestinationPermissionAllwedDomainList.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.lstDestinationPermissionAddedAllowedDomains)).EndInit();
            this.tabLog.ResumeLayout(false);
            this.tabLog.PerformLayout();
            this.grbLogXML.ResumeLayout(false);
            this.grbLogXML.PerformLayout();
            this.grbLogSQL.ResumeLayout(false);
            this.grbLogSQL.PerformLayout();
            this.grbLogSQLAuthenticationType.ResumeLayout(false);
            this.grbLogSQLAuthenticationType.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();

        }
    }
}
