/*
 * TextBox that insets its text by setting the edit control's formatting rectangle through
 * SendMessage. The Padding property only stores margins. OnResize turns them into a rectangle
 * measured from the current client size and sends it, so new margins take effect at the next
 * resize. GetPadding does the reverse conversion on the rectangle read back from the control.
 */
using System;
using System.Drawing;
using System.Runtime.InteropServices;
using System.Windows.Forms;

namespace Umashi
{
    public class PaddingTextBox : TextBox
    {
        protected Padding PaddingSize;

        // P/Invoke constants
        protected sealed class WindowMessages
        {
            public const int GetRect = 0xb2;
            public const int SetRect = 0xb3;
        }

        // neccessary variables
        protected struct Rect
        {
            /// <summary>
            /// Four ints in this order, matching the Win32 RECT layout marshalled by reference to
            /// SendMessage.
            /// </summary>
            public int Left;
            public int Top;
            public int Right;
            public int Bottom;

            /// <summary>
            /// Setting Width moves only the right edge and keeps Left fixed.
            /// </summary>
            public int Width
            {
                set
                {
                    Right = Left + value;
                }
                get
                {
                    return Right - Left;
                }
            }

            public int Height
            {
                set
                {
                    Bottom = Top + value;
                }
                get
                {
                    return Bottom - Top;
                }
            }
        }

        [DllImport("user32.dll", SetLastError = true)]
        private static extern int SendMessage(IntPtr hwnd, int msg, IntPtr wParam,
            ref Rect lParam);

        public Padding Padding
        {
            get { return PaddingSize; }
            set { PaddingSize = value; }
        }

        public PaddingTextBox() { PaddingSize = new Padding(); }

        Padding GetPadding()
        {
            var rect = new Rect();
            SendMessage(Handle, WindowMessages.GetRect, IntPtr.Zero, ref rect);
            // Edges become margins. With a client width of 200 and rect.Right of 190, the right
            // padding is 10.
            return new Padding(rect.Left, rect.Top,
                ClientSize.Width - rect.Right, ClientSize.Height - rect.Bottom);
        }

        void SetPadding(Padding value)
        {
            var rect = new Rect();
            rect.Left = value.Left;
            rect.Top = value.Top;
            // Right and bottom margins are subtracted from the client size. A 200-wide client with
            // a right margin of 10 gives a right edge of 190.
            rect.Right = ClientSize.Width - value.Right;
            rect.Bottom = ClientSize.Height - value.Bottom;
            SendMessage(this.Handle, WindowMessages.SetRect, IntPtr.Zero, ref rect);
        }

        protected override void OnResize(EventArgs e)
        {
            // Reapplied on every resize because the margins are stored as offsets from the client
            // size.
            base.OnResize(e);
            SetPadding(PaddingSize);
        }
    }
}
