/*
 * Contains two start-up windows and a shared id. SplashScreen shows the product name and version,
 * and either a load status with a progress bar fed by UpdateLoadStatus or, when ShowingAbout is
 * true, an About box with a title bar and an OK button. LoadingForm is a plain notice with no
 * close box. Themes.SplashTheme.ProductId is a static, writable string.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace Galvirel.Applications.BlogObjects.PowerBlog.PersonalClient2.Gui {
	/// <summary>
	/// The start-up window, showing what is being loaded; with ShowingAbout it is the About box
	/// instead, closed by OK.
	/// </summary>
	public class SplashScreen : System.Windows.Forms.Form {
		private System.Windows.Forms.Label lblProduct;
		private System.Windows.Forms.Label lblVersion;
		private System.Windows.Forms.Label lblStatus;
		private System.Windows.Forms.ProgressBar prgLoad;
		private System.Windows.Forms.Button cmdOK;
		private bool showingAbout = false;

		public SplashScreen() {
			InitializeComponent();
			this.lblProduct.Text = Application.ProductName;
			this.lblVersion.Text = "Version " + Application.ProductVersion;
		}

		/// <summary>
		/// True for the About box: a window with a title and an OK button, no load status.
		/// </summary>
		public bool ShowingAbout {
			get {
				return this.showingAbout;
			}
			set {
				this.showingAbout = value;
				// One flag switches every part that differs between the two modes: border, title,
				// OK button, status label and progress bar. Setting it back to false restores
				// splash mode.
				this.FormBorderStyle = value ? FormBorderStyle.FixedDialog : FormBorderStyle.None;
				this.Text = value ? "About " + Application.ProductName : "";
				this.cmdOK.Visible = value;
				this.lblStatus.Visible = !value;
				this.prgLoad.Visible = !value;
			}
		}

		/// <summary>
		/// Shows the load step and its progress, while the main window loads.
		/// </summary>
		public void UpdateLoadStatus(object sender, Galvirel.Applications.StatusUpdateEventArgs e) {
			this.lblStatus.Text = e.Status;
			// A Progress of -1 or less leaves the bar as it was. Larger values are capped at 100,
			// the bar's default maximum, so 140 shows as 100.
			if (e.Progress > -1) {
				this.prgLoad.Value = Math.Min((int)e.Progress, 100);
			}
			// Refresh repaints at once, so the new status shows even if the caller does not return
			// to the message loop between steps.
			this.Refresh();
		}

		#region Windows Form Designer generated code
		private void InitializeComponent() {
			this.lblProduct = new System.Windows.Forms.Label();
			this.lblVersion = new System.Windows.Forms.Label();
			this.lblStatus = new System.Windows.Forms.Label();
			this.prgLoad = new System.Windows.Forms.ProgressBar();
			this.cmdOK = new System.Windows.Forms.Button();
			this.SuspendLayout();
			// 
			// lblProduct
			// 
			this.lblProduct.Font = new System.Drawing.Font("Tahoma", 18F, System.Drawing.FontStyle.Bold);
			this.lblProduct.Location = new System.Drawing.Point(16, 24);
			this.lblProduct.Name = "lblProduct";
			this.lblProduct.Size = new System.Drawing.Size(368, 36);
			this.lblProduct.TabIndex = 0;
			// 
			// lblVersion
			// 
			this.lblVersion.Location = new System.Drawing.Point(16, 64);
			this.lblVersion.Name = "lblVersion";
			this.lblVersion.Size = new System.Drawing.Size(368, 16);
			this.lblVersion.TabIndex = 1;
			// 
			// lblStatus
			// 
			this.lblStatus.Location = new System.Drawing.Point(16, 136);
			this.lblStatus.Name = "lblStatus";
			this.lblStatus.Size = new System.Drawing.Size(368, 16);
			this.lblStatus.TabIndex = 2;
			this.lblStatus.Text = "Loading...";
			// 
			// prgLoad
			// 
			this.prgLoad.Location = new System.Drawing.Point(16, 156);
			this.prgLoad.Name = "prgLoad";
			this.prgLoad.Size = new System.Drawing.Size(368, 12);
			this.prgLoad.TabIndex = 3;
			// 
			// cmdOK
			// 
			this.cmdOK.DialogResult = System.Windows.Forms.DialogResult.OK;
			this.cmdOK.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.cmdOK.Location = new System.Drawing.Point(309, 148);
			this.cmdOK.Name = "cmdOK";
			this.cmdOK.TabIndex = 4;
			this.cmdOK.Text = "OK";
			this.cmdOK.Visible = false;
			this.cmdOK.Click += new System.EventHandler(this.cmdOK_Click);
			// 
			// SplashScreen
			// 
			this.AcceptButton = this.cmdOK;
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 14);
			this.BackColor = System.Drawing.Color.White;
			this.ClientSize = new System.Drawing.Size(400, 184);
			this.Controls.AddRange(new System.Windows.Forms.Control[] {
																		  this.cmdOK,
																		  this.prgLoad,
																		  this.lblStatus,
																		  this.lblVersion,
																		  this.lblProduct});
			this.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "SplashScreen";
			this.ShowInTaskbar = false;
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
			this.ResumeLayout(false);
		}
		#endregion

		private void cmdOK_Click(object sender, System.EventArgs e) {
			this.Close();
		}
	}

	/// <summary>
	/// The notice shown while the program prepares itself on its first run.
	/// </summary>
	public class LoadingForm : System.Windows.Forms.Form {
		private System.Windows.Forms.Label lblMessage;

		public LoadingForm() {
			InitializeComponent();
		}

		#region Windows Form Designer generated code
		private void InitializeComponent() {
			this.lblMessage = new System.Windows.Forms.Label();
			this.SuspendLayout();
			// 
			// lblMessage
			// 
			this.lblMessage.Dock = System.Windows.Forms.DockStyle.Fill;
			this.lblMessage.Name = "lblMessage";
			this.lblMessage.TabIndex = 0;
			this.lblMessage.Text = "Preparing PowerBlog for its first use. Please wait...";
			this.lblMessage.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
			// 
			// LoadingForm
			// 
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 14);
			this.ClientSize = new System.Drawing.Size(320, 64);
			this.ControlBox = false;
			this.Controls.Add(this.lblMessage);
			this.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedToolWindow;
			this.Name = "LoadingForm";
			this.ShowInTaskbar = false;
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
			this.Text = "PowerBlog";
			this.ResumeLayout(false);
		}
		#endregion
	}

	/// <summary>
	/// The look of the start-up window, and the product id it stands for.
	/// </summary>
	public class Themes {
		public class SplashTheme {
			/// <summary>
			/// The id the version service knows this product by.
			/// </summary>
			public static string ProductId = "PowerBlog.PersonalClient";
		}
	}
}
