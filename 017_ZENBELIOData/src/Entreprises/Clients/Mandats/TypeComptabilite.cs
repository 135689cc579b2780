namespace ZENBELIO.Data.Entreprises.Clients.Mandats
{
    /// <summary>
    /// Sets how accounting data enters the modules: from a trial balance, or from operations mapped
    /// one to another.
    /// </summary>
    public enum TypeComptabilite
    {
        /// <summary>
        /// For certain modules, you need a Balance of Verification. The TB can either come from a little module inside ZENBELIO, or it will be imported from an excel file.
        /// </summary>
        Balance_Verification,
        /// <summary>
        /// For other modules, you need an operations to operations mapping. Some modules will drop you in the Right part of the module, some other will make
        /// you go through the operation mapper first, which is a module inside ZENBELIO.
        /// </summary>
        Operation
    }
}
