using System;
using System.Windows.Forms;
using log4net;

namespace Ixledor.UiElements
{
    /// <summary>
    /// The product's error messages. mainForm is the window that owns a message when its caller
    /// names none.
    /// </summary>
    public class Exceptions
    {
        public static Form mainForm;

        /// <summary>Logs the error and shows its text and number, titled with the message.</summary>
        public static void ShowError(Errors error, string message, ILog logger, Form owner)
        {
            string text = error.errorText + Environment.NewLine + Environment.NewLine + "0x" + error.errorCode.ToString("X8");
            if (logger != null)
            {
                logger.Error(message + ": " + text);
            }
            MessageBox.Show(owner ?? mainForm, text, message, MessageBoxButtons.OK, MessageBoxIcon.Error);
        }

        /// <summary>As ShowError; the exception goes to the log.</summary>
        public static void ShowErrorForException(Errors error, string message, ILog logger, Exception exception, Form owner)
        {
            if (logger != null)
            {
                logger.Error(message, exception);
            }
            ShowError(error, message, null, owner);
        }
    }
}
