#region Using directives

using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

#endregion

namespace Galvirel.Applications.BlogObjects.PowerBlog.PersonalClient2.Gui {
	/// <summary>
	/// Summary description for TimerWindow.
	/// </summary>
	public class TimerWindow : System.Windows.Forms.Form {
		private System.Windows.Forms.Timer timer1;
		private System.ComponentModel.IContainer components;

		public TimerWindow() {
			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();
		}
 
		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing ) {
			if( disposing ) {
				if(components != null) {
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

		#region Windows Form Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent() {
			this.components = new System.ComponentModel.Container();
			this.timer1 = new System.Windows.Forms.Timer(this.components);
			// 
			// timer1
			// 
			this.timer1.Enabled = true;
			this.timer1.Interval = 5000;
			this.timer1.Tick += new System.EventHandler(this.timer1_Tick);
			// 
			// TimerWindow
			// 
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			this.ClientSize = new System.Drawing.Size(292, 266);
			this.Name = "TimerWindow";
			this.Text = "TimerWindow";

		}
		#endregion

		/// <summary>
		/// The timer is enabled in InitializeComponent with a 5000 ms interval, so this fires about
		/// five seconds after construction, whether or not the window is shown. Application.Exit
		/// closes every open form, not only this one.
		/// </summary>
		private void timer1_Tick(object sender, System.EventArgs e) {
			System.Windows.Forms.Application.Exit();
		}
	}
}
