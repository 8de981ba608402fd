/*
 * Hosts a sequence of wizard pages in a fixed dialog, with a header that shows the current page's
 * title, description and an optional image, and a footer of Back, Next and Cancel buttons. The
 * current position is kept in _pageIdx. The button handlers and the ActivePageIndex setter first
 * raise cancellable events, then call SetPage, which swaps in the page's control and refreshes the
 * header and footer from that page's properties. Pages are told their owning form through the
 * collection's ItemChanging hook. Nothing is shown until OnLoad marks the form loaded and displays
 * the page at the preset index.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using System.ComponentModel;
using System.Runtime.InteropServices;

namespace GARTATRO.Utils.Forms {
	/// <summary>
	/// ウィザードです。
	/// </summary>
	[StructLayout(LayoutKind.Auto, CharSet = CharSet.Auto)]
	public sealed class WizardForm : Form
	{
		#region デザイナで生成されたコード
		private System.Windows.Forms.Label lblDescription;
		private System.Windows.Forms.Label lblTitle;
		private GARTATRO.Utils.Forms.HorizonHollowLine hhl01;
		private System.Windows.Forms.Panel pnlFooter;
		private System.Windows.Forms.Button btnPrev;
		private System.Windows.Forms.Button btnNext;
		private System.Windows.Forms.Button btnCancel;
		private GARTATRO.Utils.Forms.HorizonHollowLine hhl02;
		private System.Windows.Forms.Panel pnlHeader;
		private System.ComponentModel.Container components = null;
		/// <summary>
		/// 起動されるコードを初期化、編集するにはこのメソッドを使用してください。
		/// </summary>
		private void InitializeComponent()
		{
			this.pnlHeader = new System.Windows.Forms.Panel();
			this.lblDescription = new System.Windows.Forms.Label();
			this.lblTitle = new System.Windows.Forms.Label();
			this.hhl01 = new GARTATRO.Utils.Forms.HorizonHollowLine();
			this.pnlFooter = new System.Windows.Forms.Panel();
			this.btnPrev = new System.Windows.Forms.Button();
			this.btnNext = new System.Windows.Forms.Button();
			this.btnCancel = new System.Windows.Forms.Button();
			this.hhl02 = new GARTATRO.Utils.Forms.HorizonHollowLine();
			this.pnlHeader.SuspendLayout();
			this.pnlFooter.SuspendLayout();
			this.SuspendLayout();
			// 
			// pnlHeader
			// 
			this.pnlHeader.BackColor = System.Drawing.Color.White;
			this.pnlHeader.Controls.Add(this.lblDescription);
			this.pnlHeader.Controls.Add(this.lblTitle);
			this.pnlHeader.Dock = System.Windows.Forms.DockStyle.Top;
			this.pnlHeader.Location = new System.Drawing.Point(0, 0);
			this.pnlHeader.Name = "pnlHeader";
			this.pnlHeader.Size = new System.Drawing.Size(600, 64);
			this.pnlHeader.TabIndex = 0;
			this.pnlHeader.Paint += new System.Windows.Forms.PaintEventHandler(this.pnlHeader_Paint);
			// 
			// lblDescription
			// 
			this.lblDescription.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
				| System.Windows.Forms.AnchorStyles.Left) 
				| System.Windows.Forms.AnchorStyles.Right)));
			this.lblDescription.BackColor = System.Drawing.Color.Transparent;
			this.lblDescription.Location = new System.Drawing.Point(24, 30);
			this.lblDescription.Name = "lblDescription";
			this.lblDescription.Size = new System.Drawing.Size(548, 26);
			this.lblDescription.TabIndex = 1;
			this.lblDescription.Text = "ウィザード";
			// 
			// lblTitle
			// 
			this.lblTitle.AutoSize = true;
			this.lblTitle.BackColor = System.Drawing.Color.Transparent;
			this.lblTitle.Font = new System.Drawing.Font("MS UI Gothic", 12F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((System.Byte)(128)));
			this.lblTitle.Location = new System.Drawing.Point(12, 9);
			this.lblTitle.Name = "lblTitle";
			this.lblTitle.Size = new System.Drawing.Size(72, 16);
			this.lblTitle.TabIndex = 0;
			this.lblTitle.Text = "ウィザード";
			// 
			// hhl01
			// 
			this.hhl01.Dock = System.Windows.Forms.DockStyle.Top;
			this.hhl01.Location = new System.Drawing.Point(0, 64);
			this.hhl01.Name = "hhl01";
			this.hhl01.Size = new System.Drawing.Size(600, 2);
			this.hhl01.Text = null;
			// 
			// pnlFooter
			// 
			this.pnlFooter.Controls.Add(this.btnPrev);
			this.pnlFooter.Controls.Add(this.btnNext);
			this.pnlFooter.Controls.Add(this.btnCancel);
			this.pnlFooter.Dock = System.Windows.Forms.DockStyle.Bottom;
			this.pnlFooter.Location = new System.Drawing.Point(0, 352);
			this.pnlFooter.Name = "pnlFooter";
			this.pnlFooter.Size = new System.Drawing.Size(600, 48);
			this.pnlFooter.TabIndex = 1;
			// 
			// btnPrev
			// 
			this.btnPrev.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
			this.btnPrev.Location = new System.Drawing.Point(272, 10);
			this.btnPrev.Name = "btnPrev";
			this.btnPrev.Size = new System.Drawing.Size(93, 26);
			this.btnPrev.TabIndex = 1;
			this.btnPrev.Text = "戻る";
			this.btnPrev.UseVisualStyleBackColor = true;
			this.btnPrev.Click += new System.EventHandler(this.btnPrev_Click);
			// 
			// btnNext
			// 
			this.btnNext.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
			this.btnNext.Location = new System.Drawing.Point(371, 10);
			this.btnNext.Name = "btnNext";
			this.btnNext.Size = new System.Drawing.Size(93, 26);
			this.btnNext.TabIndex = 2;
			this.btnNext.Text = "次へ";
			this.btnNext.UseVisualStyleBackColor = true;
			this.btnNext.Click += new System.EventHandler(this.btnNext_Click);
			// 
			// btnCancel
			// 
			this.btnCancel.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
			this.btnCancel.Location = new System.Drawing.Point(495, 10);
			this.btnCancel.Name = "btnCancel";
			this.btnCancel.Size = new System.Drawing.Size(93, 26);
			this.btnCancel.TabIndex = 0;
			this.btnCancel.Text = "キャンセル";
			this.btnCancel.UseVisualStyleBackColor = true;
			this.btnCancel.Click += new System.EventHandler(this.btnCancel_Click);
			// 
			// hhl02
			// 
			this.hhl02.Dock = System.Windows.Forms.DockStyle.Bottom;
			this.hhl02.Location = new System.Drawing.Point(0, 350);
			this.hhl02.Name = "hhl02";
			this.hhl02.Size = new System.Drawing.Size(600, 2);
			this.hhl02.Text = null;
			// 
			// WizardForm
			// 
			this.ClientSize = new System.Drawing.Size(600, 400);
			this.Controls.Add(this.hhl02);
			this.Controls.Add(this.pnlFooter);
			this.Controls.Add(this.hhl01);
			this.Controls.Add(this.pnlHeader);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
			this.MaximizeBox = false;
			this.Name = "WizardForm";
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
			this.Text = "WizardForm";
			this.pnlHeader.ResumeLayout(false);
			this.pnlHeader.PerformLayout();
			this.pnlFooter.ResumeLayout(false);
			this.ResumeLayout(false);

		}
		#endregion

		#region イベント
		/// <summary>
		/// Does nothing on the first page. A WizardPagePrev handler can veto the move; an
		/// ActivePageIndexChanging handler can then veto it or redirect it by changing AfterIndex.
		/// </summary>
		private void btnPrev_Click(object sender, EventArgs e) {
			if (_pageIdx > 0) {
				WizardEventArgs e2 = new WizardEventArgs();
				OnWizardPagePrev(e2);
				if (!e2.Cancel) {
					ActivePageIndexChangingEventArgs e3 = new ActivePageIndexChangingEventArgs(_pageIdx, _pageIdx - 1, PageIndexChangeReason.PagePrev);
					OnActivePageIndexChanging(e3);
					if (!e3.Cancel) {
						// The index is stored before SetPage because HeaderRefresh and
						// FooterRefresh read _pageIdx, not SetPage's argument.
						_pageIdx = e3.AfterIndex;
						SetPage(_pageIdx);
						OnActivePageIndexChanged(new EventArgs());
					}
				}
			}
		}

		/// <summary>
		/// Before the last page this moves forward, as btnPrev_Click moves back. On the last page,
		/// or with no pages (Count - 1 is then -1), the same WizardPageNext event instead decides
		/// whether the dialog finishes with OK. For example, with 3 pages at index 2, the test 2
		/// &lt; 2 fails and the dialog finishes.
		/// </summary>
		private void btnNext_Click(object sender, EventArgs e) {
			if (_pageIdx < _pages.Count - 1) {
				WizardEventArgs e2 = new WizardEventArgs();
				OnWizardPageNext(e2);
				if (!e2.Cancel) {
					ActivePageIndexChangingEventArgs e3 = new ActivePageIndexChangingEventArgs(_pageIdx, _pageIdx + 1, PageIndexChangeReason.PageNext);
					OnActivePageIndexChanging(e3);
					if (!e3.Cancel) {
						_pageIdx = e3.AfterIndex;
						SetPage(_pageIdx);
						OnActivePageIndexChanged(new EventArgs());
					}
				}
			}
			else {
				WizardEventArgs e2 = new WizardEventArgs();
				OnWizardPageNext(e2);
				if (!e2.Cancel) {
					// On a form shown with ShowDialog, setting DialogResult closes it and hands
					// this value back to the caller.
					DialogResult = DialogResult.OK;
				}
			}
		}

		/// <summary>
		/// A WizardCancel handler can keep the dialog open by setting Cancel.
		/// </summary>
		private void btnCancel_Click(object sender, EventArgs e) {
			WizardEventArgs e2 = new WizardEventArgs();
			OnWizardCancel(e2);
			if (!e2.Cancel) {
				DialogResult = DialogResult.Cancel;
			}
		}

		/// <summary>
		/// Places the header image by HeaderImageLayout within the panel's client area. For
		/// example, MiddleRight with a 48x48 image in the 600x64 header gives (600-48, (64-48)/2) =
		/// (552, 8). An image larger than the panel gets negative offsets and is clipped.
		/// </summary>
		private void pnlHeader_Paint(object sender, PaintEventArgs e) {
			if (_hImg != null) {
				Size panelSize = pnlHeader.ClientSize;
				Rectangle rect = new Rectangle(0, 0, _hImg.Width, _hImg.Height);
				switch (_hImgLayout) {
					case ImageLayout.BottomCenter:
						rect.Location = new Point((panelSize.Width - _hImg.Width) / 2, panelSize.Height - _hImg.Height);
						break;
					case ImageLayout.BottomLeft:
						rect.Location = new Point(0, panelSize.Height - _hImg.Height);
						break;
					case ImageLayout.BottomRight:
						rect.Location = new Point(panelSize.Width - _hImg.Width, panelSize.Height - _hImg.Height);
						break;
					case ImageLayout.MiddleCenter:
						rect.Location = new Point((panelSize.Width - _hImg.Width) / 2, (panelSize.Height - _hImg.Height) / 2);
						break;
					case ImageLayout.MiddleLeft:
						rect.Location = new Point(0, (panelSize.Height - _hImg.Height) / 2);
						break;
					case ImageLayout.MiddleRight:
						rect.Location = new Point(panelSize.Width - _hImg.Width, (panelSize.Height - _hImg.Height) / 2);
						break;
					case ImageLayout.TopCenter:
						rect.Location = new Point((panelSize.Width - _hImg.Width) / 2, 0);
						break;
					case ImageLayout.TopLeft:
						rect.Location = new Point(0, 0);
						break;
					case ImageLayout.TopRight:
						rect.Location = new Point(panelSize.Width - _hImg.Width, 0);
						break;
					// Stretches the image over the whole client area from (0, 0).
					case ImageLayout.Streach:
						rect.Size = pnlHeader.ClientSize;
						break;
					case ImageLayout.User:
						// An empty size means only the location is used and the image keeps its
						// natural size; otherwise DrawImage scales the image into the given
						// rectangle.
						if (_hImgRect.Size.IsEmpty) {
							rect.Location = _hImgRect.Location;
						}
						else {
							rect = _hImgRect;
						}
						break;
				}
				e.Graphics.Clear(pnlHeader.BackColor);
				e.Graphics.DrawImage(_hImg, rect);
			}
		}

		/// <summary>
		/// Keeps each page's OwnerWizardForm in step with membership: the outgoing page is detached
		/// and the incoming page attached, while the change is still pending.
		/// </summary>
		private void _pages_ItemChanging(object sender, WizardPageCollection.ItemChangingEventArgs e) {
			if (e.BeforeItem != null) {
				e.BeforeItem.OwnerWizardForm = null;
			}
			if (e.AfterItem != null) {
				e.AfterItem.OwnerWizardForm = this;
			}
		}
		#endregion

		/// <summary>
		/// Index into _pages of the shown page. It is used unchecked by ActivePage, SetPage and the
		/// refresh methods.
		/// </summary>
		private int _pageIdx;
		private WizardPageCollection _pages;
		/// <summary>
		/// The page control currently in Controls, remembered so the next SetPage or a completed
		/// close can take it out.
		/// </summary>
		private Control _ctrl;
		/// <summary>
		/// False until OnLoad. Until then, setting ActivePageIndex only stores the value.
		/// </summary>
		private bool _loaded;

		public WizardForm() {
			InitializeComponent();
			_hForeColor = SystemColors.ControlText;
			_hImg = null;
			_hImgLayout = ImageLayout.MiddleRight;
			_hImgRect = Rectangle.Empty;
			_pageIdx = 0;
			_pages = new WizardPageCollection();
			// Subscribed before any page can be added, so every page that enters through Pages
			// gets its owner set.
			_pages.ItemChanging += new WizardPageCollection.ItemChangingEventHandler(_pages_ItemChanging);
			_loaded = false;
		}
		#region イベント
		public delegate void WizardEventHandler(object sender, WizardEventArgs e);
		public event WizardEventHandler WizardPagePrev;
		public event WizardEventHandler WizardPageNext;
		public event WizardEventHandler WizardCancel;
		public delegate void ActivePageIndexChangingEventHandler(object sender, ActivePageIndexChangingEventArgs e);
		public event ActivePageIndexChangingEventHandler ActivePageIndexChanging;
		public event EventHandler ActivePageIndexChanged;
		#endregion
		#region プロパティ
		/// <summary>ページを取得します。</summary>
		[Description("ページ コレクションです。")]
		public WizardPageCollection Pages {
			get { return _pages; }
		}

		/// <summary>表示されているページのインデックスを取得します。</summary>
		[Description("現在表示されているページのインデックスです。")]
		[DefaultValue(0)]
		public int ActivePageIndex {
			get { return _pageIdx; }
			// After load, and outside the designer, a new value passes through
			// ActivePageIndexChanging with reason User, which can cancel or redirect it, and is
			// then shown. Before load the value is only stored, and OnLoad displays it. There is
			// no range or equality check, so setting the current index still raises both events
			// and redraws.
			set {
				if (_loaded && !DesignMode) {
					ActivePageIndexChangingEventArgs e3 = new ActivePageIndexChangingEventArgs(_pageIdx, value, PageIndexChangeReason.User);
					OnActivePageIndexChanging(e3);
					if (!e3.Cancel) {
						_pageIdx = e3.AfterIndex;
						SetPage(_pageIdx);
						OnActivePageIndexChanged(new EventArgs());
					}
				}
				else {
					_pageIdx = value;
				}
			}
		}

		/// <summary>表示されているページを取得します。</summary>
		[Description("現在表示されているページです。")]
		public IWizardPage ActivePage {
			// Throws if _pageIdx is outside Pages, for example when no pages have been added.
			get { return _pages[_pageIdx]; }
		}

		private Color _hForeColor;
		/// <summary>ヘッダの文字色を取得または設定します。</summary>
		[Description("ヘッダの文字の色です。")]
		[DefaultValue(typeof(Color), "ControlText")]
		public Color HeaderForeColor {
			get { return _hForeColor; }
			set {
				_hForeColor = value;
				lblTitle.ForeColor = _hForeColor;
				lblDescription.ForeColor = _hForeColor;
			}
		}

		private Image _hImg;
		/// <summary>ヘッダのイメージを取得または設定します。</summary>
		[Description("ヘッダのイメージです。")]
		[DefaultValue(null)]
		public Image HeaderImage {
			get { return _hImg; }
			// Refresh repaints at once so pnlHeader_Paint picks up the new image; the layout and
			// rectangle setters do the same.
			set { _hImg = value; pnlHeader.Refresh(); }
		}

		/// <summary>ヘッダ イメージの配置方法です。</summary>
		public enum ImageLayout {
			BottomCenter,
			BottomLeft,
			BottomRight,
			MiddleCenter,
			MiddleLeft,
			MiddleRight,
			TopCenter,
			TopLeft,
			TopRight,
			/// <summary>
			/// Streach stretches the image over the header; User places it by HeaderImageRectangle.
			/// </summary>
			Streach,
			User
		}
		private ImageLayout _hImgLayout;
		/// <summary>ヘッダ イメージの配置方法を取得または設定します。</summary>
		[Description("ヘッダ イメージの配置方法です。")]
		[DefaultValue(typeof(ImageLayout), "MiddleRight")]
		public ImageLayout HeaderImageLayout {
			get { return _hImgLayout; }
			set { _hImgLayout = value; pnlHeader.Refresh(); }
		}

		/// <summary>
		/// Read only for ImageLayout.User.
		/// </summary>
		private Rectangle _hImgRect;
		/// <summary>ヘッダ イメージの位置とサイズを取得または設定します。</summary>
		[Description("ヘッダ イメージの位置とサイズです。")]
		[DefaultValue(typeof(Rectangle), "Empty")]
		public Rectangle HeaderImageRectangle {
			get { return _hImgRect; }
			set { _hImgRect = value; pnlHeader.Refresh(); }
		}
		#endregion
		#region EventArgs
		[StructLayout(LayoutKind.Auto, CharSet = CharSet.Auto)]
		public class WizardEventArgs : EventArgs {
			private bool _Cancel;
			public WizardEventArgs() { _Cancel = false; }
			/// <summary>キャンセルするかどうかを取得または設定するプロパティです</summary>
			public bool Cancel { get { return _Cancel; } set { _Cancel = value; } }
		}

		[StructLayout(LayoutKind.Auto, CharSet = CharSet.Auto)]
		public class ActivePageIndexChangingEventArgs : WizardEventArgs {
			private PageIndexChangeReason _reason;
			private int _bIndex, _aIndex;
			public ActivePageIndexChangingEventArgs(int beforeIndex, int afterIndex, PageIndexChangeReason reason) {
				_reason = reason;
				_bIndex = beforeIndex;
				_aIndex = afterIndex;
			}
			public PageIndexChangeReason PageIndexChangeReason { get { return _reason; } }
			public int BeforeIndex { get { return _bIndex; } }
			/// <summary>
			/// Writable so an ActivePageIndexChanging handler can redirect navigation; the form
			/// stores whatever value is here once the handlers return.
			/// </summary>
			public int AfterIndex { get { return _aIndex; } set { _aIndex = value; } }
		}
		#endregion
		/// <summary>
		/// Tells ActivePageIndexChanging handlers whether the Next button, the Back button or the
		/// ActivePageIndex setter started the change.
		/// </summary>
		public enum PageIndexChangeReason {
			PageNext,
			PagePrev,
			User
		}

		#region void OnWizardPagePrev(WizardEventArgs e)
		/// <summary>
		/// Each On* method raises its event only when a handler is attached; the caller reads
		/// Cancel afterwards.
		/// </summary>
		protected void OnWizardPagePrev(WizardEventArgs e) {
			if (WizardPagePrev != null) {
				WizardPagePrev(this, e);
			}
		}
		#endregion
		#region void OnWizardPageNext(WizardEventArgs e)
		protected void OnWizardPageNext(WizardEventArgs e) {
			if (WizardPageNext != null) {
				WizardPageNext(this, e);
			}
		}
		#endregion
		#region void OnWizardCancel(WizardEventArgs e)
		protected void OnWizardCancel(WizardEventArgs e) {
			if (WizardCancel != null) {
				WizardCancel(this, e);
			}
		}
		#endregion
		#region void OnActivePageIndexChanging(ActivePageIndexChangingEventArgs e)
		protected void OnActivePageIndexChanging(ActivePageIndexChangingEventArgs e) {
			if (ActivePageIndexChanging != null) {
				ActivePageIndexChanging(this, e);
			}
		}
		#endregion
		#region void OnActivePageIndexChanged(EventArgs e)
		protected void OnActivePageIndexChanged(EventArgs e) {
			if (ActivePageIndexChanged != null) {
				ActivePageIndexChanged(this, e);
			}
		}
		#endregion
		#region
		/// <summary>
		/// Call after changing the active page's Title or Description to update the header; SetPage
		/// also calls it.
		/// </summary>
		public void HeaderRefresh() {
			lblTitle.Text = _pages[_pageIdx].Title;
			lblDescription.Text = _pages[_pageIdx].Description;
			pnlHeader.Refresh();
		}
		#endregion
		#region
		/// <summary>
		/// Takes visibility, caption and enabled state for Back and Next, and enabled state for
		/// Cancel, from the active page; call again when those page properties change.
		/// </summary>
		public void FooterRefresh() {
			btnPrev.Visible = _pages[_pageIdx].HasPrev;
			btnPrev.Text = _pages[_pageIdx].PrevCaption;
			btnPrev.Enabled = _pages[_pageIdx].PrevEnabled;
			btnNext.Visible = _pages[_pageIdx].HasNext;
			btnNext.Text = _pages[_pageIdx].NextCaption;
			btnNext.Enabled = _pages[_pageIdx].NextEnabled;
			btnCancel.Enabled = _pages[_pageIdx].CancelEnabled;
		}
		#endregion
		#region void SetPage(int index)
		/// <summary>
		/// Layout is suspended so the header, footer and new page are laid out once at the end. The
		/// previous page control is removed first, so only one page control is in Controls at a
		/// time. BringToFront puts the new page at the top of the z-order.
		/// </summary>
		protected void SetPage(int index) {
			this.SuspendLayout();
			pnlHeader.SuspendLayout();
			pnlFooter.SuspendLayout();
			if (_ctrl != null) {
				Controls.Remove(_ctrl);
			}
			Controls.Add(_pages[index].PageControl);
			_ctrl = _pages[index].PageControl;
			_ctrl.BringToFront();
			HeaderRefresh();
			FooterRefresh();
			pnlFooter.ResumeLayout();
			pnlHeader.ResumeLayout();
			this.ResumeLayout();
		}
		#endregion
		#region protected override void OnLoad(EventArgs e)
		/// <summary>
		/// base.OnLoad runs Load handlers first, so they can still set ActivePageIndex without
		/// events. Pages must hold a page at that index by now, or SetPage throws.
		/// </summary>
		protected override void OnLoad(EventArgs e) {
			base.OnLoad(e);
			_loaded = true;
			SetPage(_pageIdx);
		}
		#endregion
		/// <summary>
		/// FormClosing handlers run inside base.OnFormClosing and may cancel. Only a close that
		/// goes ahead removes the page control, so it is not disposed along with the form's other
		/// child controls.
		/// </summary>
		protected override void OnFormClosing(FormClosingEventArgs e) {
			base.OnFormClosing(e);
			if (!e.Cancel) {
				if (_ctrl != null) {
					Controls.Remove(_ctrl);
				}
			}
		}

		#region void PerformPrev()
		/// <summary>
		/// These run the button click handlers, so the same events and checks apply. PerformClick
		/// fires only when the button can be selected, so a hidden or disabled button makes the
		/// call do nothing.
		/// </summary>
		public void PerformPrev() { btnPrev.PerformClick(); }
		#endregion
		#region void PerformNext()
		public void PerformNext() { btnNext.PerformClick(); }
		#endregion
		#region void PerformCancel()
		public void PerformCancel() { btnCancel.PerformClick(); }
		#endregion

		#region protected override void Dispose(bool aDisposing)
		/// <summary>
		/// Disposes designer components; base.Dispose then disposes the child controls still in
		/// Controls.
		/// </summary>
		protected override void Dispose(bool aDisposing)
		{
			if (aDisposing && components != null)
			{
				components.Dispose();
			}
			base.Dispose(aDisposing);
		}
		#endregion
	}
}
