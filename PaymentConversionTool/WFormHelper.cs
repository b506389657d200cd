/*
 * Static helpers shared by the Windows Forms screens. They show error, information and yes/no
 * message boxes, and mark controls through one ErrorProvider used by every caller. They also push
 * status text to a JomPay main form through a child form's MDI parent.
 */
using System;
using System.Windows.Forms;

namespace PaymentConversionTool
{
    public static class WFormHelper
    {

        /// <summary>
        /// One ErrorProvider is shared by all forms, so ClearError removes every mark it has set,
        /// on any form.
        /// </summary>
        public static ErrorProvider m_errProvider = new ErrorProvider();

        public static void ClearError()
        {
            m_errProvider.Clear();
        }


        public static void ErrorDialog(string message)
        {
            MessageBox.Show(message, "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
        }

        public static void InfoDialog(string message, string title = "Information")
        {
            MessageBox.Show(message, title, MessageBoxButtons.OK, MessageBoxIcon.Information);
        }

        public static DialogResult QuestionDialog(string message, string title = "Confirm Action")
        {
            // The caller branches on the returned DialogResult.Yes or DialogResult.No.
            return MessageBox.Show(message, title, MessageBoxButtons.YesNo, MessageBoxIcon.Question);
        }

        /// <summary>
        /// A null or empty errormsg clears the mark on the control. Neither label nor label1
        /// changes the text shown, because both non-empty branches set the same errormsg.
        /// </summary>
        public static void SetError(Control control, string errormsg = "", string label = null, string label1 = null)
        {
            // Any exception from the ErrorProvider is swallowed, so the caller gets no signal that
            // a mark failed.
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
        /// myFrm must be an MDI child whose MdiParent is a FrmJompayMain. A null parent or a parent
        /// of another type throws, and the error is shown as a warning box.
        /// </summary>
        public static void SetJompayStatusLabel(Form myFrm, string pMsg)
        {
            try
            {
                ((FrmJompayMain)myFrm.MdiParent).SetStatustext(pMsg);
            }
            catch (Exception ex)
            {
                MessageBox.Show("An error occured while trying to send a message to update the StatusMessage. " + ex, "Warning",
                            MessageBoxButtons.OK, MessageBoxIcon.Warning);
            }
        }
    }
}
