namespace Editor
{
	public partial class SelectVertexCtrl
	{
		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.IContainer components = null;
		private System.Windows.Forms.TextBox txtChainage;
		private System.Windows.Forms.Button btnGo;
		private System.Windows.Forms.ComboBox cmbVertexName;
		private System.Windows.Forms.Label lblOffSetCaption;
		private System.Windows.Forms.Label lblOffSet;
		private System.Windows.Forms.Label lblHeightCaption;
		private System.Windows.Forms.Label lblHeight;

		protected override void Dispose(bool disposing)
		{
			if (disposing && (components != null))
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		private void InitializeComponent()
		{
			this.txtChainage = new System.Windows.Forms.TextBox();
			this.btnGo = new System.Windows.Forms.Button();
			this.cmbVertexName = new System.Windows.Forms.ComboBox();
			this.lblOffSetCaption = new System.Windows.Forms.Label();
			this.lblOffSet = new System.Windows.Forms.Label();
			this.lblHeightCaption = new System.Windows.Forms.Label();
			this.lblHeight = new System.Windows.Forms.Label();
			this.SuspendLayout();
			// 
			// txtChainage
			// 
			this.txtChainage.Location = new System.Drawing.Point(0, 0);
			this.txtChainage.Name = "txtChainage";
			this.txtChainage.Size = new System.Drawing.Size(130, 20);
			this.txtChainage.TabIndex = 0;
			// 
			// btnGo
			// 
			this.btnGo.Location = new System.Drawing.Point(133, 0);
			this.btnGo.Name = "btnGo";
			this.btnGo.Size = new System.Drawing.Size(44, 23);
			this.btnGo.TabIndex = 1;
			this.btnGo.Text = "Go";
			this.btnGo.Click += new System.EventHandler(this.btnGo_Click);
			// 
			// cmbVertexName
			// 
			this.cmbVertexName.Location = new System.Drawing.Point(0, 24);
			this.cmbVertexName.Name = "cmbVertexName";
			this.cmbVertexName.Size = new System.Drawing.Size(175, 21);
			this.cmbVertexName.TabIndex = 2;
			this.cmbVertexName.SelectionChangeCommitted += new System.EventHandler(this.cmbVertexName_SelectionChangeCommitted);
			this.cmbVertexName.KeyDown += new System.Windows.Forms.KeyEventHandler(this.cmbVertexName_KeyDown);
			// 
			// lblOffSetCaption
			// 
			this.lblOffSetCaption.Location = new System.Drawing.Point(0, 48);
			this.lblOffSetCaption.Name = "lblOffSetCaption";
			this.lblOffSetCaption.Size = new System.Drawing.Size(55, 16);
			this.lblOffSetCaption.Text = "Offset:";
			// 
			// lblOffSet
			// 
			this.lblOffSet.Location = new System.Drawing.Point(60, 48);
			this.lblOffSet.Name = "lblOffSet";
			this.lblOffSet.Size = new System.Drawing.Size(115, 16);
			// 
			// lblHeightCaption
			// 
			this.lblHeightCaption.Location = new System.Drawing.Point(0, 66);
			this.lblHeightCaption.Name = "lblHeightCaption";
			this.lblHeightCaption.Size = new System.Drawing.Size(55, 16);
			this.lblHeightCaption.Text = "Height:";
			// 
			// lblHeight
			// 
			this.lblHeight.Location = new System.Drawing.Point(60, 66);
			this.lblHeight.Name = "lblHeight";
			this.lblHeight.Size = new System.Drawing.Size(115, 16);
			// 
			// SelectVertexCtrl
			// 
			this.Controls.Add(this.txtChainage);
			this.Controls.Add(this.btnGo);
			this.Controls.Add(this.cmbVertexName);
			this.Controls.Add(this.lblOffSetCaption);
			this.Controls.Add(this.lblOffSet);
			this.Controls.Add(this.lblHeightCaption);
			this.Controls.Add(this.lblHeight);
			this.Name = "SelectVertexCtrl";
			this.Size = new System.Drawing.Size(180, 85);
			this.ResumeLayout(false);
			this.PerformLayout();
		}
	}
}
