using System;
using Syrira.Corpus.Common.LKCompression;
using Syrira.Infra.CommonUtilities;

namespace Syrira.Corpus.Common.Collaboration
{
    /// <summary>
    /// A licence as stored in the licence file: JSON under two layers of text encryption, read by
    /// SyriraBanksCompressionExtensions.LoadLicenseFile / DecryptLicense. A trial licence is built
    /// in memory from its start date.
    /// </summary>
    public class SyriraLicense
    {
        public const int TrialPeriodInDays = 30;

        private SyriraEditionType _edition;
        private bool _isTrialLicense;
        private string _activationCode;
        private string _entity;
        private DateTime _expiration;
        private DateTime _issuedOn;
        private Guid _licenseGuid;
        private int _maxDevices;
        private bool _updatesIncluded;

        #region Static

        /// <summary>
        /// Returns null when the file is missing or cannot be decrypted.
        /// </summary>
        public static SyriraLicense Load(string path)
        {
            return path.LoadLicenseFile();
        }

        /// <summary>
        /// The same as Load, for the file's text already read.
        /// </summary>
        public static SyriraLicense LoadRawData(string rawData)
        {
            return rawData.DecryptLicense();
        }

        /// <summary>
        /// A trial runs TrialPeriodInDays from its start date, on one device.
        /// </summary>
        public static SyriraLicense TrialLicense(SyriraEditionType edition, DateTime start)
        {
            return new SyriraLicense
            {
                Edition = edition,
                IsTrialLicense = true,
                IssuedOn = start,
                Expiration = start.AddDays(TrialPeriodInDays),
                MaxDevices = 1
            };
        }

        #endregion

        #region Properties

        public SyriraEditionType Edition
        {
            get { return _edition; }
            set { _edition = value; }
        }

        public bool IsTrialLicense
        {
            get { return _isTrialLicense; }
            set { _isTrialLicense = value; }
        }

        public string ActivationCode
        {
            get { return _activationCode; }
            set { _activationCode = value; }
        }

        public string Entity
        {
            get { return _entity; }
            set { _entity = value; }
        }

        public DateTime Expiration
        {
            get { return _expiration; }
            set { _expiration = value; }
        }

        public DateTime IssuedOn
        {
            get { return _issuedOn; }
            set { _issuedOn = value; }
        }

        public Guid LicenseGuid
        {
            get { return _licenseGuid; }
            set { _licenseGuid = value; }
        }

        public int MaxDevices
        {
            get { return _maxDevices; }
            set { _maxDevices = value; }
        }

        public bool UpdatesIncluded
        {
            get { return _updatesIncluded; }
            set { _updatesIncluded = value; }
        }

        #endregion

        #region Methods

        public bool HasExpired()
        {
            return DateTime.Now > Expiration;
        }

        /// <summary>
        /// Whole days until Expiration, 0 once it has passed.
        /// </summary>
        public int DaysLeftForLicense()
        {
            return Math.Max(0, (int)(Expiration - DateTime.Now).TotalDays);
        }

        /// <summary>
        /// A licence without an activation code matches none.
        /// </summary>
        public bool MatchesActivationCode(string activationCode)
        {
            return !string.IsNullOrEmpty(ActivationCode) && string.Equals(ActivationCode, activationCode, StringComparison.OrdinalIgnoreCase);
        }

        public bool IsPaidLicense()
        {
            return !IsTrialLicense;
        }

        #endregion
    }
}
