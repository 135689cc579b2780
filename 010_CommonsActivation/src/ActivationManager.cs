/*
 * Manages product activation against a remote server that answers HTTP GET queries with XML. The
 * constructor computes this machine's hardware id. It then reloads an ActivationInfo saved in a
 * per-user local app data file and revalidates it, or builds an empty or placeholder record when
 * there is no file. Activate, Deactivate, ValidateActivation and CanUpdate each format a query,
 * send it through GetStatus and GetXml, and read the XML Status element as an ActivationStatus.
 * The activationInfo, activated and validated fields hold shared state, and the first validation
 * result is cached for the life of the instance.
 */
#region NameSpaces

using System;
using System.IO;
using System.Linq;
using System.Management;
using System.Net;
using System.Net.Security;
using System.Runtime.Serialization;
using System.Runtime.Serialization.Formatters.Binary;
using System.Security.Cryptography.X509Certificates;
using System.Text;
using System.Xml;
using Commons.Utils;

#endregion

namespace Commons.Activation
{
    public class ActivationManager : IActivationManager
    {
        #region Constants

        /// <summary>
        /// The {n} placeholders are filled by string.Format with Escape-d values; the path is
        /// relative and GetFullPath resolves it against BaseUri.
        /// </summary>
        private const string ActivateRequest = "activation.php?action=activate&product={0}&hardwareid={1}&activationkey={2}&username={3}";
        private const string DeactivateRequest = "activation.php?action=deactivate&activationkey={0}&hardwareid={1}";
        private const string ValidateActivationRequest = "activation.php?action=validate&activationkey={0}&hardwareid={1}";
        private const string CanUpdateRequest = "activation.php?action=getusercanupdate&product={0}&activationkey={1}";
        private const int RequestTimeout = 15000;

        #endregion

        #region Properties

        private readonly string product;
        private bool activated;
        /// <summary>
        /// Set once the first server validation finishes; afterwards ValidateActivation returns the
        /// cached activated flag without querying again, so server-side changes are not seen by
        /// this instance.
        /// </summary>
        private bool validated;
        /// <summary>
        /// Every constructor path that completes assigns this field. ValidateActivation, Deactivate
        /// and CanUpdate read its members without a null check.
        /// </summary>
        private ActivationInfo activationInfo;
        private readonly string currentHardwareId;
        private string baseUri;

        #endregion

        #region Public properties

        public ActivationInfo ActivationData => activationInfo;

        #endregion

        #region Private properties

        /// <summary>
        /// The folder is per user and per product, so each product keeps its own activation file.
        /// </summary>
        private string ProductLocalAppDataFolder
        {
            get { return Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), @"ExampleVendor\" + product); }
        }

        private string ActivationInfosFilePath => Path.Combine(ProductLocalAppDataFolder, "Activation.infos");

        #endregion

        #region Constructor

        public ActivationManager(string product, string activationBaseUrl)
        {
            if (string.IsNullOrEmpty(product))
            {
                throw new ArgumentNullException(nameof(product));
            }

            if (string.IsNullOrEmpty(activationBaseUrl))
            {
                throw new ArgumentNullException(nameof(activationBaseUrl));
            }

            BaseUri = activationBaseUrl;

            this.product = product;
            // Computed once; every request and the offline check compare against this value.
            currentHardwareId = HardwareIdentifier.Build();
            if (File.Exists(ActivationInfosFilePath))
            {
                using (FileStream stream = new FileStream(ActivationInfosFilePath, FileMode.OpenOrCreate, FileAccess.ReadWrite, FileShare.None))
                {
                    BinaryFormatter formatter = new BinaryFormatter();
                    formatter.Binder = new ActivationInfoBinder();
                    // ActivationInfoBinder limits which types the file may contain; an unexpected
                    // type makes the constructor throw SerializationException.
                    activationInfo = (ActivationInfo) formatter.Deserialize(stream);
                    activated = true;
                }

                // activated was set just above, so ValidateActivation starts from true and only a
                // definite server answer changes it.
                ValidateActivation();
            }
            else if (ActivationRequired == false)
            {
                // The placeholder record uses the hardware id as its key, so ActivationData still
                // reports a product, user and key without any server contact.
                activationInfo = new ActivationInfo {Product = this.product, UserName = Environment.UserName, ActivationKey = currentHardwareId};
            }
            else
            {
                // The empty record has no ActivationKey, so ValidateActivation returns false
                // without a network request.
                activationInfo = new ActivationInfo();
            }

            // These ServicePointManager settings are process-wide and affect every HTTP request in
            // the application, not only activation queries.
            ServicePointManager.Expect100Continue = true;
            ServicePointManager.SecurityProtocol = SecurityProtocolType.Tls12;
            // les erreurs de certificat ne doivent pas survenir ailleurs dans l'application qu'avec le package
            // http://msdn.microsoft.com/en-us/library/system.net.servicepointmanager.servercertificatevalidationcallback.aspx
            ServicePointManager.ServerCertificateValidationCallback += delegate(object sender, X509Certificate certificate, X509Chain chain, SslPolicyErrors sslPolicyErrors)
            {
                // Certificates with policy errors are accepted only when the sender is an
                // HttpWebRequest whose host matches the fixed activation host, compared
                // case-insensitively; any other sender is rejected.
                if (sslPolicyErrors == SslPolicyErrors.None) return true;
                HttpWebRequest request = sender as HttpWebRequest;
                return request != null && string.Equals(request.Address.Host, "www.activation-server.example", StringComparison.OrdinalIgnoreCase);
            };
        }

        #endregion

        #region Public methods

        /// <summary>
        /// Nothing is saved unless the server answers Success. Any other status, including
        /// ServerUnreachable, is returned as is, and the current state is left unchanged.
        /// </summary>
        public ActivationStatus Activate(string activationKey, string username)
        {
            ActivationStatus status = GetStatus(string.Format(ActivateRequest, Escape(product), Escape(currentHardwareId), Escape(activationKey), Escape(username)));
            if (status != ActivationStatus.Success)
            {
                return status;
            }

            // Stores the local time and current hardware id; the offline check in
            // ValidateActivation later compares against them.
            activationInfo = new ActivationInfo
            {
                Activated = true,
                ActivationKey = activationKey,
                HardwareId = currentHardwareId,
                Product = product,
                UserName = username,
                Timestamp = DateTime.Now
            };
            // FileStream does not create missing directories, so the folder must exist first.
            if (Directory.Exists(ProductLocalAppDataFolder) == false)
            {
                Directory.CreateDirectory(ProductLocalAppDataFolder);
            }

            using (FileStream stream = new FileStream(ActivationInfosFilePath, FileMode.OpenOrCreate, FileAccess.ReadWrite, FileShare.None))
            {
                BinaryFormatter formatter = new BinaryFormatter();
                try
                {
                    // called twice intentionnaly
                    formatter.Serialize(stream, activationInfo);
                    formatter.Serialize(stream, activationInfo);
                }
                catch (SerializationException)
                {
                    File.Delete(ActivationInfosFilePath);
                }

                stream.Flush();
                activated = true;
            }

            return ActivationStatus.Success;
        }

        /// <summary>
        /// Walks the direct children of the response root, and the last element named Status wins;
        /// e.g. &lt;Response&gt;&lt;Status&gt;2&lt;/Status&gt;&lt;/Response&gt; gives
        /// ActivationCountExceeded. A response with no Status element counts as Success. Any
        /// exception (network failure, HTTP error, malformed XML, non-numeric text) becomes
        /// ServerUnreachable.
        /// </summary>
        private ActivationStatus GetStatus(string url)
        {
            try
            {
                XmlNode response = GetXml(url);
                ActivationStatus status = ActivationStatus.Success;
                foreach (XmlNode element in response.ChildNodes)
                {
                    switch (element.Name)
                    {
                        case "Status":
                            status = (ActivationStatus) int.Parse(element.InnerText);
                            break;
                    }
                }

                return status;
            }
            catch (Exception)
            {
                return ActivationStatus.ServerUnreachable;
            }
        }

        /// <summary>
        /// Sends the saved key. The local file and state are cleared only after the server answers
        /// Success, so a failed call leaves the machine activated locally.
        /// </summary>
        public ActivationStatus Deactivate()
        {
            ActivationStatus status = GetStatus(string.Format(DeactivateRequest, Escape(activationInfo.ActivationKey), Escape(currentHardwareId)));
            if (status != ActivationStatus.Success)
            {
                return status;
            }

            File.Delete(ActivationInfosFilePath);
            activationInfo = new ActivationInfo();
            activated = false;

            return status;
        }

        /// <summary>
        /// Read on every access rather than cached, so its value can change during the life of the
        /// instance.
        /// </summary>
        public bool ActivationRequired
        {
            get
            {
                switch (SecurityUtils.IsDomainRenteza)
                {
                    case true:
                        return false;
                    default:
                        return true;
                }
            }
        }

        /// <summary>
        /// Delegates to ValidateActivation, so the first read may make a network request.
        /// </summary>
        public bool Activated => ValidateActivation();

        /// <summary>
        /// Checks run in order: not required returns true; an empty key returns false offline;
        /// otherwise the first call asks the server. Success makes the result true and any other
        /// server status makes it false. ServerUnreachable falls back to comparing the saved
        /// product, hardware id and Activated flag.
        /// </summary>
        public bool ValidateActivation()
        {
            if (ActivationRequired == false)
            {
                return true;
            }

            // si null c'est parce que pas de clé d'activation pour ce poste
            if (string.IsNullOrEmpty(activationInfo.ActivationKey))
            {
                return false;
            }

            if (validated == false)
            {
                ActivationStatus status = GetStatus(string.Format(ValidateActivationRequest, Escape(activationInfo.ActivationKey), Escape(currentHardwareId)));
                if (status == ActivationStatus.ServerUnreachable)
                {
                    // Offline check
                    if ((activationInfo.Product == product) && (activationInfo.HardwareId == currentHardwareId) && (activationInfo.Activated))
                    {
                        activated = true;
                    }
                }
                else
                {
                    activated = status == ActivationStatus.Success;
                }

                validated = true;
            }

            return activated;
        }

        /// <summary>
        /// True only when the server answers UserCanUpdate; a network failure yields
        /// ServerUnreachable and so false. It sends the saved record's product, not the
        /// constructor's.
        /// </summary>
        public bool CanUpdate() => GetStatus(string.Format(CanUpdateRequest, Escape(activationInfo.Product), Escape(activationInfo.ActivationKey))) == ActivationStatus.UserCanUpdate;

        #endregion

        #region Node reading

        /// <summary>
        /// Gets/Sets the base uri used to query remote urls. If not empty, it should
        /// end with a '/'.
        /// </summary>
        public string BaseUri
        {
            get => baseUri;
            set => baseUri = !string.IsNullOrEmpty(value) && !value.EndsWith("/") ? value + "/" : StringUtils.Default(value);
        }

        /// <summary>
        /// Gets the full path to a url based on BaseUri.
        /// </summary>
        /// <param name="url">URL</param>
        /// <returns></returns>
        private string GetFullPath(string url)
        {
            // Strips one leading slash, so "/activation.php" and "activation.php" both become
            // BaseUri + "activation.php".
            return string.IsNullOrEmpty(url) || !url.StartsWith("/")
                ? BaseUri + url
                : BaseUri + url.Substring(1);
        }

        /// <summary>
        /// Returns an XML response
        /// </summary>
        /// <param name="url">Url used</param>
        /// <returns></returns>
        public XmlNode GetXml(string url)
        {
            string source;
            XmlDocument doc = new XmlDocument();
            // GetResponse throws WebException for failed connections and error status codes;
            // GetStatus turns these into ServerUnreachable.
            using (HttpWebResponse response1 = (WebRequest.Create(GetFullPath(url)) as HttpWebRequest).GetResponse() as HttpWebResponse)
            {
                source = new StreamReader(response1.GetResponseStream()).ReadToEnd();
            }

            // The UTF-8 preamble decoded as text is the U+FEFF character; every occurrence of it
            // is removed from the text before parsing.
            string byteOrderMarkUtf8 = Encoding.UTF8.GetString(Encoding.UTF8.GetPreamble());

            source = source.Replace(byteOrderMarkUtf8, string.Empty);
            doc.LoadXml(source);
            return doc.DocumentElement;
        }

        private static string Escape(string value)
        {
            // A null or empty value gives an empty string, so the query parameter is still sent,
            // but with no value.
            return string.IsNullOrEmpty(value) ? string.Empty : Uri.EscapeDataString(value);
        }

        #endregion

        #region Serialization

        /// <summary>
        /// Resolves only types from ActivationInfo's assembly, primitives, string and DateTime.
        /// Unknown or other types throw, which aborts deserialization.
        /// </summary>
        private sealed class ActivationInfoBinder : SerializationBinder
        {
            public override Type BindToType(string assemblyName, string typeName)
            {
                Type type = Type.GetType(typeName + ", " + assemblyName);
                if (type != null && (type.Assembly == typeof(ActivationInfo).Assembly || type.IsPrimitive || type == typeof(string) || type == typeof(DateTime)))
                {
                    return type;
                }

                throw new SerializationException("Unexpected type in activation file: " + typeName);
            }
        }

        #endregion
    }
}
