/*
 * Holds what the progress screen shows during a conversion. The company file path stays hidden
 * unless ShowCompanyFilePath is set to Visible.
 */
using System.Windows;

namespace CCTNextGen.Model
{
    public class ProgressbarStatusInfo
    {
        public double PbSteps { get; set; }
        public string CompanyFilePath { get; set; }
        public string QBWExe { get; set; }
        public string ConversionMsg { get; set; }
        public string ConversionStatus1 { get; set; }
        public string UserMsg { get; set; }
        public bool IndeterminateState { get; set; }
        public Visibility ShowCompanyFilePath { get; set; } = Visibility.Collapsed;
    }
}
