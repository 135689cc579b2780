/*
 * Checks and installs application updates from a web server, using static settings that
 * initSettings must load first. startUpdateValidation compares installed files with MD5 hashes
 * listed in main_md5.xml. A mismatch forces an update at once; otherwise AutoUpdate runs on a
 * background thread, compares the executable's write time with a date served by the update site
 * and asks the user before updating. ForceUpdate starts the external updater with the executable
 * path, that date and the download URL, then exits this process. Messages go through ShowMsg,
 * which moves to the attached form's thread when needed.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Configuration;
using System.IO;
using System.Net;
using System.Text;
using System.Threading;
using System.Windows.Forms;
using System.Xml;
using System.Diagnostics;
using Commons.UI;
using System.Security.Cryptography;

namespace Commons.Utils {
	public class UpdateTools {

		#region Constant
		const string CST_XML_MD5_FILENAME = "main_md5.xml";
		const string CST_XML_VER_FILENAME = "versions.xml";
		const string CST_WWW_UPDATE_URL = "update";
		const string CST_APPUPDATER_EXT = ".upd";
		#endregion

		#region Fields

		/// <summary>
		/// All state is static and shared by every caller; m_strWwwUpd is the year-specific base
		/// URL that the date page, the download file and the activation URL are built from.
		/// </summary>
		static string m_strWwwUpd;
		static string m_strWwwAct;
		static string m_strWwwPhp;
		static string m_strWwwFile;
		static string m_strUpdCfg;
		static string m_strAnnee;
		static bool m_bIsAutoUpdate = true;
		static bool m_bValidMD5 = true;//Force une mise a jour pour incoherance du fichier zip
		static bool _userCanUpdate;

		#endregion

		#region Public Methods
		static Form m_objAttachFrm;

		/// <summary>
		/// Every other member reads the fields filled here, and a later call overwrites them.
		/// Required keys are read directly, so a missing one throws, while optional keys are
		/// checked with IsPropertyExist first and otherwise keep their current values.
		/// </summary>
		public static void initSettings(Form objAttachFrm, ApplicationSettingsBase objSettings, int year = -1) {
			setAttachedForm(objAttachFrm);
			if (SecurityUtils.IsDomainRenteza)
			{
				m_strWwwPhp = objSettings["www_phpInterne"].ToString().Trim();
				m_strWwwFile = objSettings["www_file_interne"].ToString().Trim();
			}
			else
			{
				m_strWwwPhp = objSettings["www_php"].ToString().Trim();
				m_strWwwFile = objSettings["www_file"].ToString().Trim();
			}
			m_strUpdCfg = objSettings["update_cfg"].ToString().Trim();
			if (IsPropertyExist(objSettings.Properties, "autoupdate")) m_bIsAutoUpdate = objSettings["autoupdate"].ToString().Trim().Equals("1");
			if (IsPropertyExist(objSettings.Properties, "validmd5")) m_bValidMD5 = objSettings["validmd5"].ToString().Trim().Equals("1");
			if (IsPropertyExist(objSettings.Properties, "www_activ")) m_strWwwAct = objSettings["www_activ"].ToString().Trim();
			
			if (year != -1) {
				m_strAnnee = year.ToString();
			} else if (IsPropertyExist(objSettings.Properties, "active_year")) {
				m_strAnnee = objSettings["active_year"].ToString().Trim();
			}
			m_strWwwUpd = objSettings["www_upd"].ToString().Trim() + m_strAnnee + "/";
		}

		public static void InitActivationSettings(bool userCanUpdate)
		{
			_userCanUpdate = userCanUpdate;
		}

		static void setAttachedForm(Form objAttachFrm)
		{
			m_objAttachFrm = objAttachFrm;
		}

		private static bool IsPropertyExist(SettingsPropertyCollection objColl, string strPropName) {
			bool bIsExist = false;
			IEnumerator oIEnum = objColl.GetEnumerator();
			while (!bIsExist && oIEnum.MoveNext()) {
				if (((SettingsProperty)oIEnum.Current).Name.ToString().Trim().Equals(strPropName.Trim())) {
					bIsExist = true;
				}
			}
			return bIsExist;
		}

		/// <returns> http://server:port/path/ </returns>
		/// m_strWwwAct = site WebService actif
		/// m_strWwwUpd = site WebService update
		public static string GetActivationBaseURL()
		{
			string hostURL = new Uri(GetUpdateBaseURL()).AbsoluteUri;
			string pathURL = new Uri(GetUpdateBaseURL()).AbsolutePath;
			return hostURL.Substring(0, hostURL.IndexOf(pathURL) + 1) + m_strWwwAct + "/";
		}

		/// <returns> http://server:port/path/ </returns>
		public static string GetUpdateBaseURL() {
			return m_strWwwUpd;
		}

		/// <summary>
		/// Does nothing unless IsUpdateable returns true. An invalid installation is updated
		/// synchronously on the caller's thread; otherwise the date check runs on a background
		/// thread, so it neither delays the caller nor keeps the process alive.
		/// </summary>
		public static void startUpdateValidation() {
			if (IsUpdateable()) {
				if (!ValidInstallationMD5()) {
					ForceUpdate(DateTime.MinValue);
				} else {
					Thread oThread = new Thread(new ThreadStart(AutoUpdate));
					oThread.IsBackground = true;
					oThread.Priority = ThreadPriority.BelowNormal;
					oThread.Start();
				}
			}
		}

		public static void AutoUpdate() {
			try {
				if (IsAutoUpdate()) {
					if (IsUpdateable()) {
						//Retrieve File UTC Date Time and Web UTC dateTime
						DateTime dtFileWriteTime = File.GetLastWriteTimeUtc(AppDomain.CurrentDomain.FriendlyName);
						DateTime dtWebUTC = GetZipWebDateUTC(GetUpdateBaseURL() + m_strWwwPhp);

						// An update is offered only when the executable's last write time is
						// earlier than the server date; an unreachable server yields the Unix
						// epoch, so nothing is offered.
						if (dtFileWriteTime.CompareTo(dtWebUTC) < 0) {
							MiseAJour objMAJ = new MiseAJour(m_strAnnee);

							objMAJ.Activate();
							objMAJ.Focus();

							DialogResult result = objMAJ.ShowDialog();
							objMAJ.Dispose();
							if (result == DialogResult.Yes) {
								ForceUpdate(dtWebUTC);
							}
						}
					}
				}
			} catch (Exception ex) {
				ShowMsg(ex.Message);
			}
		}

		/// <summary>
		/// Returns true at once when validmd5 is off. Otherwise each listed file needs a lowercase
		/// hex MD5 equal to its MD5 attribute. A failing entry without Updater="1" stops the loop
		/// with false, while updater entries always come out valid through updateAppUpdater. A
		/// missing or empty list gives false.
		/// </summary>
		public static bool ValidInstallationMD5() {
			bool bValid = false;
			string strFile = "<fichier de validation manquant>";

			XmlDocument docMD5 = new XmlDocument();

			if (!m_bValidMD5) {
				return true;
			}

			if (File.Exists(CST_XML_MD5_FILENAME)) {
				docMD5.Load(CST_XML_MD5_FILENAME);
				XmlNodeList lstFiles = docMD5.GetElementsByTagName("file");
				for (int i = 0; i < lstFiles.Count; i++) {
					XmlElement eFile = (XmlElement) lstFiles.Item(i);
					strFile = eFile.FirstChild.Value;
					string strMD5 = eFile.GetAttribute("MD5");
					string strUpdater = eFile.GetAttribute("Updater");

					if (File.Exists(strFile)) {
						FileStream oFileReader = File.OpenRead(strFile);
						// The hash is in lowercase hex, so the MD5 attributes must also be
						// lowercase to match.
						String strMD5File = ToHex(MD5.Create().ComputeHash(oFileReader), false);
						oFileReader.Close();

						//Si identique tout est ok, sinon recherche de la validité du .upd
						bValid = strMD5File.Equals(strMD5);
					} else {
						bValid = false;//Si MD5 non présent, il faut forcer la mise à jour, update obligatoire
					}

					//Si trop différente on continue pas, on prend pas le temps d'loir les suivants
					if (!bValid && !strUpdater.Equals("1")) {
						break;
					} else {
						bValid = updateAppUpdater(strFile, bValid, strUpdater.Equals("1"));
					}
				}
			}

			if (!bValid &&IsUpdateable()) {
				//On prévient l'utilisateur que sa version n'est pas valide et que l'application sera mise a jour
				ShowMsg("Un fichier (" + strFile + ") n'est pas valide, une mise à jour forcée suivra ce message pour tenter de résoudre le problème.");
			}
			return bValid;
		}

		/// <summary>
		/// Only acts on updater entries. A mismatched or missing updater is replaced by its .upd
		/// copy when one exists and still counts as valid; a matching updater has any leftover .upd
		/// deleted.
		/// </summary>
		private static bool updateAppUpdater(string strFile, bool bValid, bool bUpdater) {
			if (!bValid) {
				if (bUpdater) {
					bValid = true;
					/*On va updater notre updater s'il existe*/
					if (File.Exists(strFile + CST_APPUPDATER_EXT)) {
						try {
							File.Copy(strFile + CST_APPUPDATER_EXT, strFile, true);
							File.Delete(strFile + CST_APPUPDATER_EXT);
						} catch (Exception ex) {
							ShowMsg(ex.Message);
						}
					}
				}
			} else if (bUpdater) {
				//Dans ce cas la, tout est OK, donc on delete le .upd inutile
				if (File.Exists(strFile + CST_APPUPDATER_EXT)) {
					File.Delete(strFile + CST_APPUPDATER_EXT);
				}
			}
			return bValid;
		}

	  /// <summary>
	  /// Writes two characters per byte; for example, {0x0A, 0xFF} gives "0aff", or "0AFF" with
	  /// upperCase.
	  /// </summary>
	  public static string ToHex(byte[] bytes, bool upperCase)
	  {
		 StringBuilder result = new StringBuilder(bytes.Length*2);

		 for (int i = 0; i < bytes.Length; i++)
			result.Append(bytes[i].ToString(upperCase ? "X2" : "x2"));

		 return result.ToString();
	  }

	  public static byte[] FromHex(string strHex) {
		  int iLength = strHex.Length;
		  byte[] byteInfos = new byte[iLength/2];

		  for(int i = 0; i < iLength; i+=2 )
			  byteInfos[i/2] = Convert.ToByte(strHex.Substring(i, 2), 16);

		  return byteInfos;
	  }

		/// <summary>
		/// Expects the page to return seconds since the Unix epoch as plain text; for example,
		/// "86400" gives one day after the epoch. A network error leaves "0", while a body that is
		/// not a number makes Convert.ToInt64 throw.
		/// </summary>
		private static DateTime GetZipWebDateUTC(string strURL) {
			string strWebDateTimeUTC = "0";

			WebClient c = new WebClient();
			try {
				strWebDateTimeUTC = c.DownloadString(strURL);
			} catch (Exception) {
				//Réseaux inaccessible, d'ou rien à faire
			}

			//On calcule la date depuis le premiuer jour de Unix
			DateTime utc;
			long ticksFromEpoc = Convert.ToInt64(strWebDateTimeUTC);
			utc = new System.DateTime(1970, 1, 1, 0, 0, 0, 0);
			utc = utc.AddSeconds(ticksFromEpoc);
			return utc;
		}

		public static void ForceUpdate(DateTime dtWww) {
			// The program's own exe (under Mono the process's main module is the runtime, not the exe).
			string strAppPath = ("file:///" + Application.ExecutablePath);
			string urlPath = "";
			urlPath = GetUpdateBaseURL() + m_strWwwFile;
			// Syntaxe du programme d'appel : "<AppPath true/false>" (v1 = force update)
			Process oUpdExec = new Process();
			if (dtWww.Equals(DateTime.MinValue)) {
				dtWww = GetZipWebDateUTC(GetUpdateBaseURL() + m_strWwwPhp);
			}
			oUpdExec.StartInfo.FileName = m_strUpdCfg;
			// The arguments are the quoted file URI of the executable, the date's ToBinary value
			// and the quoted download URL.
			oUpdExec.StartInfo.Arguments = ("\"" + strAppPath + "\" " + dtWww.ToBinary().ToString() + " \"" + urlPath + "\"");
			oUpdExec.StartInfo.UseShellExecute = true;
			oUpdExec.StartInfo.CreateNoWindow = false;
			Application.DoEvents();
			
			// This process exits only when Start reports that a process was started; a form with a
			// handle that is owned by another thread runs the exit on that thread.
			if (oUpdExec.Start()) {
				// A form whose window is gone (the splash screen once closed) cannot marshal the exit: the
				// exit then runs here, as InvokeRequired answers on Windows for a form without a handle.
				if (m_objAttachFrm.IsHandleCreated && m_objAttachFrm.InvokeRequired) {
					m_objAttachFrm.Invoke(new MethodInvoker(delegate () {
								Environment.Exit(0);
						})
					);
				} else {
					Application.ExitThread();
					Environment.Exit(Environment.ExitCode);
				}
			}
		}

		/// <summary>
		/// Inserts each value as its own string element; a null or empty collection gives a single
		/// empty string element.
		/// </summary>
		static string getXmlStringCollection(StringCollection objStrColl) {
			string strRetour = "<ArrayOfString xmlns:xsi=\"http://www.w3.org/2001/XMLSchema-instance\"\n";
			strRetour += "    xmlns:xsd=\"http://www.w3.org/2001/XMLSchema\">\n";
			if (objStrColl != null && objStrColl.Count > 0) {
				foreach (string strValue in objStrColl) {
					strRetour += "<string>" + strValue + "</string>\n";
				}
			} else {
				strRetour += "<string />";
			}
			strRetour += "</ArrayOfString>\n";

			return strRetour;
		}

		public static string getVersion() {
			string versions = "Inconnue";
			if (File.Exists(CST_XML_VER_FILENAME)) {
				XmlDocument docVersions = new XmlDocument();
				docVersions.Load(CST_XML_VER_FILENAME);
				versions = ((XmlElement) docVersions.GetElementsByTagName("versions").Item(0)).GetAttribute("Current");
			}
			return versions;
		}

		#endregion

		#region Private Methods

		private delegate DialogResult ShowMsgDelegate(string strText, bool bYesNo);

		/// <summary>
		/// Returns false while a debugger is attached, and false outside the internal domain unless
		/// InitActivationSettings granted updates; otherwise the updater program named by
		/// update_cfg must exist.
		/// </summary>
		public static bool IsUpdateable() {
			bool bWeAreUpdating = !Debugger.IsAttached;

			//Allow elevated powers
			bool elevatedPowers = _userCanUpdate;
			if (!SecurityUtils.IsDomainRenteza && !elevatedPowers)
			{
				bWeAreUpdating = false;
			}

			if (bWeAreUpdating) bWeAreUpdating = File.Exists(m_strUpdCfg);

			return bWeAreUpdating;
		}

		public static bool IsAutoUpdate() {
			return m_bIsAutoUpdate;
		}

		private static void ShowMsg(string strText) {
			ShowMsg(strText, false);
		}

		private static DialogResult ShowMsg(string strText, bool bYesNo) {
			Form frm = (m_objAttachFrm != null && !m_objAttachFrm.IsDisposed) ? m_objAttachFrm : Form.ActiveForm;
			DialogResult dial = DialogResult.None;

			// Off the UI thread, the call re-runs itself on the form's thread and blocks until the
			// user answers.
			if (frm != null && frm.InvokeRequired) {
				dial = (DialogResult) frm.Invoke(new ShowMsgDelegate(ShowMsg), new object[] {
							strText, bYesNo
					});
				return dial; // return value from the inner Invoke call
			} else {
				if (frm != null && !frm.IsDisposed) {
					frm.Activate();
					frm.Focus();
				}

				// Only Yes/No boxes report the answer; OK boxes return DialogResult.None.
				if (bYesNo) {
					dial = MessageBox.Show(frm, strText, "Attention!", MessageBoxButtons.YesNo, MessageBoxIcon.Question);
				} else {
					MessageBox.Show(frm, strText, "Attention!", MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
				}
			}
			return dial;
		}

		#endregion

	}
}
