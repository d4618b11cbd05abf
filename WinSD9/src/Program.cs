/*
 * Starts the Windows Forms application after routing unhandled exceptions from the UI thread and
 * from other threads into one reporting path. Each handler calls ShowErrorHistory, which appends a
 * report to a log file under the user's documents folder and then shows a dialog naming that file.
 * Cancel exits the application, and OK opens the log. The path is rebuilt from the same parts on
 * every call, so the file written and the file shown are the same.
 */
using System;
using System.IO;
using System.Text;
using System.Windows.Forms;
using TelsaVan;
using System.Diagnostics;
using System.Threading;

namespace WinSD9
{
    static class Program
    {
        public static int InvalidComObjectException = -2146233049;
        const string msgUnhadledException = "Sorry about that but something went wrong with RCT Console. "
                                            + "We will open the RCT Console error log file in Notepad for you "
                                            + "from this folder:\n\r"
                                            + "{0}\n\r"
                                            + " Please do the followings: \n\r"
                                            + "\t1. Select the whole error log in Notepad. \n\r"
                                            + "\t2.Copy it into a new Email.\n\r"
                                            + "\t3.Send it support@vendor.example E-mail address.\n\r"
                                            + "\n\r"
                                            + "Thank you for your co-operation!\n\r"
                                            + "\n\r"
                                            + "Note: Click CANCEL button to close RCT Console.";
        [STAThread]
        static void Main(string[] args)
        {
          
            // SetCompatibleTextRenderingDefault throws once a window has been created, so these
            // calls stay ahead of everything else.
            Application.EnableVisualStyles();
            Application.SetCompatibleTextRenderingDefault(false);
            // Add the event handler for handling UI thread exceptions to the event.
            Application.ThreadException += new ThreadExceptionEventHandler(Application_ThreadException);
            // Set the unhandled exception mode to force all Windows Forms errors
            // to go through our handler.
            Application.SetUnhandledExceptionMode(UnhandledExceptionMode.CatchException);
            // Add the event handler for handling non-UI thread exceptions to the event.
            AppDomain.CurrentDomain.UnhandledException += new UnhandledExceptionEventHandler(CurrentDomain_UnhandledException);
            
            // The handlers are registered before initialization, so start-up failures also reach
            // the log. A null form ends Main without entering the message loop.
            Form mainForm = WinSD9Globals.InitializeWinSD9Application(args);
            if (mainForm == null)
            {
                return;
            }
            Application.Run(mainForm);
        }

        /// <summary>
        /// Receives exceptions left uncaught on any thread. A failure while reporting, including a
        /// failed cast of ExceptionObject, is swallowed so that it never escapes the handler.
        /// </summary>
        private static void CurrentDomain_UnhandledException(object sender, UnhandledExceptionEventArgs e)
        {
            try
            {
                ShowErrorHistory((Exception)e.ExceptionObject);
            }
            catch
            {

            }

        }

        /// <summary>
        /// UI-thread exceptions arrive here because the mode is CatchException, and the message
        /// loop keeps running unless the user picks Cancel.
        /// </summary>
        private static void Application_ThreadException(object sender, ThreadExceptionEventArgs e)
        {
            try
            {
                ShowErrorHistory(e.Exception);

            }
            catch
            {
            }

        }
        /// <summary>
        /// Logging runs outside the try block. If the log cannot be written, the dialog is skipped
        /// and the exception goes to the calling handler's empty catch.
        /// </summary>
        private static void ShowErrorHistory(Exception exception)
        {
            
            AppendErrorLog(exception);
            try 
            { 
                
                var errLogFullFileName = GetErrorLogFullFileName();
                // The log path replaces {0} in the text. OK hands the path to Process.Start, so
                // the log opens in the program associated with it.
                if (MessageBox.Show(string.Format(msgUnhadledException, errLogFullFileName), 
                    Application.ProductName, MessageBoxButtons.OKCancel, MessageBoxIcon.Hand) == DialogResult.Cancel)
                {
                    Application.Exit();
                }
                else
                {
                    System.Diagnostics.Process.Start(errLogFullFileName);
                }
            }
            catch { }
        }

        /// <summary>
        /// File.AppendText creates the file when it is absent but not missing folders. Disposing
        /// the writer flushes the report before the dialog offers the file.
        /// </summary>
        static string AppendErrorLog(Exception ex)
        {
            var fileName = GetErrorLogFullFileName();
            string errorMessage = string.Empty;
            
            using (StreamWriter writer = File.AppendText(fileName))
            {
                errorMessage = AddLog(ex, writer);
            }
            return errorMessage;
        }

        private static string GetErrorLogFullFileName()
        {
            return Path.Combine(Path.Combine(WinSD9Globals.GetMyDocumentsDirectory(), WinSD9Globals.PathDefaultConfiguration), "winsd9.log");
        }

        /// <summary>
        /// Builds one report block: a marker line, the local time, the product name and version,
        /// and the OS with its bitness. Then come the message and stack trace, the inner
        /// exception's message and trace, and a closing dash line. The returned string holds header
        /// and message text but never stack traces.
        /// </summary>
        static string AddLog(Exception ex, StreamWriter writer)
        {
            StringBuilder strMessage = new StringBuilder();
            StringBuilder log = new StringBuilder();
            strMessage.AppendLine("+++++");
            strMessage.AppendFormat("{0}: Fatal error.", DateTime.Now.ToString());
            strMessage.AppendLine(" ");
            strMessage.AppendFormat("{0}", Application.ProductName);
            strMessage.AppendLine(" ");
            strMessage.AppendFormat("V{0}", Application.ProductVersion);
            strMessage.AppendLine(" ");
            strMessage.AppendFormat("OS: {0}", System.Environment.OSVersion.ToString());
            // Is64BitOperatingSystem reports the operating system's bitness, not that of this
            // process.
            if (System.Environment.Is64BitOperatingSystem)
            {
                strMessage.Append(" 64-bit");
            }
            else
            {
                strMessage.Append(" 32-bit");
            }
            strMessage.AppendLine(" ");
            strMessage.AppendLine("-----");
            log.Append(strMessage.ToString());

            if (ex != null && ex.Message != null)
            {
                strMessage.AppendFormat("{0}", ex.Message);
                strMessage.AppendLine(" ");
                log.Append(strMessage.ToString());
                if (ex.StackTrace != null && !string.IsNullOrWhiteSpace(ex.StackTrace))
                {
                    strMessage.AppendFormat("Stack trace:{0}", ex.StackTrace);
                    strMessage.AppendLine(" ");
                }
            }

            // Only the first inner exception is written, and only when the outer message is not
            // null.
            if (ex != null && ex.Message != null && ex.InnerException != null)
            {
                strMessage.AppendFormat("{0}", ex.InnerException.Message);
                if (ex.InnerException.StackTrace != null && !string.IsNullOrWhiteSpace(ex.InnerException.StackTrace))
                {
                    strMessage.AppendFormat("Stack trace:{0}", ex.InnerException.StackTrace);
                    strMessage.AppendLine(" ");
                }
            }
            strMessage.AppendLine("-----");
            strMessage.AppendLine(" ");
            writer.WriteLine(strMessage.ToString());
            return log.ToString();
        }
    }
}
