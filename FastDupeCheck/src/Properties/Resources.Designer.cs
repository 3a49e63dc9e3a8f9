namespace FastDupeCheck.Properties
{
    /// <summary>
    ///   A strongly-typed resource class, for looking up localized strings, etc.
    /// </summary>
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    internal class Resources
    {
        private static global::System.Resources.ResourceManager resourceMan;

        internal static global::System.Resources.ResourceManager ResourceManager
        {
            get
            {
                if (object.ReferenceEquals(resourceMan, null))
                    resourceMan = new global::System.Resources.ResourceManager("FastDupeCheck.Properties.Resources", typeof(Resources).Assembly);
                return resourceMan;
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Sage 300 is not installed on this computer..
        /// </summary>
        internal static string MSG_ACCPAC_NOT_INSTALLED
        {
            get { return ResourceManager.GetString("MSG_ACCPAC_NOT_INSTALLED"); }
        }

        /// <summary>
        ///   Looks up a localized string similar to The license information for {0} could not be saved..
        /// </summary>
        internal static string MSG_LICENSE_SAVE_FAILED
        {
            get { return ResourceManager.GetString("MSG_LICENSE_SAVE_FAILED"); }
        }
    }
}
