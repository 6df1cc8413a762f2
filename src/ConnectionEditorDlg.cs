/*
 * A Windows Forms dialog for editing connections between cross-section vertices along an
 * alignment, with one plan view and three cross-section views that it hands to a MainCtrl
 * controller. Start-up values reach the shared Model singleton either from Main's command-line
 * flags or from the alignment-and-chainage constructor. OnLoad parses a LandXML file if one was
 * named, builds the layers and the layers dialog, wires every view and action button into MainCtrl
 * and calls SetUp before moving to the starting chainage. The toolbar handlers then call
 * MainCtrl's navigation, connection and rule methods and repaint. Model.Instance is shared by the
 * form, the controller and the layers dialog, and Dispose clears it.
 */
#region Usings

using System;
using System.Collections;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using System.Xml;
using ZENLARIX.LandXml;

#endregion

namespace Editor
{
    /// <summary>
    /// The main windows of the application.
    /// </summary>
    public class ConnectionEditorDlg : Form
    {
        #region Private Fields

        /// <summary>
        /// Created in OnLoad, so it is null until the form has loaded; OnClosing and panelXZ_Resize
        /// check for that, while the toolbar handlers assume loading has happened.
        /// </summary>
        private MainCtrl _mainCtrl;
        /// <summary>
        /// Built in OnLoad only when the alignment has cross sections; tsLayers_Click rebuilds it
        /// if it was disposed and hands it the old dialog's layers.
        /// </summary>
        private LayersToolBox _layerDialog;
        /// <summary>
        /// True only after OK in the Ctrl-hover rule menu. It makes "Automatic" run AutoConnectAll
        /// with the hand-picked rules, without a prompt or a disconnect. The by-name action sets it
        /// back to false, so the next "Automatic" asks again and restores the default four rules.
        /// </summary>
        private bool _AreRulesSetup = false;

        private System.ComponentModel.IContainer components;
        private System.Windows.Forms.StatusStrip statusStrip;
        private System.Windows.Forms.ToolStripStatusLabel tsStatusLabel;
        private System.Windows.Forms.ToolStripContainer toolStripContainer;
        private System.Windows.Forms.SplitContainer splitContainer1;
        private System.Windows.Forms.Panel panelXY;
        private Editor.DrawXYCtrl drawXYCtrl;
        private System.Windows.Forms.Panel panelXZ;
        private System.Windows.Forms.Panel panel3;
        private Editor.SelectVertexCtrl selectVertexCtrl3;
        private Editor.DrawXZCtrl drawXZCtrl3;
        private System.Windows.Forms.Panel panel2;
        private Editor.SelectVertexCtrl selectVertexCtrl2;
        private Editor.DrawXZCtrl drawXZCtrl2;
        private System.Windows.Forms.Panel panel1;
        private Editor.SelectVertexCtrl selectVertexCtrl1;
        private Editor.DrawXZCtrl drawXZCtrl1;
        private System.Windows.Forms.ToolStrip tsZoom;
        private System.Windows.Forms.ToolStripButton tsZoomIn;
        private System.Windows.Forms.ToolStripButton tsZoomOut;
        private System.Windows.Forms.ToolStripButton tsZoomAll;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator1;
        private System.Windows.Forms.ToolStripButton tsLayers;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator3;
        private System.Windows.Forms.ToolStripButton tsShowNames;
        private System.Windows.Forms.ToolStrip tsChainages;
        private System.Windows.Forms.ToolStripButton tsChFirst;
        private System.Windows.Forms.ToolStripButton tsChBack;
        private System.Windows.Forms.ToolStripButton tsChPlay;
        private System.Windows.Forms.ToolStripButton tsChNext;
        private System.Windows.Forms.ToolStripButton tsChLast;
        private System.Windows.Forms.ToolStrip tsActions;
        private System.Windows.Forms.ToolStripButton tsConnect;
        private System.Windows.Forms.ToolStripButton tsDisconnect;
        private System.Windows.Forms.ToolStripButton tsContinue;
        private System.Windows.Forms.ToolStripButton tsDiscontinue;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator2;
        private System.Windows.Forms.ToolStripDropDownButton tsAutoConnectAll;
        private System.Windows.Forms.ToolStripMenuItem tsByNameMenuItem;
        private System.Windows.Forms.ToolStripMenuItem tsByRulesMenuItem;
        private System.Windows.Forms.ToolStripButton tsDisconectAll;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator4;
        private System.Windows.Forms.ToolStripButton tsAutonaming;

        #endregion

        #region Constructors

        /// <summary>
        /// Initializes a new instance of ConnectionEditorDlg.
        /// </summary>
        public ConnectionEditorDlg()
        {
            // InitializeComponent has to come first because Localizate writes tooltips onto the
            // controls that it creates.
            InitializeComponent();
            this.Localizate();
        }

        /// <summary>
        /// Initializes a new instance of ConnectionEditorDlg, with alignment and chainage.
        /// </summary>
        /// <param name="alignment"></param>
        /// <param name="chainage"></param>
        public ConnectionEditorDlg(XmlAlignment alignment, double chainage)
            : this()
        {
            // These values land on the singleton and are read later in OnLoad; a LandXmlFile
            // already in the model would replace this alignment there.
            Model.Instance.ChainageStart = chainage;
            Model.Instance.XmlAlignment = alignment;
        }
        #endregion

        /// <summary>
        /// Dispose resources.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                if (components != null)
                {
                    components.Dispose();
                }

                // Resets the Model singleton that the constructors, Main and OnLoad filled; this
                // happens only on explicit disposal, not from the finalizer path.
                Model.Instance.Clear();
            }

            base.Dispose(disposing);
        }

        /// <summary>
        /// When closing stop play chainages.
        /// </summary>
        protected override void OnClosing(CancelEventArgs e)
        {
            if (_mainCtrl != null)
            {
                // Stops any chainage playback started with the play button, so it does not keep
                // driving the views while the form closes; the null check covers a form closed
                // before OnLoad ran.
                _mainCtrl.Stop();
            }
            base.OnClosing(e);
        }

        #region Localization
        /// <summary>
        /// Localization of controls.
        /// </summary>
        public void Localizate()
        {
            #region Localize text of controls

            // Calls that pass a second argument supply English text next to the resource key.
            Loc loc = Loc.Instance;

            // Localize form title
            this.Text = loc.GetString("ConnectionEditor");
            tsZoomIn.ToolTipText = loc.GetString("ZoomIn");
            tsZoomOut.ToolTipText = loc.GetString("ZoomOut");
            tsZoomAll.ToolTipText = loc.GetString("ZoomAll");
            tsShowNames.ToolTipText = loc.GetString("ShowNames", "Show vertex names");

            tsLayers.ToolTipText = loc.GetString("Layers");
            tsChFirst.ToolTipText = loc.GetString("ChFirst");
            tsChBack.ToolTipText = loc.GetString("ChBack");
            tsChPlay.ToolTipText = loc.GetString("ChPlay");
            tsChNext.ToolTipText = loc.GetString("ChNext");
            tsChLast.ToolTipText = loc.GetString("ChEnd");

            tsConnect.ToolTipText = loc.GetString("Connect");
            tsDisconnect.ToolTipText = loc.GetString("Disconnect");
            tsContinue.ToolTipText = loc.GetString("Continue");
            tsDiscontinue.ToolTipText = loc.GetString("Break");
            tsAutoConnectAll.ToolTipText = loc.GetString("tsAutoConnectAll_tt", "Connect all vertex in visibles cross sections.");
            tsDisconectAll.ToolTipText = loc.GetString("tsDisconnectAll_tt", "Disconnect all vertex in visibles cross sections.");
            tsAutonaming.ToolTipText = loc.GetString("tsAutorename_tt", "Autorename all vertex of the visible layers.");
            tsByNameMenuItem.Text = loc.GetString("tsByNameMenuItem", "By Name");
            tsByNameMenuItem.ToolTipText = loc.GetString("tsByNameMenuItem_tt", "Connect vertexes with same name");
            tsByRulesMenuItem.Text = loc.GetString("tsByRulesMenuItem", "Automatic");
            tsByRulesMenuItem.ToolTipText = loc.GetString("tsByRulesMenuItem_tt", "Autoconnect vertexes");

            #endregion
        }
        #endregion

        #region Windows Form Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            Editor.ChangeSelectedVertexEventArgs vertexSelected3 = new Editor.ChangeSelectedVertexEventArgs();
            Editor.ChangeSelectedVertexEventArgs vertexSelected2 = new Editor.ChangeSelectedVertexEventArgs();
            Editor.ChangeSelectedVertexEventArgs vertexSelected1 = new Editor.ChangeSelectedVertexEventArgs();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ConnectionEditorDlg));
            this.statusStrip = new System.Windows.Forms.StatusStrip();
            this.toolStripContainer = new System.Windows.Forms.ToolStripContainer();
            this.tsZoom = new System.Windows.Forms.ToolStrip();
            this.tsZoomIn = new System.Windows.Forms.ToolStripButton();
            this.tsZoomOut = new System.Windows.Forms.ToolStripButton();
            this.tsZoomAll = new System.Windows.Forms.ToolStripButton();
            this.toolStripSeparator1 = new System.Windows.Forms.ToolStripSeparator();
            this.tsLayers = new System.Windows.Forms.ToolStripButton();
            this.toolStripSeparator3 = new System.Windows.Forms.ToolStripSeparator();
            this.tsShowNames = new System.Windows.Forms.ToolStripButton();
            this.tsChainages = new System.Windows.Forms.ToolStrip();
            this.tsChFirst = new System.Windows.Forms.ToolStripButton();
            this.tsChBack = new System.Windows.Forms.ToolStripButton();
            this.tsChPlay = new System.Windows.Forms.ToolStripButton();
            this.tsChNext = new System.Windows.Forms.ToolStripButton();
            this.tsChLast = new System.Windows.Forms.ToolStripButton();
            this.splitContainer1 = new System.Windows.Forms.SplitContainer();
            this.panelXY = new System.Windows.Forms.Panel();
            this.drawXYCtrl = new Editor.DrawXYCtrl();
            this.panelXZ = new System.Windows.Forms.Panel();
            this.panel3 = new System.Windows.Forms.Panel();
            this.selectVertexCtrl3 = new Editor.SelectVertexCtrl();
            this.drawXZCtrl3 = new Editor.DrawXZCtrl();
            this.panel2 = new System.Windows.Forms.Panel();
            this.selectVertexCtrl2 = new Editor.SelectVertexCtrl();
            this.drawXZCtrl2 = new Editor.DrawXZCtrl();
            this.panel1 = new System.Windows.Forms.Panel();
            this.selectVertexCtrl1 = new Editor.SelectVertexCtrl();
            this.drawXZCtrl1 = new Editor.DrawXZCtrl();
            this.tsConnect = new System.Windows.Forms.ToolStripButton();
            this.tsDisconnect = new System.Windows.Forms.ToolStripButton();
            this.tsContinue = new System.Windows.Forms.ToolStripButton();
            this.tsDiscontinue = new System.Windows.Forms.ToolStripButton();
            this.tsAutoConnectAll = new System.Windows.Forms.ToolStripDropDownButton();
            this.tsByNameMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.tsByRulesMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.tsDisconectAll = new System.Windows.Forms.ToolStripButton();
            this.tsAutonaming = new System.Windows.Forms.ToolStripButton();
            this.tsActions = new System.Windows.Forms.ToolStrip();
            this.toolStripSeparator2 = new System.Windows.Forms.ToolStripSeparator();
            this.toolStripSeparator4 = new System.Windows.Forms.ToolStripSeparator();
            this.tsStatusLabel = new System.Windows.Forms.ToolStripStatusLabel();
            this.statusStrip.SuspendLayout();
            this.toolStripContainer.ContentPanel.SuspendLayout();
            this.toolStripContainer.TopToolStripPanel.SuspendLayout();
            this.toolStripContainer.SuspendLayout();
            this.splitContainer1.Panel1.SuspendLayout();
            this.splitContainer1.Panel2.SuspendLayout();
            this.splitContainer1.SuspendLayout();
            this.panelXY.SuspendLayout();
            this.panelXZ.SuspendLayout();
            this.panel3.SuspendLayout();
            this.panel2.SuspendLayout();
            this.panel1.SuspendLayout();
            this.tsZoom.SuspendLayout();
            this.tsChainages.SuspendLayout();
            this.tsActions.SuspendLayout();
            this.SuspendLayout();
            // 
            // statusStrip
            // 
            this.statusStrip.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.tsStatusLabel});
            this.statusStrip.Location = new System.Drawing.Point(0, 438);
            this.statusStrip.Name = "statusStrip";
            this.statusStrip.Size = new System.Drawing.Size(742, 22);
            this.statusStrip.TabIndex = 6;
            // 
            // toolStripContainer
            // 
            this.toolStripContainer.BottomToolStripPanelVisible = false;
            // 
            // toolStripContainer.ContentPanel
            // 
            this.toolStripContainer.ContentPanel.Controls.Add(this.splitContainer1);
            this.toolStripContainer.ContentPanel.Size = new System.Drawing.Size(742, 413);
            this.toolStripContainer.Dock = System.Windows.Forms.DockStyle.Fill;
            this.toolStripContainer.LeftToolStripPanelVisible = false;
            this.toolStripContainer.Location = new System.Drawing.Point(0, 0);
            this.toolStripContainer.Name = "toolStripContainer";
            this.toolStripContainer.RightToolStripPanelVisible = false;
            this.toolStripContainer.Size = new System.Drawing.Size(742, 438);
            this.toolStripContainer.TabIndex = 7;
            this.toolStripContainer.Text = "toolStripContainer1";
            // 
            // toolStripContainer.TopToolStripPanel
            // 
            this.toolStripContainer.TopToolStripPanel.Controls.Add(this.tsZoom);
            this.toolStripContainer.TopToolStripPanel.Controls.Add(this.tsChainages);
            this.toolStripContainer.TopToolStripPanel.Controls.Add(this.tsActions);
            // 
            // tsZoom
            // 
            this.tsZoom.Dock = System.Windows.Forms.DockStyle.None;
            this.tsZoom.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.tsZoomIn,
            this.tsZoomOut,
            this.tsZoomAll,
            this.toolStripSeparator1,
            this.tsLayers,
            this.toolStripSeparator3,
            this.tsShowNames});
            this.tsZoom.Location = new System.Drawing.Point(5, 0);
            this.tsZoom.Name = "tsZoom";
            this.tsZoom.Size = new System.Drawing.Size(139, 25);
            this.tsZoom.TabIndex = 0;
            // 
            // tsZoomIn
            // 
            this.tsZoomIn.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.tsZoomIn.Image = ((System.Drawing.Image)(resources.GetObject("tsZoomIn.Image")));
            this.tsZoomIn.ImageTransparentColor = System.Drawing.Color.Transparent;
            this.tsZoomIn.Name = "tsZoomIn";
            this.tsZoomIn.Size = new System.Drawing.Size(23, 22);
            this.tsZoomIn.Click += new System.EventHandler(this.tsZoomIn_Click);
            // 
            // tsZoomOut
            // 
            this.tsZoomOut.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.tsZoomOut.Image = ((System.Drawing.Image)(resources.GetObject("tsZoomOut.Image")));
            this.tsZoomOut.ImageTransparentColor = System.Drawing.Color.Transparent;
            this.tsZoomOut.Name = "tsZoomOut";
            this.tsZoomOut.Size = new System.Drawing.Size(23, 22);
            this.tsZoomOut.Text = "toolStripButton2";
            this.tsZoomOut.Click += new System.EventHandler(this.tsZoomOut_Click);
            // 
            // tsZoomAll
            // 
            this.tsZoomAll.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.tsZoomAll.Image = ((System.Drawing.Image)(resources.GetObject("tsZoomAll.Image")));
            this.tsZoomAll.ImageTransparentColor = System.Drawing.Color.Transparent;
            this.tsZoomAll.Name = "tsZoomAll";
            this.tsZoomAll.Size = new System.Drawing.Size(23, 22);
            this.tsZoomAll.Text = "toolStripButton3";
            this.tsZoomAll.Click += new System.EventHandler(this.tsZoomAll_Click);
            // 
            // toolStripSeparator1
            // 
            this.toolStripSeparator1.Name = "toolStripSeparator1";
            this.toolStripSeparator1.Size = new System.Drawing.Size(6, 25);
            // 
            // tsLayers
            // 
            this.tsLayers.CheckOnClick = true;
            this.tsLayers.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.tsLayers.Image = ((System.Drawing.Image)(resources.GetObject("tsLayers.Image")));
            this.tsLayers.ImageTransparentColor = System.Drawing.Color.Transparent;
            this.tsLayers.Name = "tsLayers";
            this.tsLayers.Size = new System.Drawing.Size(23, 22);
            this.tsLayers.Click += new System.EventHandler(this.tsLayers_Click);
            // 
            // toolStripSeparator3
            // 
            this.toolStripSeparator3.Name = "toolStripSeparator3";
            this.toolStripSeparator3.Size = new System.Drawing.Size(6, 25);
            // 
            // tsShowNames
            // 
            this.tsShowNames.CheckOnClick = true;
            this.tsShowNames.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.tsShowNames.Image = ((System.Drawing.Image)(resources.GetObject("tsShowNames.Image")));
            this.tsShowNames.ImageTransparentColor = System.Drawing.Color.Transparent;
            this.tsShowNames.Name = "tsShowNames";
            this.tsShowNames.Size = new System.Drawing.Size(23, 22);
            this.tsShowNames.Text = "Show names";
            this.tsShowNames.Click += new System.EventHandler(this.tsShowNames_Click);
            // 
            // tsChainages
            // 
            this.tsChainages.Dock = System.Windows.Forms.DockStyle.None;
            this.tsChainages.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.tsChFirst,
            this.tsChBack,
            this.tsChPlay,
            this.tsChNext,
            this.tsChLast});
            this.tsChainages.Location = new System.Drawing.Point(144, 0);
            this.tsChainages.Name = "tsChainages";
            this.tsChainages.Size = new System.Drawing.Size(127, 25);
            this.tsChainages.TabIndex = 1;
            // 
            // tsChFirst
            // 
            this.tsChFirst.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.tsChFirst.Image = ((System.Drawing.Image)(resources.GetObject("tsChFirst.Image")));
            this.tsChFirst.ImageTransparentColor = System.Drawing.Color.Transparent;
            this.tsChFirst.Name = "tsChFirst";
            this.tsChFirst.Size = new System.Drawing.Size(23, 22);
            this.tsChFirst.Click += new System.EventHandler(this.tsChFirst_Click);
            // 
            // tsChBack
            // 
            this.tsChBack.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.tsChBack.Image = ((System.Drawing.Image)(resources.GetObject("tsChBack.Image")));
            this.tsChBack.ImageTransparentColor = System.Drawing.Color.Transparent;
            this.tsChBack.Name = "tsChBack";
            this.tsChBack.Size = new System.Drawing.Size(23, 22);
            this.tsChBack.Click += new System.EventHandler(this.tsChBack_Click);
            // 
            // tsChPlay
            // 
            this.tsChPlay.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.tsChPlay.Image = ((System.Drawing.Image)(resources.GetObject("tsChPlay.Image")));
            this.tsChPlay.ImageTransparentColor = System.Drawing.Color.Transparent;
            this.tsChPlay.Name = "tsChPlay";
            this.tsChPlay.Size = new System.Drawing.Size(23, 22);
            this.tsChPlay.Tag = "play";
            this.tsChPlay.Click += new System.EventHandler(this.tsChPlay_Click);
            // 
            // tsChNext
            // 
            this.tsChNext.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.tsChNext.Image = ((System.Drawing.Image)(resources.GetObject("tsChNext.Image")));
            this.tsChNext.ImageTransparentColor = System.Drawing.Color.Transparent;
            this.tsChNext.Name = "tsChNext";
            this.tsChNext.Size = new System.Drawing.Size(23, 22);
            this.tsChNext.Click += new System.EventHandler(this.tsChNext_Click);
            // 
            // tsChLast
            // 
            this.tsChLast.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.tsChLast.Image = ((System.Drawing.Image)(resources.GetObject("tsChLast.Image")));
            this.tsChLast.ImageTransparentColor = System.Drawing.Color.Transparent;
            this.tsChLast.Name = "tsChLast";
            this.tsChLast.Size = new System.Drawing.Size(23, 22);
            this.tsChLast.Click += new System.EventHandler(this.tsChLast_Click);
            // 
            // splitContainer1
            // 
            this.splitContainer1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.splitContainer1.Location = new System.Drawing.Point(0, 0);
            this.splitContainer1.Name = "splitContainer1";
            // 
            // splitContainer1.Panel1
            // 
            this.splitContainer1.Panel1.Controls.Add(this.panelXY);
            // 
            // splitContainer1.Panel2
            // 
            this.splitContainer1.Panel2.Controls.Add(this.panelXZ);
            this.splitContainer1.Size = new System.Drawing.Size(742, 413);
            this.splitContainer1.SplitterDistance = 180;
            this.splitContainer1.TabIndex = 0;
            this.splitContainer1.TabStop = false;
            // 
            // panelXY
            // 
            this.panelXY.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.panelXY.Controls.Add(this.drawXYCtrl);
            this.panelXY.Dock = System.Windows.Forms.DockStyle.Fill;
            this.panelXY.Location = new System.Drawing.Point(0, 0);
            this.panelXY.Name = "panelXY";
            this.panelXY.Size = new System.Drawing.Size(180, 413);
            this.panelXY.TabIndex = 3;
            // 
            // drawXYCtrl
            // 
            this.drawXYCtrl.AxisYFixed = true;
            this.drawXYCtrl.BackColor = System.Drawing.SystemColors.Window;
            this.drawXYCtrl.CrChainage1 = null;
            this.drawXYCtrl.CrChainage2 = null;
            this.drawXYCtrl.CrChainage3 = null;
            this.drawXYCtrl.Dock = System.Windows.Forms.DockStyle.Fill;
            this.drawXYCtrl.Location = new System.Drawing.Point(0, 0);
            this.drawXYCtrl.MinSize = 0.01F;
            this.drawXYCtrl.Name = "drawXYCtrl";
            this.drawXYCtrl.ScrollMaxX = 0;
            this.drawXYCtrl.ScrollMaxY = 0;
            this.drawXYCtrl.ScrollMinX = 0;
            this.drawXYCtrl.ScrollMinY = 0;
            this.drawXYCtrl.ShowVertexName = false;
            this.drawXYCtrl.Size = new System.Drawing.Size(176, 409);
            this.drawXYCtrl.StatusLabel = this.tsStatusLabel;
            this.drawXYCtrl.TabIndex = 0;
            this.drawXYCtrl.TabStop = false;
            this.drawXYCtrl.VertexSelected1 = null;
            this.drawXYCtrl.VertexSelected2 = null;
            this.drawXYCtrl.VertexSelected3 = null;
            // 
            // panelXZ
            // 
            this.panelXZ.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.panelXZ.Controls.Add(this.panel3);
            this.panelXZ.Controls.Add(this.panel2);
            this.panelXZ.Controls.Add(this.panel1);
            this.panelXZ.Dock = System.Windows.Forms.DockStyle.Fill;
            this.panelXZ.Location = new System.Drawing.Point(0, 0);
            this.panelXZ.Name = "panelXZ";
            this.panelXZ.Size = new System.Drawing.Size(558, 413);
            this.panelXZ.TabIndex = 5;
            this.panelXZ.Resize += new System.EventHandler(this.panelXZ_Resize);
            // 
            // panel3
            // 
            this.panel3.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right)));
            this.panel3.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.panel3.Controls.Add(this.selectVertexCtrl3);
            this.panel3.Controls.Add(this.drawXZCtrl3);
            this.panel3.Location = new System.Drawing.Point(5, 275);
            this.panel3.Name = "panel3";
            this.panel3.Size = new System.Drawing.Size(546, 130);
            this.panel3.TabIndex = 2;
            // 
            // selectVertexCtrl3
            // 
            this.selectVertexCtrl3.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.selectVertexCtrl3.Chainage = "txtChainage";
            this.selectVertexCtrl3.CrVertexCollection = null;
            this.selectVertexCtrl3.Location = new System.Drawing.Point(359, 5);
            this.selectVertexCtrl3.Name = "selectVertexCtrl3";
            this.selectVertexCtrl3.Size = new System.Drawing.Size(180, 100);
            this.selectVertexCtrl3.TabIndex = 1;
            this.selectVertexCtrl3.VertexHeight = "650.001";
            this.selectVertexCtrl3.VertexName = "L1:1";
            this.selectVertexCtrl3.VertexOffSet = "-100.001";
            // 
            // drawXZCtrl3
            // 
            this.drawXZCtrl3.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
                        | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.drawXZCtrl3.AxisYFixed = false;
            this.drawXZCtrl3.BackColor = System.Drawing.SystemColors.Window;
            this.drawXZCtrl3.CrChainage = null;
            this.drawXZCtrl3.Location = new System.Drawing.Point(5, 5);
            this.drawXZCtrl3.MinSize = 0.01F;
            this.drawXZCtrl3.Name = "drawXZCtrl3";
            this.drawXZCtrl3.ScrollMaxX = 0;
            this.drawXZCtrl3.ScrollMaxY = 0;
            this.drawXZCtrl3.ScrollMinX = 0;
            this.drawXZCtrl3.ScrollMinY = 0;
            this.drawXZCtrl3.ShowVertexName = false;
            this.drawXZCtrl3.Size = new System.Drawing.Size(349, 118);
            this.drawXZCtrl3.StatusLabel = this.tsStatusLabel;
            this.drawXZCtrl3.TabIndex = 0;
            this.drawXZCtrl3.TabStop = false;
            vertexSelected3.CrChainage = null;
            vertexSelected3.CrLayer = null;
            vertexSelected3.CrVertex = null;
            this.drawXZCtrl3.VertexSelected = vertexSelected3;
            // 
            // panel2
            // 
            this.panel2.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right)));
            this.panel2.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.panel2.Controls.Add(this.selectVertexCtrl2);
            this.panel2.Controls.Add(this.drawXZCtrl2);
            this.panel2.Location = new System.Drawing.Point(5, 140);
            this.panel2.Name = "panel2";
            this.panel2.Size = new System.Drawing.Size(546, 130);
            this.panel2.TabIndex = 1;
            // 
            // selectVertexCtrl2
            // 
            this.selectVertexCtrl2.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.selectVertexCtrl2.Chainage = "txtChainage";
            this.selectVertexCtrl2.CrVertexCollection = null;
            this.selectVertexCtrl2.Location = new System.Drawing.Point(359, 5);
            this.selectVertexCtrl2.Name = "selectVertexCtrl2";
            this.selectVertexCtrl2.Size = new System.Drawing.Size(180, 85);
            this.selectVertexCtrl2.TabIndex = 1;
            this.selectVertexCtrl2.VertexHeight = "650.001";
            this.selectVertexCtrl2.VertexName = "L1:1";
            this.selectVertexCtrl2.VertexOffSet = "-100.001";
            // 
            // drawXZCtrl2
            // 
            this.drawXZCtrl2.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
                        | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.drawXZCtrl2.AxisYFixed = false;
            this.drawXZCtrl2.BackColor = System.Drawing.SystemColors.Window;
            this.drawXZCtrl2.CrChainage = null;
            this.drawXZCtrl2.Location = new System.Drawing.Point(5, 5);
            this.drawXZCtrl2.MinSize = 0.01F;
            this.drawXZCtrl2.Name = "drawXZCtrl2";
            this.drawXZCtrl2.ScrollMaxX = 0;
            this.drawXZCtrl2.ScrollMaxY = 0;
            this.drawXZCtrl2.ScrollMinX = 0;
            this.drawXZCtrl2.ScrollMinY = 0;
            this.drawXZCtrl2.ShowVertexName = false;
            this.drawXZCtrl2.Size = new System.Drawing.Size(349, 118);
            this.drawXZCtrl2.StatusLabel = this.tsStatusLabel;
            this.drawXZCtrl2.TabIndex = 0;
            this.drawXZCtrl2.TabStop = false;
            vertexSelected2.CrChainage = null;
            vertexSelected2.CrLayer = null;
            vertexSelected2.CrVertex = null;
            this.drawXZCtrl2.VertexSelected = vertexSelected2;
            // 
            // panel1
            // 
            this.panel1.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.panel1.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.panel1.Controls.Add(this.selectVertexCtrl1);
            this.panel1.Controls.Add(this.drawXZCtrl1);
            this.panel1.Location = new System.Drawing.Point(5, 5);
            this.panel1.Name = "panel1";
            this.panel1.Size = new System.Drawing.Size(546, 130);
            this.panel1.TabIndex = 0;
            // 
            // selectVertexCtrl1
            // 
            this.selectVertexCtrl1.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.selectVertexCtrl1.Chainage = "txtChainage";
            this.selectVertexCtrl1.CrVertexCollection = null;
            this.selectVertexCtrl1.Location = new System.Drawing.Point(359, 5);
            this.selectVertexCtrl1.Name = "selectVertexCtrl1";
            this.selectVertexCtrl1.Size = new System.Drawing.Size(180, 85);
            this.selectVertexCtrl1.TabIndex = 1;
            this.selectVertexCtrl1.VertexHeight = "650.001";
            this.selectVertexCtrl1.VertexName = "L1:1";
            this.selectVertexCtrl1.VertexOffSet = "-100.001";
            // 
            // drawXZCtrl1
            // 
            this.drawXZCtrl1.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
                        | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.drawXZCtrl1.AxisYFixed = false;
            this.drawXZCtrl1.BackColor = System.Drawing.SystemColors.Window;
            this.drawXZCtrl1.CrChainage = null;
            this.drawXZCtrl1.Location = new System.Drawing.Point(5, 5);
            this.drawXZCtrl1.MinSize = 0.01F;
            this.drawXZCtrl1.Name = "drawXZCtrl1";
            this.drawXZCtrl1.ScrollMaxX = 0;
            this.drawXZCtrl1.ScrollMaxY = 0;
            this.drawXZCtrl1.ScrollMinX = 0;
            this.drawXZCtrl1.ScrollMinY = 0;
            this.drawXZCtrl1.ShowVertexName = false;
            this.drawXZCtrl1.Size = new System.Drawing.Size(349, 118);
            this.drawXZCtrl1.StatusLabel = this.tsStatusLabel;
            this.drawXZCtrl1.TabIndex = 0;
            this.drawXZCtrl1.TabStop = false;
            vertexSelected1.CrChainage = null;
            vertexSelected1.CrLayer = null;
            vertexSelected1.CrVertex = null;
            this.drawXZCtrl1.VertexSelected = vertexSelected1;
            // 
            // tsConnect
            // 
            this.tsConnect.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.tsConnect.Image = ((System.Drawing.Image)(resources.GetObject("tsConnect.Image")));
            this.tsConnect.ImageTransparentColor = System.Drawing.Color.Transparent;
            this.tsConnect.Name = "tsConnect";
            this.tsConnect.Size = new System.Drawing.Size(23, 22);
            // 
            // tsDisconnect
            // 
            this.tsDisconnect.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.tsDisconnect.Image = ((System.Drawing.Image)(resources.GetObject("tsDisconnect.Image")));
            this.tsDisconnect.ImageTransparentColor = System.Drawing.Color.Transparent;
            this.tsDisconnect.Name = "tsDisconnect";
            this.tsDisconnect.Size = new System.Drawing.Size(23, 22);
            // 
            // tsContinue
            // 
            this.tsContinue.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.tsContinue.Image = ((System.Drawing.Image)(resources.GetObject("tsContinue.Image")));
            this.tsContinue.ImageTransparentColor = System.Drawing.Color.Transparent;
            this.tsContinue.Name = "tsContinue";
            this.tsContinue.Size = new System.Drawing.Size(23, 22);
            // 
            // tsDiscontinue
            // 
            this.tsDiscontinue.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.tsDiscontinue.Image = ((System.Drawing.Image)(resources.GetObject("tsDiscontinue.Image")));
            this.tsDiscontinue.ImageTransparentColor = System.Drawing.Color.Transparent;
            this.tsDiscontinue.Name = "tsDiscontinue";
            this.tsDiscontinue.Size = new System.Drawing.Size(23, 22);
            // 
            // toolStripSeparator2
            // 
            this.toolStripSeparator2.Name = "toolStripSeparator2";
            this.toolStripSeparator2.Size = new System.Drawing.Size(6, 25);
            // 
            // tsAutoConnectAll
            // 
            this.tsAutoConnectAll.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.tsAutoConnectAll.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.tsByNameMenuItem,
            this.tsByRulesMenuItem});
            this.tsAutoConnectAll.Image = ((System.Drawing.Image)(resources.GetObject("tsAutoConnectAll.Image")));
            this.tsAutoConnectAll.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.tsAutoConnectAll.Name = "tsAutoConnectAll";
            this.tsAutoConnectAll.Size = new System.Drawing.Size(29, 22);
            this.tsAutoConnectAll.DropDownItemClicked += new System.Windows.Forms.ToolStripItemClickedEventHandler(this.tsAutoConnectAll_DropDownItemClicked);
            // 
            // tsByNameMenuItem
            // 
            this.tsByNameMenuItem.Name = "tsByNameMenuItem";
            this.tsByNameMenuItem.Size = new System.Drawing.Size(152, 22);
            this.tsByNameMenuItem.Text = "ByName";
            // 
            // tsByRulesMenuItem
            // 
            this.tsByRulesMenuItem.Name = "tsByRulesMenuItem";
            this.tsByRulesMenuItem.Size = new System.Drawing.Size(152, 22);
            this.tsByRulesMenuItem.Text = "ByRules";
            this.tsByRulesMenuItem.MouseEnter += new System.EventHandler(this.tsByRulesMenuItem_MouseEnter);
            // 
            // tsDisconectAll
            // 
            this.tsDisconectAll.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.tsDisconectAll.Image = ((System.Drawing.Image)(resources.GetObject("tsDisconectAll.Image")));
            this.tsDisconectAll.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.tsDisconectAll.Name = "tsDisconectAll";
            this.tsDisconectAll.Size = new System.Drawing.Size(23, 22);
            // 
            // toolStripSeparator4
            // 
            this.toolStripSeparator4.Name = "toolStripSeparator4";
            this.toolStripSeparator4.Size = new System.Drawing.Size(6, 25);
            // 
            // tsAutonaming
            // 
            this.tsAutonaming.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.tsAutonaming.Image = ((System.Drawing.Image)(resources.GetObject("tsAutonaming.Image")));
            this.tsAutonaming.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.tsAutonaming.Name = "tsAutonaming";
            this.tsAutonaming.Size = new System.Drawing.Size(23, 22);
            this.tsAutonaming.Text = "toolStripButton1";
            // 
            // tsActions
            // 
            this.tsActions.Dock = System.Windows.Forms.DockStyle.None;
            this.tsActions.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.tsConnect,
            this.tsDisconnect,
            this.tsContinue,
            this.tsDiscontinue,
            this.toolStripSeparator2,
            this.tsAutoConnectAll,
            this.tsDisconectAll,
            this.toolStripSeparator4,
            this.tsAutonaming});
            this.tsActions.Location = new System.Drawing.Point(276, 0);
            this.tsActions.Name = "tsActions";
            this.tsActions.Size = new System.Drawing.Size(222, 25);
            this.tsActions.TabIndex = 2;
            this.tsActions.ItemClicked += new System.Windows.Forms.ToolStripItemClickedEventHandler(this.tsActions_ItemClicked);
            // 
            // tsStatusLabel
            // 
            this.tsStatusLabel.Name = "tsStatusLabel";
            this.tsStatusLabel.Size = new System.Drawing.Size(80, 17);
            this.tsStatusLabel.Text = "tsStatusLabel";
            // 
            // ConnectionEditorDlg
            // 
            this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
            this.ClientSize = new System.Drawing.Size(742, 460);
            this.Controls.Add(this.toolStripContainer);
            this.Controls.Add(this.statusStrip);
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.Name = "ConnectionEditorDlg";
            this.StartPosition = System.Windows.Forms.FormStartPosition.Manual;
            this.Text = "Connection Editor";
            this.statusStrip.ResumeLayout(false);
            this.statusStrip.PerformLayout();
            this.toolStripContainer.ContentPanel.ResumeLayout(false);
            this.toolStripContainer.TopToolStripPanel.ResumeLayout(false);
            this.toolStripContainer.TopToolStripPanel.PerformLayout();
            this.toolStripContainer.ResumeLayout(false);
            this.toolStripContainer.PerformLayout();
            this.splitContainer1.Panel1.ResumeLayout(false);
            this.splitContainer1.Panel2.ResumeLayout(false);
            this.splitContainer1.ResumeLayout(false);
            this.panelXY.ResumeLayout(false);
            this.panelXZ.ResumeLayout(false);
            this.panel3.ResumeLayout(false);
            this.panel2.ResumeLayout(false);
            this.panel1.ResumeLayout(false);
            this.tsZoom.ResumeLayout(false);
            this.tsZoom.PerformLayout();
            this.tsChainages.ResumeLayout(false);
            this.tsChainages.PerformLayout();
            this.tsActions.ResumeLayout(false);
            this.tsActions.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        #endregion

        #region Main

        /// <summary>
        /// The main entry point for the application.
        /// </summary>
        [STAThread]
        private static int Main(string[] args)
        {
            if (args.Length > 0)
            {
                for (int i = 0; i < args.Length - 1; i++)
                    switch (args[i])
                    {
                        case "--Chainage":
                            i++;
                            Model.Instance.ChainageStart = XmlConvert.ToDouble(args[i]);
                            break;
                        case "--LandXmlFile":
                            i++;
                            Model.Instance.LandXmlFile += args[i];
                            while (i + 1 < args.Length && !args[i + 1].StartsWith("--"))
                            {
                                i++;
                                Model.Instance.LandXmlFile += " " + args[i];
                            }
                            break;
                    }
            }
            // Runs the message loop until the dialog closes; the exit code is 0 whatever happens
            // inside.
            Application.Run(new ConnectionEditorDlg());

            return 0;
        }
        #endregion

        #region Overrides

        /// <summary>
        /// Load the connection editor.
        /// </summary>
        protected override void OnLoad(EventArgs e)
        {
            // Raising Load first lets subscribers run before any parsing. In design mode the
            // method returns so the designer never reads files or the model.
            base.OnLoad(e);

            // Design mode?
            if (this.DesignMode)
            {
                return;
            }
            
            // A parsed file takes priority over an alignment set through the constructor, because
            // it overwrites Model.Instance.XmlAlignment.
            if (Model.Instance.LandXmlFile != null)
            {
                ParserLandXML parser = new ParserLandXML(Model.Instance.LandXmlFile);
                parser.Parse();
                Model.Instance.XmlAlignment = parser.XmlAlignment;
            }

            // Create the layers
            if (Model.Instance.XmlAlignment.CrossSects != null)
            {
                ArrayList items = new ArrayList(Model.Instance.XmlAlignment.CrossSects.LayerNameCollection.Count);
                // Layer.Reset runs before any Layer is built for this alignment, and one Layer is
                // then made per layer name, in collection order.
                Layer.Reset();
                foreach (string item in Model.Instance.XmlAlignment.CrossSects.LayerNameCollection)
                {
                    Layer layer = new Layer(item);
                    items.Add(layer);
                }

                // Create the Layer dialog
                _layerDialog = new LayersToolBox();
                _layerDialog.HeightMax = 300;
                _layerDialog.EventHandler += new LayersToolBox.LayersToolBoxEventHandler(layerDialog_OnEvent);
                _layerDialog.Items = items;
                // Registering the dialog on the model gives other code access to the layer list
                // through Model.Instance.LayersCtrl.
                Model.Instance.LayersCtrl = _layerDialog;
            }

            // Create a main controller.
            _mainCtrl = new MainCtrl();
            _mainCtrl.XmlAlignment = Model.Instance.XmlAlignment;
            _mainCtrl.DrawXYCtrl = drawXYCtrl;
            _mainCtrl.DrawXZCtrlCollection.Add(drawXZCtrl1);
            _mainCtrl.DrawXZCtrlCollection.Add(drawXZCtrl2);
            _mainCtrl.DrawXZCtrlCollection.Add(drawXZCtrl3);
            _mainCtrl.SelectVertexCtrlCollection.Add(selectVertexCtrl1);
            _mainCtrl.SelectVertexCtrlCollection.Add(selectVertexCtrl2);
            _mainCtrl.SelectVertexCtrlCollection.Add(selectVertexCtrl3);
            _mainCtrl.ConnectCtrl = tsConnect;
            _mainCtrl.DisConnectCtrl = tsDisconnect;
            _mainCtrl.ContinueCtrl = tsContinue;
            _mainCtrl.BreakCtrl = tsDiscontinue;

            // Set up the items.
            _mainCtrl.SetUp();

            // First chainage?
            if (double.IsNaN(Model.Instance.ChainageStart))
            {
                _mainCtrl.ChainageFirst();
                _mainCtrl.DrawXYCtrl.UpdateControls();
            }
            else
            {
                _mainCtrl.Chainage(Model.Instance.ChainageStart);
                _mainCtrl.UpdateControls();
                _mainCtrl.DrawXYCtrl.UpdateControls();
            }
        }

        /// <summary>
        /// Event handler when the LayersToolBox is display.
        /// </summary>
        private void layerDialog_OnEvent(object sender, LayersToolBox.LayersToolBoxEventArgs e)
        {
            // On Hide, the views are refreshed so that visibility changes made in the dialog show
            // up. On FocusLost, the Layers button is unchecked and the dialog hidden, so the
            // button state keeps matching the dialog.
            switch (e.FormEventRaised)
            {
                case LayersToolBox.LayersToolBoxEventArgs.FormEvent.Hide:
                    _mainCtrl.UpdateControls();
                    break;
                case LayersToolBox.LayersToolBoxEventArgs.FormEvent.FocusLost:
                    this.tsLayers.Checked = false;
                    _layerDialog.Hide();
                    break;
                    
            }
            // Rename layer if necessary
            if (e.NameChanged != null)
            {
                // A rename in the dialog is pushed into the cross-section data so that layer names
                // there stay in step.
                Model.Instance.XmlAlignment.CrossSects.RenameLayerName(e.NameChanged.BeforeName, e.NameChanged.NewName);
            }

            if (e.ButtonClicked == LayersToolBox.LayersToolBoxEventArgs.Button.Solo)
            {
                // If only one layer visible, then the dialog must be closed
                if (_layerDialog.IsSoloOn)
                {
                    this.tsLayers.Checked = false;
                    _layerDialog.Hide();
                }
            }
        }

        /// <summary>
        /// Help requested, shows the help file.
        /// </summary>
        protected override void OnHelpRequested(HelpEventArgs hlpevent)
        {
            // Opens a topic in a compiled help file; setting Handled stops the help request from
            // being passed on to parent controls.
            System.Windows.Forms.Help.ShowHelp(this, "LGO_Combined.chm", HelpNavigator.Topic, "/D2F/Design_to_Field__Connection_Editor.htm");
            hlpevent.Handled = true;
        }
        #endregion

        #region Toolbar events

        /// <summary>
        /// Zoom In button clicked, enable/disable zoom in.
        /// </summary>
        private void tsZoomIn_Click(object sender, EventArgs e)
        {
            // Zoom in and zoom out work as a pair where at most one is checked; these buttons lack
            // CheckOnClick, so Checked is toggled here. ButtonPressed is cleared first and set
            // only if the button ends up checked. Example: with zoom out on, clicking zoom in
            // turns it on and zoom out off, and ButtonPressed becomes ZoomIn; a second click turns
            // both off and leaves None.
            Model.Instance.ButtonPressed = Model.ToolBarButton.None;
            if (tsZoomIn.Checked)
            {
                tsZoomIn.Checked = false;
            }
            else
            {
                // Disable zoom out
                tsZoomIn.Checked = true;
                this.tsZoomOut.Checked = false;
            }

            if (tsZoomIn.Checked)
            {
                Model.Instance.ButtonPressed = Model.ToolBarButton.ZoomIn;
            }
        }

        /// <summary>
        /// Zoom Out button clicked, enable/disable zoom out.
        /// </summary>
        private void tsZoomOut_Click(object sender, EventArgs e)
        {
            // Mirror of tsZoomIn_Click, with the roles of the two buttons swapped.
            Model.Instance.ButtonPressed = Model.ToolBarButton.None;
            if (tsZoomOut.Checked)
            {
                tsZoomOut.Checked = false;
            }
            else
            {
                // Disable zoom in
                tsZoomOut.Checked = true;
                this.tsZoomIn.Checked = false;
            }

            if (tsZoomOut.Checked)
            {
                Model.Instance.ButtonPressed = Model.ToolBarButton.ZoomOut;
            }
        }

        /// <summary>
        /// Zoom to all button clicked.
        /// </summary>
        private void tsZoomAll_Click(object sender, EventArgs e)
        {
            // Refreshes the controller's views and the plan view.
            _mainCtrl.UpdateControls();
            _mainCtrl.DrawXYCtrl.UpdateControls();
        }

        /// <summary>
        /// Layers button clicked, show the Layers dialog.
        /// </summary>
        private void tsLayers_Click(object sender, EventArgs e)
        {
            // Layers dialog visible?
            if (tsLayers.Checked)
            {
                // No, create the layers dialog
                if (_layerDialog == null || _layerDialog.IsDisposed)
                {
                    // tsLayers has CheckOnClick, so Checked already holds the new state when Click
                    // fires: checked means show the dialog. The replacement dialog takes its items
                    // from the dialog registered on the model and then replaces it there.
                    _layerDialog = new LayersToolBox();
                    _layerDialog.HeightMax = 300;
                    _layerDialog.EventHandler += new LayersToolBox.LayersToolBoxEventHandler(layerDialog_OnEvent);
                    // The new dialog takes over the layers of the closed one, and the model reads
                    // visibility through it.
                    _layerDialog.Items = Model.Instance.LayersCtrl.Items;
                    Model.Instance.LayersCtrl = _layerDialog;
                }
                // Places the dialog just under the Layers button before showing it.
                _layerDialog.Location = this.PointToScreen(new Point(tsLayers.Bounds.Left, tsLayers.Bounds.Bottom));
                _layerDialog.Show();
            }
            else
            {
                // Yes, then hide it
                if (_layerDialog != null)
                {
                    _layerDialog.Hide();
                }
            }
        }

        /// <summary>
        /// Show or hide names.
        /// </summary>
        private void tsShowNames_Click(object sender, EventArgs e)
        {
            // CheckOnClick has already flipped Checked, so each view takes the new state and is
            // invalidated so that it repaints with or without names.
            drawXYCtrl.ShowVertexName = tsShowNames.Checked;
            drawXZCtrl1.ShowVertexName = tsShowNames.Checked;
            drawXZCtrl2.ShowVertexName = tsShowNames.Checked;
            drawXZCtrl3.ShowVertexName = tsShowNames.Checked;
            drawXYCtrl.Invalidate();
            drawXZCtrl1.Invalidate();
            drawXZCtrl2.Invalidate();
            drawXZCtrl3.Invalidate();
            this.Invalidate();
        }

        /// <summary>
        /// Go to the first chainage.
        /// </summary>
        private void tsChFirst_Click(object sender, EventArgs e)
        {
            // Each navigation step is followed by UpdateControls so that the views redraw for the
            // new chainage; the Back, Next and Last handlers below follow the same pattern.
            _mainCtrl.ChainageFirst();
            _mainCtrl.UpdateControls();
        }

        /// <summary>
        /// Go to the previous chainage.
        /// </summary>
        private void tsChBack_Click(object sender, EventArgs e)
        {
            _mainCtrl.ChainageBack();
            _mainCtrl.UpdateControls();
        }

        /// <summary>
        /// Start or stop playing the chainages.
        /// </summary>
        private void tsChPlay_Click(object sender, EventArgs e)
        {
            // The Tag string holds the play state ("play" is set by the designer). Each click
            // swaps the Tag and the icon, then starts playback with 1000 or stops it.
            if ("play" == (string) tsChPlay.Tag)
            {
                tsChPlay.Tag = "stop";
                tsChPlay.Image = Resource.Stop.ToBitmap();
                _mainCtrl.Play(1000);
            }
            else
            {
                tsChPlay.Tag = "play";
                tsChPlay.Image = Resource.Play.ToBitmap();
                _mainCtrl.Stop();
            }
        }

        /// <summary>
        /// Go to the next chainage.
        /// </summary>
        private void tsChNext_Click(object sender, EventArgs e)
        {
            _mainCtrl.ChainageNext();
            _mainCtrl.UpdateControls();
        }

        /// <summary>
        /// Go to the last chainage.
        /// </summary>
        private void tsChLast_Click(object sender, EventArgs e)
        {
            _mainCtrl.ChainageLast();
            _mainCtrl.UpdateControls();
        }
        #endregion

        /// <summary>
        /// ItemClicked fires for every item on the action strip, including the drop-down button
        /// itself. Clicking that button clears any rule submenu left over from a Ctrl hover on
        /// "Automatic". Whichever item was clicked, the connection controls are updated and the
        /// plan view and the form are repainted afterwards.
        /// </summary>
        private void tsActions_ItemClicked(object sender, ToolStripItemClickedEventArgs e)
        {
            if (e.ClickedItem == tsConnect)
            {
                _mainCtrl.Connect();
            }
            else if (e.ClickedItem == tsDisconnect)
            {
                _mainCtrl.Disconnect();
            }
            else if (e.ClickedItem == tsContinue)
            {
                _mainCtrl.Continue();
            }
            else if (e.ClickedItem == tsDiscontinue)
            {
                _mainCtrl.Break();
            }

            else if (e.ClickedItem == tsAutoConnectAll)
            {
                tsByRulesMenuItem.DropDownItems.Clear();
            }
            else if(e.ClickedItem == tsDisconectAll)
            {
                // Removing every connection happens only when the user confirms with OK.
                if (DialogResult.OK == MessageBox.Show(Loc.Instance.GetString("msgConnectionDel"), Loc.Instance.GetString("msgAttention"), MessageBoxButtons.OKCancel, MessageBoxIcon.Warning))
                {
                    _mainCtrl.DisconnectAll();
                }
            }

            else if(e.ClickedItem == tsAutonaming)
            {
                _mainCtrl.Autonaming();
            }

            _mainCtrl.UpdateConnectionCtrl();

            drawXYCtrl.Invalidate();
            this.Invalidate();
        }

        /// <summary>
        /// By name: after confirmation, all connections are removed, every rule is disabled and
        /// only ByName is enabled before reconnecting. Automatic: when no custom rules are set, it
        /// confirms, disables the rules and disconnects all, then enables ByOffset, ByEnds,
        /// ByProximity and ContinueUnconnected and reconnects. With custom rules from the Ctrl
        /// menu, it reconnects at once with those rules, with no prompt and no disconnect.
        /// </summary>
        private void tsAutoConnectAll_DropDownItemClicked(object sender, ToolStripItemClickedEventArgs e)
        {
            if(e.ClickedItem == tsByNameMenuItem)
            {
                if (DialogResult.OK == MessageBox.Show(Loc.Instance.GetString("msgConnectionDelCur"), Loc.Instance.GetString("msgAttention"), MessageBoxButtons.OKCancel, MessageBoxIcon.Warning))
                {
                    _mainCtrl.DisconnectAll();
                    _mainCtrl.DisableRules();
                    _mainCtrl.EnableRule(MainCtrl.ConnectionRules.ByName);
                    _mainCtrl.AutoConnectAll();
                    _AreRulesSetup = false;
                }
            }
           else if (e.ClickedItem == tsByRulesMenuItem)
            {
                if (!_AreRulesSetup)
                {
                    if (DialogResult.OK == MessageBox.Show(Loc.Instance.GetString("msgConnectionDelCur"), Loc.Instance.GetString("msgAttention"), MessageBoxButtons.OKCancel, MessageBoxIcon.Warning))
                    {
                        _mainCtrl.DisableRules();
                        _mainCtrl.DisconnectAll();
                        _mainCtrl.EnableRule(MainCtrl.ConnectionRules.ByOffset);
                        _mainCtrl.EnableRule(MainCtrl.ConnectionRules.ByEnds);
                        _mainCtrl.EnableRule(MainCtrl.ConnectionRules.ByProximity);
                        _mainCtrl.EnableRule(MainCtrl.ConnectionRules.ContinueUnconnected);
                        _mainCtrl.AutoConnectAll();
                    }
                }
                else
                {
                    _mainCtrl.AutoConnectAll();
                }
            }

            _mainCtrl.UpdateConnectionCtrl();

            drawXYCtrl.Invalidate();
            this.Invalidate();
        }

        private void panelXZ_Resize(object sender, EventArgs e)
        {
            // resize panels
            int h = (panelXZ.Height - 20) / 3;
            panel1.Height = h;
            panel2.Height = h;
            panel3.Height = h;

            panel2.Top = panel1.Top + panel1.Height + 5;
            panel3.Top = panel2.Top + panel2.Height + 5;

            // Resize can fire during layout before OnLoad has created the controller, hence the
            // null check.
            if (_mainCtrl != null)
            {
                _mainCtrl.UpdateControls();
            }
        }

        private void tsByRulesMenuItem_MouseEnter(object sender, EventArgs e)
        {
            // Holding Ctrl while hovering over "Automatic" builds a checkable submenu that mirrors
            // the controller's enabled rules. AutoClose is turned off so that ticking items does
            // not close the menu.
            if (Control.ModifierKeys == Keys.Control)
            {
                tsByRulesMenuItem.DropDown.AutoClose = false;
                tsByRulesMenuItem.DropDownItems.Clear();
                ToolStripMenuItem tsi = new ToolStripMenuItem("Same offset");
                tsi.Tag = MainCtrl.ConnectionRules.ByOffset;
                tsi.Checked = _mainCtrl.IsEnableRule(MainCtrl.ConnectionRules.ByOffset);
                tsi.CheckOnClick = true;
                tsByRulesMenuItem.DropDownItems.Add(tsi);

                tsi = new ToolStripMenuItem("End points");
                tsi.Tag = MainCtrl.ConnectionRules.ByEnds;
                tsi.Checked = _mainCtrl.IsEnableRule(MainCtrl.ConnectionRules.ByEnds);
                tsi.CheckOnClick = true;
                tsByRulesMenuItem.DropDownItems.Add(tsi);

                tsi = new ToolStripMenuItem("Proximity");
                tsi.Tag = MainCtrl.ConnectionRules.ByProximity;
                tsi.Checked = _mainCtrl.IsEnableRule(MainCtrl.ConnectionRules.ByProximity);
                tsi.CheckOnClick = true;
                tsByRulesMenuItem.DropDownItems.Add(tsi);

                tsi = new ToolStripMenuItem("Continue Unconnected");
                tsi.Tag = MainCtrl.ConnectionRules.ContinueUnconnected;
                tsi.Checked = _mainCtrl.IsEnableRule(MainCtrl.ConnectionRules.ContinueUnconnected);
                tsi.CheckOnClick = true;
                tsByRulesMenuItem.DropDownItems.Add(tsi);

                // OK disables every rule and then enables those whose items are checked. OK itself
                // is never checked, so its missing Tag is never cast. Closing and clearing the
                // submenu leaves "Automatic" as a plain item again, and setting _AreRulesSetup
                // makes the next "Automatic" click use these rules. No connections change until
                // then.
                tsi = new ToolStripMenuItem("OK");
                tsi.Click += delegate(object o, EventArgs ea)
                {
                    _mainCtrl.DisableRules();
                    foreach (ToolStripMenuItem item in tsByRulesMenuItem.DropDownItems)
                    {
                        if (item.Checked)
                        {
                            _mainCtrl.EnableRule((MainCtrl.ConnectionRules)item.Tag);
                        }
                    }
                    tsByRulesMenuItem.DropDown.Close();
                    tsByRulesMenuItem.DropDownItems.Clear();
                    _AreRulesSetup = true;
                };
                tsByRulesMenuItem.DropDownItems.Add(tsi);
                tsByRulesMenuItem.ShowDropDown();
            }
        }
    }
}
