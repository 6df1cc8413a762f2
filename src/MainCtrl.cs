/*
 * Keeps three neighbouring cross-section panels, their vertex tables and a shared plan view in
 * step around one current index into the alignment's list of cross sections. SetUp takes the first
 * three controls from each collection and wires their selection events to each other and to this
 * class. Until SetUp succeeds, selection handling and UpdateControls do nothing. Navigation and
 * playback move the index, skipping sections where no checked layer has data, and UpdateControls
 * then clears every selection and loads up to three sections into the panels on one shared world
 * rectangle. Clicks in the panels set a front and a back vertex; from that pair the connect,
 * disconnect, continue and break buttons are enabled, and the connection methods act on the pair
 * or on the alignment's helper and its auto-connect rule list.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;
using System.Windows.Forms.Design;
using System.Collections.Generic;
using System.Collections;

namespace Editor
{
	/// <summary>
	/// ３枚面の断面表示・頂点テーブル・接続操作を統一制御する
	/// </summary>
	public class MainCtrl
	{       
		/// <summary>
		/// 検査測線の航測区間内部のインデックス
		/// </summary>
		private int m_ChainageIdx;

		// アニメ制御
		private ZENLARIX.LandXml.XmlAlignment m_XmlAlignment;
		/// <summary>
		/// Created anew by each Play call; its Tick runs OnTimedEvent, which advances one section
		/// per interval and stops the timer when no further step is possible.
		/// </summary>
		private System.Windows.Forms.Timer m_Timer;

		// ３枚面処理
		private DrawXZCtrl m_DrawXZCtrl1;
		/// <summary>
		/// Filled by SetUp from the first three entries of the two collections, panel 1 from index
		/// 0 through panel 3 from index 2; they stay null until SetUp succeeds.
		/// </summary>
		private	SelectVertexCtrl m_SelectVertexCtrl1;
		private DrawXZCtrl m_DrawXZCtrl2;
		private	SelectVertexCtrl m_SelectVertexCtrl2;
		private DrawXZCtrl m_DrawXZCtrl3;
		private	SelectVertexCtrl m_SelectVertexCtrl3;
		// ３枚面を設定済み？
		private bool m_IsSetUp = false;

		// 接続・切断・続け方・止め方
		private ToolStripButton m_ConnectCtrl;
		private ToolStripButton m_DisConnectCtrl;
		private ToolStripButton m_ContinueCtrl;
		private ToolStripButton m_BreakCtrl;

		// 横断面上の選択頂点コントロールへの参照
		private DrawXYCtrl m_DrawXYCtrl = null;
		// 縦断面上の選択頂点コントロールへの参照
		private ArrayList m_DrawXZCtrlCollection = new ArrayList(3);
		// 頂点テーブルコントロール
		private	ArrayList m_SelectVertexCtrlCollection = new ArrayList(3);
		// 選択されているCrVertexの呼び出し元を示す引数２種類
		private ChangeSelectedVertexEventArgs m_VertexSelectedBack;
		/// <summary>
		/// Both are null after UpdateControls. The first selection sets both to the same event
		/// object, which UpdateConnectionCtrl does not count as two vertices because it requires
		/// the two references to differ. Connect and Disconnect use the layer of m_VertexSelected.
		/// </summary>
		private ChangeSelectedVertexEventArgs m_VertexSelected;
		// オートコネクトルールを適用
		public enum ConnectionRules
		{
			/// <summary>
			/// Values start at 1; GetRuleType and EnableRule map each one to a linker type, and any
			/// other value maps to none.
			/// </summary>
			ByOffset = 1,
			ByEnds = 2,
			ByProximity = 3,
			ByName = 4,
			ContinueUnconnected = 5
		}

		#region プロパティ

		/// <summary>
		/// The host assigns these four buttons. UpdateContinueControls and UpdateConnectionCtrl set
		/// their Enabled state whenever the selection or the current sections change, so they must
		/// be assigned before any selection or refresh runs after SetUp.
		/// </summary>
		public ToolStripButton ConnectCtrl
		{
			set{ m_ConnectCtrl = value; }
			get{ return m_ConnectCtrl; }
		}

		public ToolStripButton DisConnectCtrl
		{
			set{ m_DisConnectCtrl = value; }
			get{ return m_DisConnectCtrl; }
		}

		public ToolStripButton ContinueCtrl
		{
			set{ m_ContinueCtrl = value; }
			get{ return m_ContinueCtrl; }
		}

		public ToolStripButton BreakCtrl
		{
			set{ m_BreakCtrl = value; }
			get{ return m_BreakCtrl; }
		}
		public DrawXYCtrl DrawXYCtrl
		{
			get{return m_DrawXYCtrl;}
			set{m_DrawXYCtrl = value;}
		}
		/// <summary>
		/// The host adds the three section panels here in display order, and likewise the three
		/// vertex tables below; SetUp reads only indices 0 to 2 and fails if either holds fewer
		/// than three.
		/// </summary>
		public ArrayList DrawXZCtrlCollection 
		{ get{ return m_DrawXZCtrlCollection; } }
        public ArrayList SelectVertexCtrlCollection
		{ get{ return m_SelectVertexCtrlCollection; } }
		// コンストラクタ
		public MainCtrl()
		{
        }
		/// <summary>
		/// Write-only; every navigation method returns early while it is null, and SetUp fails
		/// without it.
		/// </summary>
		public ZENLARIX.LandXml.XmlAlignment XmlAlignment
		{
			set{ m_XmlAlignment = value; }
		}

		#endregion

		/// <summary>
		/// True when at least one layer checked in the model's layer list also exists by name in
		/// the section at chainageIdx; an index past the end, or no checked layers, gives false.
		/// ChainageNext, ChainageBack and UpdateControls use it to skip sections with nothing to
		/// show.
		/// </summary>
		private bool HasDataSelectedLayersIn(int chainageIdx)
		{
			if(chainageIdx >= m_XmlAlignment.CrossSects.ChainageCollection.Count)
				return false;
			Layer layer;
			ZENLARIX.LandXml.CrLayer clayer;
			ZENLARIX.LandXml.CrChainage cchainage
				= m_XmlAlignment.CrossSects.ChainageCollection[chainageIdx];
			bool hasData = false;
			foreach (int idx in Model.Instance.LayersCtrl.CheckedIndices)
			{
				layer = (Layer)Model.Instance.LayersCtrl.Items[idx];
				clayer = cchainage.GetLayer(layer.Name);
				if(clayer != null)
				{
					hasData = true;
					break;
				}
			}
			return hasData;
		}

		#region 航測区間送り・アニメ制御

		/// <summary>
		/// 次の航測区間に進める
		/// </summary>
		/// <returns>進めたら true, 非オープン区間なら false</returns>
		public bool ChainageNext()
		{
			if(m_XmlAlignment == null)
				return false;
			// Moves only while at least two sections follow the current one; with 5 sections an
			// index of 2 or less can advance. The loop steps at least once and stops at the first
			// section with data in a checked layer, or at the last index, Count - 1, even if that
			// one has none.
			if(m_ChainageIdx < (m_XmlAlignment.CrossSects.ChainageCollection.Count - 2))
			{
				do
				{
					m_ChainageIdx ++;
				}
				while(m_ChainageIdx < m_XmlAlignment.CrossSects.ChainageCollection.Count - 1
					&& !HasDataSelectedLayersIn(m_ChainageIdx));

				// Returns true whenever the index moved, and UpdateControls reloads the panels and
				// clears the selection.
				UpdateControls();
				return true;
			}
			else
				return false;
		}
		
		/// <summary>
		/// 前の航測区間に戻す
		/// </summary>
		public void ChainageBack()
		{
			if(m_XmlAlignment == null)
				return;
			// Steps back at least once and stops at the first earlier section with data, or at
			// index 0 whether or not it has data.
			if(m_ChainageIdx > 0)
			{
				do
				{
					m_ChainageIdx --;
				}
				while(m_ChainageIdx > 0
				&& !HasDataSelectedLayersIn(m_ChainageIdx));

				UpdateControls();
			}
		}

		/// <summary>
		/// 一番最後の航測区間に移動する
		/// </summary>
		public void ChainageLast()
		{
			if(m_XmlAlignment == null)
				return;
			// Count - 2 leaves one section after the first panel; with fewer than two sections
			// the index stays at 0.
			m_ChainageIdx = Math.Max(0, m_XmlAlignment.CrossSects.ChainageCollection.Count - 2);
			UpdateControls();			
		}

		/// <summary>
		/// 一番最初の航測区間に移動する
		/// </summary>
		public void ChainageFirst()
		{
			if(m_XmlAlignment == null)
				return;
			// Index 0 is used even when no checked layer has data there.
			m_ChainageIdx = 0;
			UpdateControls();			
		}

		/// <summary>
		/// 指定した航測番号を含む航測区間に移動する
		/// </summary>
		/// <param name="sta">探したい航測番号</param>
		/// <returns>航測区間 [sta1, sta2] を見つけたら true,
		/// 見つからなかったら false</returns>
		public bool Chainage(double sta)
		{
			if(m_XmlAlignment == null)
				return false;
			List<ZENLARIX.LandXml.CrChainage> chainages
				= m_XmlAlignment.CrossSects.ChainageCollection;
			// The last section is never chosen, since a window starting there would have no second
			// panel; a station at or beyond the last section returns false and leaves the index as
			// it was.
			for(int i = 0; i < chainages.Count - 1; i ++)
			{
				// Picks the start of the interval that holds the station, so a station between two
				// sections lands on the earlier one; a station before the first lands on the first.
				if(chainages[i + 1].Chainage > sta)
				{
					// With sections at 0, 20 and 40, a station of 25 fails at i = 0 (20 is not
					// above 25) and matches at i = 1. The panels are not refreshed here;
					// SelectVertexEventRaised calls UpdateControls afterwards.
					m_ChainageIdx = i;
					return true;
				}
			}
			return false;
		}
				
		/// <summary>
		/// 再生する
		/// </summary>
		/// <param name="presentationTime">１ステップの再生時間（0.001秒単位）</param>
		public void Play(int presentationTime)
		{
			if(m_XmlAlignment == null)
				return;
			// An earlier timer is disposed, so only the latest one ticks and Stop halts it.
			if(m_Timer != null)
				m_Timer.Dispose();
			m_Timer = new System.Windows.Forms.Timer();
			// The value is in milliseconds; the Windows Forms timer rejects an interval below 1
			// with an exception. Ticks run on the UI thread, so the control updates made through
			// ChainageNext happen on the thread that owns the controls.
			m_Timer.Interval = presentationTime;
			m_Timer.Tick += new EventHandler(OnTimedEvent);
			m_Timer.Start();
		}
		/// <summary>
		/// 再生を停止する
		/// </summary>
		public void Stop()
		{
			// Only stops the timer; it is disposed when Play next runs.
			if(m_Timer != null)
				m_Timer.Stop();
		}
		/// <summary>
		/// 再生を保存する（未実装）
		/// </summary>
		public void Save()
		{
		}
		#endregion

		#region ３枚面制御･直接接続続け方・止め方

		/// <summary>
		/// Tick handler wired in Play; the timer stops once ChainageNext can no longer advance or
		/// no alignment is set.
		/// </summary>
		public void OnTimedEvent(Object source, EventArgs e)
		{
			if(!ChainageNext())
				m_Timer.Stop();
		}

		/// <summary>
		/// 背面頂点を前面頂点に対し、直接接続関係を構築する。
		/// </summary>
		public void Connect()
		{
			// Adds a direct connection, in the front vertex's layer, between the front and back
			// vertices. The connect button is enabled only when UpdateConnectionCtrl has found two
			// distinct selected vertices in same-named layers that are not yet linked.
			m_VertexSelected.CrLayer.CrConnections
				.Connect(m_VertexSelected.CrVertex, m_VertexSelectedBack.CrVertex);
		}

		/// <summary>
		/// 背面頂点と前面項目の直接接続関係を削除する
		/// </summary>
		public void Disconnect()
		{
			// Removes the connection between the same pair; the disconnect button is enabled only
			// when that pair was found in the layer's interpolate or link collection.
			m_VertexSelected.CrLayer.CrConnections
				.Disconnect(m_VertexSelected.CrVertex, m_VertexSelectedBack.CrVertex);
		}
		/// <summary>
		/// 選択された背面頂点の接続を続ける
		/// </summary>
		public void Continue()
		{
			// The back selection wins when both are set, matching UpdateContinueControls, which
			// enables this action only when one of them is set. The continuation is registered on
			// the same-named layer of the next section after the selected vertex's section; with
			// no next section or no such layer, nothing happens.
			ChangeSelectedVertexEventArgs selectedVertex = null;
			if(m_VertexSelected != null)
				selectedVertex = m_VertexSelected;
			if(m_VertexSelectedBack != null)
				selectedVertex = m_VertexSelectedBack;
			ZENLARIX.LandXml.CrChainage chainageNext
				= m_XmlAlignment.CrossSects.GetChainageNext(selectedVertex.CrChainage.Chainage);
			if(chainageNext == null)
				return;
			ZENLARIX.LandXml.CrLayer layerNext = chainageNext.GetLayer(selectedVertex.CrLayer.Name);
			if(layerNext == null || layerNext.CrConnections == null)
				return;
			layerNext.CrConnections.Continue(selectedVertex.CrVertex);
		}
		/// <summary>
		/// 選択された背面頂点の接続を止める
		/// </summary>
		public void Break()
		{
			// Mirrors Continue, finding the same vertex and next-section layer but calling Break
			// on that layer's connections; the button is enabled only when UpdateContinueControls
			// found an existing continuation.
			ChangeSelectedVertexEventArgs selectedVertex = null;
			if(m_VertexSelected != null)
				selectedVertex = m_VertexSelected;
			if(m_VertexSelectedBack != null)
				selectedVertex = m_VertexSelectedBack;
			ZENLARIX.LandXml.CrChainage chainageNext
				= m_XmlAlignment.CrossSects.GetChainageNext(selectedVertex.CrChainage.Chainage);
			if(chainageNext == null)
				return;
			ZENLARIX.LandXml.CrLayer layerNext = chainageNext.GetLayer(selectedVertex.CrLayer.Name);
			if(layerNext == null || layerNext.CrConnections == null)
				return;
			layerNext.CrConnections.Break(selectedVertex.CrVertex);
		}
		public void AutoConnectAll()
		{
			// Runs the helper's auto-connect once per checked layer name, in the order
			// VisibleLayers yields them.
			foreach(Layer lyr in VisibleLayers())
			{
				m_XmlAlignment.CrossSects.Helper.AutoConnect(lyr.Name);
			}
		}
		public void DisconnectAll()
		{
			foreach(Layer lyr in VisibleLayers())
			{
				m_XmlAlignment.CrossSects.Helper.Disconnect(lyr.Name);
			}
		}
		public void Autonaming()
		{
			foreach(Layer lyr in VisibleLayers())
			{
				m_XmlAlignment.CrossSects.Helper.VertexNaming(lyr.Name);
			}
		}

		/// <summary>
		/// Yields lazily, so the checked set is read while the caller loops; each checked item is
		/// cast to Layer, and an item of another type throws InvalidCastException.
		/// </summary>
		private IEnumerable<Layer> VisibleLayers()
		{
		    foreach (int idx in Model.Instance.LayersCtrl.CheckedIndices)
		    {
		        yield return (Layer)Model.Instance.LayersCtrl.Items[idx];
		    }
		}

		#region オートコネクトルール

		/// <summary>
		/// オートコネクトルールに対応するタイプを取得する
		/// </summary>
		/// <param name="rule">オートコネクトルール</param>
		/// <returns>VertexLinker を実装したクラスのタイプ</returns>
		private Type GetRuleType(ConnectionRules rule)
		{
			// Enable, Disable and IsEnableRule compare these types to linker.GetType() exactly, so
			// an instance of a subclass of a listed linker does not count as that rule.
			switch(rule)
			{
				case ConnectionRules.ByName:
					return typeof(ZENLARIX.LandXml.NameVertexLinker);
				case ConnectionRules.ByOffset:
					return typeof(ZENLARIX.LandXml.OffsetVertexLinker);
				case ConnectionRules.ByEnds:
					return typeof(ZENLARIX.LandXml.EndVertexLinker);
				case ConnectionRules.ByProximity:
					return typeof(ZENLARIX.LandXml.ProximityVertexLinker);
				case ConnectionRules.ContinueUnconnected:
					return typeof(ZENLARIX.LandXml.ContinueUnconnectedLinker);
				default:
					return null;
			}
		}
		/// <summary>
		/// オートコネクトルールを適用する
		/// </summary>
		/// <param name="rule">オートコネクトルール</param>
		public void EnableRule(ConnectionRules rule)
		{
			// For an undefined rule value the type is null, no linker matches it, and the switch
			// below creates nothing, so the call has no effect.
			Type type = GetRuleType(rule);
			foreach(ZENLARIX.LandXml.VertexLinker linker
				in m_XmlAlignment.CrossSects.Helper.AutoConnectRules)
			{
				// Keeps at most one linker per rule type among those added here; enabling an
				// already enabled rule leaves the list and its order unchanged.
				if(linker.GetType() == type)
					return;	// 既に登録済みだから何もしない
			}
			ZENLARIX.LandXml.VertexLinker newLinker = null;
			switch(rule)
			{
				case ConnectionRules.ByName:
					// Every linker is built with the argument 0; new ones are appended, so rules
					// sit in the list in the order they were first enabled.
					newLinker = new ZENLARIX.LandXml.NameVertexLinker(0);
					break;
				case ConnectionRules.ByOffset:
					newLinker = new ZENLARIX.LandXml.OffsetVertexLinker(0);
					break;
				case ConnectionRules.ByEnds:
					newLinker = new ZENLARIX.LandXml.EndVertexLinker(0);
					break;
				case ConnectionRules.ByProximity:
					newLinker = new ZENLARIX.LandXml.ProximityVertexLinker(0);
					break;
				case ConnectionRules.ContinueUnconnected:
					newLinker = new ZENLARIX.LandXml.ContinueUnconnectedLinker(0);
					break;
			}
			if(newLinker != null)
				m_XmlAlignment.CrossSects.Helper.AutoConnectRules.Add(newLinker);
		}
		/// <summary>
		/// オートコネクトルールの適用を解除する
		/// </summary>
		/// <param name="rule">オートコネクトルール</param>
		public void DisableRule(ConnectionRules rule)
		{
			Type type = GetRuleType(rule);
			foreach(ZENLARIX.LandXml.VertexLinker linker
				in m_XmlAlignment.CrossSects.Helper.AutoConnectRules)
			{
				if(linker.GetType() == type)
				{
					// Only the first linker of the matching type is removed; any later one of the
					// same type stays.
					m_XmlAlignment.CrossSects.Helper.AutoConnectRules.Remove(linker);
					return;	// 解除したらForeachの続きの動作はやめる
				}
			}
		}
		/// <summary>
		/// 全オートコネクトルールの適用を解除する
		/// </summary>
		public void DisableRules()
		{
			// Clears the whole list, including linkers not added through EnableRule.
			m_XmlAlignment.CrossSects.Helper.AutoConnectRules.Clear();
		}
		/// <summary>
		/// オートコネクトルールが適用されているか判断する
		/// </summary>
		/// <param name="rule">オートコネクトルール</param>
		/// <returns>適用されていたら true</returns>
		public bool IsEnableRule(ConnectionRules rule)
		{
			// True as soon as any linker in the helper's list has exactly the rule's type.
			Type type = GetRuleType(rule);
			foreach(ZENLARIX.LandXml.VertexLinker linker
				in m_XmlAlignment.CrossSects.Helper.AutoConnectRules)
			{
				if(linker.GetType() == type)
					return true;
			}
			return false;
		}
		#endregion

		#endregion
	
		#region 各コントロールの統一制御
		/// <summary>
		/// ドローイングコントロール等で選択された
		/// CrVertexの情報が変更になったら呼び出される
		/// </summary>
		/// <param name="sender">メッセージ発信元のオブジェクト</param>
		/// <param name="e">メッセージ内容</param>
		public void ChangeSelectedVertex(Object sender, ChangeSelectedVertexEventArgs e)
		{
			// Ignored until SetUp has stored the panel fields this method reads.
			if(!m_IsSetUp)
				return;
			// A fresh empty selection, pushed to a panel to clear it.
			ChangeSelectedVertexEventArgs noSelect
				= new ChangeSelectedVertexEventArgs();
			// On the first selection after a reset, the event is stored as both front and back,
			// and only the continue and break buttons are updated; the connect buttons keep the
			// state UpdateControls gave them.
			if(m_VertexSelected == null)
			{	// （何も選択していない状態から選択されている状態にしたとき）
				m_VertexSelected = e;
				m_VertexSelectedBack = e;
				UpdateContinueControls();
                return;
			}
			// Only the section panels are wired to this handler in SetUp, so sender is one of the
			// three. Each panel's own table and the plan view have already received the event,
			// because those handlers were added before this one. Panel 1 holds the back vertex and
			// panel 3 the front; after each case at most two panels show a selection, and panels 1
			// and 3 never both do.
			DrawXZCtrl ctrl = sender as DrawXZCtrl;
			if(ctrl != null)
			{
				if(ctrl == m_DrawXZCtrl1)
				{
					// With both other panels selected, the previous back vertex becomes the front
					// and is shown in panel 2, so the new pick in panel 1 pairs with it.
					if(m_DrawXZCtrl2.VertexSelected.CrVertex != null
						&& m_DrawXZCtrl3.VertexSelected.CrVertex != null)
					{
						// ３枚を尋常でない状態で選択されていたので前面と背面の選択状態を戻す
						m_VertexSelected = m_VertexSelectedBack;
						ChangeVertexSelectedInAllControl(2, m_VertexSelected);
					}
					m_VertexSelectedBack = e;
					ChangeVertexSelectedInAllControl(1, m_VertexSelectedBack);
					ChangeVertexSelectedInAllControl(3, noSelect);
				}
				else if(ctrl == m_DrawXZCtrl3)
				{
					// Mirrors the panel 1 case. With panels 1 and 2 both selected, the previous
					// front moves to back in panel 2; with only panel 1 selected, the back is
					// dropped and panel 2 cleared.
					if(m_DrawXZCtrl2.VertexSelected.CrVertex != null
						&& m_DrawXZCtrl1.VertexSelected.CrVertex != null)
					{
						// ３枚を尋常でない状態で選択されていたので前面と背面の選択状態を戻す
						m_VertexSelectedBack = m_VertexSelected;
						ChangeVertexSelectedInAllControl(2, m_VertexSelectedBack);
					}
					else if(m_DrawXZCtrl1.VertexSelected.CrVertex != null)
					{
						m_VertexSelectedBack = null;
						ChangeVertexSelectedInAllControl(2, noSelect);
					}
					m_VertexSelected = e;
					ChangeVertexSelectedInAllControl(1, noSelect);
					ChangeVertexSelectedInAllControl(3, m_VertexSelected);
				}
				else	// ctrl == m_DrawXZCtrl2
				{
					// A pick in panel 2 becomes the front when panel 1 holds the back, and the
					// back when panel 3 holds the front. Otherwise it becomes the front alone,
					// with the back left as it was.
					if(m_DrawXZCtrl1.VertexSelected.CrVertex != null)
					{
						m_VertexSelected = e;
						ChangeVertexSelectedInAllControl(1, m_VertexSelectedBack);
						ChangeVertexSelectedInAllControl(2, m_VertexSelected);
						ChangeVertexSelectedInAllControl(3, noSelect);
					}
					else if(m_DrawXZCtrl3.VertexSelected.CrVertex != null)
					{
						m_VertexSelectedBack = e;
						ChangeVertexSelectedInAllControl(1, noSelect);
						ChangeVertexSelectedInAllControl(2, m_VertexSelectedBack);
						ChangeVertexSelectedInAllControl(3, m_VertexSelected);
					}
					else
					{
						m_VertexSelected = e;
						ChangeVertexSelectedInAllControl(1, noSelect);
						ChangeVertexSelectedInAllControl(2, m_VertexSelected);
						ChangeVertexSelectedInAllControl(3, noSelect);
					}
				}
			}
			// Recomputes all four buttons from the new front and back pair.
			UpdateConnectionCtrl();
		}

		/// <summary>
		/// 頂点テーブルのイベント通知を受け取る
		/// </summary>
		/// <param name="sender">メッセージの発信元（SelectVertexCtrlのインスタンス）</param>
		/// <param name="e">メッセージの内容</param>
		public void SelectVertexEventRaised(Object sender, SelectVertexCtrl.SelectVertexEventArgs e)
		{
			switch(e.EventType)
			{
				case SelectVertexCtrl.SelectVertexEventArgs.EventRaised.GoPressed:
					// The requested station is placed in the panel whose table was used. Table 2
					// moves the index back one and table 3 back two: with sections at 0, 10, 20
					// and 30, Go with 25 in table 3 sets index 2 and then 0, so section 20 lands
					// in panel 3 when sections 10 and 20 both have data.
					if(sender == m_SelectVertexCtrl1)
					{
						Chainage(e.Chainage);
					}
					else if(sender == m_SelectVertexCtrl2)
					{
						// When Chainage returns false, the index it left unchanged is shifted
						// instead.
						Chainage(e.Chainage);
						if(m_ChainageIdx >= 1)
							m_ChainageIdx --;
					}
					else if(sender == m_SelectVertexCtrl3)
					{
						Chainage(e.Chainage);
						if(m_ChainageIdx >= 2)
							m_ChainageIdx -=2;
					}
					break;
				case SelectVertexCtrl.SelectVertexEventArgs.EventRaised.ChangeVertexName:
					// Renaming needs a front selection. The range dialog starts at that vertex's
					// section, and RenameVertex receives the layer name, that section, the chosen
					// range, the vertex's current name and the new name from the table; its
					// returned count is shown to the user.
					if(m_VertexSelected == null)
						break;
					RangeChainages rngChainages
						= new RangeChainages(m_XmlAlignment);
					rngChainages.LowChainage = m_VertexSelected.CrChainage.Chainage;
					if(DialogResult.OK == rngChainages.ShowDialog())
					{
						double lowChainage = rngChainages.LowChainage;
						double highChainage = rngChainages.HighChainage;
						int n = m_XmlAlignment.CrossSects.RenameVertex(
							m_VertexSelected.CrLayer.Name,
							m_VertexSelected.CrChainage.Chainage,
							lowChainage,
							highChainage,
							m_VertexSelected.CrVertex.Name,
							e.VertexName
							);
						MessageBox.Show(
							string.Format(
								Loc.Instance.GetString("msgRenamedVertex", "{0} vertex (vertices) was renamed."),
								n
								));
					}
					// Disposed whether or not the dialog was confirmed.
					rngChainages.Dispose();
					break;
			}
			// Runs for every event type, so the panels reload and any selection is cleared,
			// including after a rename.
			UpdateControls();
		}
		/// <summary>
		///  指定した面の全コントロールの選択頂点を変更する
		/// </summary>
		/// <param name="lineCtrl">面の番号（1～3）</param>
		/// <param name="e">選択頂点の情報</param>
		private void ChangeVertexSelectedInAllControl(int lineCtrl, ChangeSelectedVertexEventArgs e)
		{
			// Maps a panel number to the plan view's matching numbered method, the section panel
			// and the vertex table; any number other than 1 to 3 does nothing. The controls are
			// called directly with this as sender, not through their events.
			switch(lineCtrl)
			{
				case 1:
					m_DrawXYCtrl.ChangeSelectedVertex1(this, e);
					m_DrawXZCtrl1.ChangeSelectedVertex(this, e);
					m_SelectVertexCtrl1.ChangeSelectedVertex(this, e);
					break;
				case 2:
					m_DrawXYCtrl.ChangeSelectedVertex2(this, e);
					m_DrawXZCtrl2.ChangeSelectedVertex(this, e);
					m_SelectVertexCtrl2.ChangeSelectedVertex(this, e);
					break;
				case 3:
					m_DrawXYCtrl.ChangeSelectedVertex3(this, e);
					m_DrawXZCtrl3.ChangeSelectedVertex(this, e);
					m_SelectVertexCtrl3.ChangeSelectedVertex(this, e);
					break;
			}
		}
		#endregion

		#region 接続・切断用のボタンやメニューの状態を更新する

		/// <summary>
		/// 続け方のメニューの状態を更新する
		/// </summary>
		private void UpdateContinueControls()
		{
			// Back wins over front, as in Continue and Break, so the buttons describe the vertex
			// those actions will use.
			ChangeSelectedVertexEventArgs selectedVertex = null;
			if(m_VertexSelected != null)
				selectedVertex = m_VertexSelected;
			if(m_VertexSelectedBack != null)
				selectedVertex = m_VertexSelectedBack;
			if(selectedVertex == null)
			{
				m_ContinueCtrl.Enabled = false;
				m_BreakCtrl.Enabled = false;
				return;
			}
			bool found = false;
			ZENLARIX.LandXml.CrChainage chainageNext 
				= m_XmlAlignment.CrossSects.GetChainageNext(selectedVertex.CrChainage.Chainage);
			// 未接続次オープンならもう調べる必要ない
			if(chainageNext != null)
			{
				ZENLARIX.LandXml.CrLayer layerNext = chainageNext.GetLayer(selectedVertex.CrLayer.Name);
				// Looks in the next section's same-named layer for a continuation whose back
				// vertex is the selected vertex, compared by reference. Finding one enables Break;
				// otherwise, including when there is no next section or layer, Continue is
				// enabled.
				if(layerNext != null && layerNext.CrConnections.ContinueCollection != null)
				{
					foreach(ZENLARIX.LandXml.CrVertexConnection continueConnection
						in layerNext.CrConnections.ContinueCollection)
					{
						if(continueConnection.CrVertexBack == selectedVertex.CrVertex)
						{
							found = true;
							break;
						}
					}
				}
			}
			if(found)
			{
				m_ContinueCtrl.Enabled = false;
				m_BreakCtrl.Enabled = true;
			}
			else
			{
				m_ContinueCtrl.Enabled = true;
				m_BreakCtrl.Enabled = false;
			}
		}

		/// <summary>
		/// 接続･切断メニューの状態を更新する
		/// </summary>
		public void UpdateConnectionCtrl()
		{
			UpdateContinueControls();
			bool twoVertexesSelected = false;
			// Needs two distinct event objects that both carry a vertex; the references are
			// compared, so two objects naming the same vertex still pass.
			if(m_VertexSelected != null
				&& m_VertexSelected.CrVertex != null
				&& m_VertexSelectedBack != null
				&& m_VertexSelectedBack.CrVertex != null
				&& m_VertexSelectedBack != m_VertexSelected)
			{
				twoVertexesSelected = true;
			}
			if(!twoVertexesSelected)
			{	// 頂点を２つ選択しないと、接続･切断はできない
				m_ConnectCtrl.Enabled = false;
				m_DisConnectCtrl.Enabled= false;
				return;
			}
			// Only pairs in layers with the same name can be connected. SearchConnection returns a
			// negative index when the pair is absent, and the interpolate collection is checked
			// before the link collection.
			if(m_VertexSelectedBack.CrLayer.Name == m_VertexSelected.CrLayer.Name)
			{	// 選択されている二頂点が同じ法線上に存在する場合
				int n = ZENLARIX.LandXml.CrConnections.SearchConnection(
					m_VertexSelected.CrVertex,
					m_VertexSelectedBack.CrVertex,
					m_VertexSelected.CrLayer.CrConnections.InterpolateCollection
					);
				if(n < 0)
				{
					n = ZENLARIX.LandXml.CrConnections.SearchConnection(
						m_VertexSelected.CrVertex,
						m_VertexSelectedBack.CrVertex,
						m_VertexSelected.CrLayer.CrConnections.LinkCollection
						);
				}
				if(n >= 0)
				{	// 直接接続されていたら、切断可能にする
					m_ConnectCtrl.Enabled = false;
					m_DisConnectCtrl.Enabled = true;
				}
				else
				{	// 直接接続されていない場合は接続可能にする
					m_ConnectCtrl.Enabled = true;
					m_DisConnectCtrl.Enabled = false;
				}
				return;
			}
			// Layers with different names disable both buttons.
			m_ConnectCtrl.Enabled = false;
			m_DisConnectCtrl.Enabled = false;
		}
		#endregion

		#region 初期化

		/// <summary>
		/// ３枚面２枚面等の複数コントロールに
		/// イベントを張る
		/// </summary>
		/// <returns>成功したら true, 失敗したら false</returns>
		public bool SetUp()
		{
			// Fails without touching any wiring when the alignment, the plan view or three
			// controls of each kind are missing, and leaves m_IsSetUp false so the handlers and
			// UpdateControls stay inactive.
			if(m_XmlAlignment == null
				|| m_DrawXYCtrl == null
				|| m_DrawXZCtrlCollection.Count < 3
				|| m_SelectVertexCtrlCollection.Count < 3)
			{
				m_IsSetUp = false;
				return false;
			}
			// Handlers below are added and never removed, so each further successful call
			// subscribes every one of them again.
			m_DrawXZCtrl1 = (DrawXZCtrl)m_DrawXZCtrlCollection[0];
			m_DrawXZCtrl2 = (DrawXZCtrl)m_DrawXZCtrlCollection[1];
			m_DrawXZCtrl3 = (DrawXZCtrl)m_DrawXZCtrlCollection[2];
			m_SelectVertexCtrl1 = (SelectVertexCtrl)m_SelectVertexCtrlCollection[0];
			m_SelectVertexCtrl2 = (SelectVertexCtrl)m_SelectVertexCtrlCollection[1];
			m_SelectVertexCtrl3 = (SelectVertexCtrl)m_SelectVertexCtrlCollection[2];
			// ▽▽１枚目に関する配線 
			m_DrawXZCtrl1.SelectedVertexChanged
				+= new ChangeSelectedVertexHandler(m_SelectVertexCtrl1.ChangeSelectedVertex);
			m_DrawXZCtrl1.SelectedVertexChanged
				+= new ChangeSelectedVertexHandler(m_DrawXYCtrl.ChangeSelectedVertex1);
			m_DrawXZCtrl1.SelectedVertexChanged
				+= new ChangeSelectedVertexHandler(this.ChangeSelectedVertex);

			m_SelectVertexCtrl1.SelectedVertexChanged
				+= new ChangeSelectedVertexHandler(m_DrawXZCtrl1.ChangeSelectedVertex);
			m_SelectVertexCtrl1.SelectedVertexChanged
				+= new ChangeSelectedVertexHandler(m_DrawXYCtrl.ChangeSelectedVertex1);
			m_SelectVertexCtrl1.SelectVertexEvent
				+= new SelectVertexCtrl.SelectVertexHandler(this.SelectVertexEventRaised);

			m_DrawXYCtrl.SelectedVertexChanged1
				+= new ChangeSelectedVertexHandler(m_DrawXZCtrl1.ChangeSelectedVertex);
			m_DrawXYCtrl.SelectedVertexChanged1
				+= new ChangeSelectedVertexHandler(m_SelectVertexCtrl1.ChangeSelectedVertex);
			// △△１枚目に関する配線

			// ▽▽２枚目に関する配線 
			m_DrawXZCtrl2.SelectedVertexChanged
				+= new ChangeSelectedVertexHandler(m_SelectVertexCtrl2.ChangeSelectedVertex);
			m_DrawXZCtrl2.SelectedVertexChanged
				+= new ChangeSelectedVertexHandler(m_DrawXYCtrl.ChangeSelectedVertex2);
			m_DrawXZCtrl2.SelectedVertexChanged
				+= new ChangeSelectedVertexHandler(this.ChangeSelectedVertex);

			m_SelectVertexCtrl2.SelectedVertexChanged
				+= new ChangeSelectedVertexHandler(m_DrawXZCtrl2.ChangeSelectedVertex);
			m_SelectVertexCtrl2.SelectedVertexChanged
				+= new ChangeSelectedVertexHandler(m_DrawXYCtrl.ChangeSelectedVertex2);
			m_SelectVertexCtrl2.SelectVertexEvent
				+= new SelectVertexCtrl.SelectVertexHandler(this.SelectVertexEventRaised);

			m_DrawXYCtrl.SelectedVertexChanged2
				+= new ChangeSelectedVertexHandler(m_DrawXZCtrl2.ChangeSelectedVertex);
			m_DrawXYCtrl.SelectedVertexChanged2
				+= new ChangeSelectedVertexHandler(m_SelectVertexCtrl2.ChangeSelectedVertex);

			// ▽▽３枚目に関する配線 
			m_DrawXZCtrl3.SelectedVertexChanged
				+= new ChangeSelectedVertexHandler(m_SelectVertexCtrl3.ChangeSelectedVertex);
			m_DrawXZCtrl3.SelectedVertexChanged
				+= new ChangeSelectedVertexHandler(m_DrawXYCtrl.ChangeSelectedVertex3);
			m_DrawXZCtrl3.SelectedVertexChanged
				+= new ChangeSelectedVertexHandler(this.ChangeSelectedVertex);

			m_SelectVertexCtrl3.SelectedVertexChanged
				+= new ChangeSelectedVertexHandler(m_DrawXZCtrl3.ChangeSelectedVertex);
			m_SelectVertexCtrl3.SelectedVertexChanged
				+= new ChangeSelectedVertexHandler(m_DrawXYCtrl.ChangeSelectedVertex3);
			m_SelectVertexCtrl3.SelectVertexEvent
				+= new SelectVertexCtrl.SelectVertexHandler(this.SelectVertexEventRaised);

			m_DrawXYCtrl.SelectedVertexChanged3
				+= new ChangeSelectedVertexHandler(m_DrawXZCtrl3.ChangeSelectedVertex);
			m_DrawXYCtrl.SelectedVertexChanged3
				+= new ChangeSelectedVertexHandler(m_SelectVertexCtrl3.ChangeSelectedVertex);

			m_IsSetUp = true;
			return true;
		}
		#endregion

		#region 表示関係･その他

		/// <summary>
		/// ドローイングコントロールと頂点テーブルコントロールに
		/// CrChainageをセットする。
		/// Moduleコンストラクタ、または、航測番号変更時に呼び出して下さい
		/// </summary>
		public void UpdateControls()
		{
			if(!m_IsSetUp)
				return;
			// Clears the selection in every panel before the sections change, then resets both
			// stored vertices so UpdateConnectionCtrl disables all four buttons.
			ChangeVertexSelectedInAllControl(1, new ChangeSelectedVertexEventArgs());
			ChangeVertexSelectedInAllControl(2, new ChangeSelectedVertexEventArgs());
			ChangeVertexSelectedInAllControl(3, new ChangeSelectedVertexEventArgs());
			m_VertexSelected = null;
			m_VertexSelectedBack = null;
			UpdateConnectionCtrl();

			// Panel 1 shows the section at the current index even when no checked layer has data
			// there; panels 2 and 3 take the next sections after it that have data.
			ZENLARIX.LandXml.CrChainage cchainage1
                = (m_ChainageIdx < m_XmlAlignment.CrossSects.ChainageCollection.Count)
                    ? m_XmlAlignment.CrossSects.ChainageCollection[m_ChainageIdx]
                    : null;
			ZENLARIX.LandXml.CrChainage cchainage2 = null;
			int i = m_ChainageIdx + 1;
			for(; i < m_XmlAlignment.CrossSects.ChainageCollection.Count; i ++)
			{
				if(HasDataSelectedLayersIn(i))
				{
					cchainage2 = m_XmlAlignment.CrossSects.ChainageCollection[i];
					break;
				}
			}
			ZENLARIX.LandXml.CrChainage cchainage3 = null;
			// Skips past the section used for panel 2. When none was found, i is already Count and
			// the increment keeps the second loop from running, so panel 3 stays empty too.
			i ++;
			for(; i < m_XmlAlignment.CrossSects.ChainageCollection.Count; i ++)
			{
				if(HasDataSelectedLayersIn(i))
				{
					cchainage3 = m_XmlAlignment.CrossSects.ChainageCollection[i];
					break;
				}
			}
			
			// 表示している断面間で共通に使用するWorld座標を決める
			ZENLARIX.Geometry.RectangleD world = ComputeBoundRect(cchainage1);
			if(cchainage2 != null)
				world += ComputeBoundRect(cchainage2);
			if(cchainage3 != null)
				world += ComputeBoundRect(cchainage3);
			// Pads 15% of the width on each side and 25% of the height above and below, using 2
			// for a non-positive extent: a width of 10 widens each side by 1.5, and a zero width
			// by 0.3. Every panel gets the same rectangle, so the sections are drawn at one scale.
			double wh = (world.Width > 0) ? world.Width : 2;
			world.Left -= wh * 0.15;
			world.Right += wh * 0.15;
			wh = (world.Height > 0) ? world.Height : 2;
			world.Bottom -= wh * 0.25;
			world.Top += wh * 0.25;

			if(cchainage1 != null)
			{
				// The table shows the station with three decimals in the current culture, so 125.5
				// appears as 125.500.
				m_SelectVertexCtrl1.Chainage = cchainage1.Chainage.ToString("0.000");
				m_SelectVertexCtrl1.UpdateControls();
				m_DrawXZCtrl1.CrChainage = cchainage1;
				// 表示単位適合
				m_DrawXZCtrl1.ResizeWorld(world); 
				m_DrawXZCtrl1.UpdateControls();
			}
			if(cchainage2 != null)
			{
				m_SelectVertexCtrl2.Chainage = cchainage2.Chainage.ToString("0.000");
				m_SelectVertexCtrl2.UpdateControls();
				m_DrawXZCtrl2.CrChainage = cchainage2;
				m_DrawXZCtrl2.ResizeWorld(world);
				m_DrawXZCtrl2.UpdateControls();
			}
			if(cchainage3 != null)
			{
				m_SelectVertexCtrl3.Chainage = cchainage3.Chainage.ToString("0.000");
				m_SelectVertexCtrl3.UpdateControls();
				m_DrawXZCtrl3.CrChainage = cchainage3;
				m_DrawXZCtrl3.ResizeWorld(world);
				m_DrawXZCtrl3.UpdateControls();
			}
			else
			{	// ３枚目は表示しない
				// When no third section exists, panel 3 and its table are emptied. Panels 1 and 2
				// are updated only when they have a section, so without one they keep their last
				// content while the plan view receives null.
				if(m_SelectVertexCtrl3 != null)
				{
					m_SelectVertexCtrl3.CrVertexCollection = null;
					m_SelectVertexCtrl3.UpdateControls();
				}
				if(m_DrawXZCtrl3 != null)
				{
					m_DrawXZCtrl3.CrChainage = null;
					m_DrawXZCtrl3.UpdateControls();
				}
			}
			// The plan view gets all three sections, null ones included.
			m_DrawXYCtrl.CrChainage1 = cchainage1;
			m_DrawXYCtrl.CrChainage2 = cchainage2;
			m_DrawXYCtrl.CrChainage3 = cchainage3; 
		}

		/// <summary>
		/// 指定した CrChainage が持つ CrVertex collection を
		/// 格納できる幅に設定したRectangleDを返される。
		/// </summary>
		/// <param name="chainage">CrChainage</param>
		/// <returns>指定した CrChainage が持つ CrVertex collection を
		/// 格納できる幅に設定したRectangleD</returns>
		public static ZENLARIX.Geometry.RectangleD ComputeBoundRect(ZENLARIX.LandXml.CrChainage chainage)
		{
			// Starts empty and is returned unchanged for a null section.
			ZENLARIX.Geometry.RectangleD bound = ZENLARIX.Geometry.RectangleD.Empty;
			if(chainage == null)
				return bound;
			double minOffset = Double.MaxValue;
			double minHeight = Double.MaxValue;
			double maxOffset = Double.MinValue;
			double maxHeight = Double.MinValue;
			foreach (int idx in Model.Instance.LayersCtrl.CheckedIndices)
			{
			    // Checked layers are looked up by the item's ToString text.
			    string layerName = Model.Instance.LayersCtrl.Items[idx].ToString();
			    ZENLARIX.LandXml.CrLayer layer = chainage.GetLayer(layerName);
				if(layer != null)
				{
					// The four extremes are not reset between layers, so each rectangle added
					// covers every vertex seen so far and the last one spans all checked layers.
					// They are passed as min offset, max offset, max height, min height.
					foreach(ZENLARIX.LandXml.CrVertex vertex in layer.CrVertexCollection)
					{
						if(minOffset > vertex.Offset)
							minOffset = vertex.Offset;
						if(maxOffset < vertex.Offset)
							maxOffset = vertex.Offset;
						if(minHeight > vertex.Height)
							minHeight = vertex.Height;
						if(maxHeight < vertex.Height)
							maxHeight = vertex.Height;
					}
					bound += new ZENLARIX.Geometry.RectangleD(
						minOffset,
						maxOffset,
						maxHeight,
						minHeight
						);
				}
			}
			// With no checked layer present in the section, the fallback spans offsets -1 to +1,
			// with the height bounds passed as Double.MinValue and Double.MaxValue.
			if(bound.IsEmpty)
				bound = new ZENLARIX.Geometry.RectangleD(-1, +1, Double.MinValue, Double.MaxValue);
			return bound;
		}
		#endregion
	}
}
