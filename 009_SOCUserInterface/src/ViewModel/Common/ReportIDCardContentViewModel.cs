/*
 * Holds the five report identification texts of the ID card dialog and mirrors them into
 * BenefitEstimation.ReportIDCardInfo on every change. The mirror has a "Customer" list of customer
 * company, plant and PLC, and a "Conversion Execution" list of executing company and name. The
 * texts are loaded from the application settings' ReportIDInformation on
 * "UpdateReportIDInformation" and written back on "UpdateReportIDInSettingFile", both sent under
 * this class's messenger token. The label properties only hold display text.
 */
using System.Collections.Generic;
using SOCUtility;
using SOCUtility.Common;
using SOCUtility.Statistics;


namespace SOCUserInterface.ViewModel.Common
{
    /// <summary>
    /// Report IDCard ViewModel
    /// </summary>
    public class ReportIDCardContentViewModel : DialogFrameViewModel
    {
        /// <summary>
        /// Text fields start empty rather than null, so the mirrored lists hold empty strings until
        /// each field is set.
        /// </summary>
        private string customerCompanyNameTxt = "";
        public string CustomerCompanyNameTxt
        {
            get => customerCompanyNameTxt;
            set
            {
                customerCompanyNameTxt = value;
                // Each text setter rebuilds both lists from all five fields, not just the changed
                // one, before raising the change.
                UpdateReportIDDictionay();
                RaisePropertyChanged("CustomerCompanyNameTxt");
            }
        }

        private string companyNameTxt = "";
        public string CompanyNameTxt
        {
            get => companyNameTxt;
            set
            {
                companyNameTxt = value;
                UpdateReportIDDictionay();
                RaisePropertyChanged("CompanyNameTxt");
            }
        }

        private string nameTxt = "";
        public string NameTxt
        {
            get => nameTxt;
            set
            {
                nameTxt = value;
                UpdateReportIDDictionay();
                RaisePropertyChanged("NameTxt");
            }
        }

        private string plantNameTxt = "";
        public string PlantNameTxt
        {
            get => plantNameTxt;
            set
            {
                plantNameTxt = value;
                UpdateReportIDDictionay();
                RaisePropertyChanged("PlantNameTxt");
            }
        }

        private string plcNameTxt = "";
        public string PlcNameTxt
        {
            get => plcNameTxt;
            set
            {
                plcNameTxt = value;
                UpdateReportIDDictionay();
                RaisePropertyChanged("PlcNameTxt");
            }
        }

        private string customerCompanyNameLabel = "";
        public string CustomerCompanyNameLabel
        {
            get => customerCompanyNameLabel;
            set
            {
                customerCompanyNameLabel = value;
                RaisePropertyChanged("CustomerCompanyNameLabel");
            }
        }

        private string companyNameLabel = "";
        public string CompanyNameLabel
        {
            get => companyNameLabel;
            set
            {
                companyNameLabel = value;
                RaisePropertyChanged("CompanyNameLabel");
            }
        }

        private string nameLabel = "";
        public string NameLabel
        {
            get => nameLabel;
            set
            {
                nameLabel = value;
                RaisePropertyChanged("NameLabel");
            }
        }

        private string plantNameLabel = "";
        public string PlantNameLabel
        {
            get => plantNameLabel;
            set
            {
                plantNameLabel = value;
                RaisePropertyChanged("PlantNameLabel");
            }
        }

        private string plcNameLabel = "";
        public string PlcNameLabel
        {
            get => plcNameLabel;
            set
            {
                plcNameLabel = value;
                RaisePropertyChanged("PlcNameLabel");
            }
        }


        public ReportIDCardContentViewModel()
        {
            // Both handlers take string messages under the same token, so each receives every
            // message and acts only on its own command text.
            MessengerInstance.Register<string>(this, typeof(ReportIDCardContentViewModel),
                param => { UpdateReportIDContent(param); });
            MessengerInstance.Register<string>(this, typeof(ReportIDCardContentViewModel),
                param => { UpdateReportIDInfoInSettingFile(param); });
        }

        private void UpdateReportIDInfoInSettingFile(string param)
        {
            if (StringUtility.IsEqual(param, "UpdateReportIDInSettingFile"))
            {
                // A fresh dictionary replaces the stored one; its keys must match those
                // UpdateReportIDContent reads, or a later load throws KeyNotFoundException.
                Dictionary<string, string> reportIDInfo = new Dictionary<string, string>();
                reportIDInfo.Add("CUSTOMER_COMPANY", CustomerCompanyNameTxt);
                reportIDInfo.Add("PLANT", PlantNameTxt);
                reportIDInfo.Add("PLC", PlcNameTxt);
                reportIDInfo.Add("COMPANY_EXECUTION", CompanyNameTxt);
                reportIDInfo.Add("NAME_EXECUTION", NameTxt);
                M580ConvertorAppSetting obj = SOCUtilityManager.GetSOCUtility().AppSetting;
                // With no AppSetting loaded the texts are not saved and nothing reports it.
                if (obj != null)
                {
                    obj.ReportIDInformation = reportIDInfo;
                }
            }
        }

        private void UpdateReportIDContent(string param)
        {
            if (StringUtility.IsEqual("UpdateReportIDInformation", param))
            {
                // Unlike the save path this does not check AppSetting for null, and every key must
                // be present. Each assignment below goes through a setter, so the report lists are
                // rebuilt five times.
                Dictionary<string, string> reportIDInfo = SOCUtilityManager.GetSOCUtility().AppSetting.ReportIDInformation;
                CustomerCompanyNameTxt = reportIDInfo["CUSTOMER_COMPANY"];
                PlantNameTxt = reportIDInfo["PLANT"];
                PlcNameTxt = reportIDInfo["PLC"];
                CompanyNameTxt = reportIDInfo["COMPANY_EXECUTION"];
                NameTxt = reportIDInfo["NAME_EXECUTION"];
            }
        }

        private void UpdateReportIDDictionay()
        {
            // The dictionary and both of its keys are created on demand, so the first edit also
            // works from an empty state.
            if (BenefitEstimation.ReportIDCardInfo == null)
            {
                BenefitEstimation.ReportIDCardInfo = new Dictionary<string, List<string>>();
            }

            if (!BenefitEstimation.ReportIDCardInfo.ContainsKey("Customer"))
            {
                BenefitEstimation.ReportIDCardInfo.Add("Customer", new List<string>());
            }

            List<string> customerInfo = BenefitEstimation.ReportIDCardInfo["Customer"];
            // Lists are cleared and refilled in a fixed order, so each position keeps its meaning.
            // The same list objects are reused, so anyone holding a list sees the new values.
            customerInfo.Clear();
            customerInfo.Add(customerCompanyNameTxt);
            customerInfo.Add(plantNameTxt);
            customerInfo.Add(plcNameTxt);

            if (!BenefitEstimation.ReportIDCardInfo.ContainsKey("Conversion Execution"))
            {
                BenefitEstimation.ReportIDCardInfo.Add("Conversion Execution", new List<string>());
            }

            List<string> execInfo = BenefitEstimation.ReportIDCardInfo["Conversion Execution"];
            execInfo.Clear();
            execInfo.Add(companyNameTxt);
            execInfo.Add(nameTxt);
        }
    }
}
