/*
 * Holds two user-scoped string settings, the application folder and the certificate folder, both
 * empty by default, stored through the ApplicationSettingsBase indexer. Default is one shared
 * instance; values set on it are written to the user's configuration when Save is called.
 */
using System.Configuration;

namespace Ixdalin.CertMakerComponent.CustomControl
{
    /// <summary>
    /// The user's settings: the application folder and the folder certificates are saved in.
    /// </summary>
    public sealed class Settings : ApplicationSettingsBase
    {
        /// <summary>
        /// Synchronized wraps the instance so that access to its settings from several threads is
        /// serialized.
        /// </summary>
        private static readonly Settings DefaultInstance = (Settings)Synchronized(new Settings());

        public static Settings Default
        {
            get { return DefaultInstance; }
        }

        [UserScopedSetting]
        [DefaultSettingValue("")]
        public string IxdalinAppFolder
        {
            get { return (string)this["IxdalinAppFolder"]; }
            set { this["IxdalinAppFolder"] = value; }
        }

        [UserScopedSetting]
        [DefaultSettingValue("")]
        public string CertificateFolder
        {
            get { return (string)this["CertificateFolder"]; }
            set { this["CertificateFolder"] = value; }
        }
    }
}
