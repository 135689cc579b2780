/*
 * Keeps a WinForms application current against an update web site. initSettings copies URLs, paths
 * and flags from application settings into static fields that every other method reads, so it must
 * run first. startUpdateValidation checks that updating is allowed and verifies files against MD5
 * sums in main_md5.xml (unless disabled). It then either forces an update at once or starts a
 * background thread that compares the executable's write time with a seconds-since-1970 value
 * served by the site. An update launches the external program named by update_cfg and, once it has
 * started, ends this process.
 */
using System;
using System.Windows.Forms;
using System.Xml;
using System.Threading;
using System.Diagnostics;
using System.Net;
using System.IO;
using System.Text;
using System.Configuration;
using System.Collections.Specialized;
using System.Security.Cryptography;

namespace Commons.Utils
{
	/*----------------------------------------------------------------*\
	// Cette classe regroupe les outils nécessaires à la vérification 
	// de version de l'exe, calcul md5 et lancement du 
	// master loader si mise à jour requise
	\*----------------------------------------------------------------*/

    public class UpdateToolsV2
    {
        /// <summary>
        /// Both stay true unless the settings define autoupdate or validmd5; a trimmed value of
        /// exactly "1" gives true, and any other value gives false.
        /// </summary>
        private static bool m_bIsAutoUpdate = true;
        private static bool m_bValidMD5 = true;

        private const string CST_XML_MD5_FILENAME = "main_md5.xml";
        private const string CST_XML_VER_FILENAME = "versions.xml";
        private const string CST_WWW_UPDATE_URL = "update";

        /// <summary>
        /// m_strWwwUpd is the base update URL with the year folder appended; m_strWwwPhp and
        /// m_strWwwFile are appended to it to form full URLs.
        /// </summary>
        private static string m_strWwwUpd;
        private static string m_strWwwAct;
        private static string m_strWwwPhp;
        private static string m_strWwwFile;
        private static string m_strUpdCfg;
        private static string m_strAnnee;           // Gere les mises a jours par annees
        private static bool _userCanUpdate = false; // default
        /// <summary>
        /// Suffix of a staged replacement for a file flagged Updater="1" in main_md5.xml;
        /// updateAppUpdater consumes it.
        /// </summary>
        private const string CST_APPUPDATER_EXT = ".upd";

        private static System.Windows.Forms.Form m_objAttachFrm;

        /// <summary>
        /// www_php, www_file (or their internal variants), update_cfg and www_upd are read without
        /// an existence check, while the rest are optional. A year other than -1 overrides
        /// active_year. Example: www_upd "base/" with year N gives "base/N/". With neither, the
        /// previous year value is kept, and a null value concatenates as empty.
        /// </summary>
        public static void initSettings(System.Windows.Forms.Form objAttachFrm, ApplicationSettingsBase objSettings, int year = -1)
        {
            setAttachedForm(objAttachFrm);


            // Machines that SecurityUtils reports as on the domain read the internal PHP and file
            // settings; all others read the public ones.
            if (SecurityUtils.IsDomainRenteza)
            {
                // poste  : avec domaine 
                m_strWwwPhp = objSettings["www_phpInterne"].ToString().Trim();
                m_strWwwFile = objSettings["www_file_interne"].ToString().Trim();
            }
            else
            {
                // poste externe : sans domaine
                m_strWwwPhp = objSettings["www_php"].ToString().Trim();
                m_strWwwFile = objSettings["www_file"].ToString().Trim();
            }

            m_strUpdCfg = objSettings["update_cfg"].ToString().Trim();
            if (IsPropertyExist(objSettings.Properties, "autoupdate"))
            {
                m_bIsAutoUpdate = (objSettings["autoupdate"].ToString().Trim().Equals("1") == true);
            }
            if (IsPropertyExist(objSettings.Properties, "validmd5"))
            {
                m_bValidMD5 = (objSettings["validmd5"].ToString().Trim().Equals("1") == true);
            }
            if (IsPropertyExist(objSettings.Properties, "www_activ"))
            {
                m_strWwwAct = objSettings["www_activ"].ToString().Trim();
            }

            if (year != -1)
            {
                m_strAnnee = year.ToString();
            }
            else if (IsPropertyExist(objSettings.Properties, "active_year"))
            {
                m_strAnnee = objSettings["active_year"].ToString().Trim();
            }
            m_strWwwUpd = objSettings["www_upd"].ToString().Trim() + m_strAnnee + "/";
        }

        /// <summary>
        /// Init activation settings
        /// </summary>
        /// <param name="userCanUpdate">
        /// Determine if the current user can update the API
        /// when the currentClient config file didn't allow users to update.
        /// 
        /// Mostly used for Admin access
        /// </param>
        public static void InitActivationSettings(bool userCanUpdate)
        {
            _userCanUpdate = userCanUpdate;
        }

        private static void setAttachedForm(System.Windows.Forms.Form objAttachFrm)
        {
            m_objAttachFrm = objAttachFrm;
        }

        /// <summary>
        /// Linear scan comparing trimmed names with case-sensitive string equality; it stops at the
        /// first match.
        /// </summary>
        private static bool IsPropertyExist(SettingsPropertyCollection objColl, string strPropName)
        {
            bool bRetVal = false;
            System.Collections.IEnumerator objEnum = objColl.GetEnumerator();
            while (bRetVal == false && objEnum.MoveNext())
            {
                if (((SettingsProperty)objEnum.Current).Name.ToString().Trim().Equals(strPropName.Trim()) == true)
                {
                    bRetVal = true;
                }
            }
            return bRetVal;
        }

        public static string GetActivationBaseURL()
        {
            Uri apptUri = new Uri(UpdateToolsV2.GetUpdateBaseURL());
            string uriFull = apptUri.AbsoluteUri;
            string uriPath = apptUri.AbsolutePath;
            return uriFull.Substring(0, uriFull.IndexOf(uriPath) + 1) + m_strWwwAct + "/";
        }

        public static string GetUpdateBaseURL()
        {
            return m_strWwwUpd;
        }

        /// <summary>
        /// A failed MD5 check passes DateTime.MinValue so that ForceUpdate fetches the server date
        /// itself. Otherwise the web comparison runs on a low-priority background thread so startup
        /// does not wait on the network.
        /// </summary>
        public static void startUpdateValidation()
        {
            if (UpdateToolsV2.IsUpdateable())
            {
                if (!UpdateToolsV2.ValidInstallationMD5())
                {
                    UpdateToolsV2.ForceUpdate(DateTime.MinValue);
                }
                else
                {
                    // Version actuelle ok , reste à vérifier s'il y a une mise à jour.
                    // lancer un thread pour etre async
                    Thread thdMAJ = new Thread(new ThreadStart(UpdateToolsV2.AutoUpdate))
                    {
                        IsBackground = true,
                        Priority = ThreadPriority.BelowNormal
                    };
                    thdMAJ.Start();
                }
            }
        }


        // Cette fonction valide s'il existe une version plus recente sur 
        // le site web de mise à jour
        public static void AutoUpdate()
        {
            try
            {
                if (IsAutoUpdate() && IsUpdateable())
                {
                    DateTime dtCur, dtWww;

                    // Date d'écriture du programme en cours
                    dtCur = File.GetLastWriteTimeUtc(AppDomain.CurrentDomain.FriendlyName);
                    // Any server date newer than the executable's last write time offers an
                    // update. A download failure yields the 1970 epoch, so no update is offered.
                    dtWww = GetZipWebDateUTC(GetUpdateBaseURL() + m_strWwwPhp);
                    // Date du fichier à mettre à jour
                    if (dtCur < dtWww)
                    {
                        // Mise à jour disponible sur le web site
                        Commons.UI.MiseAJour objFrm = new Commons.UI.MiseAJour(m_strAnnee);
                        // The dialog is shown from this background thread. Only a Yes answer
                        // forwards the date already fetched, so ForceUpdate does not download it
                        // again.
                        objFrm.Activate();
                        objFrm.Focus();
                        DialogResult eResult = objFrm.ShowDialog();
                        objFrm.Dispose();
                        if (eResult == System.Windows.Forms.DialogResult.Yes)
                        {
                            UpdateToolsV2.ForceUpdate(dtWww);
                        }
                    }
                }
            }
            catch (Exception exc)
            {
                // Exceptions, such as a non-numeric server reply, are only shown, so the
                // background thread ends instead of crashing the application.
                UpdateToolsV2.ShowMsg(exc.Message);
            }
        }

        /// <summary>
        /// Each file element gives a path (its first child text) and an expected lowercase hex
        /// digest (its MD5 attribute). The loop stops at the first mismatch on a file not marked
        /// Updater="1". The result is that of the last file checked, and false when main_md5.xml is
        /// missing or lists no files.
        /// </summary>
        public static bool ValidInstallationMD5()
        {
            bool bMD5Valid = false;
            string strSourceName = "<fichier de validation manquant>";

            // XML Loading variables
            XmlDocument xmlDoc = new XmlDocument();
            XmlNodeList xmlNodeList;

            // If auto update is deactivated, no need to check md5
            if (m_bValidMD5 == false)
            {
                return true;
            }

            if (File.Exists(UpdateToolsV2.CST_XML_MD5_FILENAME))
            {
                xmlDoc.Load(UpdateToolsV2.CST_XML_MD5_FILENAME);
                xmlNodeList = xmlDoc.GetElementsByTagName("file");
                for (int i = 0; i < xmlNodeList.Count; i++)
                {
                    XmlElement xmlElement = (XmlElement)xmlNodeList.Item(i);
                    strSourceName = xmlElement.FirstChild.Value;
                    string strComputedMD5 = xmlElement.GetAttribute("MD5");

                    //first check if the attribute was set to true
                    string strIsUpdater = xmlElement.GetAttribute("Updater");

                    if (File.Exists(strSourceName))
                    {
                        using (FileStream fileStr = File.OpenRead(strSourceName))
                        {
                            // ToHex with upperCase false yields lowercase, and the comparison is
                            // case-sensitive, so the XML digests must be lowercase to match.
                            string md5Value = UpdateToolsV2.ToHex(MD5.Create().ComputeHash(fileStr), false);
                            bMD5Valid = (md5Value.Equals(strComputedMD5));
                            fileStr.Close();
                        }
                    }
                    else
                    {
                        bMD5Valid = false;
                    }

                    // Example: a mismatch on a plain file ends the loop with false, while a
                    // mismatch on an Updater file continues with whatever updateAppUpdater
                    // returns.
                    if (!bMD5Valid && strIsUpdater.Equals("1") == false)
                    {
                        break;
                    }
                    else
                    {
                        bMD5Valid = updateAppUpdater(strSourceName, bMD5Valid, (strIsUpdater.Equals("1")));
                    }
                }
            } // If file

            if (bMD5Valid == false && UpdateToolsV2.IsUpdateable())
            {
                // MessageBox pour termienl, cause boucle infin sans
                UpdateToolsV2.ShowMsg("Un fichier (" + strSourceName + ") n'est pas valide, une mise à jour forcée suivra ce message pour tenter de résoudre le problème.");
            }
            return bMD5Valid;
        }

        /// <summary>
        /// A failed Updater file is replaced by its staged .upd copy, which is then deleted. It
        /// counts as valid even when no copy exists or copying fails. A valid Updater file has any
        /// leftover .upd removed. Other files keep their result unchanged.
        /// </summary>
        private static bool updateAppUpdater(string strFile, bool bValid, bool bUpdater)
        {
            // Si fichier non valide on vérifie si c'est un AppUpdater pour voir s'il y 
            // a une version temporaire à copier
            if (bValid == false)
            {
                if (bUpdater)
                {
                    bValid = true; // On présume que la condition sera valide : même s'il n'y a pas de updater de quoi remplacer
                    if (File.Exists(strFile + CST_APPUPDATER_EXT))
                    {
                        try
                        {
                            File.Copy(strFile + CST_APPUPDATER_EXT, strFile, true); //copy filename.upd to filename.exe
                            File.Delete(strFile + CST_APPUPDATER_EXT);              //delete file.upd
                        }
                        catch (Exception exc)
                        {
                            UpdateToolsV2.ShowMsg(exc.Message);
                        }
                    }
                }
            }
            else // Valid = true, so check for updater occurence in repo
            {
                // supprime l'updater pour eviter de regenerer en boucle
                if ((bUpdater) && File.Exists(strFile + CST_APPUPDATER_EXT))
                {
                    File.Delete(strFile + CST_APPUPDATER_EXT);
                }
            }
            return bValid;
        }

        public static string ToHex(byte[] bytes, bool upperCase)
        {
            StringBuilder result = new StringBuilder(bytes.Length * 2);

            for (int i = 0; i < bytes.Length; i++)
            {
                result.Append(bytes[i].ToString(upperCase ? "X2" : "x2"));
            }

            return result.ToString();
        }

        /// <summary>
        /// Inverse of ToHex: each character pair is parsed in base 16, so "0aff" gives {0x0A,
        /// 0xFF}. An odd length makes the last Substring call throw.
        /// </summary>
        public static byte[] FromHex(string strHex)
        {
            int lSize = strHex.Length;
            byte[] bHex = new byte[lSize / 2];
            for (int i = 0; i < lSize; i = i + 2)
            {
                bHex[i / 2] = Convert.ToByte(strHex.Substring(i, 2), 16);
            }
            return bHex;
        }

        /// <summary>
        /// Expects the reply to be seconds since the Unix epoch, so "86400" gives one day after it.
        /// A failed download leaves "0", which gives the epoch itself.
        /// </summary>
        private static DateTime GetZipWebDateUTC(string strURL)
        {
            string strReturn = "0";
            WebClient objWeb = new WebClient();
            DateTime dateReturn;
            try
            {
                strReturn = objWeb.DownloadString(strURL);
            }
            catch (Exception)
            {
            }

            long lDate = Convert.ToInt64(strReturn);
            dateReturn = new DateTime(1970, 1, 1, 0, 0, 0, 0);
            dateReturn = dateReturn.AddSeconds(lDate);

            return dateReturn;
        }

        public static void ForceUpdate(DateTime dtWww)
        {
            // Passer le nom de l'exe en cours pour updater
            string strPathLink = "file:///" + Process.GetCurrentProcess().MainModule.FileName;
            string strUpdUrl = "";

            strUpdUrl = UpdateToolsV2.GetUpdateBaseURL() + UpdateToolsV2.m_strWwwFile;
            Process prc = new Process();
            if (dtWww.Equals(DateTime.MinValue))
            {
                dtWww = GetZipWebDateUTC(GetUpdateBaseURL() + UpdateToolsV2.m_strWwwPhp);
            }
            prc.StartInfo.FileName = UpdateToolsV2.m_strUpdCfg;
            prc.StartInfo.Arguments = "\"" + strPathLink + "\" " + dtWww.ToBinary().ToString() + " \"" + strUpdUrl + "\"";
            prc.StartInfo.UseShellExecute = true;
            prc.StartInfo.CreateNoWindow = false;
            Application.DoEvents();
            if (prc.Start())
            {
                // From a background thread the exit is marshalled to the form's UI thread. On the
                // UI thread the message loop stops first, and then the process ends with the
                // current exit code.
                if (m_objAttachFrm.InvokeRequired)
                {
                    m_objAttachFrm.Invoke(new MethodInvoker(delegate ()
                    {
                        Environment.Exit(0);
                    }));
                }
                else
                {
                    Application.ExitThread();
                    Environment.Exit(Environment.ExitCode);
                }
            }
        }

        // Pour faire valide xsd
        private static string getXmlStringCollection(StringCollection objStrColl)
        {
            // Builds the XML form of a string array: one string element per entry, or a single
            // empty element when the collection is null or empty. Values are inserted unchanged.
            string strXml = "<ArrayOfString xmlns:xsi=\"http://www.w3.org/2001/XMLSchema-instance\"\n";
            strXml += "    xmlns:xsd=\"http://www.w3.org/2001/XMLSchema\">\n";
            if (objStrColl != null && objStrColl.Count > 0)
            {
                foreach (string strTempVal in objStrColl)
                {
                    strXml += "<string>" + strTempVal + "</string>\n";
                }
            }
            else
            {
                strXml += "<string />";
            }

            strXml += "</ArrayOfString>\n";

            return strXml;
        }

        public static string getVersion()
        {
            string strVersion = "Inconnue";
            // Returns the Current attribute of the first versions element in versions.xml, or
            // "Inconnue" when the file is absent.
            if (File.Exists(UpdateToolsV2.CST_XML_VER_FILENAME))
            {
                XmlDocument xmlDoc = new XmlDocument();
                xmlDoc.Load(UpdateToolsV2.CST_XML_VER_FILENAME);
                strVersion = ((XmlElement)xmlDoc.GetElementsByTagName("versions").Item(0)).GetAttribute("Current");
            }

            return strVersion;
        }

        // Vérifier si le dossier est accessible en écriture
        public static bool IsUpdateable()
        {
            // Updating is never allowed under a debugger. Off the domain it needs
            // InitActivationSettings(true). In every case the update_cfg program must exist, with
            // relative paths resolved against the current directory.
            bool isUpdateable = !Debugger.IsAttached;
            bool isUserAdmin = _userCanUpdate;

            // if user not from the domain && he can't update: update process must not be used
            if (!SecurityUtils.IsDomainRenteza && isUserAdmin == false)
            {
                isUpdateable = false;
            }

            if (isUpdateable)
            {
                isUpdateable = File.Exists(UpdateToolsV2.m_strUpdCfg);
            }

            return isUpdateable;
        }

        public static bool IsAutoUpdate()
        {
            return UpdateToolsV2.m_bIsAutoUpdate;
        }

        private static void ShowMsg(string strText)
        {
            ShowMsg(strText, false);
        }

        private delegate DialogResult ShowMsgDelegate(string strText, bool bYesNo);
        private static DialogResult ShowMsg(string strText, bool bYesNo)
        {
            // The attached form is used unless it is missing or disposed; otherwise
            // Form.ActiveForm is used, which can be null. Off that form's thread the method
            // re-invokes itself there and returns the answer. Only the Yes/No box returns the
            // user's choice; the OK box returns None.
            Form objAttachedFrm = (UpdateToolsV2.m_objAttachFrm != null && !UpdateToolsV2.m_objAttachFrm.IsDisposed ? UpdateToolsV2.m_objAttachFrm : Form.ActiveForm);

            // prepare returned result
            DialogResult eResult = DialogResult.None;

            // invoke method required ?
            if (objAttachedFrm != null && objAttachedFrm.InvokeRequired)
            {
                // call method thru delegate and return result         
                eResult = (DialogResult)objAttachedFrm.Invoke(new ShowMsgDelegate(UpdateToolsV2.ShowMsg), new object[] { strText, bYesNo });
                return eResult;
            }

            // determine if an attached form is still valid
            if (objAttachedFrm != null && !objAttachedFrm.IsDisposed)
            {
                // give focus
                objAttachedFrm.Activate();
                objAttachedFrm.Focus();
            }

            // show question or message box ?
            if (bYesNo)
            {
                // ask question
                eResult = MessageBox.Show(objAttachedFrm, strText, "Attention!", MessageBoxButtons.YesNo, MessageBoxIcon.Question);
            }
            else
            {
                // show message box with ok button
                MessageBox.Show(objAttachedFrm, strText, "Attention!", MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
            }

            // exit
            return eResult;
        }
    }
}
