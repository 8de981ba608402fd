/*
 * Draws a sunken-looking vertical rule. It paints a Color1 line down the left pixel column and a
 * Color2 line down the right column, with optional short horizontal caps at the top and bottom.
 * Each appearance setter stores its field and calls Refresh, so OnPaint redraws immediately. Width
 * is pinned to 2 pixels, or 3 when DoubleLine is set, by both the DoubleLine setter and OnResize.
 * Several inherited input properties are replaced by hidden members backed only by private fields,
 * while the constructor sets the real base values.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using System.Drawing.Drawing2D;

namespace GARTATRO.Utils.Forms {
    /// <summary>
    /// 垂直線を描画するグラフィカルコントロールです。
    /// </summary>
    [ToolboxBitmap(typeof(VerticalHollowLine), "Icons.VerticalHollowLine.png")]
    [Description("くぼんだ垂直線を描画するグラフィカルコントロールです。")]
    public class VerticalHollowLine : Control {

        /// <summary>
        /// 上端のキャップ状態です。
        /// </summary>
        private bool _topClose;
        /// <summary>
        /// 上端のキャップ状態です。
        /// </summary>
        [Description("上端のキャップ状態です。")]
        [DefaultValue(typeof(Boolean), "false")]
        public bool TopClose {
            // Refresh invalidates and repaints synchronously, so the top cap appears or disappears
            // at once.
            set {
                _topClose = value;
                this.Refresh();
            }
            get {
                return _topClose;
            }
        }

        /// <summary>
        /// 下端のキャップ状態です。
        /// </summary>
        private bool _bottomClose;
        /// <summary>
        /// 下端のキャップ状態です。
        /// </summary>
        [Description("下端のキャップ状態です。")]
        [DefaultValue(typeof(Boolean), "false")]
        public bool BottomClose {
            set {
                _bottomClose = value;
                this.Refresh();
            }
            get {
                return _bottomClose;
            }
        }

        /// <summary>
        /// 線を二重線にします。
        /// </summary>
        private bool _double;
        /// <summary>
        /// 線幅の設定です。
        /// </summary>
        [DefaultValue(typeof(Boolean), "false")]
        [Description("線幅の設定です。")]
        public bool DoubleLine {
            // _double must be assigned before Width, because changing Width raises OnResize, which
            // recomputes the width from _double.
            set {
                _double = value;
                if (_double) {
                    Width = 3;
                }
                else {
                    Width = 2;
                }
                this.Refresh();
            }
            get {
                return _double;
            }
        }

        /// <summary>
        /// Snaps the width back on every resize, so only the height can really change. For example,
        /// a drag to width 50 with DoubleLine true leaves width 3.
        /// </summary>
        protected override void OnResize(EventArgs e) {
            if (_double) {
                Width = 3;
            }
            else {
                Width = 2;
            }
            base.OnResize(e);
        }

        /// <summary>
        /// 線の左部の色を設定します。
        /// </summary>
        private Color _color1;
        /// <summary>
        /// 線の左部の色です。
        /// </summary>
        [DefaultValue(typeof(Color), "ButtonShadow")]
        [Description("線の左部の色です。")]
        public Color Color1 {
            set {
                _color1 = value;
                this.Refresh();
            }
            get {
                return _color1;
            }
        }

        /// <summary>
        /// 線の右部の色を設定します。
        /// </summary>
        private Color _color2;
        /// <summary>
        /// 線の右部の色です。
        /// </summary>
        [DefaultValue(typeof(Color), "ButtonHighlight")]
        [Description("線の右部の色です。")]
        public Color Color2 {
            set {
                _color2 = value;
                this.Refresh();
            }
            get {
                return _color2;
            }
        }

        /// <summary>
        /// This shadowing ImeMode only stores and returns its field. Obsolete with error true makes
        /// any code naming it fail to compile, and the other attributes hide it from the property
        /// grid and IntelliSense.
        /// </summary>
        private ImeMode _imeMode;
        [EditorBrowsable(EditorBrowsableState.Never)]
        [Obsolete("現在のコントロールではサポートされていません。", true)]
        [DefaultValue(typeof(ImeMode), "NoControl")]
        [Browsable(false)]
        public new ImeMode ImeMode {
            set {
                _imeMode = value;
            }
            get {
                return _imeMode;
            }
        }

        /// <summary>
        /// RightToLeft is overridden, so even calls through a Control reference return this stored
        /// field rather than the base value.
        /// </summary>
        private RightToLeft _rightToLeft;
        [Browsable(false)]
        [EditorBrowsable(EditorBrowsableState.Never)]
        [DefaultValue(typeof(RightToLeft), "No")]
        [Obsolete("現在のコントロールではサポートされていません。", true)]
        public override RightToLeft RightToLeft {
            set {
                _rightToLeft = value;
            }
            get {
                return _rightToLeft;
            }
        }

        /// <summary>
        /// Text can still be assigned from code but is never passed to the base control. A stored
        /// null reads back as an empty string.
        /// </summary>
        private string _text;
        [DefaultValue(typeof(String), "")]
        [EditorBrowsable(EditorBrowsableState.Never)]
        [Browsable(false)]
        public override string Text {
            set {
                _text = value;
            }
            get {
                return _text ?? "";
            }
        }

        /// <summary>
        /// TabIndex and TabStop below repeat the ImeMode pattern: a field that only this property
        /// reads, hidden from designers and blocked at compile time.
        /// </summary>
        private int _tabIndex;
        [Browsable(false)]
        [DefaultValue(typeof(Int32), "0")]
        [Obsolete("現在のコントロールではサポートされていません。", true)]
        [EditorBrowsable(EditorBrowsableState.Never)]
        public new int TabIndex {
            set {
                _tabIndex = value;
            }
            get {
                return _tabIndex;
            }
        }

        private bool _tabStop;
        [DefaultValue(typeof(Boolean), "false")]
        [Obsolete("現在のコントロールではサポートされていません。", true)]
        [Browsable(false)]
        [EditorBrowsable(EditorBrowsableState.Never)]
        public new bool TabStop {
            set {
                _tabStop = value;
            }
            get {
                return _tabStop;
            }
        }

        /// <summary>
        /// For Width 2 and Height 80, Color1 runs from (0,0) to (0,79) and Color2 from (1,0) to
        /// (1,79). With DoubleLine, Color2 moves to column 2 and column 1 shows the background.
        /// </summary>
        protected override void OnPaint(PaintEventArgs e) {
            Graphics g = e.Graphics;
            using (Pen p = new Pen(_color1)) {
                g.DrawLine(p, 0, 0, 0, this.Height - 1);
            }
            using (Pen p = new Pen(_color2)) {
                g.DrawLine(p, this.Width - 1, 0, this.Width - 1, this.Height - 1);
            }
            // The caps run from column 0 to column 2, which spans the full double-line width. The
            // top cap uses Color1 and the bottom cap uses Color2.
            if (_topClose) {
                using (Pen p = new Pen(_color1)) {
                    g.DrawLine(p, 0, 0, 2, 0);
                }
            }
            if (_bottomClose) {
                using (Pen p = new Pen(_color2)) {
                    g.DrawLine(p, 0, this.Height - 1, 2, this.Height - 1);
                }
            }
            base.OnPaint(e);
        }
        /// <summary>
        /// Base assignments set Control's own properties, since the shadowing members here only
        /// touch their fields. Width 2 matches the initial DoubleLine false.
        /// </summary>
        public VerticalHollowLine() {
            base.ImeMode = ImeMode.NoControl;
            base.RightToLeft = RightToLeft.No;
            base.Text = "";
            base.TabIndex = 0;
            base.TabStop = false;
            this.Width = 2;
            _topClose = false;
            _bottomClose = false;
            _double = false;
            _color1 = SystemColors.ButtonShadow;
            _color2 = SystemColors.ButtonHighlight;
        }
    }
}
