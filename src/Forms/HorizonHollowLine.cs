/*
 * Draws a sunken-looking horizontal rule. It paints a Color1 line along the top pixel row and a
 * Color2 line along the bottom row, with optional short vertical caps at either end. Each
 * appearance setter stores its field and calls Refresh, so OnPaint redraws immediately. Height is
 * pinned to 2 pixels, or 3 when DoubleLine is set, by both the DoubleLine setter and OnResize.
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
    /// 水平線を描画するグラフィカルコントロールです。
    /// </summary>
    [ToolboxBitmap(typeof(HorizonHollowLine), "Icons.HorizonHollowLine.png")]
    [Description("くぼんだ水平線を描画するグラフィカルコントロールです。")]
    public class HorizonHollowLine : Control {

        /// <summary>
        /// 左端のキャップ状態です。
        /// </summary>
        private bool _leftClose;
        /// <summary>
        /// 左端のキャップ状態です。
        /// </summary>
        [DefaultValue(typeof(Boolean), "false")]
        [Description("左端のキャップ状態です。")]
        public bool LeftClose {
            // Refresh invalidates and repaints synchronously, so the left cap appears or
            // disappears at once.
            set {
                _leftClose = value;
                this.Refresh();
            }
            get {
                return _leftClose;
            }
        }

        /// <summary>
        /// 右端のキャップ状態です。
        /// </summary>
        private bool _rightClose;
        /// <summary>
        /// 右端のキャップ状態です。
        /// </summary>
        [Description("右端のキャップ状態です。")]
        [DefaultValue(typeof(Boolean), "false")]
        public bool RightClose {
            set {
                _rightClose = value;
                this.Refresh();
            }
            get {
                return _rightClose;
            }
        }

        /// <summary>
        /// 線を二重線にします。
        /// </summary>
        private bool _double;
        /// <summary>
        /// 線幅の設定です。
        /// </summary>
        [Description("線幅の設定です。")]
        [DefaultValue(typeof(Boolean), "false")]
        public bool DoubleLine {
            // _double must be assigned before Height, because changing Height raises OnResize,
            // which recomputes the height from _double.
            set {
                _double = value;
                if (_double) {
                    Height = 3;
                }
                else {
                    Height = 2;
                }
                this.Refresh();
            }
            get {
                return _double;
            }
        }

        /// <summary>
        /// Snaps the height back on every resize, so layout or designer drags can only change the
        /// width. For example, dragging to height 20 with DoubleLine false leaves height 2.
        /// </summary>
        protected override void OnResize(EventArgs e) {
            if (_double) {
                Height = 3;
            }
            else {
                Height = 2;
            }
            base.OnResize(e);
        }

        /// <summary>
        /// 線の上部の色を設定します。
        /// </summary>
        private Color _color1;
        /// <summary>
        /// 線の上部の色です。
        /// </summary>
        [DefaultValue(typeof(Color), "ButtonShadow")]
        [Description("線の上部の色です。")]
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
        /// 線の下部の色を設定します。
        /// </summary>
        private Color _color2;
        /// <summary>
        /// 線の下部の色です。
        /// </summary>
        [DefaultValue(typeof(Color), "ButtonHighlight")]
        [Description("線の下部の色です。")]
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
        /// This shadowing ImeMode only stores and returns its field and never reaches the base
        /// control. Obsolete with error true makes any code naming it fail to compile, and the
        /// Browsable and EditorBrowsable attributes keep it out of the property grid and
        /// IntelliSense.
        /// </summary>
        private ImeMode _imeMode;
        [EditorBrowsable(EditorBrowsableState.Never)]
        [DefaultValue(typeof(ImeMode), "NoControl")]
        [Obsolete("現在のコントロールではサポートされていません。", true)]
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
        /// RightToLeft is overridden rather than shadowed, so calls through a Control reference
        /// also get this stored field instead of the base value.
        /// </summary>
        private RightToLeft _rightToLeft;
        [EditorBrowsable(EditorBrowsableState.Never)]
        [DefaultValue(typeof(RightToLeft), "No")]
        [Obsolete("現在のコントロールではサポートされていません。", true)]
        [Browsable(false)]
        public override RightToLeft RightToLeft {
            set {
                _rightToLeft = value;
            }
            get {
                return _rightToLeft;
            }
        }

        /// <summary>
        /// Text stays usable from code but never reaches the base control. The getter turns a
        /// stored null into an empty string.
        /// </summary>
        private string _text;
        [Browsable(false)]
        [DefaultValue(typeof(String), "")]
        [EditorBrowsable(EditorBrowsableState.Never)]
        public override string Text {
            set {
                _text = value;
            }
            get {
                return _text ?? "";
            }
        }

        /// <summary>
        /// TabIndex and TabStop below follow the same pattern as ImeMode: a private field that is
        /// never read elsewhere and is hidden from designers.
        /// </summary>
        private int _tabIndex;
        [DefaultValue(typeof(Int32), "0")]
        [EditorBrowsable(EditorBrowsableState.Never)]
        [Obsolete("現在のコントロールではサポートされていません。", true)]
        [Browsable(false)]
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
        [EditorBrowsable(EditorBrowsableState.Never)]
        [Browsable(false)]
        public new bool TabStop {
            set {
                _tabStop = value;
            }
            get {
                return _tabStop;
            }
        }

        /// <summary>
        /// For Width 100 and Height 2, Color1 runs from (0,0) to (99,0) and Color2 from (0,1) to
        /// (99,1). With DoubleLine, Color2 moves to row 2 and row 1 shows the background.
        /// </summary>
        protected override void OnPaint(PaintEventArgs e) {
            Graphics g = e.Graphics;
            using (Pen p = new Pen(_color1)) {
                g.DrawLine(p, 0, 0, this.Width - 1, 0);
            }
            using (Pen p = new Pen(_color2)) {
                g.DrawLine(p, 0, this.Height - 1, this.Width - 1, this.Height - 1);
            }
            // The cap runs from row 0 to row 2, which spans the full double-line height. The left
            // cap uses Color1 and the right cap uses Color2.
            if (_leftClose) {
                using (Pen p = new Pen(_color1)) {
                    g.DrawLine(p, 0, 0, 0, 2);
                }
            }
            if (_rightClose) {
                using (Pen p = new Pen(_color2)) {
                    g.DrawLine(p, this.Width - 1, 0, this.Width - 1, 2);
                }
            }
            base.OnPaint(e);
        }
        /// <summary>
        /// Assigning through base reaches Control's own properties, because the shadowing members
        /// here only touch their fields. Height 2 matches the initial DoubleLine false.
        /// </summary>
        public HorizonHollowLine() {
            base.ImeMode = ImeMode.NoControl;
            base.RightToLeft = RightToLeft.No;
            base.Text = "";
            base.TabIndex = 0;
            base.TabStop = false;
            this.Height = 2;
            _leftClose = false;
            _rightClose = false;
            _double = false;
            _color1 = SystemColors.ButtonShadow;
            _color2 = SystemColors.ButtonHighlight;
        }
    }
}
