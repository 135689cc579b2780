using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;

namespace ZENBELIO
{
    /// <summary>
    /// Prepares a mail draft in the machine's mail client, with recipients and attached files,
    /// for the user to review and send. On Linux the draft goes through xdg-email, which hands it
    /// to the desktop's mail program; elsewhere a mailto: link is opened (no attachment there).
    /// A mail client that cannot be started raises Win32Exception.
    /// </summary>
    public class MapiUtils
    {
        private readonly List<string> recipientsTo = new List<string>();
        private readonly List<string> attachments = new List<string>();

        public void AddRecipientTo(string email)
        {
            recipientsTo.Add(email);
        }

        public void AddAttachment(string path)
        {
            attachments.Add(path);
        }

        /// <summary>
        /// Opens the draft window of the mail client and returns once the client has started.
        /// </summary>
        public void SendMailPopup(string subject, string body)
        {
            if (Environment.OSVersion.Platform == PlatformID.Unix || Environment.OSVersion.Platform == PlatformID.MacOSX)
            {
                // Mono drops an empty quoted argument, which would leave --body without its text.
                var args = new List<string> { "--utf8", "--subject", subject };
                if (!string.IsNullOrEmpty(body))
                    args.AddRange(new[] { "--body", body });
                foreach (string attachment in attachments)
                {
                    args.Add("--attach");
                    args.Add(attachment);
                }
                args.AddRange(recipientsTo);
                Process process = Process.Start(new ProcessStartInfo("xdg-email", string.Join(" ", args.Select(Quote)))
                {
                    UseShellExecute = false
                });
                // xdg-email returns once the draft is handed to the mail program.
                process.WaitForExit();
                if (process.ExitCode != 0)
                    throw new System.ComponentModel.Win32Exception(process.ExitCode, "Le client de courriel n'a pas pu préparer le message (code " + process.ExitCode + ").");
            }
            else
            {
                string mailto = "mailto:" + string.Join(",", recipientsTo)
                    + "?subject=" + Uri.EscapeDataString(subject)
                    + "&body=" + Uri.EscapeDataString(body);
                Process.Start(new ProcessStartInfo(mailto) { UseShellExecute = true });
            }
        }

        private static string Quote(string argument)
        {
            return "\"" + (argument ?? string.Empty).Replace("\\", "\\\\").Replace("\"", "\\\"") + "\"";
        }
    }
}
