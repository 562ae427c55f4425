/*
 * Summary view model for the conversion step. UserControlWindowManger passes the source and target
 * product names and company details through the two setters, which fill the ConverstionInfo object
 * held here.
 */
using CCTNextGen.Model;
using CommonUtilities.GlobalSettings;

namespace CCTNextGen.ViewModel
{
    class ReadyToConvertVM : ViewModelBase
    {
        public ConverstionInfo ConversionInfo { get; private set; }

        public ReadyToConvertVM()
        {
            ConversionInfo = new ConverstionInfo();
            MW_NextConvert_BuName = MainWindow.Button_Convert;
            base.BackButton = true;
        }

        public void SetSourceInfo(string srcName, string srcCompany)
        {
            ConversionInfo.SourceName = srcName;
            ConversionInfo.SourceCompanyName = srcCompany;
        }

        public void SetTragetInfo(string trName, string trpath)
        {
            ConversionInfo.Target = trName;
            ConversionInfo.TragetPath = trpath;
        }
    }
}
