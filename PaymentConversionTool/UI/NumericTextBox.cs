using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.ComponentModel;

namespace PaymentConversionTool.UI
{
    /// <summary>
    /// Typed keys are limited to digits, a leading negative sign, '.', backspace and Ctrl+C/Ctrl+V.
    /// Pasted text must be all digits. On losing focus the text is reformatted with FormatPattern,
    /// and an empty box becomes DefaultText.
    /// </summary>
    public class NumericTextBox : TextBox
    {
        #region Public constants

        /// <summary>
        /// Win32 paste message, sent for Ctrl+V and the context-menu Paste alike; WndProc
        /// intercepts it.
        /// </summary>
        public const int WM_PASTE = 0x0302;

        #endregion

        #region Private fields

        private string defaultText;

        #endregion

        #region Public events

        /// <summary>
        /// Occurs whenever the user tries to type an invalid character
        /// </summary>
        public event EventHandler<KeyRejectedEventArgs> KeyRejected;

        /// <summary>
        /// Occurs when an attempt to paste a string occur
        /// </summary>
        public event EventHandler<PasteEventArgs> PasteRejected;

        #endregion

        #region Public properties

        /// <summary>
        /// Gets or sets if the text should be selected when the control gets the focus
        /// </summary>
        [Description("Select all on mouse enter")]
        [Category("Data")]
        public bool SelectAllOnEnter { get; set; }

        /// <summary>
        /// Gets or sets the format pattern applied to the numeric value
        /// </summary>
        [Description("Format pattern")]
        [Category("Data")]
        public string FormatPattern { get; set; }

        public string DefaultText
        {
            get
            {
                return defaultText;
            }
            set
            {
                string oldDefaultText = defaultText;
                // Null or empty values throw. If the box still shows the old default, it follows
                // the new one: Text "0" with the default changed to "0.00" becomes "0.00".
                if (defaultText != value)
                {
                    if (!String.IsNullOrEmpty(value))
                    {
                        defaultText = value;
                        if (Text == oldDefaultText) 
                            Text = defaultText;                        
                    }
                    else
                        throw new ArgumentOutOfRangeException("value", "The default text cannot be empty.");
                }
            }
        }

        public override string Text
        {
            get
            {
                return base.Text;
            }
            set
            {
                base.Text = value;
            }
        }

        public HorizontalAlignment TextAlign
        {
            get
            {
                return base.TextAlign;
            }
            set
            {
                base.TextAlign = value;
            }
        }

        #endregion

        #region Constructor

        bool allowSpace = false;
        bool allowDash = false;

        public NumericTextBox()
        {
            this.TextAlign = System.Windows.Forms.HorizontalAlignment.Left;
            // The default is set before Text so the box starts out showing it.
            this.defaultText = "0";
            this.Text = this.defaultText;
            this.Enter += NumericTextBox_Enter;
        }

        private void NumericTextBox_Enter(object sender, EventArgs e)
        {
            try
            {
                // Unparsable text becomes 0 through ConvertDecimal. Empty text is replaced by the
                // pattern string itself. For example, "12.5" with pattern "N2" shows "12.50" in
                // the current culture.
                this.Text = this.Text != "" ? ConvertDecimal(this.Text).ToString(FormatPattern) : FormatPattern;
            }
            catch(Exception ex)
            {
                // An invalid pattern is reported to the user instead of thrown, and the text is
                // left unchanged.
                MessageBox.Show(ex.Message, "Information", MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
            }
        }

        #endregion

        #region Event handlers

        protected override void OnGotFocus(EventArgs e)
        {
            //select all on got focus
            if (SelectAllOnEnter)
                this.SelectAll();
            base.OnGotFocus(e);
        }

        protected override void OnKeyPress(KeyPressEventArgs e)
        {
            // Subscribers run first. The filter below only adds rejections and never clears a
            // Handled set by a subscriber.
            base.OnKeyPress(e);

            // The negative sign is taken from the current culture, not hard-coded.
            var numberFormat = System.Globalization.CultureInfo.CurrentCulture.NumberFormat;
            var charTyped = e.KeyChar.ToString();

            //allow digits
            if (Char.IsDigit(charTyped, 0))
                return;

            //allow minus (negative) sign at the first char
            if (this.SelectionStart == 0 && charTyped.Equals(numberFormat.NegativeSign))
                return;

            //allow paste/copy operation
            if ((e.KeyChar == 0x16 || e.KeyChar == 0x03) && (Control.ModifierKeys & Keys.Control) == Keys.Control)
                return;

            //allow backspace
            if (e.KeyChar == 0x08)
                return;

            // '.' is accepted as a literal character; the culture's decimal separator is not
            // consulted here.
            if (e.KeyChar == '.')
                return;

            //reject otherwise
            e.Handled = true;
            OnKeyRejected(new KeyRejectedEventArgs((Keys)e.KeyChar));
        }

        #endregion

        #region Public methods

        /// <summary>
        /// Int32.Parse throws on empty text, on formatted text such as "12.50" or "1,234", and on
        /// values outside the int range.
        /// </summary>
        public int IntValue
        {
            get
            {
                return Int32.Parse(this.Text);
            }
        }

        /// <summary>
        /// Decimal.Parse uses the current culture and allows thousands separators, but throws on
        /// empty text.
        /// </summary>
        public decimal DecimalValue
        {
            get
            {
                return Decimal.Parse(this.Text);
            }
        }

        public bool AllowSpace
        {
            get
            {
                return allowSpace;
            }

            set
            {
                allowSpace = value;
            }
        }

        public bool AllowDash
        {
            get
            {
                return allowDash;
            }

            set
            {
                allowDash = value;
            }
        }
        #endregion

        protected override void OnLostFocus(EventArgs e)
        {
            // Empty text becomes the default before formatting, so leaving an empty box with
            // default "0" and pattern "N2" shows "0.00".
            if (String.IsNullOrEmpty(this.Text))
                this.Text = defaultText;
            try
            {
                this.Text = this.Text != "" ? ConvertDecimal(this.Text).ToString(FormatPattern) : FormatPattern;                
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, "Information", MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
            }
            // Base runs last so LostFocus subscribers see the reformatted text.
            base.OnLostFocus(e);
        }

        public decimal ConvertDecimal(string text)
        {
            decimal result;
            // A failed parse leaves result at 0, so "abc" yields 0 instead of an exception.
            decimal.TryParse(text, out result);
            return result;
        }

        /// <summary>
        /// Override Window Procedure method to check pasted content validation
        /// </summary>
        /// <param name="m"></param>
        protected override void WndProc(ref Message m)
        {
            if (m.Msg == WM_PASTE)
            {
                //check the pasted text                
                PasteEventArgs pe = CheckPasteValid();
                // Skipping base.WndProc keeps the native edit control from inserting the clipboard
                // text. An accepted paste falls through and is inserted normally.
                if (pe.RejectReason != PasteRejectReasons.Accepted)
                {
                    m.Result = IntPtr.Zero;
                    OnPasteRejected(pe);
                    return;
                }
            }
            base.WndProc(ref m);
        }

        /// <summary>
        /// Check the content of the clipboard if it can be paste to the control
        /// </summary>
        /// <returns></returns>
        private PasteEventArgs CheckPasteValid()
        {
            // Starts as Accepted, and any check below can only downgrade it.
            PasteRejectReasons pasteReject = PasteRejectReasons.Accepted;
            string originalText = Text;
            string clipboardText = string.Empty;
            // Stays empty when the clipboard has no text.
            string textResult = string.Empty;
            try
            {
                //get the pasted text 
                clipboardText = Clipboard.GetText(TextDataFormat.Text);
                //chech if we have any data
                if (clipboardText.Length > 0)
                {
                    //create the result (by combining it with the original text)                    
                    textResult = Text.Remove(this.SelectionStart, this.SelectionLength).Insert(this.SelectionStart, clipboardText);
                    //now we need to check the content
                    foreach (char ch in clipboardText)
                    {
                        //for numeric stuffs
                        if (!Char.IsDigit(ch))
                        {
                            //reject directly if the character is not a digit
                            pasteReject = PasteRejectReasons.InvalidCharacter;
                            // The first non-digit decides; a negative sign or '.' is rejected here
                            // even though typing allows it.
                            break;
                        }
                    }
                }
                else
                    pasteReject = PasteRejectReasons.NoData;
            }
            catch
            {
                // Reading the clipboard can throw, for example when another process holds it, and
                // that case is reported as Unknown.
                pasteReject = PasteRejectReasons.Unknown;
            }

            // TextResult is the text the paste would produce, even for a rejected paste. Text
            // "1234" with selection start 1, length 2 and clipboard "9" gives "194".
            return new PasteEventArgs(originalText, clipboardText, textResult, pasteReject);
        }

        #region Event methods

        protected virtual void OnKeyRejected(KeyRejectedEventArgs e)
        {
            if (KeyRejected != null)
                KeyRejected(this, e);
        }

        protected virtual void OnPasteRejected(PasteEventArgs e)
        {
            if (PasteRejected != null)
                PasteRejected(this, e);
        }

        #endregion

        #region Public classes

        public class KeyRejectedEventArgs : EventArgs
        {
            #region Private fields

            private Keys m_Key;
            #endregion

            public Keys Key
            {
                get { return m_Key; }
            }

            public KeyRejectedEventArgs(Keys key)
            {
                m_Key = key;
            }

            public override string ToString()
            {
                return String.Format("Rejected Key: {0}", Key.ToString());
            }
        }

        #region PasteEventArgs

        /// <summary>
        /// Immutable after construction; all values are fixed by the constructor.
        /// </summary>
        public class PasteEventArgs : EventArgs
        {
            #region Private fields

            private string m_OriginalText;
            private string m_ClipboardText;
            private string m_TextResult;
            private PasteRejectReasons m_RejectReason;

            #endregion

            #region Public Properties

            /// <summary>
            /// The original text of the control
            /// </summary>
            public string OriginalText
            {
                get { return m_OriginalText; }
            }

            /// <summary>
            /// The text that was pasted
            /// </summary>
            public string ClipboardText
            {
                get { return m_ClipboardText; }
            }

            /// <summary>
            /// The text that should be result if previous paste is accepted
            /// </summary>
            public string TextResult
            {
                get { return m_TextResult; }
            }

            /// <summary>
            /// If the value is Accepted, the pasted text will be validated
            /// </summary>
            public PasteRejectReasons RejectReason
            {
                get { return m_RejectReason; }
            }

            #endregion

            #region Constructor

            public PasteEventArgs(string originalText, string clipboardText, string textResult, PasteRejectReasons rejectReason)
            {
                m_OriginalText = originalText;
                m_ClipboardText = clipboardText;
                m_TextResult = textResult;
                m_RejectReason = rejectReason;
            }

            #endregion

            public override string ToString()
            {
                return String.Format("Rejected reason: {0}", RejectReason.ToString());
            }
        }

        /// <summary>
        /// Indicates why a PasteRejected event occurred
        /// </summary>
        public enum PasteRejectReasons
        {
            /// <summary>
            /// Sent when the problem cannot be identified, e.g. reading the clipboard failed
            /// </summary>
            Unknown = 0,
            /// <summary>
            /// There's no data in the clipboard
            /// </summary>
            NoData = 1,
            /// <summary>
            /// Invalid format detected in clipboard
            /// </summary>
            InvalidCharacter = 2,
            /// <summary>
            /// This indicates that everything is OK, so if this value is returned, the control will validate the pasted text
            /// </summary>
            Accepted = 3,
        }

        #endregion

        #endregion
    }
}
