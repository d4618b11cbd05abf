/*
 * Holds an email's sender, recipient, subject, body, HTML flag and error, and converts it to and
 * from one pipe-separated string encrypted through WSD9UserInfo. The string constructor decrypts
 * its input, splits it on '|' and fills the properties by the positions in EmailInfoIndexEnum.
 * ToString writes the same order, and ToString(bool) encrypts that text. Each constructor first
 * calls Clear, so fields it does not set stay empty.
 */
using System;
using System.Text;
using System.Windows.Forms;
using System.Net.Mail;
using Microsoft.Win32;
using C1.Win.C1FlexGrid;
using C1.Win.C1Input;
using C1.C1Zip;


namespace WSD9UpdateLib
{
    public class WSD9EmailInfo
    {
        /// <summary>
        /// Position of each part in the pipe-separated string; ToString writes the parts in this
        /// order.
        /// </summary>
        public enum EmailInfoIndexEnum : int
        {
            MailFrom        = 0, // The name and email address of a sender
            MailTo          = 1, // The name and email address of a recipient
            MailSubject     = 2, // The subject of an email
            MailBody        = 3, // The body of an email
            IsHtml          = 4, // Indicates whether an email body is in html format or not
            MailError       = 5, // The error related to an email       
        }



        public WSD9EmailInfo()
        {
            Clear();
        }

        public WSD9EmailInfo(string emailInfo)
        {
            Clear();

            string decryptedinfo = Decrypt(emailInfo);

            // A null or empty decrypted string leaves every property as Clear set it.
            if (!string.IsNullOrEmpty(decryptedinfo))
            {
                string[] infos = decryptedinfo.Split(new char[] { '|' });
                // Only indexes 0 to 4 are read, so five parts are enough. The sixth part, which
                // holds the error text from ToString, is ignored and MailError stays null. With
                // fewer than five parts, every property stays cleared.
                if (infos.Length >= 5)
                {
                    MailFrom = infos[(int)EmailInfoIndexEnum.MailFrom];
                    MailTo = infos[(int)EmailInfoIndexEnum.MailTo];
                    MailSubject = infos[(int)EmailInfoIndexEnum.MailSubject];
                    MailBody = infos[(int)EmailInfoIndexEnum.MailBody];

                    bool isHtml = false;
                    // Flag text that is not "True" or "False" (in any letter case) leaves IsHtml
                    // false from Clear.
                    if (bool.TryParse(infos[(int)EmailInfoIndexEnum.IsHtml], out isHtml))
                    {
                        IsHtml = isHtml;
                    }
                    MailError = null;
                }
            }
        }

        public WSD9EmailInfo(string mailFrom, string mailTo, string mailSubject, string mailBody, bool isHtml)
        {
            Clear();

            MailFrom = mailFrom;
            MailTo = mailTo;
            MailSubject = mailSubject;
            MailBody = mailBody;
            IsHtml = isHtml;
            MailError = null;
        }

        private void Clear()
        {
            MailFrom = string.Empty;
            MailTo = string.Empty;
            MailSubject = string.Empty;
            MailBody = string.Empty;
            IsHtml = false;
            MailError = null;
        }

        /// <summary>
        /// Gives six parts, such as "a|b|subj|body|False|" when there is no error. Only the error's
        /// Message is written, not the exception itself.
        /// </summary>
        public override string ToString()
        {
            StringBuilder sb = new StringBuilder(MailFrom);

            sb.AppendFormat("|{0}", MailTo);
            sb.AppendFormat("|{0}", MailSubject);
            sb.AppendFormat("|{0}", MailBody);
            sb.AppendFormat("|{0}", IsHtml.ToString());

            if (MailError == null)
                sb.AppendFormat("|{0}", string.Empty);
            else
                sb.AppendFormat("|{0}", MailError.Message);

            return sb.ToString();
        }

        /// <summary>
        /// The argument is never read, so both true and false return the encrypted text.
        /// </summary>
        public string ToString(bool encrypted)
        {
            return Encrypt(ToString());
        }

        #region encryption

        /// <summary>
        /// Each call hands the work to a new WSD9UserInfo.
        /// </summary>
        public string Encrypt(string text)
        {
            WSD9UserInfo userInfo = new WSD9UserInfo();

            return userInfo.Encrypt(text);
        }

        public string Decrypt(string encryptedHexText)
        {
            WSD9UserInfo userInfo = new WSD9UserInfo();

            return userInfo.Decrypt(encryptedHexText);
        }

        #endregion

        public string MailFrom { get; set; }
        public string MailTo { get; set; }
        public string MailSubject { get; set; }
        public string MailBody { get; set; }
        public bool IsHtml { get; set; }
        /// <summary>
        /// Every constructor sets this to null.
        /// </summary>
        public Exception MailError { get; set; }
    }
}
