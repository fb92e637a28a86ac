using System.ComponentModel;
using JaldeMex.BrandIdentity.AboutBox;

namespace SOCUserInterface.CustomBrandIdentity
{
    /// <summary>
    /// Extended copy existing interface.
    /// </summary>
    public class ExtendedCopyrightInfo : ICopyrightInfo, INotifyPropertyChanged
    {
        #region private fields

        private string company;
        private string year;
        private string licenseeName;
        /// <summary>
        /// Nullable, and the constructor defaults it to 0; a null value prints as empty text in
        /// ToString.
        /// </summary>
        private int? expirationDays;

        #endregion

        #region public fields

        /// <summary>
        /// Raised on every set, even when the new value equals the old one.
        /// </summary>
        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// The company name
        /// </summary>
        public string Company
        {
            get { return company; }
            set
            {
                company = value;
                RaisePropertyChanged("Company");
            }
        }

        /// <summary>
        /// The copyright year
        /// </summary>
        public string Year
        {
            get { return year; }
            set
            {
                year = value;
                RaisePropertyChanged("Year");
            }
        }

        public string LicenseeName
        {
            get => licenseeName;
            set
            {
                licenseeName = value;
                RaisePropertyChanged("LicenseeName");
            }
        }

        public int? ExpirationDays
        {
            get => expirationDays;
            set
            {
                expirationDays = value;
                RaisePropertyChanged("ExpirationDays");
            }
        }
        #endregion

        #region constructor
        /// <summary>
        /// Creates an instance of copyright information
        /// </summary>
        public ExtendedCopyrightInfo(string company, string year, string licenseeName = null, int? expirationDays = 0)
        {
            // Goes through the setters, but no handler can be attached yet, so
            // RaisePropertyChanged invokes nothing here.
            Company = company;
            Year = year;
            LicenseeName = licenseeName;
            ExpirationDays = expirationDays;
        }
        #endregion

        #region public methods

        public override string ToString()
        {
            // Example: Year "Y" and Company "C" give "© Y C"; adding LicenseeName "L" with
            // ExpirationDays 30 gives "Licensed to L, expires in 30 day(s).\n© Y C".
            string copyrightInfo = $"© {Year} {Company}";
            if (!string.IsNullOrEmpty(LicenseeName))
                return $"Licensed to {LicenseeName}, expires in {ExpirationDays} day(s).\n{copyrightInfo}";
            else
                return copyrightInfo;
        }

        #endregion

        #region protected methods
        /// <summary>
        /// The name passed must match the property name exactly, or bindings to that property will
        /// not update.
        /// </summary>
        protected void RaisePropertyChanged(string propertyName)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }
        #endregion
    }
}
