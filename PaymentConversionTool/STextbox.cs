/*
 * A TextBox that selects all its text each time it gains focus; the constructor must call
 * InitializeComponent, which wires the Enter handler.
 */
using System.Windows.Forms;

namespace PaymentConversionTool
{
    public class STextbox : TextBox
    {
        private System.ComponentModel.IContainer components = null;

        public STextbox()
        {
            InitializeComponent();
        }

        private void STextbox_Enter(object sender, System.EventArgs e)
        {
            // BeginInvoke queues SelectAll to run after the current Enter processing returns to
            // the message loop, so the selection is applied once the focus change has finished.
            this.BeginInvoke(new System.Action(() => this.SelectAll()));
           
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Component Designer generated code

        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.SuspendLayout();
            //
            // STextbox
            //
            this.Enter += new System.EventHandler(this.STextbox_Enter);
            this.ResumeLayout(false);

        }

        #endregion
    }
}
