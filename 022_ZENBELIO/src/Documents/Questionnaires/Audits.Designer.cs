namespace ZENBELIO.Documents.Questionnaires {
    
    
    /// <summary>
    ///   Classe de ressource fortement typée destinée, entre autres, à la consultation des chaînes localisées.
    /// </summary>
    // Cette classe a été générée automatiquement par la classe StronglyTypedResourceBuilder
    // à l'aide d'un outil, tel que ResGen ou Visual Studio.
    // Pour ajouter ou supprimer un membre, modifiez votre fichier .ResX, puis réexécutez ResGen
    // avec l'option /str ou régénérez votre projet VS.
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Resources.Tools.StronglyTypedResourceBuilder", "17.0.0.0")]
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    public class Audits {

        private static global::System.Resources.ResourceManager resourceMan;

        private static global::System.Globalization.CultureInfo resourceCulture;

        [global::System.Diagnostics.CodeAnalysis.SuppressMessageAttribute("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
        internal Audits() {
        }

        /// <summary>
        ///   Retourne l'instance ResourceManager mise en cache utilisée par cette classe.
        /// </summary>
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        public static global::System.Resources.ResourceManager ResourceManager {
            get {
                if (object.ReferenceEquals(resourceMan, null)) {
                    global::System.Resources.ResourceManager temp = new global::System.Resources.ResourceManager("ZENBELIO.Documents.Questionnaires.Audits", typeof(Audits).Assembly);
                    resourceMan = temp;
                }
                return resourceMan;
            }
        }

        /// <summary>
        ///   Remplace la propriété CurrentUICulture du thread actuel pour toutes
        ///   les recherches de ressources à l'aide de cette classe de ressource fortement typée.
        /// </summary>
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        public static global::System.Globalization.CultureInfo Culture {
            get {
                return resourceCulture;
            }
            set {
                resourceCulture = value;
            }
        }

        /// <summary>
        ///   Recherche une ressource de type System.Byte[] localisée.
        /// </summary>
        public static byte[] A000 {
            get {
                object obj = ResourceManager.GetObject("A000", resourceCulture);
                return ((byte[])(obj));
            }
        }

        /// <summary>
        ///   Recherche une ressource de type System.Byte[] localisée.
        /// </summary>
        public static byte[] A001 {
            get {
                object obj = ResourceManager.GetObject("A001", resourceCulture);
                return ((byte[])(obj));
            }
        }

        /// <summary>
        ///   Recherche une ressource de type System.Byte[] localisée.
        /// </summary>
        public static byte[] A001c {
            get {
                object obj = ResourceManager.GetObject("A001c", resourceCulture);
                return ((byte[])(obj));
            }
        }

        /// <summary>
        ///   Recherche une ressource de type System.Byte[] localisée.
        /// </summary>
        public static byte[] A001OSBL {
            get {
                object obj = ResourceManager.GetObject("A001OSBL", resourceCulture);
                return ((byte[])(obj));
            }
        }

        /// <summary>
        ///   Recherche une ressource de type System.Byte[] localisée.
        /// </summary>
        public static byte[] A100 {
            get {
                object obj = ResourceManager.GetObject("A100", resourceCulture);
                return ((byte[])(obj));
            }
        }

        /// <summary>
        ///   Recherche une ressource de type System.Byte[] localisée.
        /// </summary>
        public static byte[] A310 {
            get {
                object obj = ResourceManager.GetObject("A310", resourceCulture);
                return ((byte[])(obj));
            }
        }

        /// <summary>
        ///   Recherche une ressource de type System.Byte[] localisée.
        /// </summary>
        public static byte[] A320 {
            get {
                object obj = ResourceManager.GetObject("A320", resourceCulture);
                return ((byte[])(obj));
            }
        }

        /// <summary>
        ///   Recherche une ressource de type System.Byte[] localisée.
        /// </summary>
        public static byte[] A330 {
            get {
                object obj = ResourceManager.GetObject("A330", resourceCulture);
                return ((byte[])(obj));
            }
        }

        /// <summary>
        ///   Recherche une ressource de type System.Byte[] localisée.
        /// </summary>
        public static byte[] A335 {
            get {
                object obj = ResourceManager.GetObject("A335", resourceCulture);
                return ((byte[])(obj));
            }
        }

        /// <summary>
        ///   Recherche une ressource de type System.Byte[] localisée.
        /// </summary>
        public static byte[] A340 {
            get {
                object obj = ResourceManager.GetObject("A340", resourceCulture);
                return ((byte[])(obj));
            }
        }

        /// <summary>
        ///   Recherche une ressource de type System.Byte[] localisée.
        /// </summary>
        public static byte[] A370 {
            get {
                object obj = ResourceManager.GetObject("A370", resourceCulture);
                return ((byte[])(obj));
            }
        }

        /// <summary>
        ///   Recherche une ressource de type System.Byte[] localisée.
        /// </summary>
        public static byte[] A405 {
            get {
                object obj = ResourceManager.GetObject("A405", resourceCulture);
                return ((byte[])(obj));
            }
        }

        /// <summary>
        ///   Recherche une ressource de type System.Byte[] localisée.
        /// </summary>
        public static byte[] A405c {
            get {
                object obj = ResourceManager.GetObject("A405c", resourceCulture);
                return ((byte[])(obj));
            }
        }

        /// <summary>
        ///   Recherche une ressource de type System.Byte[] localisée.
        /// </summary>
        public static byte[] A408 {
            get {
                object obj = ResourceManager.GetObject("A408", resourceCulture);
                return ((byte[])(obj));
            }
        }

        /// <summary>
        ///   Recherche une ressource de type System.Byte[] localisée.
        /// </summary>
        public static byte[] A410 {
            get {
                object obj = ResourceManager.GetObject("A410", resourceCulture);
                return ((byte[])(obj));
            }
        }

        /// <summary>
        ///   Recherche une ressource de type System.Byte[] localisée.
        /// </summary>
        public static byte[] A410c {
            get {
                object obj = ResourceManager.GetObject("A410c", resourceCulture);
                return ((byte[])(obj));
            }
        }

        /// <summary>
        ///   Recherche une ressource de type System.Byte[] localisée.
        /// </summary>
        public static byte[] A420 {
            get {
                object obj = ResourceManager.GetObject("A420", resourceCulture);
                return ((byte[])(obj));
            }
        }

        /// <summary>
        ///   Recherche une ressource de type System.Byte[] localisée.
        /// </summary>
        public static byte[] A420c {
            get {
                object obj = ResourceManager.GetObject("A420c", resourceCulture);
                return ((byte[])(obj));
            }
        }

        /// <summary>
        ///   Recherche une ressource de type System.Byte[] localisée.
        /// </summary>
        public static byte[] A426 {
            get {
                object obj = ResourceManager.GetObject("A426", resourceCulture);
                return ((byte[])(obj));
            }
        }

        /// <summary>
        ///   Recherche une ressource de type System.Byte[] localisée.
        /// </summary>
        public static byte[] A426c {
            get {
                object obj = ResourceManager.GetObject("A426c", resourceCulture);
                return ((byte[])(obj));
            }
        }

        /// <summary>
        ///   Recherche une ressource de type System.Byte[] localisée.
        /// </summary>
        public static byte[] A428 {
            get {
                object obj = ResourceManager.GetObject("A428", resourceCulture);
                return ((byte[])(obj));
            }
        }

        /// <summary>
        ///   Recherche une ressource de type System.Byte[] localisée.
        /// </summary>
        public static byte[] A430 {
            get {
                object obj = ResourceManager.GetObject("A430", resourceCulture);
                return ((byte[])(obj));
            }
        }

        /// <summary>
        ///   Recherche une ressource de type System.Byte[] localisée.
        /// </summary>
        public static byte[] A430c {
            get {
                object obj = ResourceManager.GetObject("A430c", resourceCulture);
                return ((byte[])(obj));
            }
        }

        /// <summary>
        ///   Recherche une ressource de type System.Byte[] localisée.
        /// </summary>
        public static byte[] A436 {
            get {
                object obj = ResourceManager.GetObject("A436", resourceCulture);
                return ((byte[])(obj));
            }
        }

        /// <summary>
        ///   Recherche une ressource de type System.Byte[] localisée.
        /// </summary>
        public static byte[] A436c {
            get {
                object obj = ResourceManager.GetObject("A436c", resourceCulture);
                return ((byte[])(obj));
            }
        }

        /// <summary>
        ///   Recherche une ressource de type System.Byte[] localisée.
        /// </summary>
        public static byte[] A437 {
            get {
                object obj = ResourceManager.GetObject("A437", resourceCulture);
                return ((byte[])(obj));
            }
        }

        /// <summary>
        ///   Recherche une ressource de type System.Byte[] localisée.
        /// </summary>
        public static byte[] A440 {
            get {
                object obj = ResourceManager.GetObject("A440", resourceCulture);
                return ((byte[])(obj));
            }
        }

        /// <summary>
        ///   Recherche une ressource de type System.Byte[] localisée.
        /// </summary>
        public static byte[] A445 {
            get {
                object obj = ResourceManager.GetObject("A445", resourceCulture);
                return ((byte[])(obj));
            }
        }

        /// <summary>
        ///   Recherche une ressource de type System.Byte[] localisée.
        /// </summary>
        public static byte[] A450 {
            get {
                object obj = ResourceManager.GetObject("A450", resourceCulture);
                return ((byte[])(obj));
            }
        }

        /// <summary>
        ///   Recherche une ressource de type System.Byte[] localisée.
        /// </summary>
        public static byte[] A451 {
            get {
                object obj = ResourceManager.GetObject("A451", resourceCulture);
                return ((byte[])(obj));
            }
        }

        /// <summary>
        ///   Recherche une ressource de type System.Byte[] localisée.
        /// </summary>
        public static byte[] A500 {
            get {
                object obj = ResourceManager.GetObject("A500", resourceCulture);
                return ((byte[])(obj));
            }
        }

        /// <summary>
        ///   Recherche une ressource de type System.Byte[] localisée.
        /// </summary>
        public static byte[] A501 {
            get {
                object obj = ResourceManager.GetObject("A501", resourceCulture);
                return ((byte[])(obj));
            }
        }

        /// <summary>
        ///   Recherche une ressource de type System.Byte[] localisée.
        /// </summary>
        public static byte[] A505 {
            get {
                object obj = ResourceManager.GetObject("A505", resourceCulture);
                return ((byte[])(obj));
            }
        }

        /// <summary>
        ///   Recherche une ressource de type System.Byte[] localisée.
        /// </summary>
        public static byte[] A505c {
            get {
                object obj = ResourceManager.GetObject("A505c", resourceCulture);
                return ((byte[])(obj));
            }
        }

        /// <summary>
        ///   Recherche une ressource de type System.Byte[] localisée.
        /// </summary>
        public static byte[] A506 {
            get {
                object obj = ResourceManager.GetObject("A506", resourceCulture);
                return ((byte[])(obj));
            }
        }

        /// <summary>
        ///   Recherche une ressource de type System.Byte[] localisée.
        /// </summary>
        public static byte[] A507 {
            get {
                object obj = ResourceManager.GetObject("A507", resourceCulture);
                return ((byte[])(obj));
            }
        }

        /// <summary>
        ///   Recherche une ressource de type System.Byte[] localisée.
        /// </summary>
        public static byte[] A508 {
            get {
                object obj = ResourceManager.GetObject("A508", resourceCulture);
                return ((byte[])(obj));
            }
        }

        /// <summary>
        ///   Recherche une ressource de type System.Byte[] localisée.
        /// </summary>
        public static byte[] A509 {
            get {
                object obj = ResourceManager.GetObject("A509", resourceCulture);
                return ((byte[])(obj));
            }
        }

        /// <summary>
        ///   Recherche une ressource de type System.Byte[] localisée.
        /// </summary>
        public static byte[] A510 {
            get {
                object obj = ResourceManager.GetObject("A510", resourceCulture);
                return ((byte[])(obj));
            }
        }

        /// <summary>
        ///   Recherche une ressource de type System.Byte[] localisée.
        /// </summary>
        public static byte[] A510c {
            get {
                object obj = ResourceManager.GetObject("A510c", resourceCulture);
                return ((byte[])(obj));
            }
        }

        /// <summary>
        ///   Recherche une ressource de type System.Byte[] localisée.
        /// </summary>
        public static byte[] A510cOSBL {
            get {
                object obj = ResourceManager.GetObject("A510cOSBL", resourceCulture);
                return ((byte[])(obj));
            }
        }

        /// <summary>
        ///   Recherche une ressource de type System.Byte[] localisée.
        /// </summary>
        public static byte[] A510OSBL {
            get {
                object obj = ResourceManager.GetObject("A510OSBL", resourceCulture);
                return ((byte[])(obj));
            }
        }

        /// <summary>
        ///   Recherche une ressource de type System.Byte[] localisée.
        /// </summary>
        public static byte[] A513 {
            get {
                object obj = ResourceManager.GetObject("A513", resourceCulture);
                return ((byte[])(obj));
            }
        }

        /// <summary>
        ///   Recherche une ressource de type System.Byte[] localisée.
        /// </summary>
        public static byte[] A514 {
            get {
                object obj = ResourceManager.GetObject("A514", resourceCulture);
                return ((byte[])(obj));
            }
        }

        /// <summary>
        ///   Recherche une ressource de type System.Byte[] localisée.
        /// </summary>
        public static byte[] A515 {
            get {
                object obj = ResourceManager.GetObject("A515", resourceCulture);
                return ((byte[])(obj));
            }
        }

        /// <summary>
        ///   Recherche une ressource de type System.Byte[] localisée.
        /// </summary>
        public static byte[] A520 {
            get {
                object obj = ResourceManager.GetObject("A520", resourceCulture);
                return ((byte[])(obj));
            }
        }

        /// <summary>
        ///   Recherche une ressource de type System.Byte[] localisée.
        /// </summary>
        public static byte[] A520c {
            get {
                object obj = ResourceManager.GetObject("A520c", resourceCulture);
                return ((byte[])(obj));
            }
        }

        /// <summary>
        ///   Recherche une ressource de type System.Byte[] localisée.
        /// </summary>
        public static byte[] A522 {
            get {
                object obj = ResourceManager.GetObject("A522", resourceCulture);
                return ((byte[])(obj));
            }
        }

        /// <summary>
        ///   Recherche une ressource de type System.Byte[] localisée.
        /// </summary>
        public static byte[] A522c {
            get {
                object obj = ResourceManager.GetObject("A522c", resourceCulture);
                return ((byte[])(obj));
            }
        }

        /// <summary>
        ///   Recherche une ressource de type System.Byte[] localisée.
        /// </summary>
        public static byte[] A525 {
            get {
                object obj = ResourceManager.GetObject("A525", resourceCulture);
                return ((byte[])(obj));
            }
        }

        /// <summary>
        ///   Recherche une ressource de type System.Byte[] localisée.
        /// </summary>
        public static byte[] A530 {
            get {
                object obj = ResourceManager.GetObject("A530", resourceCulture);
                return ((byte[])(obj));
            }
        }

        /// <summary>
        ///   Recherche une ressource de type System.Byte[] localisée.
        /// </summary>
        public static byte[] A530c {
            get {
                object obj = ResourceManager.GetObject("A530c", resourceCulture);
                return ((byte[])(obj));
            }
        }

        /// <summary>
        ///   Recherche une ressource de type System.Byte[] localisée.
        /// </summary>
        public static byte[] A531 {
            get {
                object obj = ResourceManager.GetObject("A531", resourceCulture);
                return ((byte[])(obj));
            }
        }

        /// <summary>
        ///   Recherche une ressource de type System.Byte[] localisée.
        /// </summary>
        public static byte[] A540 {
            get {
                object obj = ResourceManager.GetObject("A540", resourceCulture);
                return ((byte[])(obj));
            }
        }

        /// <summary>
        ///   Recherche une ressource de type System.Byte[] localisée.
        /// </summary>
        public static byte[] A540c {
            get {
                object obj = ResourceManager.GetObject("A540c", resourceCulture);
                return ((byte[])(obj));
            }
        }

        /// <summary>
        ///   Recherche une ressource de type System.Byte[] localisée.
        /// </summary>
        public static byte[] A545 {
            get {
                object obj = ResourceManager.GetObject("A545", resourceCulture);
                return ((byte[])(obj));
            }
        }

        /// <summary>
        ///   Recherche une ressource de type System.Byte[] localisée.
        /// </summary>
        public static byte[] A545c {
            get {
                object obj = ResourceManager.GetObject("A545c", resourceCulture);
                return ((byte[])(obj));
            }
        }

        /// <summary>
        ///   Recherche une ressource de type System.Byte[] localisée.
        /// </summary>
        public static byte[] A545cOSBL {
            get {
                object obj = ResourceManager.GetObject("A545cOSBL", resourceCulture);
                return ((byte[])(obj));
            }
        }

        /// <summary>
        ///   Recherche une ressource de type System.Byte[] localisée.
        /// </summary>
        public static byte[] A545OSBL {
            get {
                object obj = ResourceManager.GetObject("A545OSBL", resourceCulture);
                return ((byte[])(obj));
            }
        }

        /// <summary>
        ///   Recherche une ressource de type System.Byte[] localisée.
        /// </summary>
        public static byte[] A550 {
            get {
                object obj = ResourceManager.GetObject("A550", resourceCulture);
                return ((byte[])(obj));
            }
        }

        /// <summary>
        ///   Recherche une ressource de type System.Byte[] localisée.
        /// </summary>
        public static byte[] A550c {
            get {
                object obj = ResourceManager.GetObject("A550c", resourceCulture);
                return ((byte[])(obj));
            }
        }

        /// <summary>
        ///   Recherche une ressource de type System.Byte[] localisée.
        /// </summary>
        public static byte[] A550cOSBL {
            get {
                object obj = ResourceManager.GetObject("A550cOSBL", resourceCulture);
                return ((byte[])(obj));
            }
        }

        /// <summary>
        ///   Recherche une ressource de type System.Byte[] localisée.
        /// </summary>
        public static byte[] A550OSBL {
            get {
                object obj = ResourceManager.GetObject("A550OSBL", resourceCulture);
                return ((byte[])(obj));
            }
        }

        /// <summary>
        ///   Recherche une ressource de type System.Byte[] localisée.
        /// </summary>
        public static byte[] A555 {
            get {
                object obj = ResourceManager.GetObject("A555", resourceCulture);
                return ((byte[])(obj));
            }
        }

        /// <summary>
        ///   Recherche une ressource de type System.Byte[] localisée.
        /// </summary>
        public static byte[] A555c {
            get {
                object obj = ResourceManager.GetObject("A555c", resourceCulture);
                return ((byte[])(obj));
            }
        }

        /// <summary>
        ///   Recherche une ressource de type System.Byte[] localisée.
        /// </summary>
        public static byte[] A560 {
            get {
                object obj = ResourceManager.GetObject("A560", resourceCulture);
                return ((byte[])(obj));
            }
        }

        /// <summary>
        ///   Recherche une ressource de type System.Byte[] localisée.
        /// </summary>
        public static byte[] A560c {
            get {
                object obj = ResourceManager.GetObject("A560c", resourceCulture);
                return ((byte[])(obj));
            }
        }

        /// <summary>
        ///   Recherche une ressource de type System.Byte[] localisée.
        /// </summary>
        public static byte[] A565 {
            get {
                object obj = ResourceManager.GetObject("A565", resourceCulture);
                return ((byte[])(obj));
            }
        }

        /// <summary>
        ///   Recherche une ressource de type System.Byte[] localisée.
        /// </summary>
        public static byte[] A570 {
            get {
                object obj = ResourceManager.GetObject("A570", resourceCulture);
                return ((byte[])(obj));
            }
        }

        /// <summary>
        ///   Recherche une ressource de type System.Byte[] localisée.
        /// </summary>
        public static byte[] A575 {
            get {
                object obj = ResourceManager.GetObject("A575", resourceCulture);
                return ((byte[])(obj));
            }
        }

        /// <summary>
        ///   Recherche une ressource de type System.Byte[] localisée.
        /// </summary>
        public static byte[] A582 {
            get {
                object obj = ResourceManager.GetObject("A582", resourceCulture);
                return ((byte[])(obj));
            }
        }

        /// <summary>
        ///   Recherche une ressource de type System.Byte[] localisée.
        /// </summary>
        public static byte[] A590_1_NEF {
            get {
                object obj = ResourceManager.GetObject("A590_1_NEF", resourceCulture);
                return ((byte[])(obj));
            }
        }

        /// <summary>
        ///   Recherche une ressource de type System.Byte[] localisée.
        /// </summary>
        public static byte[] A590_2_NA {
            get {
                object obj = ResourceManager.GetObject("A590_2_NA", resourceCulture);
                return ((byte[])(obj));
            }
        }

        /// <summary>
        ///   Recherche une ressource de type System.Byte[] localisée.
        /// </summary>
        public static byte[] A590_anterieur {
            get {
                object obj = ResourceManager.GetObject("A590_anterieur", resourceCulture);
                return ((byte[])(obj));
            }
        }

        /// <summary>
        ///   Recherche une ressource de type System.Byte[] localisée.
        /// </summary>
        public static byte[] A605 {
            get {
                object obj = ResourceManager.GetObject("A605", resourceCulture);
                return ((byte[])(obj));
            }
        }

        /// <summary>
        ///   Recherche une ressource de type System.Byte[] localisée.
        /// </summary>
        public static byte[] A605c {
            get {
                object obj = ResourceManager.GetObject("A605c", resourceCulture);
                return ((byte[])(obj));
            }
        }

        /// <summary>
        ///   Recherche une ressource de type System.Byte[] localisée.
        /// </summary>
        public static byte[] A606 {
            get {
                object obj = ResourceManager.GetObject("A606", resourceCulture);
                return ((byte[])(obj));
            }
        }

        /// <summary>
        ///   Recherche une ressource de type System.Byte[] localisée.
        /// </summary>
        public static byte[] A608 {
            get {
                object obj = ResourceManager.GetObject("A608", resourceCulture);
                return ((byte[])(obj));
            }
        }

        /// <summary>
        ///   Recherche une ressource de type System.Byte[] localisée.
        /// </summary>
        public static byte[] A610 {
            get {
                object obj = ResourceManager.GetObject("A610", resourceCulture);
                return ((byte[])(obj));
            }
        }

        /// <summary>
        ///   Recherche une ressource de type System.Byte[] localisée.
        /// </summary>
        public static byte[] A614 {
            get {
                object obj = ResourceManager.GetObject("A614", resourceCulture);
                return ((byte[])(obj));
            }
        }

        /// <summary>
        ///   Recherche une ressource de type System.Byte[] localisée.
        /// </summary>
        public static byte[] A615 {
            get {
                object obj = ResourceManager.GetObject("A615", resourceCulture);
                return ((byte[])(obj));
            }
        }

        /// <summary>
        ///   Recherche une ressource de type System.Byte[] localisée.
        /// </summary>
        public static byte[] A618 {
            get {
                object obj = ResourceManager.GetObject("A618", resourceCulture);
                return ((byte[])(obj));
            }
        }

        /// <summary>
        ///   Recherche une ressource de type System.Byte[] localisée.
        /// </summary>
        public static byte[] A620 {
            get {
                object obj = ResourceManager.GetObject("A620", resourceCulture);
                return ((byte[])(obj));
            }
        }

        /// <summary>
        ///   Recherche une ressource de type System.Byte[] localisée.
        /// </summary>
        public static byte[] A625 {
            get {
                object obj = ResourceManager.GetObject("A625", resourceCulture);
                return ((byte[])(obj));
            }
        }

        /// <summary>
        ///   Recherche une ressource de type System.Byte[] localisée.
        /// </summary>
        public static byte[] A630 {
            get {
                object obj = ResourceManager.GetObject("A630", resourceCulture);
                return ((byte[])(obj));
            }
        }

        /// <summary>
        ///   Recherche une ressource de type System.Byte[] localisée.
        /// </summary>
        public static byte[] A635 {
            get {
                object obj = ResourceManager.GetObject("A635", resourceCulture);
                return ((byte[])(obj));
            }
        }

        /// <summary>
        ///   Recherche une ressource de type System.Byte[] localisée.
        /// </summary>
        public static byte[] A637 {
            get {
                object obj = ResourceManager.GetObject("A637", resourceCulture);
                return ((byte[])(obj));
            }
        }

        /// <summary>
        ///   Recherche une ressource de type System.Byte[] localisée.
        /// </summary>
        public static byte[] A645 {
            get {
                object obj = ResourceManager.GetObject("A645", resourceCulture);
                return ((byte[])(obj));
            }
        }

        /// <summary>
        ///   Recherche une ressource de type System.Byte[] localisée.
        /// </summary>
        public static byte[] A650 {
            get {
                object obj = ResourceManager.GetObject("A650", resourceCulture);
                return ((byte[])(obj));
            }
        }

        /// <summary>
        ///   Recherche une ressource de type System.Byte[] localisée.
        /// </summary>
        public static byte[] A655 {
            get {
                object obj = ResourceManager.GetObject("A655", resourceCulture);
                return ((byte[])(obj));
            }
        }

        /// <summary>
        ///   Recherche une ressource de type System.Byte[] localisée.
        /// </summary>
        public static byte[] A666 {
            get {
                object obj = ResourceManager.GetObject("A666", resourceCulture);
                return ((byte[])(obj));
            }
        }

        /// <summary>
        ///   Recherche une ressource de type System.Byte[] localisée.
        /// </summary>
        public static byte[] A670 {
            get {
                object obj = ResourceManager.GetObject("A670", resourceCulture);
                return ((byte[])(obj));
            }
        }

        /// <summary>
        ///   Recherche une ressource de type System.Byte[] localisée.
        /// </summary>
        public static byte[] A675 {
            get {
                object obj = ResourceManager.GetObject("A675", resourceCulture);
                return ((byte[])(obj));
            }
        }

        /// <summary>
        ///   Recherche une ressource de type System.Byte[] localisée.
        /// </summary>
        public static byte[] A680 {
            get {
                object obj = ResourceManager.GetObject("A680", resourceCulture);
                return ((byte[])(obj));
            }
        }

        /// <summary>
        ///   Recherche une ressource de type System.Byte[] localisée.
        /// </summary>
        public static byte[] A681OSBL {
            get {
                object obj = ResourceManager.GetObject("A681OSBL", resourceCulture);
                return ((byte[])(obj));
            }
        }

        /// <summary>
        ///   Recherche une ressource de type System.Byte[] localisée.
        /// </summary>
        public static byte[] A705 {
            get {
                object obj = ResourceManager.GetObject("A705", resourceCulture);
                return ((byte[])(obj));
            }
        }

        /// <summary>
        ///   Recherche une ressource de type System.Byte[] localisée.
        /// </summary>
        public static byte[] A705OSBL {
            get {
                object obj = ResourceManager.GetObject("A705OSBL", resourceCulture);
                return ((byte[])(obj));
            }
        }

        /// <summary>
        ///   Recherche une ressource de type System.Byte[] localisée.
        /// </summary>
        public static byte[] A720 {
            get {
                object obj = ResourceManager.GetObject("A720", resourceCulture);
                return ((byte[])(obj));
            }
        }

        /// <summary>
        ///   Recherche une ressource de type System.Byte[] localisée.
        /// </summary>
        public static byte[] A730 {
            get {
                object obj = ResourceManager.GetObject("A730", resourceCulture);
                return ((byte[])(obj));
            }
        }

        /// <summary>
        ///   Recherche une ressource de type System.Byte[] localisée.
        /// </summary>
        public static byte[] A735 {
            get {
                object obj = ResourceManager.GetObject("A735", resourceCulture);
                return ((byte[])(obj));
            }
        }

        /// <summary>
        ///   Recherche une ressource de type System.Byte[] localisée.
        /// </summary>
        public static byte[] AA100 {
            get {
                object obj = ResourceManager.GetObject("AA100", resourceCulture);
                return ((byte[])(obj));
            }
        }

        /// <summary>
        ///   Recherche une ressource de type System.Byte[] localisée.
        /// </summary>
        public static byte[] AA110 {
            get {
                object obj = ResourceManager.GetObject("AA110", resourceCulture);
                return ((byte[])(obj));
            }
        }

        /// <summary>
        ///   Recherche une ressource de type System.Byte[] localisée.
        /// </summary>
        public static byte[] AA115 {
            get {
                object obj = ResourceManager.GetObject("AA115", resourceCulture);
                return ((byte[])(obj));
            }
        }

        /// <summary>
        ///   Recherche une ressource de type System.Byte[] localisée.
        /// </summary>
        public static byte[] AAA100 {
            get {
                object obj = ResourceManager.GetObject("AAA100", resourceCulture);
                return ((byte[])(obj));
            }
        }

        /// <summary>
        ///   Recherche une ressource de type System.Byte[] localisée.
        /// </summary>
        public static byte[] AB100 {
            get {
                object obj = ResourceManager.GetObject("AB100", resourceCulture);
                return ((byte[])(obj));
            }
        }

        /// <summary>
        ///   Recherche une ressource de type System.Byte[] localisée.
        /// </summary>
        public static byte[] ABB100 {
            get {
                object obj = ResourceManager.GetObject("ABB100", resourceCulture);
                return ((byte[])(obj));
            }
        }

        /// <summary>
        ///   Recherche une ressource de type System.Byte[] localisée.
        /// </summary>
        public static byte[] AC100 {
            get {
                object obj = ResourceManager.GetObject("AC100", resourceCulture);
                return ((byte[])(obj));
            }
        }

        /// <summary>
        ///   Recherche une ressource de type System.Byte[] localisée.
        /// </summary>
        public static byte[] AC100OSBL {
            get {
                object obj = ResourceManager.GetObject("AC100OSBL", resourceCulture);
                return ((byte[])(obj));
            }
        }

        /// <summary>
        ///   Recherche une ressource de type System.Byte[] localisée.
        /// </summary>
        public static byte[] AC110 {
            get {
                object obj = ResourceManager.GetObject("AC110", resourceCulture);
                return ((byte[])(obj));
            }
        }

        /// <summary>
        ///   Recherche une ressource de type System.Byte[] localisée.
        /// </summary>
        public static byte[] ACC100 {
            get {
                object obj = ResourceManager.GetObject("ACC100", resourceCulture);
                return ((byte[])(obj));
            }
        }

        /// <summary>
        ///   Recherche une ressource de type System.Byte[] localisée.
        /// </summary>
        public static byte[] ACC110 {
            get {
                object obj = ResourceManager.GetObject("ACC110", resourceCulture);
                return ((byte[])(obj));
            }
        }

        /// <summary>
        ///   Recherche une ressource de type System.Byte[] localisée.
        /// </summary>
        public static byte[] AD100 {
            get {
                object obj = ResourceManager.GetObject("AD100", resourceCulture);
                return ((byte[])(obj));
            }
        }

        /// <summary>
        ///   Recherche une ressource de type System.Byte[] localisée.
        /// </summary>
        public static byte[] AD110 {
            get {
                object obj = ResourceManager.GetObject("AD110", resourceCulture);
                return ((byte[])(obj));
            }
        }

        /// <summary>
        ///   Recherche une ressource de type System.Byte[] localisée.
        /// </summary>
        public static byte[] AE100 {
            get {
                object obj = ResourceManager.GetObject("AE100", resourceCulture);
                return ((byte[])(obj));
            }
        }

        /// <summary>
        ///   Recherche une ressource de type System.Byte[] localisée.
        /// </summary>
        public static byte[] AFF100 {
            get {
                object obj = ResourceManager.GetObject("AFF100", resourceCulture);
                return ((byte[])(obj));
            }
        }

        /// <summary>
        ///   Recherche une ressource de type System.Byte[] localisée.
        /// </summary>
        public static byte[] AGG100 {
            get {
                object obj = ResourceManager.GetObject("AGG100", resourceCulture);
                return ((byte[])(obj));
            }
        }

        /// <summary>
        ///   Recherche une ressource de type System.Byte[] localisée.
        /// </summary>
        public static byte[] AKK100 {
            get {
                object obj = ResourceManager.GetObject("AKK100", resourceCulture);
                return ((byte[])(obj));
            }
        }

        /// <summary>
        ///   Recherche une ressource de type System.Byte[] localisée.
        /// </summary>
        public static byte[] AL100 {
            get {
                object obj = ResourceManager.GetObject("AL100", resourceCulture);
                return ((byte[])(obj));
            }
        }

        /// <summary>
        ///   Recherche une ressource de type System.Byte[] localisée.
        /// </summary>
        public static byte[] AMM100OSBL {
            get {
                object obj = ResourceManager.GetObject("AMM100OSBL", resourceCulture);
                return ((byte[])(obj));
            }
        }

        /// <summary>
        ///   Recherche une ressource de type System.Byte[] localisée.
        /// </summary>
        public static byte[] AN100 {
            get {
                object obj = ResourceManager.GetObject("AN100", resourceCulture);
                return ((byte[])(obj));
            }
        }

        /// <summary>
        ///   Recherche une ressource de type System.Byte[] localisée.
        /// </summary>
        public static byte[] ATT100OSBL {
            get {
                object obj = ResourceManager.GetObject("ATT100OSBL", resourceCulture);
                return ((byte[])(obj));
            }
        }

        /// <summary>
        ///   Recherche une ressource de type System.Byte[] localisée.
        /// </summary>
        public static byte[] AU100 {
            get {
                object obj = ResourceManager.GetObject("AU100", resourceCulture);
                return ((byte[])(obj));
            }
        }

        /// <summary>
        ///   Recherche une ressource de type System.Byte[] localisée.
        /// </summary>
        public static byte[] AU100OSBL {
            get {
                object obj = ResourceManager.GetObject("AU100OSBL", resourceCulture);
                return ((byte[])(obj));
            }
        }

        /// <summary>
        ///   Recherche une ressource de type System.Byte[] localisée.
        /// </summary>
        public static byte[] AUU100 {
            get {
                object obj = ResourceManager.GetObject("AUU100", resourceCulture);
                return ((byte[])(obj));
            }
        }

        /// <summary>
        ///   Recherche une ressource de type System.Byte[] localisée.
        /// </summary>
        public static byte[] AUU110 {
            get {
                object obj = ResourceManager.GetObject("AUU110", resourceCulture);
                return ((byte[])(obj));
            }
        }

        /// <summary>
        ///   Recherche une ressource de type System.Byte[] localisée.
        /// </summary>
        public static byte[] AW100 {
            get {
                object obj = ResourceManager.GetObject("AW100", resourceCulture);
                return ((byte[])(obj));
            }
        }
    }
}
