using System;

namespace serverlib.License
{
    /// <summary>
    /// One licence as stored in tbl_conf. Whether it is valid is settled by the licence server only.
    /// </summary>
    public class LicenseEntry
    {
        private string _license;
        private string _company;
        private int _site_count;
        private string _license_hash;
        private LicenseModels _model;
        /// <summary>
        /// This stays null until checked. The first constructor sets it to false when the request
        /// fails, so IsValid then never asks the server.
        /// </summary>
        private bool? _is_valid;

        /// <summary>
        /// A newly entered licence: the licence server issues its hash and model.
        /// </summary>
        public LicenseEntry(string LicenseCode, string Company, int SiteCount)
        {
            _license = LicenseCode ?? string.Empty;
            _company = Company ?? string.Empty;
            _site_count = SiteCount;
            string hash;
            int model;
            // The returned model must be a defined LicenseModels value, otherwise the entry is
            // treated as refused.
            if (BRIRONO.DormeRo.Licensing.LicenseServerLib.RequestLicense(_license, _company, _site_count, out hash, out model)
                && Enum.IsDefined(typeof(LicenseModels), model))
            {
                _license_hash = hash ?? string.Empty;
                _model = (LicenseModels)model;
            }
            else
            {
                // _model keeps its default value here.
                _license_hash = string.Empty;
                _is_valid = false;
            }
        }

        /// <summary>
        /// Rebuilds a stored licence. Validity is only checked on the first read of IsValid.
        /// </summary>
        public LicenseEntry(string LicenseCode, string Company, int SiteCount, string LicenseHash, LicenseModels Model)
        {
            _license = LicenseCode ?? string.Empty;
            _company = Company ?? string.Empty;
            _site_count = SiteCount;
            _license_hash = LicenseHash ?? string.Empty;
            _model = Model;
        }

        public string License { get { return _license; } }
        public string Company { get { return _company; } }
        public int SiteCount { get { return _site_count; } }
        public string LicenseHash { get { return _license_hash; } }
        public LicenseModels Model { get { return _model; } }

        public bool HasHash
        {
            get { return !string.IsNullOrEmpty(_license_hash); }
        }

        public bool IsValid
        {
            get
            {
                // The result is cached, so the licence server is asked at most once per object.
                // Without a hash the answer is false without asking.
                if (_is_valid == null)
                    _is_valid = HasHash && BRIRONO.DormeRo.Licensing.LicenseServerLib.VerifyLicense(_license, _company, _site_count, _license_hash, (int)_model);
                return _is_valid.Value;
            }
        }
    }
}
