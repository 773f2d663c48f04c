namespace MireRex.SMTPRedirect.ResportManager
{
    partial class frmMain
    {
        private System.ComponentModel.IContainer components = null;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(frmMain));
            this.grbFilter = new System.Windows.Forms.GroupBox();
            this.btnFilterHideShow = new System.Windows.Forms.Button();
            this.tabCtrlFilter = new System.Windows.Forms.TabControl();
            this.tabMessageProperties = new System.Windows.Forms.TabPage();
            this.grbValidationStatus = new System.Windows.Forms.GroupBox();
            this.chkValidationStatusMessageConsistencyFailed = new System.Windows.Forms.CheckBox();
            this.chkValidationStatusMessageConsistencySucceed = new System.Windows.Forms.CheckBox();
            this.chkValidationStatusDestinationAllowed = new System.Windows.Forms.CheckBox();
            this.chkValidationStatusDestinationDenied = new System.Windows.Forms.CheckBox();
            this.chkValidationStatusAuthenticationSucceed = new System.Windows.Forms.CheckBox();
            this.chkValidationStatusAuthenticationFailed = new System.Windows.Forms.CheckBox();
            this.grbPriority = new System.Windows.Forms.GroupBox();
            this.chkPriorityLow = new System.Windows.Forms.CheckBox();
            this.chkPriorityNormal = new System.Windows.Forms.CheckBox();
            this.chkPriorityHigh = new System.Windows.Forms.CheckBox();
            this.grbBodyType = new System.Windows.Forms.GroupBox();
            this.chkBodyTypeText = new System.Windows.Forms.CheckBox();
            this.chkBodyTypeHTML = new System.Windows.Forms.CheckBox();
            this.grbDate = new System.Windows.Forms.GroupBox();
            this.lblDatesEndMinute = new System.Windows.Forms.Label();
            this.lblDatesStartMinute = new System.Windows.Forms.Label();
            this.txtDatesEndHour = new System.Windows.Forms.TextBox();
            this.txtDatesStartHour = new System.Windows.Forms.TextBox();
            this.txtDatesEndDate = new System.Windows.Forms.TextBox();
            this.txtDatesStartDate = new System.Windows.Forms.TextBox();
            this.lblDatesEnd = new System.Windows.Forms.Label();
            this.lblDatesStart = new System.Windows.Forms.Label();
            this.tabNotifications = new System.Windows.Forms.TabPage();
            this.grbDeliveryNotification = new System.Windows.Forms.GroupBox();
            this.chkDeliveryNotificationNonRequested = new System.Windows.Forms.CheckBox();
            this.chkDeliveryNotificationRequested = new System.Windows.Forms.CheckBox();
            this.grbReadNotification = new System.Windows.Forms.GroupBox();
            this.chkReadNotificationNonRequested = new System.Windows.Forms.CheckBox();
            this.chkReadNotificationRequested = new System.Windows.Forms.CheckBox();
            this.tabOriginatingUsers = new System.Windows.Forms.TabPage();
            this.chkOriginatingUsersMarkAll = new System.Windows.Forms.CheckBox();
            this.chkListOrigitingUsers = new System.Windows.Forms.CheckedListBox();
            this.tabDestinationEMailDomains = new System.Windows.Forms.TabPage();
            this.lblDestinationAt = new System.Windows.Forms.Label();
            this.lblDestinationDomain = new System.Windows.Forms.Label();
            this.txtDestinationDomain = new System.Windows.Forms.TextBox();
            this.lstDestinationAddedDomains = new System.Windows.Forms.DataGridView();
            this.btnDestinationAddDomain = new System.Windows.Forms.Button();
            this.tltTips = new System.Windows.Forms.ToolTip(this.components);
            this.grbReportType = new System.Windows.Forms.GroupBox();
            this.btnGenerate = new System.Windows.Forms.Button();
            this.rdoByDestination = new System.Windows.Forms.RadioButton();
            this.rdoAnalytical = new System.Windows.Forms.RadioButton();
            this.rdoDescriptive = new System.Windows.Forms.RadioButton();
            this.crViewer = new CrystalDecisions.Windows.Forms.CrystalReportViewer();
            this.grbFilter.SuspendLayout();
            this.tabCtrlFilter.SuspendLayout();
            this.tabMessageProperties.SuspendLayout();
            this.grbValidationStatus.SuspendLayout();
            this.grbPriority.SuspendLayout();
            this.grbBodyType.SuspendLayout();
            this.grbDate.SuspendLayout();
            this.tabNotifications.SuspendLayout();
            this.grbDeliveryNotification.SuspendLayout();
            this.grbReadNotification.SuspendLayout();
            this.tabOriginatingUsers.SuspendLayout();
            this.tabDestinationEMailDomains.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.lstDestinationAddedDomains)).BeginInit();
            this.grbReportType.SuspendLayout();
            this.SuspendLayout();
            // 
            // grbFilter
            // 
            this.grbFilter.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.grbFilter.Controls.Add(this.btnFilterHideShow);
            this.grbFilter.Controls.Add(this.tabCtrlFilter);
            this.grbFilter.Location = new System.Drawing.Point(0, 2);
            this.grbFilter.Name = "grbFilter";
            this.grbFilter.Size = new System.Drawing.Size(719, 200);
            this.grbFilter.TabIndex = 0;
            this.grbFilter.TabStop = false;
            this.grbFilter.Text = "Filters:";
            // 
            // btnFilterHideShow
            // 
            this.btnFilterHideShow.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.btnFilterHideShow.Location = new System.Drawing.Point(6, 171);
            this.btnFilterHideShow.Name = "btnFilterHideShow";
            this.btnFilterHideShow.Size = new System.Drawing.Size(707, 23);
            this.btnFilterHideShow.TabIndex = 1;
            this.btnFilterHideShow.Text = "Hide Filters";
            this.btnFilterHideShow.UseVisualStyleBackColor = true;
            this.btnFilterHideShow.Click += new System.EventHandler(this.btnFilterHideShow_Click);
            // 
            // tabCtrlFilter
            // 
            this.tabCtrlFilter.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.tabCtrlFilter.Controls.Add(this.tabMessageProperties);
            this.tabCtrlFilter.Controls.Add(this.tabNotifications);
            this.tabCtrlFilter.Controls.Add(this.tabOriginatingUsers);
            this.tabCtrlFilter.Controls.Add(this.tabDestinationEMailDomains);
            this.tabCtrlFilter.Location = new System.Drawing.Point(6, 19);
            this.tabCtrlFilter.Name = "tabCtrlFilter";
            this.tabCtrlFilter.SelectedIndex = 0;
            this.tabCtrlFilter.Size = new System.Drawing.Size(707, 150);
            this.tabCtrlFilter.TabIndex = 0;
            // 
            // tabMessageProperties
            // 
            this.tabMessageProperties.Controls.Add(this.grbValidationStatus);
            this.tabMessageProperties.Controls.Add(this.grbPriority);
            this.tabMessageProperties.Controls.Add(this.grbBodyType);
            this.tabMessageProperties.Controls.Add(this.grbDate);
            this.tabMessageProperties.Location = new System.Drawing.Point(4, 22);
            this.tabMessageProperties.Name = "tabMessageProperties";
            this.tabMessageProperties.Padding = new System.Windows.Forms.Padding(3);
            this.tabMessageProperties.Size = new System.Drawing.Size(699, 124);
            this.tabMessageProperties.TabIndex = 0;
            this.tabMessageProperties.Text = "Message Properties";
            this.tabMessageProperties.UseVisualStyleBackColor = true;
            // 
            // grbValidationStatus
            // 
            this.grbValidationStatus.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.grbValidationStatus.Controls.Add(this.chkValidationStatusMessageConsistencyFailed);
            this.grbValidationStatus.Controls.Add(this.chkValidationStatusMessageConsistencySucceed);
            this.grbValidationStatus.Controls.Add(this.chkValidationStatusDestinationAllowed);
            this.grbValidationStatus.Controls.Add(this.chkValidationStatusDestinationDenied);
            this.grbValidationStatus.Controls.Add(this.chkValidationStatusAuthenticationSucceed);
            this.grbValidationStatus.Controls.Add(this.chkValidationStatusAuthenticationFailed);
            this.grbValidationStatus.Location = new System.Drawing.Point(290, 6);
            this.grbValidationStatus.Name = "grbValidationStatus";
            this.grbValidationStatus.Size = new System.Drawing.Size(403, 115);
            this.grbValidationStatus.TabIndex = 3;
            this.grbValidationStatus.TabStop = false;
            this.grbValidationStatus.Text = "Validation Status";
            // 
            // chkValidationStatusMessageConsistencyFailed
            // 
            this.chkValidationStatusMessageConsistencyFailed.AutoSize = true;
            this.chkValidationStatusMessageConsistencyFailed.Checked = true;
            this.chkValidationStatusMessageConsistencyFailed.CheckState = System.Windows.Forms.CheckState.Checked;
            this.chkValidationStatusMessageConsistencyFailed.Location = new System.Drawing.Point(6, 93);
            this.chkValidationStatusMessageConsistencyFailed.Name = "chkValidationStatusMessageConsistencyFailed";
            this.chkValidationStatusMessageConsistencyFailed.Size = new System.Drawing.Size(160, 17);
            this.chkValidationStatusMessageConsistencyFailed.TabIndex = 5;
            this.chkValidationStatusMessageConsistencyFailed.Text = "Message Consistency Failed";
            this.chkValidationStatusMessageConsistencyFailed.UseVisualStyleBackColor = true;
            // 
            // chkValidationStatusMessageConsistencySucceed
            // 
            this.chkValidationStatusMessageConsistencySucceed.AutoSize = true;
            this.chkValidationStatusMessageConsistencySucceed.Checked = true;
            this.chkValidationStatusMessageConsistencySucceed.CheckState = System.Windows.Forms.CheckState.Checked;
            this.chkValidationStatusMessageConsistencySucceed.Location = new System.Drawing.Point(6, 77);
            this.chkValidationStatusMessageConsistencySucceed.Name = "chkValidationStatusMessageConsistencySucceed";
            this.chkValidationStatusMessageConsistencySucceed.Size = new System.Drawing.Size(175, 17);
            this.chkValidationStatusMessageConsistencySucceed.TabIndex = 4;
            this.chkValidationStatusMessageConsistencySucceed.Text = "Message Consistency Succeed";
            this.chkValidationStatusMessageConsistencySucceed.UseVisualStyleBackColor = true;
            // 
            // chkValidationStatusDestinationAllowed
            // 
            this.chkValidationStatusDestinationAllowed.AutoSize = true;
            this.chkValidationStatusDestinationAllowed.Checked = true;
            this.chkValidationStatusDestinationAllowed.CheckState = System.Windows.Forms.CheckState.Checked;
            this.chkValidationStatusDestinationAllowed.Location = new System.Drawing.Point(6, 62);
            this.chkValidationStatusDestinationAllowed.Name = "chkValidationStatusDestinationAllowed";
            this.chkValidationStatusDestinationAllowed.Size = new System.Drawing.Size(119, 17);
            this.chkValidationStatusDestinationAllowed.TabIndex = 3;
            this.chkValidationStatusDestinationAllowed.Text = "Destination Allowed";
            this.chkValidationStatusDestinationAllowed.UseVisualStyleBackColor = true;
            // 
            // chkValidationStatusDestinationDenied
            // 
            this.chkValidationStatusDestinationDenied.AutoSize = true;
            this.chkValidationStatusDestinationDenied.Checked = true;
            this.chkValidationStatusDestinationDenied.CheckState = System.Windows.Forms.CheckState.Checked;
            this.chkValidationStatusDestinationDenied.Location = new System.Drawing.Point(6, 47);
            this.chkValidationStatusDestinationDenied.Name = "chkValidationStatusDestinationDenied";
            this.chkValidationStatusDestinationDenied.Size = new System.Drawing.Size(116, 17);
            this.chkValidationStatusDestinationDenied.TabIndex = 2;
            this.chkValidationStatusDestinationDenied.Text = "Destination Denied";
            this.chkValidationStatusDestinationDenied.UseVisualStyleBackColor = true;
            // 
            // chkValidationStatusAuthenticationSucceed
            // 
            this.chkValidationStatusAuthenticationSucceed.AutoSize = true;
            this.chkValidationStatusAuthenticationSucceed.Checked = true;
            this.chkValidationStatusAuthenticationSucceed.CheckState = System.Windows.Forms.CheckState.Checked;
            this.chkValidationStatusAuthenticationSucceed.Location = new System.Drawing.Point(6, 32);
            this.chkValidationStatusAuthenticationSucceed.Name = "chkValidationStatusAuthenticationSucceed";
            this.chkValidationStatusAuthenticationSucceed.Size = new System.Drawing.Size(140, 17);
            this.chkValidationStatusAuthenticationSucceed.TabIndex = 1;
            this.chkValidationStatusAuthenticationSucceed.Text = "Authentication Succeed";
            this.chkValidationStatusAuthenticationSucceed.UseVisualStyleBackColor = true;
            // 
            // chkValidationStatusAuthenticationFailed
            // 
            this.chkValidationStatusAuthenticationFailed.AutoSize = true;
            this.chkValidationStatusAuthenticationFailed.Checked = true;
            this.chkValidationStatusAuthenticationFailed.CheckState = System.Windows.Forms.CheckState.Checked;
            this.chkValidationStatusAuthenticationFailed.Location = new System.Drawing.Point(6, 17);
            this.chkValidationStatusAuthenticationFailed.Name = "chkValidationStatusAuthenticationFailed";
            this.chkValidationStatusAuthenticationFailed.Size = new System.Drawing.Size(125, 17);
            this.chkValidationStatusAuthenticationFailed.TabIndex = 0;
            this.chkValidationStatusAuthenticationFailed.Text = "Authentication Failed";
            this.chkValidationStatusAuthenticationFailed.UseVisualStyleBackColor = true;
            // 
            // grbPriority
            // 
            this.grbPriority.Controls.Add(this.chkPriorityLow);
            this.grbPriority.Controls.Add(this.chkPriorityNormal);
            this.grbPriority.Controls.Add(this.chkPriorityHigh);
            this.grbPriority.Location = new System.Drawing.Point(211, 6);
            this.grbPriority.Name = "grbPriority";
            this.grbPriority.Size = new System.Drawing.Size(73, 115);
            this.grbPriority.TabIndex = 2;
            this.grbPriority.TabStop = false;
            this.grbPriority.Text = "Priority";
            // 
            // chkPriorityLow
            // 
            this.chkPriorityLow.AutoSize = true;
            this.chkPriorityLow.Checked = true;
            this.chkPriorityLow.CheckState = System.Windows.Forms.CheckState.Checked;
            this.chkPriorityLow.Location = new System.Drawing.Point(6, 82);
            this.chkPriorityLow.Name = "chkPriorityLow";
            this.chkPriorityLow.Size = new System.Drawing.Size(46, 17);
            this.chkPriorityLow.TabIndex = 2;
            this.chkPriorityLow.Text = "Low";
            this.chkPriorityLow.UseVisualStyleBackColor = true;
            // 
            // chkPriorityNormal
            // 
            this.chkPriorityNormal.AutoSize = true;
            this.chkPriorityNormal.Checked = true;
            this.chkPriorityNormal.CheckState = System.Windows.Forms.CheckState.Checked;
            this.chkPriorityNormal.Location = new System.Drawing.Point(6, 53);
            this.chkPriorityNormal.Name = "chkPriorityNormal";
            this.chkPriorityNormal.Size = new System.Drawing.Size(59, 17);
            this.chkPriorityNormal.TabIndex = 1;
            this.chkPriorityNormal.Text = "Normal";
            this.chkPriorityNormal.UseVisualStyleBackColor = true;
            // 
            // chkPriorityHigh
            // 
            this.chkPriorityHigh.AutoSize = true;
            this.chkPriorityHigh.Checked = true;
            this.chkPriorityHigh.CheckState = System.Windows.Forms.CheckState.Checked;
            this.chkPriorityHigh.Location = new System.Drawing.Point(6, 24);
            this.chkPriorityHigh.Name = "chkPriorityHigh";
            this.chkPriorityHigh.Size = new System.Drawing.Size(48, 17);
            this.chkPriorityHigh.TabIndex = 0;
            this.chkPriorityHigh.Text = "High";
            this.chkPriorityHigh.UseVisualStyleBackColor = true;
            // 
            // grbBodyType
            // 
            this.grbBodyType.Controls.Add(this.chkBodyTypeText);
            this.grbBodyType.Controls.Add(this.chkBodyTypeHTML);
            this.grbBodyType.Location = new System.Drawing.Point(2, 79);
            this.grbBodyType.Name = "grbBodyType";
            this.grbBodyType.Size = new System.Drawing.Size(203, 42);
            this.grbBodyType.TabIndex = 1;
            this.grbBodyType.TabStop = false;
            this.grbBodyType.Text = "Body Types";
            // 
            // chkBodyTypeText
            // 
            this.chkBodyTypeText.AutoSize = true;
            this.chkBodyTypeText.Checked = true;
            this.chkBodyTypeText.CheckState = System.Windows.Forms.CheckState.Checked;
            this.chkBodyTypeText.Location = new System.Drawing.Point(145, 17);
            this.chkBodyTypeText.Name = "chkBodyTypeText";
            this.chkBodyTypeText.Size = new System.Drawing.Size(47, 17);
            this.chkBodyTypeText.TabIndex = 1;
            this.chkBodyTypeText.Text = "Text";
            this.chkBodyTypeText.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            this.chkBodyTypeText.UseVisualStyleBackColor = true;
            // 
            // chkBodyTypeHTML
            // 
            this.chkBodyTypeHTML.AutoSize = true;
            this.chkBodyTypeHTML.Checked = true;
            this.chkBodyTypeHTML.CheckState = System.Windows.Forms.CheckState.Checked;
            this.chkBodyTypeHTML.Location = new System.Drawing.Point(6, 17);
            this.chkBodyTypeHTML.Name = "chkBodyTypeHTML";
            this.chkBodyTypeHTML.Size = new System.Drawing.Size(56, 17);
            this.chkBodyTypeHTML.TabIndex = 0;
            this.chkBodyTypeHTML.Text = "HTML";
            this.chkBodyTypeHTML.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            this.chkBodyTypeHTML.UseVisualStyleBackColor = true;
            // 
            // grbDate
            // 
            this.grbDate.Controls.Add(this.lblDatesEndMinute);
            this.grbDate.Controls.Add(this.lblDatesStartMinute);
            this.grbDate.Controls.Add(this.txtDatesEndHour);
            this.grbDate.Controls.Add(this.txtDatesStartHour);
            this.grbDate.Controls.Add(this.txtDatesEndDate);
            this.grbDate.Controls.Add(this.txtDatesStartDate);
            this.grbDate.Controls.Add(this.lblDatesEnd);
            this.grbDate.Controls.Add(this.lblDatesStart);
            this.grbDate.Location = new System.Drawing.Point(2, 3);
            this.grbDate.Name = "grbDate";
            this.grbDate.Size = new System.Drawing.Size(203, 70);
            this.grbDate.TabIndex = 0;
            this.grbDate.TabStop = false;
            this.grbDate.Text = "Dates";
            // 
            // lblDatesEndMinute
            // 
            this.lblDatesEndMinute.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.lblDatesEndMinute.AutoSize = true;
            this.lblDatesEndMinute.Location = new System.Drawing.Point(165, 46);
            this.lblDatesEndMinute.Name = "lblDatesEndMinute";
            this.lblDatesEndMinute.Size = new System.Drawing.Size(34, 13);
            this.lblDatesEndMinute.TabIndex = 7;
            this.lblDatesEndMinute.Text = "59:59";
            // 
            // lblDatesStartMinute
            // 
            this.lblDatesStartMinute.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.lblDatesStartMinute.AutoSize = true;
            this.lblDatesStartMinute.Location = new System.Drawing.Point(165, 20);
            this.lblDatesStartMinute.Name = "lblDatesStartMinute";
            this.lblDatesStartMinute.Size = new System.Drawing.Size(34, 13);
            this.lblDatesStartMinute.TabIndex = 3;
            this.lblDatesStartMinute.Text = "00:00";
            // 
            // txtDatesEndHour
            // 
            this.txtDatesEndHour.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.txtDatesEndHour.Location = new System.Drawing.Point(138, 43);
            this.txtDatesEndHour.MaxLength = 2;
            this.txtDatesEndHour.Name = "txtDatesEndHour";
            this.txtDatesEndHour.Size = new System.Drawing.Size(21, 20);
            this.txtDatesEndHour.TabIndex = 6;
            this.txtDatesEndHour.Text = "23";
            this.txtDatesEndHour.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            // 
            // txtDatesStartHour
            // 
            this.txtDatesStartHour.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.txtDatesStartHour.Location = new System.Drawing.Point(138, 17);
            this.txtDatesStartHour.MaxLength = 2;
            this.txtDatesStartHour.Name = "txtDatesStartHour";
            this.txtDatesStartHour.Size = new System.Drawing.Size(21, 20);
            this.txtDatesStartHour.TabIndex = 2;
            this.txtDatesStartHour.Text = "00";
            this.txtDatesStartHour.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            // 
            // txtDatesEndDate
            // 
            this.txtDatesEndDate.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.txtDatesEndDate.Location = new System.Drawing.Point(57, 43);
            this.txtDatesEndDate.MaxLength = 10;
            this.txtDatesEndDate.Name = "txtDatesEndDate";
            this.txtDatesEndDate.Size = new System.Drawing.Size(72, 20);
            this.txtDatesEndDate.TabIndex = 5;
            this.txtDatesEndDate.Text = "10/10/2014";
            this.txtDatesEndDate.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            // 
            // txtDatesStartDate
            // 
            this.txtDatesStartDate.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.txtDatesStartDate.Location = new System.Drawing.Point(57, 17);
            this.txtDatesStartDate.MaxLength = 10;
            this.txtDatesStartDate.Name = "txtDatesStartDate";
            this.txtDatesStartDate.Size = new System.Drawing.Size(72, 20);
            this.txtDatesStartDate.TabIndex = 1;
            this.txtDatesStartDate.Text = "10/10/2014";
            this.txtDatesStartDate.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            // 
            // lblDatesEnd
            // 
            this.lblDatesEnd.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.lblDatesEnd.AutoSize = true;
            this.lblDatesEnd.Location = new System.Drawing.Point(6, 46);
            this.lblDatesEnd.Name = "lblDatesEnd";
            this.lblDatesEnd.Size = new System.Drawing.Size(29, 13);
            this.lblDatesEnd.TabIndex = 4;
            this.lblDatesEnd.Text = "End:";
            // 
            // lblDatesStart
            // 
            this.lblDatesStart.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.lblDatesStart.AutoSize = true;
            this.lblDatesStart.Location = new System.Drawing.Point(6, 20);
            this.lblDatesStart.Name = "lblDatesStart";
            this.lblDatesStart.Size = new System.Drawing.Size(32, 13);
            this.lblDatesStart.TabIndex = 0;
            this.lblDatesStart.Text = "Start:";
            // 
            // tabNotifications
            // 
            this.tabNotifications.Controls.Add(this.grbDeliveryNotification);
            this.tabNotifications.Controls.Add(this.grbReadNotification);
            this.tabNotifications.Location = new System.Drawing.Point(4, 22);
            this.tabNotifications.Name = "tabNotifications";
            this.tabNotifications.Padding = new System.Windows.Forms.Padding(3);
            this.tabNotifications.Size = new System.Drawing.Size(699, 124);
            this.tabNotifications.TabIndex = 3;
            this.tabNotifications.Text = "Notifications";
            this.tabNotifications.UseVisualStyleBackColor = true;
            // 
            // grbDeliveryNotification
            // 
            this.grbDeliveryNotification.Controls.Add(this.chkDeliveryNotificationNonRequested);
            this.grbDeliveryNotification.Controls.Add(this.chkDeliveryNotificationRequested);
            this.grbDeliveryNotification.Location = new System.Drawing.Point(150, 6);
            this.grbDeliveryNotification.Name = "grbDeliveryNotification";
            this.grbDeliveryNotification.Size = new System.Drawing.Size(142, 115);
            this.grbDeliveryNotification.TabIndex = 6;
            this.grbDeliveryNotification.TabStop = false;
            this.grbDeliveryNotification.Text = "Delivery Notification";
            // 
            // chkDeliveryNotificationNonRequested
            // 
            this.chkDeliveryNotificationNonRequested.AutoSize = true;
            this.chkDeliveryNotificationNonRequested.Checked = true;
            this.chkDeliveryNotificationNonRequested.CheckState = System.Windows.Forms.CheckState.Checked;
            this.chkDeliveryNotificationNonRequested.Location = new System.Drawing.Point(6, 75);
            this.chkDeliveryNotificationNonRequested.Name = "chkDeliveryNotificationNonRequested";
            this.chkDeliveryNotificationNonRequested.Size = new System.Drawing.Size(101, 17);
            this.chkDeliveryNotificationNonRequested.TabIndex = 1;
            this.chkDeliveryNotificationNonRequested.Text = "Non-Requested";
            this.chkDeliveryNotificationNonRequested.UseVisualStyleBackColor = true;
            // 
            // chkDeliveryNotificationRequested
            // 
            this.chkDeliveryNotificationRequested.AutoSize = true;
            this.chkDeliveryNotificationRequested.Checked = true;
            this.chkDeliveryNotificationRequested.CheckState = System.Windows.Forms.CheckState.Checked;
            this.chkDeliveryNotificationRequested.Location = new System.Drawing.Point(6, 38);
            this.chkDeliveryNotificationRequested.Name = "chkDeliveryNotificationRequested";
            this.chkDeliveryNotificationRequested.Size = new System.Drawing.Size(78, 17);
            this.chkDeliveryNotificationRequested.TabIndex = 0;
            this.chkDeliveryNotificationRequested.Text = "Requested";
            this.chkDeliveryNotificationRequested.UseVisualStyleBackColor = true;
            // 
            // grbReadNotification
            // 
            this.grbReadNotification.Controls.Add(this.chkReadNotificationNonRequested);
            this.grbReadNotification.Controls.Add(this.chkReadNotificationRequested);
            this.grbReadNotification.Location = new System.Drawing.Point(2, 3);
            this.grbReadNotification.Name = "grbReadNotification";
            this.grbReadNotification.Size = new System.Drawing.Size(142, 115);
            this.grbReadNotification.TabIndex = 5;
            this.grbReadNotification.TabStop = false;
            this.grbReadNotification.Text = "Read Notification";
            // 
            // chkReadNotificationNonRequested
            // 
            this.chkReadNotificationNonRequested.AutoSize = true;
            this.chkReadNotificationNonRequested.Checked = true;
            this.chkReadNotificationNonRequested.CheckState = System.Windows.Forms.CheckState.Checked;
            this.chkReadNotificationNonRequested.Location = new System.Drawing.Point(6, 75);
            this.chkReadNotificationNonRequested.Name = "chkReadNotificationNonRequested";
            this.chkReadNotificationNonRequested.Size = new System.Drawing.Size(101, 17);
            this.chkReadNotificationNonRequested.TabIndex = 1;
            this.chkReadNotificationNonRequested.Text = "Non-Requested";
            this.chkReadNotificationNonRequested.UseVisualStyleBackColor = true;
            // 
            // chkReadNotificationRequested
            // 
            this.chkReadNotificationRequested.AutoSize = true;
            this.chkReadNotificationRequested.Checked = true;
            this.chkReadNotificationRequested.CheckState = System.Windows.Forms.CheckState.Checked;
            this.chkReadNotificationRequested.Location = new System.Drawing.Point(6, 38);
            this.chkReadNotificationRequested.Name = "chkReadNotificationRequested";
            this.chkReadNotificationRequested.Size = new System.Drawing.Size(78, 17);
            this.chkReadNotificationRequested.TabIndex = 0;
            this.chkReadNotificationRequested.Text = "Requested";
            this.chkReadNotificationRequested.UseVisualStyleBackColor = true;
            // 
            // tabOriginatingUsers
            // 
            this.tabOriginatingUsers.Controls.Add(this.chkOriginatingUsersMarkAll);
            this.tabOriginatingUsers.Controls.Add(this.chkListOrigitingUsers);
            this.tabOriginatingUsers.Location = new System.Drawing.Point(4, 22);
            this.tabOriginatingUsers.Name = "tabOriginatingUsers";
            this.tabOriginatingUsers.Padding = new System.Windows.Forms.Padding(3);
            this.tabOriginatingUsers.Size = new System.Drawing.Size(699, 124);
            this.tabOriginatingUsers.TabIndex = 1;
            this.tabOriginatingUsers.Text = "Originating Users";
            this.tabOriginatingUsers.UseVisualStyleBackColor = true;
            // 
            // chkOriginatingUsersMarkAll
            // 
            this.chkOriginatingUsersMarkAll.AutoSize = true;
            this.chkOriginatingUsersMarkAll.Checked = true;
            this.chkOriginatingUsersMarkAll.CheckState = System.Windows.Forms.CheckState.Checked;
            this.chkOriginatingUsersMarkAll.Location = new System.Drawing.Point(6, 6);
            this.chkOriginatingUsersMarkAll.Name = "chkOriginatingUsersMarkAll";
            this.chkOriginatingUsersMarkAll.Size = new System.Drawing.Size(64, 17);
            this.chkOriginatingUsersMarkAll.TabIndex = 1;
            this.chkOriginatingUsersMarkAll.Text = "Mark All";
            this.chkOriginatingUsersMarkAll.UseVisualStyleBackColor = true;
            this.chkOriginatingUsersMarkAll.CheckedChanged += new System.EventHandler(this.chkOriginatingUsersMarkAll_CheckedChanged);
            // 
            // chkListOrigitingUsers
            // 
            this.chkListOrigitingUsers.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.chkListOrigitingUsers.FormattingEnabled = true;
            this.chkListOrigitingUsers.Location = new System.Drawing.Point(6, 24);
            this.chkListOrigitingUsers.Name = "chkListOrigitingUsers";
            this.chkListOrigitingUsers.Size = new System.Drawing.Size(687, 94);
            this.chkListOrigitingUsers.TabIndex = 0;
            // 
            // tabDestinationEMailDomains
            // 
            this.tabDestinationEMailDomains.Controls.Add(this.lblDestinationAt);
            this.tabDestinationEMailDomains.Controls.Add(this.lblDestinationDomain);
            this.tabDestinationEMailDomains.Controls.Add(this.txtDestinationDomain);
            this.tabDestinationEMailDomains.Controls.Add(this.lstDestinationAddedDomains);
            this.tabDestinationEMailDomains.Controls.Add(this.btnDestinationAddDomain);
            this.tabDestinationEMailDomains.Location = new System.Drawing.Point(4, 22);
            this.tabDestinationEMailDomains.Name = "tabDestinationEMailDomains";
            this.tabDestinationEMailDomains.Padding = new System.Windows.Forms.Padding(3);
            this.tabDestinationEMailDomains.Size = new System.Drawing.Size(699, 124);
            this.tabDestinationEMailDomains.TabIndex = 2;
            this.tabDestinationEMailDomains.Text = "Destination E-Mail Domains";
            this.tabDestinationEMailDomains.UseVisualStyleBackColor = true;
            // 
            // lblDestinationAt
            // 
            this.lblDestinationAt.AutoSize = true;
            this.lblDestinationAt.Location = new System.Drawing.Point(70, 10);
            this.lblDestinationAt.Name = "lblDestinationAt";
            this.lblDestinationAt.Size = new System.Drawing.Size(18, 13);
            this.lblDestinationAt.TabIndex = 10;
            this.lblDestinationAt.Text = "@";
            // 
            // lblDestinationDomain
            // 
            this.lblDestinationDomain.AutoSize = true;
            this.lblDestinationDomain.Location = new System.Drawing.Point(6, 11);
            this.lblDestinationDomain.Name = "lblDestinationDomain";
            this.lblDestinationDomain.Size = new System.Drawing.Size(46, 13);
            this.lblDestinationDomain.TabIndex = 6;
            this.lblDestinationDomain.Text = "Domain:";
            // 
            // txtDestinationDomain
            // 
            this.txtDestinationDomain.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.txtDestinationDomain.AutoCompleteMode = System.Windows.Forms.AutoCompleteMode.Suggest;
            this.txtDestinationDomain.AutoCompleteSource = System.Windows.Forms.AutoCompleteSource.HistoryList;
            this.txtDestinationDomain.Location = new System.Drawing.Point(94, 8);
            this.txtDestinationDomain.Name = "txtDestinationDomain";
            this.txtDestinationDomain.Size = new System.Drawing.Size(452, 20);
            this.txtDestinationDomain.TabIndex = 7;
            // 
            // lstDestinationAddedDomains
            // 
            this.lstDestinationAddedDomains.AllowUserToAddRows = false;
            this.lstDestinationAddedDomains.AllowUserToDeleteRows = false;
            this.lstDestinationAddedDomains.AllowUserToResizeColumns = false;
            this.lstDestinationAddedDomains.AllowUserToResizeRows = false;
            this.lstDestinationAddedDomains.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.lstDestinationAddedDomains.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.lstDestinationAddedDomains.ColumnHeadersVisible = false;
            this.lstDestinationAddedDomains.Location = new System.Drawing.Point(6, 38);
            this.lstDestinationAddedDomains.Name = "lstDestinationAddedDomains";
            this.lstDestinationAddedDomains.RowHeadersVisible = false;
            this.lstDestinationAddedDomains.Size = new System.Drawing.Size(687, 80);
            this.lstDestinationAddedDomains.TabIndex = 9;
            this.lstDestinationAddedDomains.CellContentClick += new System.Windows.Forms.DataGridViewCellEventHandler(this.lstDestinationAddedDomains_CellContentClick);
            // 
            // btnDestinationAddDomain
            // 
            this.btnDestinationAddDomain.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.btnDestinationAddDomain.Location = new System.Drawing.Point(552, 6);
            this.btnDestinationAddDomain.Name = "btnDestinationAddDomain";
            this.btnDestinationAddDomain.Size = new System.Drawing.Size(141, 23);
            this.btnDestinationAddDomain.TabIndex = 8;
            this.btnDestinationAddDomain.Text = "Add Domain";
            this.btnDestinationAddDomain.UseVisualStyleBackColor = true;
            this.btnDestinationAddDomain.Click += new System.EventHandler(this.btnDestinationAddDomain_Click);
            // 
            // tltTips
            // 
            this.tltTips.ShowAlways = true;
            // 
            // grbReportType
            // 
            this.grbReportType.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.grbReportType.Controls.Add(this.btnGenerate);
            this.grbReportType.Controls.Add(this.rdoByDestination);
            this.grbReportType.Controls.Add(this.rdoAnalytical);
            this.grbReportType.Controls.Add(this.rdoDescriptive);
            this.grbReportType.Location = new System.Drawing.Point(0, 203);
            this.grbReportType.Name = "grbReportType";
            this.grbReportType.Size = new System.Drawing.Size(719, 44);
            this.grbReportType.TabIndex = 1;
            this.grbReportType.TabStop = false;
            this.grbReportType.Text = "Report Type";
            // 
            // btnGenerate
            // 
            this.btnGenerate.Location = new System.Drawing.Point(638, 13);
            this.btnGenerate.Name = "btnGenerate";
            this.btnGenerate.Size = new System.Drawing.Size(75, 23);
            this.btnGenerate.TabIndex = 4;
            this.btnGenerate.Text = "Generate";
            this.btnGenerate.UseVisualStyleBackColor = true;
            this.btnGenerate.Click += new System.EventHandler(this.btnGenerate_Click);
            // 
            // rdoByDestination
            // 
            this.rdoByDestination.AutoSize = true;
            this.rdoByDestination.Location = new System.Drawing.Point(198, 19);
            this.rdoByDestination.Name = "rdoByDestination";
            this.rdoByDestination.Size = new System.Drawing.Size(93, 17);
            this.rdoByDestination.TabIndex = 2;
            this.rdoByDestination.Text = "By Destination";
            this.rdoByDestination.UseVisualStyleBackColor = true;
            // 
            // rdoAnalytical
            // 
            this.rdoAnalytical.AutoSize = true;
            this.rdoAnalytical.Location = new System.Drawing.Point(109, 19);
            this.rdoAnalytical.Name = "rdoAnalytical";
            this.rdoAnalytical.Size = new System.Drawing.Size(70, 17);
            this.rdoAnalytical.TabIndex = 1;
            this.rdoAnalytical.Text = "Analytical";
            this.rdoAnalytical.UseVisualStyleBackColor = true;
            // 
            // rdoDescriptive
            // 
            this.rdoDescriptive.AutoSize = true;
            this.rdoDescriptive.Checked = true;
            this.rdoDescriptive.Location = new System.Drawing.Point(12, 19);
            this.rdoDescriptive.Name = "rdoDescriptive";
            this.rdoDescriptive.Size = new System.Drawing.Size(78, 17);
            this.rdoDescriptive.TabIndex = 0;
            this.rdoDescriptive.TabStop = true;
            this.rdoDescriptive.Text = "Descriptive";
            this.rdoDescriptive.UseVisualStyleBackColor = true;
            // 
            // crViewer
            // 
            this.crViewer.ActiveViewIndex = -1;
            this.crViewer.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.crViewer.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.crViewer.Cursor = System.Windows.Forms.Cursors.Default;
            this.crViewer.Location = new System.Drawing.Point(0, 253);
            this.crViewer.MinimumSize = new System.Drawing.Size(719, 441);
            this.crViewer.Name = "crViewer";
            this.crViewer.SelectionFormula = "";
            this.crViewer.ShowCloseButton = false;
            this.crViewer.ShowGroupTreeButton = false;
            this.crViewer.ShowParameterPanelButton = false;
            this.crViewer.ShowRefreshButton = false;
            this.crViewer.Size = new System.Drawing.Size(719, 441);
            this.crViewer.TabIndex = 2;
            this.crViewer.ToolPanelView = CrystalDecisions.Windows.Forms.ToolPanelViewType.None;
            this.crViewer.ViewTimeSelectionFormula = "";
            // 
            // frmMain
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(730, 696);
            this.Controls.Add(this.crViewer);
            this.Controls.Add(this.grbReportType);
            this.Controls.Add(this.grbFilter);
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.MinimumSize = new System.Drawing.Size(738, 723);
            this.Name = "frmMain";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "MireRex - SMTP Redirect - Report Manager";
            this.Load += new System.EventHandler(this.frmMain_Load);
            this.grbFilter.ResumeLayout(false);
            this.tabCtrlFilter.ResumeLayout(false);
            this.tabMessageProperties.ResumeLayout(false);
            this.grbValidationStatus.ResumeLayout(false);
            this.grbValidationStatus.PerformLayout();
            this.grbPriority.ResumeLayout(false);
            this.grbPriority.PerformLayout();
            this.grbBodyType.ResumeLayout(false);
            this.grbBodyType.PerformLayout();
            this.grbDate.ResumeLayout(false);
            this.grbDate.PerformLayout();
            this.tabNotifications.ResumeLayout(false);
            this.grbDeliveryNotification.ResumeLayout(false);
            this.grbDeliveryNotification.PerformLayout();
            this.grbReadNotification.ResumeLayout(false);
            this.grbReadNotification.PerformLayout();
            this.tabOriginatingUsers.ResumeLayout(false);
            this.tabOriginatingUsers.PerformLayout();
            this.tabDestinationEMailDomains.ResumeLayout(false);
            this.tabDestinationEMailDomains.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.lstDestinationAddedDomains)).EndInit();
            this.grbReportType.ResumeLayout(false);
            this.grbReportType.PerformLayout();
            this.ResumeLayout(false);

        }

        #endregion

        private System.Windows.Forms.GroupBox grbFilter;
        private System.Windows.Forms.TabControl tabCtrlFilter;
        private System.Windows.Forms.TabPage tabMessageProperties;
        private System.Windows.Forms.GroupBox grbDate;
        private System.Windows.Forms.Label lblDatesEndMinute;
        private System.Windows.Forms.Label lblDatesStartMinute;
        private System.Windows.Forms.TextBox txtDatesEndHour;
        private System.Windows.Forms.TextBox txtDatesStartHour;
        private System.Windows.Forms.TextBox txtDatesEndDate;
        private System.Windows.Forms.TextBox txtDatesStartDate;
        private System.Windows.Forms.Label lblDatesEnd;
        private System.Windows.Forms.Label lblDatesStart;
        private System.Windows.Forms.TabPage tabOriginatingUsers;
        private System.Windows.Forms.GroupBox grbBodyType;
        private System.Windows.Forms.CheckBox chkBodyTypeText;
        private System.Windows.Forms.CheckBox chkBodyTypeHTML;
        private System.Windows.Forms.GroupBox grbPriority;
        private System.Windows.Forms.CheckBox chkPriorityLow;
        private System.Windows.Forms.CheckBox chkPriorityNormal;
        private System.Windows.Forms.CheckBox chkPriorityHigh;
        private System.Windows.Forms.GroupBox grbValidationStatus;
        private System.Windows.Forms.CheckBox chkValidationStatusAuthenticationSucceed;
        private System.Windows.Forms.CheckBox chkValidationStatusAuthenticationFailed;
        private System.Windows.Forms.CheckBox chkValidationStatusDestinationAllowed;
        private System.Windows.Forms.CheckBox chkValidationStatusDestinationDenied;
        private System.Windows.Forms.CheckBox chkValidationStatusMessageConsistencySucceed;
        private System.Windows.Forms.CheckBox chkValidationStatusMessageConsistencyFailed;
        private System.Windows.Forms.CheckedListBox chkListOrigitingUsers;
        private System.Windows.Forms.TabPage tabDestinationEMailDomains;
        private System.Windows.Forms.Label lblDestinationAt;
        private System.Windows.Forms.Label lblDestinationDomain;
        private System.Windows.Forms.TextBox txtDestinationDomain;
        private System.Windows.Forms.DataGridView lstDestinationAddedDomains;
        private System.Windows.Forms.Button btnDestinationAddDomain;
        private System.Windows.Forms.TabPage tabNotifications;
        private System.Windows.Forms.GroupBox grbDeliveryNotification;
        private System.Windows.Forms.CheckBox chkDeliveryNotificationNonRequested;
        private System.Windows.Forms.CheckBox chkDeliveryNotificationRequested;
        private System.Windows.Forms.GroupBox grbReadNotification;
        private System.Windows.Forms.CheckBox chkReadNotificationNonRequested;
        private System.Windows.Forms.CheckBox chkReadNotificationRequested;
        private System.Windows.Forms.Button btnFilterHideShow;
        private System.Windows.Forms.ToolTip tltTips;
        private System.Windows.Forms.GroupBox grbReportType;
        private System.Windows.Forms.Button btnGenerate;
        private System.Windows.Forms.RadioButton rdoByDestination;
        private System.Windows.Forms.RadioButton rdoAnalytical;
        private System.Windows.Forms.RadioButton rdoDescriptive;
        private CrystalDecisions.Windows.Forms.CrystalReportViewer crViewer;
        private System.Windows.Forms.CheckBox chkOriginatingUsersMarkAll;
    }
}
