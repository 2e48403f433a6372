/*
 * Constants only, with no logic: registry key paths for an install directory and three wizards,
 * plus paired GUID and ProgID strings that identify each wizard and the add-in. Each GUID constant
 * sits beside its matching ProgID constant.
 */
namespace DalteRia.VSNetWizard
{
    class Global
    {
        /// <summary>
        /// A versioned registry path; reading the install directory depends on this exact string.
        /// </summary>
        public const string REGKEY_INSTALLDIR = @"SOFTWARE\Elvirio SQL\Rep++studio\07.00.000\InstallDir";
        public const string WEB_WIZARD_REGKEY = @"SOFTWARE\Elvirio SQL\SQL Design\7.00.00\Web Wizard";
        public const string TYPEDINST_WIZARD_REGKEY = @"SOFTWARE\Elvirio SQL\SQL Design\7.00.00\Typed Instances Wizard";
        public const string ASPNET_WIZARD_REGKEY = @"SOFTWARE\Elvirio SQL\SQL Design\7.00.00\ASP.Net Wizard";

        /// <summary>
        /// Each wizard's GUID goes with the ProgID just below it, and these pairs must change
        /// together.
        /// </summary>
        public const string WEB_WIZARD_GUID = "A510F8E1-177A-4704-9F7D-37D40F7BFE6E";
        public const string WEB_WIZARD_PRGID = "DalteRiaWebWizard72.Connect";

        public const string TYPEDINST_WIZARD_GUID = "FA77A973-CD97-4304-8487-1C62F29EC110";
        public const string TYPEDINST_WIZARD_PRGID = "DalteRiaTypedInstWizard72.Connect";

        public const string ASPNET_WIZARD_GUID = "0D3C28BF-F18F-437a-B67E-4BE06C2E101F";
        public const string ASPNET_WIZARD_PRGID = "RepPPASPNetWizard72.Connect";
        
        /// <summary>
        /// A generic wizard entry that has no registry key constant here, unlike the three wizards
        /// above.
        /// </summary>
        public const string WIZARD_GUID = "0F471091-C233-486c-9847-647BDBC570FD";
        public const string WIZARD_PRGID = "DalteRiaWizard72.Connect";

        public const string ADDIN_GUID = "937A1C93-EFA9-44cf-9573-5EECB62413E4";
        public const string ADDIN_PRGID = "DalteRia72.VSAddIn";

    }
}
