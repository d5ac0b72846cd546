/*
 * Runs the database create or upgrade wizard. The form collects host, database name, engine type
 * and credentials, then loads plug-in modules and runs them one by one on a BackgroundWorker
 * against a shared pair of ODBC connections. It starts with the input panel showing and swaps to
 * the progress panel, which overlays the same area, when a run begins. A settings object loaded by
 * reflection pre-fills the inputs. During a run, the public properties expose the connections, the
 * transaction and the current module. The transaction is committed only after every module returns
 * true; otherwise the finally block of Run rolls it back and closes both connections.
 */
using System;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Reflection;
using System.Resources;
using System.Windows.Forms;
using System.Diagnostics;
using System.Threading;
using System.Drawing.Imaging;

using System.Data.Odbc;

namespace CreateDB
{
	/// <summary>
	/// Represents the main module-process form.
	/// </summary>
	internal class FormMain : System.Windows.Forms.Form
	{
		/// <summary>
		/// Win32 window-class style CS_NOCLOSE (0x200), OR'd into the class style by the
		/// CreateParams override to disable the caption close button.
		/// </summary>
		private const int CP_NOCLOSE_BUTTON = 512;

		#region Windows Form Designer generated code
		
        /// <summary>
        /// When disposing, releases designer-owned components before the base form's own cleanup.
        /// </summary>
        protected override void Dispose( bool disposing )
        {
            if( disposing && (components != null) )
                components.Dispose();
            base.Dispose( disposing );
        }

		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.IContainer components;

		private System.Windows.Forms.Panel pnlInput;
		private System.Windows.Forms.Label lblWelcome;
		private System.Windows.Forms.Label lblWelcomeDesc;
		private System.Windows.Forms.GroupBox grpLogonInfo;
		private System.Windows.Forms.GroupBox grpDBInfo;
		private System.Windows.Forms.Button btnCancel;
		private System.Windows.Forms.Button btnUpgrade;
		private System.Windows.Forms.Button btnCreate;
		private System.Windows.Forms.Label lblLogonInfo;
		private System.Windows.Forms.Label lblDBInfo;
		private System.Windows.Forms.Label lblPass;
		private System.Windows.Forms.Label lblUser;
		private System.Windows.Forms.Label lblDBType;
		private System.Windows.Forms.Label lblDBName;
		private System.Windows.Forms.Label lblHost;
		private System.Windows.Forms.TextBox txtDBName;
		private System.Windows.Forms.ComboBox ddlDBType;
		private System.Windows.Forms.TextBox txtHost;
		private System.Windows.Forms.TextBox txtPass;
		private System.Windows.Forms.TextBox txtUser;
		private System.Windows.Forms.Panel pnlProgress;
		private System.ComponentModel.BackgroundWorker bgwWorkThread;
		private System.Windows.Forms.Button btnClose;

        /// <summary>
        /// Internal rather than private, so other types in this assembly can reach the output box
        /// directly.
        /// </summary>
        internal System.Windows.Forms.TextBox txtOutput;
		private System.Windows.Forms.ProgressBar pbModuleProgress;
		private System.Windows.Forms.Label lblModuleProgress;
		private System.Windows.Forms.Label lblInstallStep;

		/// <summary>
		/// Builds the controls. pnlInput and pnlProgress are both placed at (0,0) at the full
		/// client size, so only the visible one shows, and pnlProgress starts hidden. btnCreate and
		/// btnUpgrade share btnRun_Click, which tells them apart by sender. btnClose starts
		/// disabled with Tag "0", which is its finish mode.
		/// </summary>
		private void InitializeComponent()
		{
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(FormMain));
            this.pnlInput = new System.Windows.Forms.Panel();
            this.grpLogonInfo = new System.Windows.Forms.GroupBox();
            this.txtPass = new System.Windows.Forms.TextBox();
            this.txtUser = new System.Windows.Forms.TextBox();
            this.lblPass = new System.Windows.Forms.Label();
            this.lblUser = new System.Windows.Forms.Label();
            this.lblLogonInfo = new System.Windows.Forms.Label();
            this.btnCancel = new System.Windows.Forms.Button();
            this.btnUpgrade = new System.Windows.Forms.Button();
            this.btnCreate = new System.Windows.Forms.Button();
            this.grpDBInfo = new System.Windows.Forms.GroupBox();
            this.txtDBName = new System.Windows.Forms.TextBox();
            this.ddlDBType = new System.Windows.Forms.ComboBox();
            this.lblDBType = new System.Windows.Forms.Label();
            this.lblDBName = new System.Windows.Forms.Label();
            this.lblHost = new System.Windows.Forms.Label();
            this.lblDBInfo = new System.Windows.Forms.Label();
            this.txtHost = new System.Windows.Forms.TextBox();
            this.lblWelcomeDesc = new System.Windows.Forms.Label();
            this.lblWelcome = new System.Windows.Forms.Label();
            this.pnlProgress = new System.Windows.Forms.Panel();
            this.lblInstallStep = new System.Windows.Forms.Label();
            this.lblModuleProgress = new System.Windows.Forms.Label();
            this.pbModuleProgress = new System.Windows.Forms.ProgressBar();
            this.btnClose = new System.Windows.Forms.Button();
            this.txtOutput = new System.Windows.Forms.TextBox();
            this.bgwWorkThread = new System.ComponentModel.BackgroundWorker();
            this.pnlInput.SuspendLayout();
            this.grpLogonInfo.SuspendLayout();
            this.grpDBInfo.SuspendLayout();
            this.pnlProgress.SuspendLayout();
            this.SuspendLayout();
            // 
            // pnlInput
            // 
            this.pnlInput.Controls.Add(this.grpLogonInfo);
            this.pnlInput.Controls.Add(this.btnCancel);
            this.pnlInput.Controls.Add(this.btnUpgrade);
            this.pnlInput.Controls.Add(this.btnCreate);
            this.pnlInput.Controls.Add(this.grpDBInfo);
            this.pnlInput.Controls.Add(this.lblWelcomeDesc);
            this.pnlInput.Controls.Add(this.lblWelcome);
            this.pnlInput.Location = new System.Drawing.Point(0, 0);
            this.pnlInput.Name = "pnlInput";
            this.pnlInput.Size = new System.Drawing.Size(480, 289);
            this.pnlInput.TabIndex = 0;
            // 
            // grpLogonInfo
            // 
            this.grpLogonInfo.Controls.Add(this.txtPass);
            this.grpLogonInfo.Controls.Add(this.txtUser);
            this.grpLogonInfo.Controls.Add(this.lblPass);
            this.grpLogonInfo.Controls.Add(this.lblUser);
            this.grpLogonInfo.Controls.Add(this.lblLogonInfo);
            this.grpLogonInfo.Font = new System.Drawing.Font("Tahoma", 8.25f, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.grpLogonInfo.Location = new System.Drawing.Point(15, 191);
            this.grpLogonInfo.Name = "grpLogonInfo";
            this.grpLogonInfo.Size = new System.Drawing.Size(451, 60);
            this.grpLogonInfo.TabIndex = 1;
            this.grpLogonInfo.TabStop = false;
            this.grpLogonInfo.Text = "Logon Credentials";
            // 
            // txtPass
            // 
            this.txtPass.Font = new System.Drawing.Font("Tahoma", 8.25f, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.txtPass.Location = new System.Drawing.Point(254, 33);
            this.txtPass.Name = "txtPass";
            this.txtPass.Size = new System.Drawing.Size(115, 21);
            this.txtPass.TabIndex = 1;
            this.txtPass.UseSystemPasswordChar = true;
            // 
            // txtUser
            // 
            this.txtUser.Font = new System.Drawing.Font("Tahoma", 8.25f, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.txtUser.Location = new System.Drawing.Point(69, 33);
            this.txtUser.Name = "txtUser";
            this.txtUser.Size = new System.Drawing.Size(115, 21);
            this.txtUser.TabIndex = 0;
            // 
            // lblPass
            // 
            this.lblPass.AutoSize = true;
            this.lblPass.Font = new System.Drawing.Font("Tahoma", 8.25f);
            this.lblPass.Location = new System.Drawing.Point(197, 37);
            this.lblPass.Name = "lblPass";
            this.lblPass.Size = new System.Drawing.Size(57, 13);
            this.lblPass.TabIndex = 3;
            this.lblPass.Text = "Password:";
            // 
            // lblUser
            // 
            this.lblUser.AutoSize = true;
            this.lblUser.Font = new System.Drawing.Font("Tahoma", 8.25f);
            this.lblUser.Location = new System.Drawing.Point(6, 37);
            this.lblUser.Name = "lblUser";
            this.lblUser.Size = new System.Drawing.Size(63, 13);
            this.lblUser.TabIndex = 2;
            this.lblUser.Text = "User Name:";
            // 
            // lblLogonInfo
            // 
            this.lblLogonInfo.AutoSize = true;
            this.lblLogonInfo.Font = new System.Drawing.Font("Tahoma", 8.25f);
            this.lblLogonInfo.Location = new System.Drawing.Point(6, 17);
            this.lblLogonInfo.Name = "lblLogonInfo";
            this.lblLogonInfo.Size = new System.Drawing.Size(362, 13);
            this.lblLogonInfo.TabIndex = 1;
            this.lblLogonInfo.Text = "Please enter the credentials for an administrative user on the SQL Server.";
            // 
            // btnCancel
            // 
            this.btnCancel.Location = new System.Drawing.Point(391, 257);
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.Size = new System.Drawing.Size(75, 23);
            this.btnCancel.TabIndex = 2;
            this.btnCancel.Text = "Cancel";
            this.btnCancel.UseVisualStyleBackColor = true;
            this.btnCancel.Click += new System.EventHandler(this.btnCancel_Click);
            // 
            // btnUpgrade
            // 
            this.btnUpgrade.Location = new System.Drawing.Point(310, 257);
            this.btnUpgrade.Name = "btnUpgrade";
            this.btnUpgrade.Size = new System.Drawing.Size(75, 23);
            this.btnUpgrade.TabIndex = 3;
            this.btnUpgrade.Text = "Upgrade";
            this.btnUpgrade.UseVisualStyleBackColor = true;
            this.btnUpgrade.Click += new System.EventHandler(this.btnRun_Click);
            // 
            // btnCreate
            // 
            this.btnCreate.Location = new System.Drawing.Point(229, 257);
            this.btnCreate.Name = "btnCreate";
            this.btnCreate.Size = new System.Drawing.Size(75, 23);
            this.btnCreate.TabIndex = 4;
            this.btnCreate.Text = "Create";
            this.btnCreate.UseVisualStyleBackColor = true;
            this.btnCreate.Click += new System.EventHandler(this.btnRun_Click);
            // 
            // grpDBInfo
            // 
            this.grpDBInfo.Controls.Add(this.txtDBName);
            this.grpDBInfo.Controls.Add(this.ddlDBType);
            this.grpDBInfo.Controls.Add(this.lblDBType);
            this.grpDBInfo.Controls.Add(this.lblDBName);
            this.grpDBInfo.Controls.Add(this.lblHost);
            this.grpDBInfo.Controls.Add(this.lblDBInfo);
            this.grpDBInfo.Controls.Add(this.txtHost);
            this.grpDBInfo.Font = new System.Drawing.Font("Tahoma", 8.25f, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.grpDBInfo.Location = new System.Drawing.Point(15, 61);
            this.grpDBInfo.Name = "grpDBInfo";
            this.grpDBInfo.Size = new System.Drawing.Size(451, 128);
            this.grpDBInfo.TabIndex = 0;
            this.grpDBInfo.TabStop = false;
            this.grpDBInfo.Text = "Database Name, Type, & Location";
            // 
            // txtDBName
            // 
            this.txtDBName.Font = new System.Drawing.Font("Tahoma", 8.25f, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.txtDBName.Location = new System.Drawing.Point(125, 73);
            this.txtDBName.Name = "txtDBName";
            this.txtDBName.Size = new System.Drawing.Size(277, 21);
            this.txtDBName.TabIndex = 1;
            // 
            // ddlDBType
            // 
            this.ddlDBType.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.ddlDBType.Font = new System.Drawing.Font("Tahoma", 8.25f, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.ddlDBType.FormattingEnabled = true;
            this.ddlDBType.Location = new System.Drawing.Point(125, 100);
            this.ddlDBType.Name = "ddlDBType";
            this.ddlDBType.Size = new System.Drawing.Size(277, 21);
            this.ddlDBType.TabIndex = 2;
            this.ddlDBType.SelectedValueChanged += new System.EventHandler(this.ddlDBType_SelectedValueChanged);
            // 
            // lblDBType
            // 
            this.lblDBType.AutoSize = true;
            this.lblDBType.Font = new System.Drawing.Font("Tahoma", 8.25f);
            this.lblDBType.Location = new System.Drawing.Point(6, 104);
            this.lblDBType.Name = "lblDBType";
            this.lblDBType.Size = new System.Drawing.Size(119, 13);
            this.lblDBType.TabIndex = 3;
            this.lblDBType.Text = "Database Engine Type:";
            // 
            // lblDBName
            // 
            this.lblDBName.AutoSize = true;
            this.lblDBName.Font = new System.Drawing.Font("Tahoma", 8.25f);
            this.lblDBName.Location = new System.Drawing.Point(16, 77);
            this.lblDBName.Name = "lblDBName";
            this.lblDBName.Size = new System.Drawing.Size(109, 13);
            this.lblDBName.TabIndex = 2;
            this.lblDBName.Text = "SQL Database Name:";
            // 
            // lblHost
            // 
            this.lblHost.AutoSize = true;
            this.lblHost.Font = new System.Drawing.Font("Tahoma", 8.25f);
            this.lblHost.Location = new System.Drawing.Point(35, 50);
            this.lblHost.Name = "lblHost";
            this.lblHost.Size = new System.Drawing.Size(90, 13);
            this.lblHost.TabIndex = 1;
            this.lblHost.Text = "SQL Server Host:";
            // 
            // lblDBInfo
            // 
            this.lblDBInfo.AutoSize = true;
            this.lblDBInfo.Font = new System.Drawing.Font("Tahoma", 8.25f);
            this.lblDBInfo.Location = new System.Drawing.Point(6, 17);
            this.lblDBInfo.Name = "lblDBInfo";
            this.lblDBInfo.Size = new System.Drawing.Size(403, 26);
            this.lblDBInfo.TabIndex = 0;
            this.lblDBInfo.Text = "Please enter the host name, database name, and database engine type to use for\r\nc" +
                "reating/updating the database.";
            // 
            // txtHost
            // 
            this.txtHost.Font = new System.Drawing.Font("Tahoma", 8.25f, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.txtHost.Location = new System.Drawing.Point(125, 47);
            this.txtHost.Name = "txtHost";
            this.txtHost.Size = new System.Drawing.Size(277, 21);
            this.txtHost.TabIndex = 0;
            // 
            // lblWelcomeDesc
            // 
            this.lblWelcomeDesc.AutoSize = true;
            this.lblWelcomeDesc.Font = new System.Drawing.Font("Tahoma", 8.25f, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblWelcomeDesc.Location = new System.Drawing.Point(12, 28);
            this.lblWelcomeDesc.Name = "lblWelcomeDesc";
            this.lblWelcomeDesc.Size = new System.Drawing.Size(454, 26);
            this.lblWelcomeDesc.TabIndex = 1;
            this.lblWelcomeDesc.Text = "This program will install data to your SQL server or update existing data to the" +
                " latest version.\r\nTo start, fill in the information below.";
            // 
            // lblWelcome
            // 
            this.lblWelcome.AutoSize = true;
            this.lblWelcome.Font = new System.Drawing.Font("Tahoma", 9.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblWelcome.Location = new System.Drawing.Point(12, 9);
            this.lblWelcome.Name = "lblWelcome";
            this.lblWelcome.Size = new System.Drawing.Size(66, 16);
            this.lblWelcome.TabIndex = 0;
            this.lblWelcome.Text = "Welcome";
            // 
            // pnlProgress
            // 
            this.pnlProgress.Controls.Add(this.lblInstallStep);
            this.pnlProgress.Controls.Add(this.lblModuleProgress);
            this.pnlProgress.Controls.Add(this.pbModuleProgress);
            this.pnlProgress.Controls.Add(this.btnClose);
            this.pnlProgress.Controls.Add(this.txtOutput);
            this.pnlProgress.Location = new System.Drawing.Point(0, 0);
            this.pnlProgress.Name = "pnlProgress";
            this.pnlProgress.Size = new System.Drawing.Size(480, 289);
            this.pnlProgress.TabIndex = 1;
            this.pnlProgress.Visible = false;
            // 
            // lblInstallStep
            // 
            this.lblInstallStep.AutoSize = true;
            this.lblInstallStep.Font = new System.Drawing.Font("Tahoma", 12F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblInstallStep.Location = new System.Drawing.Point(9, 9);
            this.lblInstallStep.Name = "lblInstallStep";
            this.lblInstallStep.Size = new System.Drawing.Size(231, 19);
            this.lblInstallStep.TabIndex = 4;
            this.lblInstallStep.Text = "Create/Update Step 0 of 0:";
            // 
            // lblModuleProgress
            // 
            this.lblModuleProgress.AutoSize = true;
            this.lblModuleProgress.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblModuleProgress.Location = new System.Drawing.Point(12, 35);
            this.lblModuleProgress.Name = "lblModuleProgress";
            this.lblModuleProgress.Size = new System.Drawing.Size(200, 13);
            this.lblModuleProgress.TabIndex = 5;
            this.lblModuleProgress.Text = "Database operations in progress...";
            // 
            // pbModuleProgress
            // 
            this.pbModuleProgress.Location = new System.Drawing.Point(12, 51);
            this.pbModuleProgress.Name = "pbModuleProgress";
            this.pbModuleProgress.Size = new System.Drawing.Size(454, 23);
            this.pbModuleProgress.Style = System.Windows.Forms.ProgressBarStyle.Marquee;
            this.pbModuleProgress.TabIndex = 3;
            // 
            // btnClose
            // 
            this.btnClose.Enabled = false;
            this.btnClose.Location = new System.Drawing.Point(391, 257);
            this.btnClose.Name = "btnClose";
            this.btnClose.Size = new System.Drawing.Size(75, 23);
            this.btnClose.TabIndex = 2;
            this.btnClose.Tag = "0";
            this.btnClose.Text = "Finish";
            this.btnClose.UseVisualStyleBackColor = true;
            this.btnClose.Click += new System.EventHandler(this.btnClose_Click);
            // 
            // txtOutput
            // 
            this.txtOutput.Cursor = System.Windows.Forms.Cursors.Arrow;
            this.txtOutput.Location = new System.Drawing.Point(12, 81);
            this.txtOutput.Multiline = true;
            this.txtOutput.Name = "txtOutput";
            this.txtOutput.ReadOnly = true;
            this.txtOutput.ScrollBars = System.Windows.Forms.ScrollBars.Both;
            this.txtOutput.Size = new System.Drawing.Size(454, 170);
            this.txtOutput.TabIndex = 1;
            this.txtOutput.WordWrap = false;
            // 
            // bgwWorkThread
            // 
            this.bgwWorkThread.WorkerReportsProgress = true;
            this.bgwWorkThread.DoWork += new System.ComponentModel.DoWorkEventHandler(this.bgwWorkThread_DoWork);
            this.bgwWorkThread.RunWorkerCompleted += new System.ComponentModel.RunWorkerCompletedEventHandler(this.bgwWorkThread_RunWorkerCompleted);
            this.bgwWorkThread.ProgressChanged += new System.ComponentModel.ProgressChangedEventHandler(this.bgwWorkThread_ProgressChanged);
            // 
            // FormMain
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(480, 289);
            this.Controls.Add(this.pnlInput);
            this.Controls.Add(this.pnlProgress);
            this.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.MaximizeBox = false;
            this.Name = "FormMain";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "CreateDB";
            this.pnlInput.ResumeLayout(false);
            this.pnlInput.PerformLayout();
            this.grpLogonInfo.ResumeLayout(false);
            this.grpLogonInfo.PerformLayout();
            this.grpDBInfo.ResumeLayout(false);
            this.grpDBInfo.PerformLayout();
            this.pnlProgress.ResumeLayout(false);
            this.pnlProgress.PerformLayout();
            this.ResumeLayout(false);
        }
		#endregion

        #region Public Properties

		/// <summary>
		/// The setter also assigns the combo's SelectedValue, which raises
		/// ddlDBType_SelectedValueChanged and so resets txtUser to that engine's default logon
		/// name.
		/// </summary>
		public DatabaseEngineTypes SelectedDBEngine
		{
			get
			{
				return this._dbType;
			}
			set
			{
				this._dbType = value;
				// SelectedValue is cast to int because the bound "Value" column holds ints rather
				// than enum values.
				this.ddlDBType.SelectedValue = (int)value;
			}
		}

		/// <summary>
		/// Plain storage; nothing in this form reads or writes it.
		/// </summary>
		public System.Version DatabaseEngineVersion
		{
			get
			{
				return this._dbEngineVersion;
			}
			set
			{
				this._dbEngineVersion = value;
			}
		}

		/// <summary>
		/// Read live from the text box, so it reflects whatever is currently typed, even during a
		/// run.
		/// </summary>
		public string DatabaseName
		{
			get
			{
				return this.txtDBName.Text;
			}
		}

		public string DBHost
		{
			get
			{
				return this.txtHost.Text;
			}
		}

        /// <summary>
        /// Sets the current module's progress-percent.
        /// Executes asynchronously while in progress triggers - the async delegate is 'bgwWorkThread_ProgressChanged'.
        /// </summary>
		public int ModuleProgressPercent
		{
			// ReportProgress raises ProgressChanged on the UI thread, which writes the value
			// straight into a ProgressBar with the default 0–100 range. A value outside that range
			// makes that assignment throw.
			set
			{
                this.bgwWorkThread.ReportProgress(value);
			}
		}

        /// <summary>
        /// Sets the current module's progress-label text.
        /// </summary>
		public string ModuleProgressText
		{
			set
			{
                // Sets the label directly, with no marshalling through the worker.
                this.lblModuleProgress.Text = value;
			}
		}

        public RunModes SelectedRunMode
        {
            get
            {
                return this._runMode;
            }
            set
            {
                this._runMode = value;
            }
        }

        /// <summary>
        /// Non-null only inside Run, from connection creation until its finally block. It is the
        /// connection that carries DBTrans.
        /// </summary>
        public OdbcConnection DBConn
        {
            get
            {
                return this._dbConn;
            }
        }

        /// <summary>
        /// Second connection opened with the same credentials but never enlisted in DBTrans, so
        /// work done on it is not rolled back with the transaction.
        /// </summary>
        public OdbcConnection DBConn2
        {
            get
            {
                return this._dbConn2;
            }
        }

		/// <summary>
		/// Begun on DBConn before the module loop. It is null before a run and null again once Run
		/// commits or rolls back.
		/// </summary>
		public OdbcTransaction DBTrans
		{
			get
			{
				return this._dbTrans;
			}
		}

		/// <summary>
		/// Non-null only while a module is executing in Run's loop.
		/// </summary>
		public Module CurrModule
		{
			get
			{
				return this._currModule;
			}
            internal set
            {
                this._currModule = value;
            }
		}

        /// <summary>
        /// Null when LoadSettingsObject failed at any step.
        /// </summary>
        public ICreateDBSettings SettingsModule
        {
            get
            {
                return this._settingsClass;
            }
        }

        #endregion

        #region Constructor and private methods
        
        public FormMain()
		{
			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();

            // Resets all run state. The designer-created combo is bound next, so its initial
            // selection can already set txtUser and _dbType.
            this._runMode = RunModes.None;
            this._dbConn = null;
            this._dbConn2 = null;
            this._dbTrans = null;
            this._currModule = null;

			// Binding must precede the settings pre-fill below, which selects a value among the
			// bound rows.
			this.BindSQLTypes();
			
			this.LoadSettingsObject();

			// update form title
			string l_sTmp = ModuleFunctions.GetSetting("Window Title");
			// A missing title setting gives an empty caption, while a missing welcome setting
			// below keeps the designer's "Welcome" text.
			this.Text = (l_sTmp == null) ? string.Empty : l_sTmp;
			l_sTmp = null;

			// update main text
			l_sTmp = ModuleFunctions.GetSetting("Welcome Text");
			this.lblWelcome.Text = (l_sTmp == null) ? this.lblWelcome.Text : l_sTmp;
			l_sTmp = null;

            if (this._settingsClass != null)
            {
				l_sTmp = this._settingsClass.DBServerHostName;
				this.txtHost.Text = (l_sTmp == null) ? string.Empty : l_sTmp;
				l_sTmp = null;
				
				l_sTmp = this._settingsClass.DBName;
				this.txtDBName.Text  = (l_sTmp == null) ? string.Empty : l_sTmp;
				l_sTmp = null;

				// If the saved engine type isn't among the bound rows, the code falls back to
				// index 0, the first row in name-sorted order.
				this.ddlDBType.SelectedValue = (int)this._settingsClass.SQLType;
				if (this.ddlDBType.SelectedIndex < 0)
					this.ddlDBType.SelectedIndex = 0;

                // A value already present in Program.ForceDriverName takes priority. Otherwise the
                // cast throws when the settings class lacks ICreateDBSettings2, the exception is
                // swallowed, and the value stays empty.
                try
                {
                    if (string.IsNullOrEmpty(Program.ForceDriverName))
                    {
                        ICreateDBSettings2 settingsObj = (ICreateDBSettings2)this._settingsClass;
                        Program.ForceDriverName = settingsObj.ForceDriverName;
                    }
                }
                catch (Exception) { }

                // Same pattern for pooling: only filled when empty, and only if the settings class
                // implements ICreateDBSettings3.
                try
                {
                    if (string.IsNullOrEmpty(Program.PromptODBCPooling))
                    {
                        ICreateDBSettings3 settingsObj = (ICreateDBSettings3)this._settingsClass;
                        Program.PromptODBCPooling = settingsObj.PromptODBCPooling;
                    }
                }
                catch (Exception) { }
			}
		}

		/// <summary>
		/// Loads the settings module and create a handle to the loaded settings class.
		/// </summary>
		private void LoadSettingsObject()
		{
			try
			{
				// Cleared first so that every early return below leaves the form without a
				// settings object.
				this._settingsClass = null;

				// load the settings module
				string l_sTmp = ModuleFunctions.GetSetting("CreateDBSettingsModulePath");
				if (string.IsNullOrEmpty(l_sTmp))
				{
					Program.LogEvent("Settings module path is invalid.", EventLogEntryType.Error, true);
					return;
				}

				Assembly l_oSettingsModule = ModuleFunctions.LoadModule(l_sTmp);
				if (l_oSettingsModule == null)
				{
					Program.LogEvent("Failed to load settings module assembly.", EventLogEntryType.Error, true);
					return;
				}

				// get the settings module class object (and create it in the process)
				l_sTmp = ModuleFunctions.GetSetting("CreateDBSettingsClass");
				// Looks up the named class in the loaded assembly and, per the code's own comment,
				// instantiates it.
				object l_oObj = ModuleFunctions.GetModuleObject(l_oSettingsModule, l_sTmp);
				if (l_oObj == null)
				{
					Program.LogEvent("Failed to load settings module class.", EventLogEntryType.Error, true);
					return;
				}

				// check the interface of the object
				try
				{
					// Matches the interface by simple name only, so a same-named interface from
					// another namespace would also pass this check.
					if (l_oObj.GetType().GetInterface(typeof(ICreateDBSettings).Name) == null)
					{
						Program.LogEvent("Settings module class does not implement the 'ICreateDBSettings' interface.", EventLogEntryType.Error, true);
						return;
					}
				}
				catch (Exception exc)
				{
					// An exception here is only logged and execution continues to the cast below.
					// If that cast then fails, the outer catch logs it and resets the field to
					// null.
					Program.LogEvent("Exception while determining if the settings module class implements the 'ICreateDBSettings' interface: " + exc.Message, EventLogEntryType.Error, true);
				}

				this._settingsClass = (ICreateDBSettings)l_oObj;
			}
			catch (Exception exc)
			{
				Program.LogEvent("Unhandled error while loading the settings module.\r\nDetails:\r\n" + exc.ToString(), EventLogEntryType.Error, true);
				this._settingsClass = null;
			}
		}

		/// <summary>
		/// Binds the enum "DatabaseEngineTypes" to the database-type drop-down,
		/// limited to the types enabled in the "DB Types" setting.
		/// </summary>
        private void BindSQLTypes()
        {
            // Items are cleared first, although the DataSource assigned at the end replaces the
            // list anyway.
            this.ddlDBType.Items.Clear();

            // get the supported target database engine-types
            string l_sTmp = ModuleFunctions.GetSetting("DB Types");

            BitField l_oTargetTypes;
            // A missing, non-numeric or zero "DB Types" setting enables every type
            // (long.MaxValue). Otherwise the number is used as the mask, e.g. "3" passes 3 to
            // BitField.
            if (l_sTmp == null || !Program.IsNumeric(l_sTmp) || Convert.ToInt64(l_sTmp) == 0)
                l_oTargetTypes = new BitField(long.MaxValue);
            else
                l_oTargetTypes = new BitField(Convert.ToInt64(l_sTmp));

            // make sure we at least have something in the target database engine-types
            Array l_oDBValues = Enum.GetValues(typeof(DatabaseEngineTypes));
            // Checks whether the mask selects at least one defined enum value. If none matches, it
            // falls back to all types so the drop-down is never empty.
            bool l_bFound = false;
            foreach (int i in l_oDBValues)
            {
                if (l_oTargetTypes[i])
                {
                    l_bFound = true;
                    break;
                }
            }
            if (l_bFound == false)
                l_oTargetTypes = new BitField(long.MaxValue);

            // bind types to drop-down
            DataTable l_oDBTypes = new DataTable("DatabaseEngineTypes");
            l_oDBTypes.Columns.Add("Name", typeof(string));
            l_oDBTypes.Columns.Add("Value", typeof(int));

            // iterate through the target types
            foreach (int i in l_oDBValues)
            {
                // Only enum values selected by the mask become rows, each with a display name and
                // its int value.
                if (l_oTargetTypes[i])
                {
                    DataRow l_oDR = l_oDBTypes.NewRow();
                    switch (i)
                    {
                        case (int)DatabaseEngineTypes.MicrosoftSQLServer:
                            l_oDR["Name"] = "Microsoft SQL Server";
                            break;
                        case (int)DatabaseEngineTypes.MySQLServer:
                            l_oDR["Name"] = "MySQL Server";
                            break;
                    }

                    l_oDR["Value"] = i;

                    l_oDBTypes.Rows.Add(l_oDR);
                    l_oDR = null;
                }
            }

            // finish binding to drop-down
            l_oDBTypes.DefaultView.Sort = "Name ASC";
            
            // Display and value members are set before DataSource so that SelectedValue yields the
            // int "Value" column once the list is bound.
            this.ddlDBType.DisplayMember = "Name";
            this.ddlDBType.ValueMember = "Value";
            // Binding to the sorted DefaultView means index 0 is the alphabetically first engine,
            // not the lowest enum value.
            this.ddlDBType.DataSource = l_oDBTypes.DefaultView;
        }
		
        /// <summary>
        /// Cancels the current operation.
        /// </summary>
        private void btnCancel_Click(object sender, EventArgs e)
        {
            // if process is running
            if (Program.ExitCode == 0)
                Program.ExitCode = 1; // user-aborted

            // Clearing the mode before Close signals that no operation was chosen.
            this._runMode = RunModes.None;
            this.Close();
        }
		
		/// <summary>
		/// Starts run based on user's selected options.
		/// </summary>
		private void btnRun_Click(object sender, EventArgs e)
		{
			// Host, database name and user are checked in that order, and the first empty one
			// stops the run. An empty password is allowed.
			if (this.txtHost.Text.Length < 1)
			{
				Program.LogEvent("SQL Server Host cannot be empty.", EventLogEntryType.Error);
				Callbacks.ShowMessageBox("Error", "SQL Server Host cannot be empty.", MessageBoxButtons.OK, MessageBoxIcon.None);
				return;
			}
			
			if (this.txtDBName.Text.Length < 1)
			{
				Program.LogEvent("SQL Database Name cannot be empty.", EventLogEntryType.Error);
				Callbacks.ShowMessageBox("Error", "SQL Database Name cannot be empty.", MessageBoxButtons.OK, MessageBoxIcon.None);
				return;
			}

			if (this.txtUser.Text.Length < 1)
			{
				Program.LogEvent("User Name cannot be empty.", EventLogEntryType.Error);
				Callbacks.ShowMessageBox("Error", "User Name cannot be empty.", MessageBoxButtons.OK, MessageBoxIcon.None);
				return;
			}

			if (sender == this.btnCreate)
				this._runMode = RunModes.Create;
			else if (sender == this.btnUpgrade)
				this._runMode = RunModes.Upgrade;
			else
			{
				this._runMode = RunModes.None;
				return;
			}

            // Only a MySQL upgrade asks for confirmation; answering No returns while the input
            // panel is still showing.
            if (this._runMode == RunModes.Upgrade && this.SelectedDBEngine == DatabaseEngineTypes.MySQLServer)
            {
                DialogResult l_eResult = Callbacks.ShowMessageBox("Confirm Upgrade", "You are attempting to upgrade a MySQL database.\r\n\r\nWe recommend that you backup your database before running this upgrade.\r\nSince MySQL has no support for transactions for data structure changes,\r\nthe tool cannot rollback changes in the event of a problem.\r\n\r\nHave you backed up your data, and wish to continue?", MessageBoxButtons.YesNo, MessageBoxIcon.Warning);
                if (l_eResult == DialogResult.No)
                    return;
            }


            // Resets btnClose to finish mode (Tag 0) and disables it until Run returns, so the
            // user cannot leave mid-run.
            this.btnClose.Text = "Finish";
            this.btnClose.Tag = 0; // 'finish button mode'
            this.btnClose.Enabled = false;

            this.pnlInput.Visible = false;
            this.pnlProgress.Visible = true;

            this.txtOutput.Clear();
            Callbacks.OutputWindow.AppendLine("Beginning '" + this._runMode.ToString() + "' operation.");
            // Run executes synchronously on the UI thread. It stays responsive only because Run
            // pumps messages while each module works.
            if (this.Run() == false)
            {
                Callbacks.OutputWindow.AppendLine("Operation failed.");

                // On failure the same button becomes Retry (Tag 1), which btnClose_Click uses to
                // return to the input panel.
                this.btnClose.Text = "Retry";
                this.btnClose.Tag = 1; // 'retry button mode'
                this.btnClose.Enabled = true;
                
                return;
            }

            Callbacks.OutputWindow.AppendLine("Operation completed successfully.");
			Callbacks.ShowMessageBox("Success", "Operation completed successfully.", MessageBoxButtons.OK, MessageBoxIcon.None);
			this.btnClose.Enabled = true;
		}

		private void bgwWorkThread_DoWork(object sender, DoWorkEventArgs e)
		{
			// Runs on the worker thread. RunModule catches its own exceptions, so Result always
			// holds a bool for the completion handler to unbox.
			e.Result = RunModule((Module)e.Argument);
		}

		// sets the display-style according to real or guessed progress-percent
		private void bgwWorkThread_ProgressChanged(object sender, System.ComponentModel.ProgressChangedEventArgs e)
		{
			// The bar starts as a marquee for each module and switches to a real percentage on the
			// first report.
			if (this.pbModuleProgress.Style != ProgressBarStyle.Continuous)
				this.pbModuleProgress.Style = ProgressBarStyle.Continuous;

			this.pbModuleProgress.Value = e.ProgressPercentage;
		}

        // updates the gui after the module is finished
        private void bgwWorkThread_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
        	this.pbModuleProgress.Style = ProgressBarStyle.Continuous;
			this.pbModuleProgress.Value = 100;
        	
        	this.lblModuleProgress.Text = "Step Finished!!";
        	
        	// Hands the module's outcome to Run's wait loop. This handler runs inside that loop's
        	// DoEvents, so the value is set before the loop sees the worker as idle.
        	this._last_mod_result = (bool)e.Result;
        }

		/// <summary>
		/// Run the selected set of modules.
		/// </summary>
		private bool Run()
		{
			try
			{
				Exception l_exc = null;
				Module[] l_oModList = null;

				// Module list loading, per-module steps and the loop boundaries are all written to
				// the log with a timestamp.
				Program.WriteToLog(DateTime.Now.ToString() + "\tLoading module list.");
                l_oModList = ModuleFunctions.LoadModuleList();

                // A null or empty list aborts before any connection is made.
                if (l_oModList == null || l_oModList.Length < 1)
				{
					Callbacks.ShowMessageBox("Error", "No modules could be found.", MessageBoxButtons.OK, MessageBoxIcon.None);
					return false;
				}

				Program.WriteToLog(DateTime.Now.ToString() + "\t" + l_oModList.Length.ToString() + " modules in module list.");

				// create the database connection
                if (Program.CreateOdbcConn(this.SelectedDBEngine, this.txtHost.Text, string.Empty, this.txtUser.Text, this.txtPass.Text, Program.ForceDriverName, out this._dbConn, ref l_exc) == false || this._dbConn == null
                    || Program.CreateOdbcConn(this.SelectedDBEngine, this.txtHost.Text, string.Empty, this.txtUser.Text, this.txtPass.Text, Program.ForceDriverName, out this._dbConn2, ref l_exc) == false || this._dbConn2 == null)
				{
					if (l_exc != null)
					{
						Program.LogEvent("An error occurred while creating a database connection.\r\n\r\nDetails:\r\n\r\n" + l_exc.ToString(), EventLogEntryType.Error);
						Callbacks.ShowMessageBox("Error", "An error occurred while creating a database connection.\r\n\r\nDetails:\r\n\r\n" + l_exc.Message, MessageBoxButtons.OK, MessageBoxIcon.None);
					}
					else
					{
						Program.LogEvent("An unknown error occurred while creating a database connection.", EventLogEntryType.Error);
						Callbacks.ShowMessageBox("Error", "An unknown error occurred while creating a database connection.", MessageBoxButtons.OK, MessageBoxIcon.None);
					}
					return false;
				}

                if (this._dbConn.State != ConnectionState.Open)
                    this._dbConn.Open();

                // Only _dbConn gets a transaction. It is begun after open and before _dbConn2 is
                // opened.
                this._dbTrans = this._dbConn.BeginTransaction();

                if (this._dbConn2.State != ConnectionState.Open)
                    this._dbConn2.Open();
				
				Program.WriteToLog(DateTime.Now.ToString() + "\tStarting module loop.");
                int i = 0;
				foreach (Module l_oMod in l_oModList)
				{
                    i++;
                    
					this._currModule = l_oMod;
					
					// Step numbering is 1-based, e.g. "Create Step 2 of 5:".
					this.lblInstallStep.Text = this._runMode.ToString() + " Step " + i + " of " + l_oModList.Length + ":";
					this.lblModuleProgress.Text = "Database operations in progress...";
					this.pbModuleProgress.Value = 0;
					this.pbModuleProgress.Style = ProgressBarStyle.Marquee;
					
					// RunWorkerAsync throws if the worker is still busy, so the wait loop below
					// must finish before the next iteration starts another module.
					this.bgwWorkThread.RunWorkerAsync(l_oMod);
					
					// Polls every 10 ms and pumps messages so that progress reports, the
					// completion handler and repainting can run on this thread.
					while (this.bgwWorkThread.IsBusy)
					{
						System.Threading.Thread.Sleep(10);
						Application.DoEvents();
					}
					
					this._currModule = null;
						
					// The first module that returns false stops the loop, and the transaction is
					// rolled back in finally.
					if (this._last_mod_result == false)
						return false;
				}
				Program.WriteToLog(DateTime.Now.ToString() + "\tFinished module loop.");

                this._dbTrans.Commit();
                // Nulling the transaction after commit keeps the finally block from rolling it
                // back.
                this._dbTrans.Dispose(); this._dbTrans = null;

                return true;
            }
            catch (Exception exc)
            {
				Program.LogEvent("An unhandled error occurred while executing the module list.\r\n\r\nDetails:\r\n\r\n" + exc.ToString(), EventLogEntryType.Error);
				Callbacks.ShowMessageBox("Error", "An unhandled error occurred while executing the module list.", MessageBoxButtons.OK, MessageBoxIcon.None);
                return false;
            }
            finally
            {
            	// Always runs, on success, early return or exception, and leaves the bar full
            	// either way.
            	this.pbModuleProgress.Value = 100;
				this.pbModuleProgress.Style = ProgressBarStyle.Continuous;
				
				Exception l_exc = null;
				Module[] l_oModList = null;

            	// A transaction that is still present here was not committed, so it is rolled
            	// back. Each cleanup call is wrapped on its own so one failure doesn't skip the
            	// rest.
            	if (this._dbTrans != null)
                {
                    try { this._dbTrans.Rollback(); } catch (Exception) { }
                    try { this._dbTrans.Dispose(); } catch (Exception) { }
                    this._dbTrans = null;
                }

                // Both connections are closed and nulled, so DBConn and DBConn2 are null whenever
                // no run is active.
                if (this._dbConn != null)
                {
                    try { this._dbConn.Close(); } catch (Exception) { }
                    try { this._dbConn.Dispose(); } catch (Exception) { }
                    this._dbConn = null;
                }

                if (this._dbConn2 != null)
                {
                    try { this._dbConn2.Close(); } catch (Exception) { }
                    try { this._dbConn2.Dispose(); } catch (Exception) { }
                    this._dbConn2 = null;
                }
            }
		}

		/// <summary>
		/// Run the specified module.
		/// </summary>
		private bool RunModule(Module mod)
		{
			try
			{
				Assembly l_oModAssembly;
				object l_oModObject;
				System.Reflection.MethodInfo l_oModMethodInfo;
				object l_oResult;

                Program.WriteToLog(DateTime.Now.ToString() + "\tLoading module from '" + mod.ModulePath + "'.");
                // Executes on the worker thread, so every step below, including the message boxes,
                // runs off the UI thread.
                l_oModAssembly = ModuleFunctions.LoadModule(mod.ModulePath);
                if (l_oModAssembly == null)
                {
                    Program.LogEvent("Failed to load the module '" + mod.ModulePath + "'", EventLogEntryType.Error);
                    Callbacks.ShowMessageBox("Error", "Failed to load the module '" + mod.ModulePath + "'", MessageBoxButtons.OK, MessageBoxIcon.None);
                    return false;
                }

				Program.WriteToLog(DateTime.Now.ToString() + "\tGetting module object '" + mod.EntryPointClass + "'.");
                l_oModObject = ModuleFunctions.GetModuleObject(l_oModAssembly, mod.EntryPointClass);
                if (l_oModObject == null)
                {
                    Program.LogEvent("Failed to load the entrypoint class '" + mod.EntryPointClass + "' for the module '" + mod.ModulePath + "'", EventLogEntryType.Error);
                    Callbacks.ShowMessageBox("Error", "Failed to load the entrypoint class '" + mod.EntryPointClass + "'\r\nfor the module '" + mod.ModulePath + "'", MessageBoxButtons.OK, MessageBoxIcon.None);
                    return false;
                }

				// The entry-point object has already been created at this point, so a module
				// marked NotNeeded is still instantiated before being skipped as a success.
				if (mod.NotNeeded == true)
				{
					Program.WriteToLog(DateTime.Now.ToString() + "\tSkipping module object '" + mod.EntryPointClass + "'.  NotNeeded = 'True'");
                    return true;
				}

				Program.WriteToLog(DateTime.Now.ToString() + "\tGetting module object method '" + mod.EntryPointMethod + "'.");
                // The null argument is passed through unchanged to the method lookup.
                l_oModMethodInfo = ModuleFunctions.GetModuleObjectMethod(l_oModObject, mod.EntryPointMethod, null);
                if (l_oModMethodInfo == null)
                {
                    Program.LogEvent("Failed to load the entrypoint method '" + mod.EntryPointMethod + "' for the entrypoint class '" + mod.EntryPointClass + "' for the module '" + mod.ModulePath + "'", EventLogEntryType.Error);
                    Callbacks.ShowMessageBox("Error", "Failed to load the entrypoint method '" + mod.EntryPointMethod + "'\r\nfor the entrypoint class '" + mod.EntryPointClass + "'\r\nfor the module '" + mod.ModulePath + "'", MessageBoxButtons.OK, MessageBoxIcon.None);
                    return false;
                }

                // The entry point must be declared as returning bool. Any other return type fails
                // the step before the call is made.
                if (l_oModMethodInfo.ReturnType != typeof(bool))
                {
                    Program.LogEvent("Invalid return type for the entrypoint method '" + mod.EntryPointMethod + "' for the entrypoint class '" + mod.EntryPointClass + "' for the module '" + mod.ModulePath + "'.", EventLogEntryType.Error);
                    Callbacks.ShowMessageBox("Error", "Invalid return type for the entrypoint method '" + mod.EntryPointMethod + "'\r\nfor the entrypoint class '" + mod.EntryPointClass + "'\r\nfor the module '" + mod.ModulePath + "'.", MessageBoxButtons.OK, MessageBoxIcon.None);
                    return false;
                }

				Program.WriteToLog(DateTime.Now.ToString() + "\tCalling module object method '" + mod.EntryPointMethod + "'.");
                l_oResult = ModuleFunctions.CallModuleObjectMethod(l_oModObject, l_oModMethodInfo, null);
                // A null or non-bool result is treated as a failed call rather than as false.
                if (l_oResult == null || l_oResult.GetType() != typeof(bool))
                {
                    Program.LogEvent("Failed to call the entrypoint method '" + mod.EntryPointMethod + "' for the entrypoint class '" + mod.EntryPointClass + "' for the module '" + mod.ModulePath + "'", EventLogEntryType.Error);
                    Callbacks.ShowMessageBox("Error", "Failed to call the entrypoint method '" + mod.EntryPointMethod + "'\r\nfor the entrypoint class '" + mod.EntryPointClass + "'\r\nfor the module '" + mod.ModulePath + "'", MessageBoxButtons.OK, MessageBoxIcon.None);
                    return false;
                }
                
                Program.WriteToLog(DateTime.Now.ToString() + "\tModule object method '" + mod.EntryPointMethod + "' return '" + l_oResult.ToString() + "'.");
                // The module's own true or false becomes the step result that Run checks.
                return (bool)l_oResult;
            }
            catch (Exception exc)
            {
				Program.LogEvent("An unhandled error occurred while executing a module.\r\n\r\nDetails:\r\n\r\n" + exc.ToString(), EventLogEntryType.Error);
				Callbacks.ShowMessageBox("Error", "An unhandled error occurred while executing a module.\r\nDetails:\r\n" + exc.Message, MessageBoxButtons.OK, MessageBoxIcon.None);
                return false;
            }
            finally
            {
			}
		}

		#endregion

		/// <summary>
		/// Written by the completion handler and read by Run after each module. It carries the
		/// result of the most recent module only.
		/// </summary>
		private bool _last_mod_result;
		/// <summary>
		/// Kept in step with the combo by its change handler and by the SelectedDBEngine setter.
		/// </summary>
		private DatabaseEngineTypes _dbType;
		private System.Version _dbEngineVersion;
		private RunModes _runMode;
		private OdbcConnection _dbConn;
		private OdbcConnection _dbConn2;
		private OdbcTransaction _dbTrans;
		private Module _currModule;
		private ICreateDBSettings _settingsClass;

		private void ddlDBType_SelectedValueChanged(object sender, EventArgs e)
		{
			// SelectedValue can be null while the list is empty or being rebound.
			if (this.ddlDBType.SelectedValue == null)
				return;

			// Every change of engine overwrites the user name with that engine's default logon,
			// discarding anything the user typed.
			this.txtUser.Text = GetDBLogonName((DatabaseEngineTypes)this.ddlDBType.SelectedValue);

			// SelectedValue holds a boxed int from the bound table, which unboxes directly to the
			// int-based enum.
			this._dbType = (DatabaseEngineTypes)this.ddlDBType.SelectedValue;
		}
		
		private string GetDBLogonName(DatabaseEngineTypes det)
		{
			switch (det)
			{
				case DatabaseEngineTypes.MicrosoftSQLServer:
					return "sa";
				case DatabaseEngineTypes.MySQLServer:
					return "root";
				default:
					// Engine types without a known default logon leave the user name blank.
					return string.Empty;
			}
		}

		private void btnClose_Click(object sender, EventArgs e)
		{
			// Convert.ToInt32 accepts both the string "0" set by the designer and the int tags set
			// in btnRun_Click.
			switch (Convert.ToInt32(this.btnClose.Tag))
			{
				case 0:
					// set as successful completion
					Program.ExitCode = 0;
					this.Close();
					break;

				case 1:
                    // set as retry from probably error
                    Program.ExitCode = 2;
					// Retry swaps back to the input panel with the previous entries intact.
					this.pnlInput.Visible = true;
					this.pnlProgress.Visible = false;
					break;

				default:
					break;
			}
		}

		/// <summary>
		/// Hides the window's close button.
		/// </summary>
		protected override CreateParams CreateParams
		{
			get
			{
				CreateParams l_oParams = base.CreateParams;
				// Adds the no-close class style on top of the base form's class style without
				// clearing any existing style bits.
				l_oParams.ClassStyle = l_oParams.ClassStyle | CP_NOCLOSE_BUTTON;
				return l_oParams;
			}
		}
	}
}
