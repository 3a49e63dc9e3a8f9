namespace FastDupeCheck.Properties
{
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    internal sealed partial class Settings : global::System.Configuration.ApplicationSettingsBase
    {
        private static Settings defaultInstance = ((Settings)(global::System.Configuration.ApplicationSettingsBase.Synchronized(new Settings())));

        public static Settings Default
        {
            get { return defaultInstance; }
        }

        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("License.xml")]
        public string LICENSE_FILE
        {
            get { return ((string)(this["LICENSE_FILE"])); }
        }

        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("https://www.contoso.com/fastduplicatescheck/features")]
        public string URLLatestFeatures
        {
            get { return ((string)(this["URLLatestFeatures"])); }
        }

        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("https://www.contoso.com/")]
        public string URLLansaTra
        {
            get { return ((string)(this["URLLansaTra"])); }
        }

        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("")]
        public string LastServer
        {
            get { return ((string)(this["LastServer"])); }
            set { this["LastServer"] = value; }
        }

        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("")]
        public string LastLogin
        {
            get { return ((string)(this["LastLogin"])); }
            set { this["LastLogin"] = value; }
        }

        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("")]
        public string LAST_PASSWORD
        {
            get { return ((string)(this["LAST_PASSWORD"])); }
            set { this["LAST_PASSWORD"] = value; }
        }

        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("")]
        public string LastDatabase
        {
            get { return ((string)(this["LastDatabase"])); }
            set { this["LastDatabase"] = value; }
        }

        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("")]
        public string RECENT_SERVERS
        {
            get { return ((string)(this["RECENT_SERVERS"])); }
            set { this["RECENT_SERVERS"] = value; }
        }

        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("")]
        public string DatabaseList
        {
            get { return ((string)(this["DatabaseList"])); }
            set { this["DatabaseList"] = value; }
        }

        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("")]
        public string LOG_FOLDER
        {
            get { return ((string)(this["LOG_FOLDER"])); }
            set { this["LOG_FOLDER"] = value; }
        }

        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("False")]
        public bool REMEMBER_PASSWORD
        {
            get { return ((bool)(this["REMEMBER_PASSWORD"])); }
            set { this["REMEMBER_PASSWORD"] = value; }
        }

        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("2025-01-01")]
        public global::System.DateTime StartingDocDate
        {
            get { return ((global::System.DateTime)(this["StartingDocDate"])); }
            set { this["StartingDocDate"] = value; }
        }

        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("True")]
        public bool UpgradeRequired
        {
            get { return ((bool)(this["UpgradeRequired"])); }
            set { this["UpgradeRequired"] = value; }
        }
    }
}
