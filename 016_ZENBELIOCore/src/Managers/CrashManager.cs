/*
 * Sends an exception report as a URL-encoded form POST to a configured receiver, then writes the
 * same exception to the Windows event log. Each step swallows its own failures, so reporting never
 * throws back to the caller.
 */
using System;
using System.Configuration;
using System.Diagnostics;
using System.Net;
using System.Text;
using ZENBELIO.Core.Providers;

namespace ZENBELIO.Core.Managers
{
	public class CrashManager
	{
		// The receiver's address comes from the "www_crash" application setting.
		private static readonly string FormUri = ConfigurationManager.AppSettings["www_crash"] ?? "http://crash-reports.example/recv.php";
		private const string FormMethod = "POST";
		/// <summary>
		/// Placeholders in order: message, machine-client tag, stack trace, date, time, target
		/// method; both focus values are always passed as -1.
		/// </summary>
		private const string FormDataFormat = "erreur={0}&stack={1}:{2}&date={3} {4}&target={5}&focusrow={6}&focuscol={7}";
		private const string FormContentType = "application/x-www-form-urlencoded";
		private const string NoEntrepriseClient = "[Aucun client]";

		private readonly IEntrepriseClientManager entrepriseClientManager;
		private readonly IActiveYearProvider activeYearProvider;

		public CrashManager(IEntrepriseClientManager entrepriseClientManager, IActiveYearProvider activeYearProvider)
		{
			if (entrepriseClientManager == null)
				throw new ArgumentNullException("entrepriseClientManager");
			this.entrepriseClientManager = entrepriseClientManager;
		    this.activeYearProvider = activeYearProvider;
		}

		public void SendReport(Exception e)
		{
			// Skipped when the command line contains -noerror anywhere as a substring, and for a
			// null exception.
			if (Environment.CommandLine.Contains("-noerror"))
				return;
			if (e == null)
				return;
			try
			{
				WebRequest request = WebRequest.Create(FormUri);
				request.Method = FormMethod;
				// Falls back to the placeholder when there is no client or the client has no
				// folder ID.
				var idDossier = entrepriseClientManager.EntrepriseClient == null
					? NoEntrepriseClient
					: (entrepriseClientManager.EntrepriseClient.IDDossier ?? NoEntrepriseClient);
				var postData = string.Format(FormDataFormat, e.Message, 
                    Environment.MachineName + "-" + idDossier + "-" + "ZENBELIO 3.0",
                    e.StackTrace, DateTime.Now.ToShortDateString(), DateTime.Now.ToShortTimeString(), e.TargetSite, -1, -1);
				var postArray = new ASCIIEncoding().GetBytes(postData);
				request.ContentType = FormContentType;
				request.ContentLength = postArray.Length;
				// Milliseconds, so ten seconds.
				request.Timeout = 10000;
				var stream = request.GetRequestStream();
			    stream.Write(postArray, 0, postArray.Length);
			    stream.Close();
			    using (request.GetResponse()) { }
			}
			catch { }
			try
			{
                // The log source name is built from the active year, so it differs from year to
                // year.
                EventLog.WriteEntry("ZENBELIO " + activeYearProvider.Year + " 3.0", e.ToString(), EventLogEntryType.Error);
			}
			catch { }
		}
	}
}
