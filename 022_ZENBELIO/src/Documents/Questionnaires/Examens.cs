namespace ZENBELIO.Documents.Questionnaires
{
    /// <summary>
    /// The review-engagement templates (ZENBELIO.Documents.Questionnaires.Examens.resources), one
    /// byte array per template, as ExamensList reads them.
    /// </summary>
    public static class Examens
    {
        private static readonly System.Resources.ResourceManager ResourceManager =
            new System.Resources.ResourceManager("ZENBELIO.Documents.Questionnaires.Examens", typeof(Examens).Assembly);

        public static byte[] E001 { get { return (byte[])ResourceManager.GetObject("E001"); } }
        public static byte[] E100 { get { return (byte[])ResourceManager.GetObject("E100"); } }
        public static byte[] E310 { get { return (byte[])ResourceManager.GetObject("E310"); } }
        public static byte[] E320 { get { return (byte[])ResourceManager.GetObject("E320"); } }
        public static byte[] E330 { get { return (byte[])ResourceManager.GetObject("E330"); } }
        public static byte[] E335 { get { return (byte[])ResourceManager.GetObject("E335"); } }
        public static byte[] E370 { get { return (byte[])ResourceManager.GetObject("E370"); } }
        public static byte[] E380 { get { return (byte[])ResourceManager.GetObject("E380"); } }
        public static byte[] E385 { get { return (byte[])ResourceManager.GetObject("E385"); } }
        public static byte[] E405 { get { return (byte[])ResourceManager.GetObject("E405"); } }
        public static byte[] E410 { get { return (byte[])ResourceManager.GetObject("E410"); } }
        public static byte[] E420 { get { return (byte[])ResourceManager.GetObject("E420"); } }
        public static byte[] E450 { get { return (byte[])ResourceManager.GetObject("E450"); } }
        public static byte[] E507 { get { return (byte[])ResourceManager.GetObject("E507"); } }
        public static byte[] E509 { get { return (byte[])ResourceManager.GetObject("E509"); } }
        public static byte[] E510 { get { return (byte[])ResourceManager.GetObject("E510"); } }
        public static byte[] E515 { get { return (byte[])ResourceManager.GetObject("E515"); } }
        public static byte[] E520 { get { return (byte[])ResourceManager.GetObject("E520"); } }
        public static byte[] E625 { get { return (byte[])ResourceManager.GetObject("E625"); } }
        public static byte[] E635 { get { return (byte[])ResourceManager.GetObject("E635"); } }
        public static byte[] E637 { get { return (byte[])ResourceManager.GetObject("E637"); } }
        public static byte[] E666 { get { return (byte[])ResourceManager.GetObject("E666"); } }
        public static byte[] E668 { get { return (byte[])ResourceManager.GetObject("E668"); } }
        public static byte[] E669 { get { return (byte[])ResourceManager.GetObject("E669"); } }
        public static byte[] E670 { get { return (byte[])ResourceManager.GetObject("E670"); } }
        public static byte[] E680 { get { return (byte[])ResourceManager.GetObject("E680"); } }
        public static byte[] E700 { get { return (byte[])ResourceManager.GetObject("E700"); } }
        public static byte[] EA105 { get { return (byte[])ResourceManager.GetObject("EA105"); } }
        public static byte[] EAA105 { get { return (byte[])ResourceManager.GetObject("EAA105"); } }
        public static byte[] EB105 { get { return (byte[])ResourceManager.GetObject("EB105"); } }
        public static byte[] EBB105 { get { return (byte[])ResourceManager.GetObject("EBB105"); } }
        public static byte[] EC105 { get { return (byte[])ResourceManager.GetObject("EC105"); } }
        public static byte[] ECC105 { get { return (byte[])ResourceManager.GetObject("ECC105"); } }
        public static byte[] ED105 { get { return (byte[])ResourceManager.GetObject("ED105"); } }
        public static byte[] EE105 { get { return (byte[])ResourceManager.GetObject("EE105"); } }
        public static byte[] EFF105 { get { return (byte[])ResourceManager.GetObject("EFF105"); } }
        public static byte[] EGG105 { get { return (byte[])ResourceManager.GetObject("EGG105"); } }
        public static byte[] EKK105 { get { return (byte[])ResourceManager.GetObject("EKK105"); } }
        public static byte[] EL105 { get { return (byte[])ResourceManager.GetObject("EL105"); } }
        public static byte[] EN105 { get { return (byte[])ResourceManager.GetObject("EN105"); } }
        public static byte[] EU105 { get { return (byte[])ResourceManager.GetObject("EU105"); } }
        public static byte[] EUU105 { get { return (byte[])ResourceManager.GetObject("EUU105"); } }
        public static byte[] EUU110 { get { return (byte[])ResourceManager.GetObject("EUU110"); } }
        public static byte[] EW105 { get { return (byte[])ResourceManager.GetObject("EW105"); } }
    }
}
