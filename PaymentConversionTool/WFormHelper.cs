using System;
using System.Windows.Forms;

namespace PaymentConversionTool
{
    public static class WFormHelper
    {

        /// <summary>
        /// One provider is shared by every form, so ClearError removes the marks on all controls at
        /// once.
        /// </summary>
        public static ErrorProvider m_errProvider = new ErrorProvider();

        public static void ClearError()
        {
            m_errProvider.Clear();
        }


        public static void ErrorDialog(string exm)
        {
            MessageBox.Show(exm, "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
        }

        public static void InfoDialog(string exm, string title = "Information")
        {
            MessageBox.Show(exm, title, MessageBoxButtons.OK, MessageBoxIcon.Information);
        }

        public static DialogResult QuestionDialog(string exm, string title = "Confirm Action")
        {
            return MessageBox.Show(exm, title, MessageBoxButtons.YesNo, MessageBoxIcon.Question);
        }

        /// <summary>
        /// An empty or null message removes the mark from the control. The label arguments never
        /// change the text shown.
        /// </summary>
        public static void SetError(Control control, string errormsg = "", string label = null, string label1 = null)
        {
            // Any failure while marking the control is swallowed, so the caller gets no sign that
            // nothing was shown.
            try
            {
                m_errProvider.BlinkStyle = ErrorBlinkStyle.NeverBlink;
                m_errProvider.SetIconAlignment(control, ErrorIconAlignment.MiddleRight);

                if (String.IsNullOrEmpty(errormsg))
                {
                    m_errProvider.SetError(control, "");
                }
                else if (label1 == null)
                {
                    m_errProvider.SetError(control, errormsg);
                }
                else
                {
                    m_errProvider.SetError(control, errormsg);
                }
            }
            catch (Exception)
            {
            }
            finally
            {
            }
        }

        /// <summary>
        /// The form must be an MDI child of FrmJompayMain; any other parent, or none, fails the
        /// cast and a warning dialog appears instead.
        /// </summary>
        public static void SetJompayStatusLabel(Form myFrm, string pMsg)
        {
            try
            {
                ((FrmJompayMain)myFrm.MdiParent).SetStatustext(pMsg);
            }
            catch (Exception sex)
            {
                MessageBox.Show("An error occured while trying to send a message to update the StatusMessage. " + sex, "Warning",
                            MessageBoxButtons.OK, MessageBoxIcon.Warning);
            }
        }
    }
}
