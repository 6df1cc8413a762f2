/*
 * A borderless form, hidden from the taskbar, that lists layers as rows of controls so the user
 * can toggle each layer's visibility and side joining, solo one layer, and pick its colour.
 * Assigning Items rebuilds the rows, and the controls then hold the working state.
 * UpdateCollection copies that state back into the Layer objects, and UpdateControls pushes Layer
 * values out to the buttons. Changes are reported through the single EventHandler event with a
 * LayersToolBoxEventArgs naming the button or form event. A bitmask snapshot of visibility and
 * joining lets solo mode be undone.
 */
using System;
using System.Drawing;
using System.Collections;
using System.ComponentModel;
using System.Windows.Forms;

namespace Editor
{

	public class LayersToolBox : System.Windows.Forms.Form
	{			
		private System.ComponentModel.IContainer components;
		/// <summary>
		/// Bit flags packed into lastStatus: one of Hide(1)/Visible(2) ORed with one of
		/// Disable(4)/Enable(8), so a visible, joined layer is stored as 2|8 = 10.
		/// </summary>
		private enum ItemStatus {Hide=1, Visible=2, Disable=4, Enable=8, Solo=16};
		/// <summary>
		/// Positions in imageList, in the order its five images are keyed; button ImageIndex values
		/// are compared against these.
		/// </summary>
		private enum ImageIndex {Hide,Visible,Disable,Enable,Eye};
		private System.Windows.Forms.ImageList imageList;
		private System.Windows.Forms.ToolTip toolTip;
		private System.Windows.Forms.Panel panelList;
		private System.Windows.Forms.ContextMenu contextMenu;
		private System.Windows.Forms.MenuItem mnuSelectLayers;
		private System.Windows.Forms.MenuItem mnuUnselectLayers;

		/// <summary>
		/// Bottom y of the last row added, in panel pixels; rows are stacked by advancing it.
		/// </summary>
		private int lastPixelY;
		/// <summary>
		/// Per-layer ItemStatus snapshot indexed like m_Collection; null until StoreLastStatus
		/// allocates it for the current collection.
		/// </summary>
		private int[] lastStatus=null;
		/// <summary>
		/// True while the colour dialog is open, so OnDeactivate does not report a focus loss
		/// caused by the modal dialog.
		/// </summary>
		private bool m_IsRunningSub = false;

		public delegate void LayersToolBoxEventHandler(Object sender,LayersToolBoxEventArgs e);

		/// <summary>
		/// Textbox contents captured on entry and compared on validation to detect a rename.
		/// </summary>
		string textBefore;


		/// <summary>
		/// Setting this discards all rows and solo state, shrinks the form, builds one row per
		/// Layer and snapshots their state. Every element must be a Layer or the cast throws. The
		/// getter returns the same list, whose Layer objects this form edits in place.
		/// </summary>
		public System.Collections.ArrayList Items
		{
			get{return m_Collection;}
			set
			{
				m_Collection=value;
				panelList.Controls.Clear();
				lastStatus=null;
				lastPixelY=0;
				soloOn = false;
				this.Height = 10;
				
				foreach(Layer a in m_Collection)
					AddItem(a);		
				StoreLastStatus();
			}
		}


		System.Collections.ArrayList m_Collection;
	
		/// <summary>
		/// Height limit for growing the form as rows are added; 300 by default.
		/// </summary>
		private int heightMax;
		public int HeightMax{ get{return heightMax;} set{heightMax=value;}}

		/// <summary>
		/// Carries either the button type clicked or a form event, with the other left None;
		/// NameChanged is set only for rename notifications.
		/// </summary>
		public class LayersToolBoxEventArgs : System.EventArgs
		{
			public enum FormEvent{None, Hide, FocusLost}
			public enum Button {None, Visible, Enable, Solo, Color}
			public class NameChange
			{
				private string _BeforeName;

				public string BeforeName
				{
					get{return _BeforeName;}
					set{_BeforeName = value;}
				}

				private string _NewName;

				public string NewName
				{
					get{return _NewName;}
					set{_NewName = value;}
				}

				protected NameChange(){}
				public NameChange(string beforeName, string newName){_BeforeName = beforeName; _NewName = newName;}
			}

			public LayersToolBoxEventArgs()
			{ 
				m_ButtonClicked = Button.None;
				m_FormEvent = FormEvent.None;
			}
			public LayersToolBoxEventArgs(Button buttonClicked)
			{ 
				m_ButtonClicked = buttonClicked;
				m_FormEvent = FormEvent.None;
			}
			public LayersToolBoxEventArgs(FormEvent frmEvent)
			{ 
				m_FormEvent = frmEvent;
				m_ButtonClicked = Button.None;
			}
			/// <summary>
			/// Copies the button and form event but not NameChanged.
			/// </summary>
			public LayersToolBoxEventArgs(LayersToolBoxEventArgs other)
			{ 
				m_FormEvent = other.FormEventRaised;
				m_ButtonClicked = other.ButtonClicked;
			}

			Button m_ButtonClicked;
			public Button ButtonClicked{get{return m_ButtonClicked;} set{m_ButtonClicked = value;}}

			FormEvent m_FormEvent;
			public FormEvent FormEventRaised{get{return m_FormEvent;} set{m_FormEvent = value;}}

			NameChange m_NameChanged;
			public NameChange NameChanged{get{return m_NameChanged;} set{m_NameChanged = value;}}
		}

		LayersToolBox.LayersToolBoxEventHandler LayersToolBoxEvent;


		private bool soloOn;
		public bool IsSoloOn{get{return soloOn;}	}
		
		public LayersToolBox()
		{
			InitializeComponent();
			
			// Initialize actual state
			lastPixelY=0;
			heightMax=300;
			soloOn=false;
		}

		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if(components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

		#region Windows Form Designer generated code
		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(LayersToolBox));
			this.panelList = new System.Windows.Forms.Panel();
			this.contextMenu = new System.Windows.Forms.ContextMenu();
			this.mnuSelectLayers = new System.Windows.Forms.MenuItem();
			this.mnuUnselectLayers = new System.Windows.Forms.MenuItem();
			this.imageList = new System.Windows.Forms.ImageList(this.components);
			this.toolTip = new System.Windows.Forms.ToolTip(this.components);
			this.SuspendLayout();
			//
			// panelList
			//
			this.panelList.AutoScroll = true;
			this.panelList.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
			this.panelList.CausesValidation = false;
			this.panelList.ContextMenu = this.contextMenu;
			this.panelList.Dock = System.Windows.Forms.DockStyle.Fill;
			this.panelList.Location = new System.Drawing.Point(0, 0);
			this.panelList.Name = "panelList";
			this.panelList.Size = new System.Drawing.Size(242, 24);
			this.panelList.TabIndex = 0;
			//
			// contextMenu
			//
			this.contextMenu.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
																						 this.mnuSelectLayers,
																						 this.mnuUnselectLayers});
			//
			// mnuSelectLayers
			//
			this.mnuSelectLayers.Index = 0;
			this.mnuSelectLayers.Text = "Select all Layers";
			this.mnuSelectLayers.Click += new System.EventHandler(this.mnuSelectLayers_Click);
			//
			// mnuUnselectLayers
			//
			this.mnuUnselectLayers.Index = 1;
			this.mnuUnselectLayers.Text = "Unselect all Layers";
			this.mnuUnselectLayers.Click += new System.EventHandler(this.mnuUnselectLayers_Click);
			//
			// imageList
			//
			this.imageList.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("imageList.ImageStream")));
			this.imageList.TransparentColor = System.Drawing.Color.Transparent;
			this.imageList.Images.SetKeyName(0, "");
			this.imageList.Images.SetKeyName(1, "");
			this.imageList.Images.SetKeyName(2, "");
			this.imageList.Images.SetKeyName(3, "");
			this.imageList.Images.SetKeyName(4, "");
			//
			// LayersToolBox
			//
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			this.CausesValidation = false;
			this.ClientSize = new System.Drawing.Size(242, 24);
			this.ControlBox = false;
			this.Controls.Add(this.panelList);
			this.Font = new System.Drawing.Font("Arial", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "LayersToolBox";
			this.ShowInTaskbar = false;
			this.StartPosition = System.Windows.Forms.FormStartPosition.Manual;
			this.ResumeLayout(false);
		}
		#endregion

		/// <summary>
		/// Appends five controls per layer in a fixed order: visibility, join, solo and colour
		/// buttons, then a read-only name box. Each button is tagged with its own index in
		/// panelList.Controls. The rest of the class finds a layer's controls by this order, so row
		/// k occupies indices 5k to 5k+4.
		/// </summary>
		void AddItem(Layer item)
		{
			Loc loc = Loc.Instance;


			// One-pixel gap above each row.
			lastPixelY++;
			System.Windows.Forms.Button btnShow = new System.Windows.Forms.Button();
			btnShow.Left = 5;
			btnShow.Top = lastPixelY;
			btnShow.Width = 23;
			btnShow.Height = 23;
			btnShow.FlatStyle = System.Windows.Forms.FlatStyle.Popup;
			btnShow.Tag = this.panelList.Controls.Count;
			btnShow.ImageList = this.imageList;
			btnShow.ImageIndex = (item.IsVisible)? (int)ImageIndex.Visible: (int)ImageIndex.Hide;
			btnShow.TabStop = false;
			btnShow.Click += new EventHandler(this.ClickHandler);
			
			toolTip.SetToolTip(btnShow,loc.GetString("btnShowHideLayer_tt"));
			this.panelList.Controls.Add(btnShow);
			
			System.Windows.Forms.Button btnEnable = new System.Windows.Forms.Button();
			// Buttons are 23 px wide with 1 px between them, so left edges fall at 5, 29, 53 and
			// 77 and the name box starts at 101.
			btnEnable.Left = btnShow.Location.X + btnShow.Size.Width+1;
			btnEnable.Top = lastPixelY;
			btnEnable.Size = btnShow.Size;
			btnEnable.FlatStyle = System.Windows.Forms.FlatStyle.Popup;
			btnEnable.Tag = this.panelList.Controls.Count;
			btnEnable.ImageList = this.imageList;
			btnEnable.ImageIndex = (item.JoinSides)? (int) ImageIndex.Enable: (int)ImageIndex.Disable;
			btnEnable.TabStop = false;
			btnEnable.Click += new EventHandler(this.ClickHandler);

			toolTip.SetToolTip(btnEnable,loc.GetString("btnConnectAcrossCL_tt"));
			this.panelList.Controls.Add(btnEnable);

			System.Windows.Forms.Button btnEye = new System.Windows.Forms.Button();
			btnEye.Left = btnEnable.Location.X + btnEnable.Size.Width+1;
			btnEye.Top = lastPixelY;
			btnEye.Size = btnShow.Size;
			btnEye.FlatStyle = System.Windows.Forms.FlatStyle.Popup;
			btnEye.Tag = this.panelList.Controls.Count;
			btnEye.ImageList = this.imageList;
			btnEye.ImageIndex = (int)ImageIndex.Eye;
			btnEye.TabStop = false;
			btnEye.Click += new EventHandler(this.ClickHandler);

			toolTip.SetToolTip(btnEye,loc.GetString("btnSolo_tt"));
			this.panelList.Controls.Add(btnEye);
			
			System.Windows.Forms.Button btn = new System.Windows.Forms.Button();
			btn.Left = btnEye.Location.X + btnEye.Size.Width+1;
			btn.Top = lastPixelY;
			btn.Size = btnShow.Size;
			btn.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
			btn.Tag = this.panelList.Controls.Count;
			btn.TabStop = false;
			// The colour button shows the layer colour as its background instead of an image.
			btn.BackColor = item.Color;
			btn.Click += new EventHandler(this.ClickHandler);
			
			toolTip.SetToolTip(btn,loc.GetString("btnColor_tt"));
			this.panelList.Controls.Add(btn);

			System.Windows.Forms.TextBox txt = new System.Windows.Forms.TextBox();
			txt.Left = btn.Location.X + btn.Size.Width+1;
			txt.Top = lastPixelY;
			txt.AutoSize = false;
			txt.BorderStyle = System.Windows.Forms.BorderStyle.None;
			txt.ReadOnly = true;
			txt.TextAlign = HorizontalAlignment.Left;
			// The name box fills the panel width, leaving 22 px free at the right.
			txt.Width = this.panelList.Size.Width - txt.Left - 22;
			txt.Height = btnShow.Height;
			txt.Text = item.Name;
			this.panelList.Controls.Add(txt);
			// Each row advances by 24 px (1 gap + 23). The form grows to lastPixelY + 4 until it
			// reaches heightMax, after which the docked, auto-scrolling panel scrolls instead.
			lastPixelY+=btnShow.Height;
			if(this.Height < heightMax)
				this.Height = lastPixelY + 4;
		}

	

		/// <summary>
		/// Rejects an empty name by cancelling validation. Otherwise, when the text differs from
		/// textBefore, it raises a NameChanged event with the old and new names and copies the
		/// controls back into the layers.
		/// </summary>
		private void txt_Validating(object sender, System.ComponentModel.CancelEventArgs e)
		{
			TextBox txt = sender as TextBox;
			if(txt==null) return;
			if(txt.Text.Length>0)
			{
				if(textBefore!=txt.Text)
				{					
					if(LayersToolBoxEvent!=null)
					{
						LayersToolBox.LayersToolBoxEventArgs LayerE = new LayersToolBoxEventArgs();
						LayerE.NameChanged = new LayersToolBox.LayersToolBoxEventArgs.NameChange(textBefore,txt.Text);
						LayersToolBoxEvent(this,LayerE);
					}
					// Update our values
					UpdateCollection();
				}
			}
			else
				e.Cancel = true;

		}
		private void txt_Enter(object sender, System.EventArgs e)
		{
			TextBox txt = sender as TextBox;
			if(txt==null) return;
			textBefore = txt.Text;

		}

		/// <summary>
		/// Walks panelList.Controls five at a time alongside m_Collection, writing visibility,
		/// joining, colour and name from each row into its Layer; the solo button is skipped.
		/// Relies on rows matching the collection in order and count.
		/// </summary>
		private void UpdateCollection()
		{
			// check all values
			IEnumerator bns = this.panelList.Controls.GetEnumerator();
			foreach(Layer a in m_Collection)
			{
				bns.MoveNext(); Button btn = (Button)bns.Current;
				a.IsVisible = btn.ImageIndex == (int)ImageIndex.Visible;
				bns.MoveNext(); btn = (Button)bns.Current;
				a.JoinSides = btn.ImageIndex == (int)ImageIndex.Enable;
				bns.MoveNext();
				bns.MoveNext(); btn = (Button)bns.Current;
				a.Color = btn.BackColor;
				bns.MoveNext(); 

				TextBox txt = (TextBox)bns.Current;
				a.Name = txt.Text;
			}
		}

		/// <summary>
		/// Reverse of UpdateCollection for the buttons: sets images and colour from each Layer and
		/// re-enables the visibility button, which solo mode disables; names are not touched.
		/// </summary>
		private void UpdateControls()
		{
			IEnumerator bns = this.panelList.Controls.GetEnumerator();
			foreach(Layer a in m_Collection)
			{
				bns.MoveNext(); Button btn = (Button)bns.Current;
				btn.ImageIndex = a.IsVisible?(int)ImageIndex.Visible: (int)ImageIndex.Hide;
				btn.Enabled = true;
				bns.MoveNext(); btn = (Button)bns.Current;
				btn.ImageIndex = a.JoinSides?(int) ImageIndex.Enable: (int)ImageIndex.Disable;
				bns.MoveNext();
				bns.MoveNext(); btn = (Button)bns.Current;
				btn.BackColor = a.Color;
				bns.MoveNext(); 
			}		
		
		}

		/// <summary>
		/// Writes the snapshot's visibility and join bits back into the layers; lastStatus must
		/// hold one entry per layer.
		/// </summary>
		private void RestoreLastStatus()
		{
			int i=0;
			foreach(Layer a in m_Collection)
			{
				a.IsVisible = (lastStatus[i]&(int)ItemStatus.Visible)==(int)ItemStatus.Visible;
				a.JoinSides = (lastStatus[i]&(int)ItemStatus.Enable)==(int)ItemStatus.Enable;
				i++;
			}				
		}
		private void StoreLastStatus()
		{
			// Reuses the array once allocated; Items resets it to null so a new collection gets a
			// correctly sized one.
			if(lastStatus==null) lastStatus = new int[m_Collection.Count];
			int i=0;
			foreach(Layer a in m_Collection)
			{
				lastStatus[i] = 
					(a.JoinSides?(int)ItemStatus.Enable:(int)ItemStatus.Disable)
					|(a.IsVisible?(int)ItemStatus.Visible:(int)ItemStatus.Hide) ;
				i++;
			}				
		}

		/// <summary>
		/// Locates the clicked control by its tag and dispatches on its column. index is the row,
		/// and index - tag/5 gives minus the column in fifths. For example, tag 7 gives 1 - 1.4 =
		/// -0.4, the solo button of row 1. A result of 0 means visibility, -0.2 join, -0.4 solo,
		/// and anything else falls through to the colour dialog.
		/// </summary>
		private void ClickHandler(object sender, System.EventArgs e)
		{
			int tag = (int)((Button)sender).Tag;
			IEnumerator bns = this.panelList.Controls.GetEnumerator();
			int counter=0;
			while(bns.MoveNext())
			{
				if(counter == tag)
				{
					Button btn = (Button)bns.Current;
					int index = tag /5;  
					if(Math.Round(index-tag/(double)5,1)==0)
					{
						// Button 0
						btn.ImageIndex = (btn.ImageIndex!=(int)ImageIndex.Hide)? (int)ImageIndex.Hide : (int)ImageIndex.Visible;
						UpdateCollection();
						if(LayersToolBoxEvent!=null)
							LayersToolBoxEvent(this,new LayersToolBoxEventArgs(LayersToolBoxEventArgs.Button.Visible));
						break;
					}
					if(Math.Round(index-tag/(double)5,1)==-0.2)
					{
						// Button 1
						btn.ImageIndex = (btn.ImageIndex==(int)ImageIndex.Disable)? (int)ImageIndex.Enable : (int)ImageIndex.Disable;
						UpdateCollection();
						if(LayersToolBoxEvent!=null)
							LayersToolBoxEvent(this,new LayersToolBoxEventArgs(LayersToolBoxEventArgs.Button.Enable));
						break;
					}
					if(Math.Round(index-tag/(double)5,1)==-0.4) // SOLO
					{
						// A solo button at the default back colour is inactive, so this click
						// enters solo mode for its row; a blue one leaves it.
						if(btn.BackColor == Control.DefaultBackColor)
						{
							bool soloBlue = false;
							int sliceIndex = 0;
							Button slice = null;

							IEnumerator bns2 = this.panelList.Controls.GetEnumerator();

							// Steps five controls per pass. Each pass starts on a row's visibility
							// button, which is disabled and shown visible only for the soloed row.
							// Two moves reach the solo button, and two more reach the name box
							// before the loop moves to the next row.
							while(bns2.MoveNext())
							{
								Button sliceBtn = (Button)bns2.Current;
								sliceBtn.Enabled = false;

								if(sliceIndex != index)
									sliceBtn.ImageIndex = (int)ImageIndex.Hide;
								else
									sliceBtn.ImageIndex = (int)ImageIndex.Visible;
								
								bns2.MoveNext();
								bns2.MoveNext(); 

								sliceBtn = (Button)bns2.Current;
								// A blue solo button anywhere means solo was already on for
								// another row.
								if(sliceBtn.BackColor == Color.Blue)
									soloBlue = true;
								
								if(sliceIndex != index)
									sliceBtn.BackColor = Control.DefaultBackColor;
								else
									slice = sliceBtn;

								bns2.MoveNext();
								bns2.MoveNext(); 
								sliceIndex++;
							}

							// Flashes the chosen solo button four times, about 230 ms per cycle,
							// blocking the UI thread, and leaves it blue.
							if(slice != null)
								for(int i=0; i<4; ++i)
								{
									slice.BackColor = Control.DefaultBackColor;
									this.Refresh();
									System.Threading.Thread.Sleep(155);
									slice.BackColor = Color.Blue;
									this.Refresh();
									System.Threading.Thread.Sleep(75);
								}

							// Snapshot only when coming from normal mode, so switching solo
							// between rows still restores the state from before the first solo.
							if(!soloBlue)
								StoreLastStatus();
							
							UpdateCollection();
							soloOn = true;
						}
						else
						{
							// Leaving solo: restore the snapshot into the layers, then refresh and
							// re-enable the buttons.
							btn.BackColor = Control.DefaultBackColor;
							RestoreLastStatus();
							UpdateControls();
							soloOn = false;
						}
			
						if(LayersToolBoxEvent!=null)
							LayersToolBoxEvent(this,new LayersToolBoxEventArgs(LayersToolBoxEventArgs.Button.Solo));
						break;
					}
					// Colour column: the dialog starts at the current colour, and its result is
					// written to the button and then into the layer.
					m_IsRunningSub=true;
					System.Windows.Forms.ColorDialog cd = new ColorDialog();
					cd.Color = btn.BackColor;
					cd.ShowDialog(this);
					btn.BackColor = cd.Color;
					m_IsRunningSub=false;
					UpdateCollection();
					break;
				}
				counter++;
			}
		}



		/// <summary>
		/// Indices into Items of the layers currently visible, e.g. [0, 2] when only the first and
		/// third are shown.
		/// </summary>
		public System.Collections.ArrayList CheckedIndices
		{
			get{
			System.Collections.ArrayList ret = new ArrayList(m_Collection.Count);
			for(int i=0;i<m_Collection.Count;i++)
			{
				if(((Layer)m_Collection[i]).IsVisible)
				{
					ret.Add(i);
				}
			}
			return ret;
			}
		}


		public event LayersToolBoxEventHandler EventHandler
		{
			add{LayersToolBoxEvent += value;}
			remove{LayersToolBoxEvent -= value;}
		}
		



		/// <summary>
		/// On hide, syncs the layers from the controls before raising FormEvent.Hide; on any
		/// visibility change, focus moves to the first row's visibility button.
		/// </summary>
		protected override void OnVisibleChanged(EventArgs e)
		{
			if(!this.Visible)
			{
				UpdateCollection();				
				if(LayersToolBoxEvent!=null)
					LayersToolBoxEvent(this,new LayersToolBoxEventArgs(LayersToolBoxEventArgs.FormEvent.Hide));
			}
			if(this.panelList.Controls.Count>0)
				this.panelList.Controls[0].Focus();

			base.OnVisibleChanged (e);
		}

		/// <summary>
		/// Raises FocusLost and runs the base handler only when no colour dialog is open; while one
		/// is open, both are skipped.
		/// </summary>
		protected override void OnDeactivate(EventArgs e)
		{
			if(!m_IsRunningSub )
			{
				if(LayersToolBoxEvent!=null)
					LayersToolBoxEvent(this,new LayersToolBoxEventArgs(LayersToolBoxEventArgs.FormEvent.FocusLost));
				base.OnDeactivate (e);
			}
		}

		/// <summary>
		/// Sets every layer visible and refreshes the buttons, without raising the toolbox event.
		/// </summary>
		private void mnuSelectLayers_Click(object sender, System.EventArgs e)
		{
			foreach(Layer a in m_Collection)
			{
				a.IsVisible=true;
			}
			UpdateControls();
		}

		private void mnuUnselectLayers_Click(object sender, System.EventArgs e)
		{
			foreach(Layer a in m_Collection)
			{
				a.IsVisible=false;
			}
			UpdateControls();
		}
	}
}
