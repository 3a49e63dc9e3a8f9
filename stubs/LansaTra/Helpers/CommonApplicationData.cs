// Replacement for the maker's LansaTra.Helpers (not available here): the all-users application data folder.
using System;
using System.IO;

namespace LansaTra.Helpers
{
    public class CommonApplicationData
    {
        private readonly string _company;
        private readonly string _product;

        public CommonApplicationData(string company, string product)
        {
            _company = company;
            _product = product;
        }

        /// <summary>
        /// The company's and product's folder under the all-users application data folder, made when missing.
        /// </summary>
        public string ApplicationFolderPath
        {
            get
            {
                string path = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData), _company, _product);
                Directory.CreateDirectory(path);
                return path;
            }
        }
    }
}
