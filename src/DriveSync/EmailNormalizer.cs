/*
 * Turns an email address into a canonical lowercase form so that variants of one mailbox compare
 * equal. Either entry point lowercases the address, maps the googlemail and google-mail domains to
 * gmail, cuts one "+tag", parses the result with MailAddress, rejects some characters and weak
 * hosts, then strips characters from the local part. CheckEmail also removes dots;
 * NormalizeEmailKeepingDots keeps them. Any failure gives null.
 */
using System;
using System.Net.Mail;

namespace CheckEmail
{
    internal class CheckEmailAddress
    {
        public CheckEmailAddress()
        {
        }

        /// <summary>
        /// A null input returns null here without reaching the parser.
        /// </summary>
        internal string CheckEmail(string email)
        {
            if (email == null)
            {
                return null;
            }
            return this.NormalizeEmailCore(email);
        }

        private string NormalizeEmailCore(string email)
        {
            try
            {
                string text = email.ToLower();
                text = text.Replace("@googlemail", "@gmail");
                text = text.Replace("@google-mail", "@gmail");

                string email_variant = this.GetTextBetween(text, "+", "@");
                if (!string.IsNullOrEmpty(email_variant))
                {
                    // Removes every occurrence of "+tag", not just the first. A "+" directly
                    // before "@" gives an empty tag and stays in the text.
                    text = text.Replace($"+{email_variant}", "");
                }

                MailAddress mailAddress = new MailAddress(text);
                // Runs after parsing, on the whole text, so a parsable address containing these
                // characters is still rejected.
                if (text.Contains("<") | text.Contains(";") | text.Contains("%"))
                {
                    return null;
                }
                string text2 = mailAddress.User.Replace(".", "");
                text2 = text2.Replace(" ", "");
                text2 = text2.Replace("'", "");
                text2 = text2.Replace("*", "");
                text2 = text2.Replace("?", "");
                // Together these reject single-label hosts such as "localhost".
                if (!mailAddress.Host.Contains("."))
                {
                    return null;
                }
                if (mailAddress.Host.Length < 3)
                {
                    return null;
                }
                return text2 + "@" + mailAddress.Host;
            }
            catch (FormatException)
            {
                return null;
            }
            catch (Exception)
            {
                return null;
            }
        }

        /// <summary>
        /// Has no null check, so a null input throws in ToLower and the catch returns null.
        /// </summary>
        public string NormalizeEmailKeepingDots(string email)
        {
            try
            {
                string text = email.ToLower();
                text = text.Replace("@googlemail", "@gmail");
                text = text.Replace("@google-mail", "@gmail");

                string email_variant = this.GetTextBetween(text, "+", "@");
                if (!string.IsNullOrEmpty(email_variant))
                {
                    text = text.Replace($"+{email_variant}", "");
                }

                MailAddress mailAddress = new MailAddress(text);
                if (text.Contains("<") | text.Contains(";") | text.Contains("%"))
                {
                    return null;
                }
                string text2 = mailAddress.User;
                text2 = text2.Replace(" ", "");
                text2 = text2.Replace("'", "");
                text2 = text2.Replace("*", "");
                text2 = text2.Replace("?", "");
                if (!mailAddress.Host.Contains("."))
                {
                    return null;
                }
                if (mailAddress.Host.Length < 3)
                {
                    return null;
                }
                return text2 + "@" + mailAddress.Host;
            }
            catch (FormatException)
            {
                return null;
            }
            catch (Exception)
            {
                return null;
            }
        }

        /// <summary>
        /// Returns "" when either marker is missing anywhere in the source.
        /// </summary>
        private string GetTextBetween(string source, string start, string end)
		{
			if (source.Contains(start))
			{
				if (source.Contains(end))
				{
					int num = source.IndexOf(start, 0) + start.Length;
					int num2 = source.IndexOf(end, num);
					return source.Substring(num, num2 - num);
				}
			}
			return "";
		}
    }
}
