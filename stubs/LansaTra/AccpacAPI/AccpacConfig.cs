// Stand-in for the Sage 300 installation as the maker's LansaTra.AccpacAPI sees it. Sage 300 can't
// be had here, so the programs and shared data folders come from the environment variables
// SAGE300_PROGRAMS and SAGE300_SHARED_DATA, which the start command points at the sample
// installation under stubs/sage300; the client ID is read from CLIENTID.DAT in the shared data folder.
using System;
using System.IO;

namespace LansaTra.AccpacAPI
{
    public class AccpacConfig
    {
        public const string CLIENT_LICENSE_FILE = "CLIENTID.DAT";
        private readonly string _programsPath;
        private readonly string _sharedDataPath;

        private AccpacConfig()
        {
            _programsPath = Environment.GetEnvironmentVariable("SAGE300_PROGRAMS");
            _sharedDataPath = Environment.GetEnvironmentVariable("SAGE300_SHARED_DATA");
        }

        /// <summary>
        /// The installation as it is now: each call reads the settings again.
        /// </summary>
        public static AccpacConfig GetInstance()
        {
            return new AccpacConfig();
        }

        public bool IsInstalled
        {
            get { return !String.IsNullOrEmpty(_programsPath) && Directory.Exists(_programsPath); }
        }

        /// <summary>
        /// True when the shared data folder can be read and written.
        /// </summary>
        public bool CanAccessSharedDataDirectory
        {
            get
            {
                try
                {
                    Directory.GetFiles(_sharedDataPath);
                    string probe = Path.Combine(_sharedDataPath, Guid.NewGuid().ToString("N") + ".tmp");
                    File.WriteAllText(probe, String.Empty);
                    File.Delete(probe);
                    return true;
                }
                catch (Exception)
                {
                    return false;
                }
            }
        }

        /// <summary>
        /// The client ID from the client licence data file; null when it can't be read.
        /// </summary>
        public string ClientID
        {
            get
            {
                try
                {
                    return File.ReadAllText(Path.Combine(_sharedDataPath, CLIENT_LICENSE_FILE)).Trim();
                }
                catch (Exception)
                {
                    return null;
                }
            }
        }
    }
}
