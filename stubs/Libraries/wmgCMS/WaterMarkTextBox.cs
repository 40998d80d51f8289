// Stand-in for the wmgCMS watermark text box: a TextBox that shows a grey hint while it is empty
// and unfocused. The hint is drawn after each paint, which also works with Mono's managed drawing.
using System;
using System.Drawing;
using System.Windows.Forms;

namespace wmgCMS
{
    public class WaterMarkTextBox : TextBox
    {
        private const int WM_PAINT = 0x000F;
        private string _waterMarkText = "";
        private Color _waterMarkColor = Color.Gray;

        public string WaterMarkText
        {
            get { return _waterMarkText; }
            set { _waterMarkText = value ?? ""; Invalidate(); }
        }

        public Color WaterMarkColor
        {
            get { return _waterMarkColor; }
            set { _waterMarkColor = value; Invalidate(); }
        }

        protected override void OnGotFocus(EventArgs e)
        {
            base.OnGotFocus(e);
            Invalidate();
        }

        protected override void OnLostFocus(EventArgs e)
        {
            base.OnLostFocus(e);
            Invalidate();
        }

        protected override void OnTextChanged(EventArgs e)
        {
            base.OnTextChanged(e);
            Invalidate();
        }

        protected override void WndProc(ref Message m)
        {
            base.WndProc(ref m);
            if (m.Msg == WM_PAINT && TextLength == 0 && !Focused && _waterMarkText.Length > 0)
            {
                using (Graphics g = Graphics.FromHwnd(Handle))
                {
                    TextRenderer.DrawText(g, _waterMarkText, Font, new Point(1, 1), _waterMarkColor, BackColor);
                }
            }
        }
    }
}
