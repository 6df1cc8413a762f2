using System;

namespace Editor
{
	/// <summary>
	/// Dialog to select a range of chainages
	/// </summary>
	public class RangeChainages : System.Windows.Forms.Form
	{
		private ZENLARIX.LandXml.XmlAlignment _Alignment = null;

		#region Properties

		/// <summary>
		/// Gets or sets the chainage corresponding to the lower limit
		/// </summary>
		public double LowChainage
		{
			get{ return double.Parse(this.cmbLowCh.Text); }
			set{ this.cmbLowCh.Text = value.ToString(); }
		}

		/// <summary>
		/// Gets or sets the chainage corresponding to the upper limit
		/// </summary>
		public double HighChainage
		{
			get{ return double.Parse(this.cmbHighCh.Text); }
			set{ this.cmbHighCh.Text = value.ToString(); }
		}
		#endregion


		#region System components

		private System.Windows.Forms.Label lblInfo;
		private System.Windows.Forms.Label lblFromCh;
		private System.Windows.Forms.Label lblToCh;
		private System.Windows.Forms.Button btnOK;
        private System.Windows.Forms.Button btnCancel;
		
		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.IContainer components = null;
		private System.Windows.Forms.ComboBox cmbLowCh;
		private System.Windows.Forms.ComboBox cmbHighCh;
		
		#endregion


		#region Constructors

		protected RangeChainages()
		{
			InitializeComponent();
			Localizate();
		}

		public RangeChainages(ZENLARIX.LandXml.XmlAlignment aligment):this()
		{
			this._Alignment = aligment;

			if(_Alignment.CrossSects.ChainageCollection.Count >0)
			{
				this.cmbLowCh.SuspendLayout();
				this.cmbHighCh.SuspendLayout();

				foreach( ZENLARIX.LandXml.CrChainage xmlChainage in _Alignment.CrossSects.ChainageCollection )
				{
					this.cmbLowCh.Items.Add(xmlChainage.Chainage);
					this.cmbHighCh.Items.Add(xmlChainage.Chainage);
				}

				this.cmbLowCh.SelectedIndex = 0;
				this.cmbHighCh.SelectedIndex = cmbLowCh.Items.Count - 1;

				this.cmbLowCh.ResumeLayout(false);
				this.cmbLowCh.PerformLayout();

				this.cmbHighCh.ResumeLayout(false);
				this.cmbHighCh.PerformLayout();
			}

		}
		#endregion


		#region Message handlers

		private void Localizate()
		{
			Loc language = Loc.Instance;
			this.btnOK.Text = language.GetString( "btnOK", "OK" );
			this.btnCancel.Text = language.GetString( "btnCancel", "Cancel" );
			this.Text = language.GetString( "frmSelectCh", "Select Chainages" );
			this.lblInfo.Text = language.GetString( "lblRenameVertex", "The vertex (vertices) in the following chainage range will be renamed." );
			this.lblFromCh.Text = language.GetString( "lblFromCh", "From Chainage:" );
			this.lblToCh.Text = language.GetString( "lblToCh", "To Chainage:" );
		}

		private void btnOK_Click(object sender, System.EventArgs e)
		{
			this.DialogResult = System.Windows.Forms.DialogResult.OK;
			this.Close();
		}

		private void btnCancel_Click(object sender, System.EventArgs e)
		{
			this.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.Close();
		}

		private void cmbLowCh_SelectionChangeCommitted(object sender, System.EventArgs e)
		{
			// Text can still hold the previous choice during this event, so the items are read.
			if( (double)cmbLowCh.SelectedItem > (double)cmbHighCh.SelectedItem )
				cmbHighCh.SelectedIndex = cmbLowCh.SelectedIndex;
		}

		private void cmbHighCh_SelectionChangeCommitted(object sender, System.EventArgs e)
		{
			if( (double)cmbHighCh.SelectedItem < (double)cmbLowCh.SelectedItem )
				cmbLowCh.SelectedIndex = cmbHighCh.SelectedIndex;
		}

		#endregion
		

		#region Dispose pattern

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if (components != null) 
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}
		#endregion


		#region Visual desingner layout

		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.lblInfo = new System.Windows.Forms.Label();
			this.lblFromCh = new System.Windows.Forms.Label();
			this.lblToCh = new System.Windows.Forms.Label();
			this.btnOK = new System.Windows.Forms.Button();
			this.btnCancel = new System.Windows.Forms.Button();
			this.cmbLowCh = new System.Windows.Forms.ComboBox();
			this.cmbHighCh = new System.Windows.Forms.ComboBox();
			this.SuspendLayout();
			// 
			// lblInfo
			// 
			this.lblInfo.Location = new System.Drawing.Point(5, 9);
			this.lblInfo.Name = "lblInfo";
			this.lblInfo.Size = new System.Drawing.Size(261, 45);
			this.lblInfo.TabIndex = 0;
			this.lblInfo.Text = "Select";
			// 
			// lblFromCh
			// 
			this.lblFromCh.AutoSize = true;
			this.lblFromCh.Location = new System.Drawing.Point(5, 57);
			this.lblFromCh.Name = "lblFromCh";
			this.lblFromCh.Size = new System.Drawing.Size(81, 13);
			this.lblFromCh.TabIndex = 1;
			this.lblFromCh.Text = "From Chainage:";
			// 
			// lblToCh
			// 
			this.lblToCh.AutoSize = true;
			this.lblToCh.Location = new System.Drawing.Point(5, 86);
			this.lblToCh.Name = "lblToCh";
			this.lblToCh.Size = new System.Drawing.Size(71, 13);
			this.lblToCh.TabIndex = 2;
			this.lblToCh.Text = "To Chainage:";
			// 
			// btnOK
			// 
			this.btnOK.Location = new System.Drawing.Point(127, 116);
			this.btnOK.Name = "btnOK";
			this.btnOK.Size = new System.Drawing.Size(64, 21);
			this.btnOK.TabIndex = 3;
			this.btnOK.Text = "OK";
			this.btnOK.UseVisualStyleBackColor = true;
			this.btnOK.Click += new System.EventHandler(this.btnOK_Click);
			// 
			// btnCancel
			// 
			this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.btnCancel.Location = new System.Drawing.Point(202, 116);
			this.btnCancel.Name = "btnCancel";
			this.btnCancel.Size = new System.Drawing.Size(64, 21);
			this.btnCancel.TabIndex = 4;
			this.btnCancel.Text = "Cancel";
			this.btnCancel.UseVisualStyleBackColor = true;
			this.btnCancel.Click += new System.EventHandler(this.btnCancel_Click);
			// 
			// cmbLowCh
			// 
			this.cmbLowCh.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.cmbLowCh.FormattingEnabled = true;
			this.cmbLowCh.Location = new System.Drawing.Point(154, 54);
			this.cmbLowCh.Name = "cmbLowCh";
			this.cmbLowCh.Size = new System.Drawing.Size(112, 21);
			this.cmbLowCh.TabIndex = 5;
			this.cmbLowCh.SelectionChangeCommitted += new System.EventHandler(this.cmbLowCh_SelectionChangeCommitted);
			// 
			// cmbHighCh
			// 
			this.cmbHighCh.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.cmbHighCh.FormattingEnabled = true;
			this.cmbHighCh.Location = new System.Drawing.Point(154, 83);
			this.cmbHighCh.Name = "cmbHighCh";
			this.cmbHighCh.Size = new System.Drawing.Size(112, 21);
			this.cmbHighCh.TabIndex = 6;
			this.cmbHighCh.SelectionChangeCommitted += new System.EventHandler(this.cmbHighCh_SelectionChangeCommitted);
			// 
			// RangeChainages
			// 
			this.AcceptButton = this.btnOK;
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.CancelButton = this.btnCancel;
			this.ClientSize = new System.Drawing.Size(278, 149);
			this.Controls.Add(this.cmbHighCh);
			this.Controls.Add(this.cmbLowCh);
			this.Controls.Add(this.btnCancel);
			this.Controls.Add(this.btnOK);
			this.Controls.Add(this.lblToCh);
			this.Controls.Add(this.lblFromCh);
			this.Controls.Add(this.lblInfo);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "RangeChainages";
			this.ShowIcon = false;
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
			this.Text = "Select Chainages";
			this.ResumeLayout(false);
			this.PerformLayout();
		}
		#endregion

	}
}
