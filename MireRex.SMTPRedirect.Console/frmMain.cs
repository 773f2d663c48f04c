/*
 * Declares the controls of a Windows Forms window and releases its resources when the form is
 * disposed. The fields are grouped by tab page: service settings, sender permission, destination
 * permission and logging. Each is only declared here; none is created or wired up in this code.
 * Dispose releases the shared component container first and then hands off to the base Form.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;
using System.Data.SqlClient;

namespace MireRex.SMTPRedirect.Console
{
    public partial class frmMain : Form
    {
        private Label lblDefaultLanguage;
        private RadioButton rdoDefaultLanguageEN;
        private RadioButton rdoDefaultLanguagePT;
        /// <summary>
        /// Tab control and pages; the fields that follow are declared roughly in the same order as
        /// these pages.
        /// </summary>
        private TabControl tbcMain;
        private TabPage tabService;
        private TabPage tabSenderPermission;
        private TabPage tabLog;
        /// <summary>
        /// Settings for the outgoing SMTP server: host, port, user, password, SSL flag and sender,
        /// plus a test address and test button.
        /// </summary>
        private GroupBox grbRealSMTPServer;
        private TextBox txtSMTPServer;
        private Label lblSMTPServer;
        private ToolTip tltTips;
        private TextBox txtSMTPPort;
        private Label lblSMTPPort;
        private TextBox txtSMTPUser;
        private Label lblSMTPUser;
        private CheckBox chkSSL;
        private TextBox txtSMTPPassword;
        private Label lblSMTPPassword;
        private Button btnTestRealMail;
        private TextBox txtEMailTestAddess;
        private Button btnServiceApplyChanges;
        private Label lblRealSMTPSendTestTo;
        private TextBox txtEMailSender;
        private Label lblEMailSender;
        private GroupBox grbService;
        private CheckBox chkAutReloadServiceConfiguration;
        private Label lblAutoReloadServiceEvery;
        private TextBox txtAutoReloadServiceEvery;
        private ComboBox cboReloadInterval;
        private CheckBox chkActivateSenderControl;
        /// <summary>
        /// These two radio buttons offer the alternatives for sender checking, backed by the
        /// domain-name box and the user-list grid declared below.
        /// </summary>
        private RadioButton rdoAllowOnlyDomainUsers;
        private RadioButton rdoAllowUsersList;
        private Label lblPermissionDomainName;
        private TextBox txtPermissionDomainName;
        private Label lblPermissionTestUser;
        private Button btnPermissionTestDomainLogin;
        private TextBox txtPermissionTestUser;
        private Button btnPermissionAddUserLogin;
        private TextBox txtPermissionUserLogin;
        private Label lblPermissionUserLogin;
        private DataGridView lstPermissionAddedUsers;
        private Button btnPermissionApplyChanges;
        private GroupBox grbPermissionAuthenticationByDomain;
        private CheckBox chkActivateLog;
        private GroupBox grbPermissionAuthenticationByList;
        private GroupBox grbLogSQL;
        /// <summary>
        /// Log target choice: rdoLogBySQL goes with the SQL connection fields that follow, and
        /// rdoLogByXML goes with the path field further down.
        /// </summary>
        private RadioButton rdoLogBySQL;
        private Label lblLogSQLServer;
        private TextBox txtLogSQLServer;
        private TextBox txtLogSQLPort;
        private Label lblLogSQLPort;
        private Label lblLogSQLInstance;
        private TextBox txtLogSQLInstance;
        private CheckBox chkLogSaveAttachments;
        private TextBox txtLogSQLDatabase;
        private Label lblLogSQLDatabase;
        private GroupBox grbLogSQLAuthenticationType;        
        private RadioButton rdoLogSQLAuthenticationBySQL;
        private RadioButton rdoLogSQLAuthenticationByWindows;
        private Label lblLogSQLLogin;
        private TextBox txtLogSQLLogin;
        private TextBox txtLogSQLLoginPassword;
        private Label lblLogSQLLoginPassword;
        private Button btnLogTestSQLConfiguration;
        private Button btnLogCreateDatabase;
        private Label lblLogDatabaseCreation;
        /// <summary>
        /// Progress bar and label declared beside the database-creation button.
        /// </summary>
        private ProgressBar pgbLogDatabaseCreation;        
        private GroupBox grbLogXML;        
        private TextBox txtLogXMLPath;
        private Label lblLogXMLPath;
        private RadioButton rdoLogByXML;        
        private Button btnLogXMLFind;
        /// <summary>
        /// Folder picker dialog, declared next to the XML log path box and its find button.
        /// </summary>
        private FolderBrowserDialog fbdOpen;
        private Button btnLogApplyChanges;
        private TabPage tabDestinationPermission;
        /// <summary>
        /// Destination rules keep separate allowed and denied domain lists, each with its own
        /// enable checkbox, entry box, add button and grid.
        /// </summary>
        private CheckBox chkActivateDestinationControl;
        private CheckBox chkActivateDestinationPermissionAllowedDomainList;
        private GroupBox grbDestinationPermissionDeniedDomainList;
        private Label lblDestinationPermissionDemiedAt;
        private Label lblDestinationPermissionDeniedDomain;
        private TextBox txtDestinationPermissionDeniedDomain;
        private DataGridView lstDestinationPermissionAddedDeniedDomains;
        private Button btnDestinationPermissionAddDeniedDomain;        
        private CheckBox chkActivateDestinationPermissionDeniedDomainList;
        private GroupBox grbDestinationPermissionAllwedDomainList;
        private Label lblDestinationPermissionAllowedAt;        
        private Label lblDestinationPermissionAllowedDomain;
        private TextBox txtDestinationPermissionAllowedDomain;
        private DataGridView lstDestinationPermissionAddedAllowedDomains;
        private Button btnDestinationPermissionAddAllwedDomain;        
        private Button btnDestinationPermissionApplyChanges;        
        private Button btnApplayAllChanges;
        private TextBox txtServiceListeningPort;
        private Label lblServiceListeningPort;

                

        /// <summary>
        /// Container for non-control components; Dispose releases whatever it holds.
        /// </summary>
        private System.ComponentModel.IContainer components;

        /// <summary>
        /// Standard dispose pattern: disposing is true for an explicit Dispose call and false
        /// during finalization.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            // Managed components are released only on an explicit dispose, because a finalizer
            // must not touch other managed objects. The null check skips the container if it was
            // never created.
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            // Runs last so the base Form can release its own handle and child controls after the
            // container is gone.
            base.Dispose(disposing);
        }
    }
}
