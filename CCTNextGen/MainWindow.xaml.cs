/*
 * Drives the conversion wizard. The field current records which screen is showing, and Next and
 * Back map it to the following screen, whose control and data context come from
 * UserControlWindowManger. Choosing a source removes the other source's screen and the QBDT
 * screen, so the later screens are built for the new choice. Next on the conversion screen copies
 * settings from the screens' view models into a ConversionData and runs a QBDTConversionMangaer on
 * a background thread. Job status events from that run are marshalled to the UI thread, where they
 * close the window or show the error screen. Closing the window unsubscribes, cancels any run and
 * cleans up UserControlWindowManger.
 */
using System;
using System.Threading;
using System.Windows;
using CCTNextGen.DataAccess.QBDT;
using CCTNextGen.Model;
using CCTNextGen.ViewModel;
using CCTNextGen.ViewModel.Peachtree;
using CCTNextGen.ViewModel.QBDTVM;
using CCTNextGen.ViewModel.QBO;
using CommonInterfacelib;
using CommonInterfacelib.ProgressbarMesgEventLib;
using CommonUtilities.GlobalSettings;
using QBDTConversionToolLib;
using Utilities;

namespace CCTNextGen
{
    /// <summary>
    /// The wizard: Back and Next walk the screens that UserControlWindowManger builds, Convert starts the conversion
    /// </summary>
    public partial class MainWindow : Window
    {
        public static string Button_Next = "Next";
        public static string Button_Convert = "Convert";
        public static string Button_Cancel = "Cancel";
        public static string Button_Close = "Close";

        /// <summary>
        /// The only record of the screen on view; every Next and Back switch reads it, and only
        /// ShowScreen sets it.
        /// </summary>
        USERCONTROL_WINDOW_TYPE current;
        /// <summary>
        /// Stays null until Convert is pressed; cancelling and OnClosed both check it for null
        /// first.
        /// </summary>
        QBDTConversionMangaer conversion;

        public MainWindow()
        {
            InitializeComponent();
            // The event is static, so it holds this window until OnClosed removes the handler.
            JobStatusPublishingCalss.OnJobStatusEvent += JobStatusEvent;
            ShowScreen(USERCONTROL_WINDOW_TYPE.INIT_WINDOW);
        }

        void ShowScreen(USERCONTROL_WINDOW_TYPE type)
        {
            current = type;
            Screen.Content = UserControlWindowManger.GetDisplayWindow(type);
        }

        // Peachtree or QBO, as the source screen says
        USERCONTROL_WINDOW_TYPE SourceScreen()
        {
            // The cast throws if the source screen's context is not an InputSource. Every source
            // other than QBO, NotSeleced included, maps to the Peachtree screen.
            InputSource source = (InputSource)UserControlWindowManger.GetDataContext(USERCONTROL_WINDOW_TYPE.SOURCE_SELCTION_WINDOW);
            return source.GetSourceType() == SourceTypes.QBO ? USERCONTROL_WINDOW_TYPE.QBO_WINDOW : USERCONTROL_WINDOW_TYPE.PEACH_TREE_WINDOW;
        }

        void Next_Click(object sender, RoutedEventArgs e)
        {
            switch (current)
            {
                case USERCONTROL_WINDOW_TYPE.INIT_WINDOW:
                    ShowScreen(USERCONTROL_WINDOW_TYPE.SOURCE_SELCTION_WINDOW);
                    break;
                case USERCONTROL_WINDOW_TYPE.SOURCE_SELCTION_WINDOW:
                    // Next does nothing until a source has been chosen.
                    if (((InputSource)DataContext).GetSourceType() == SourceTypes.NotSeleced) return;
                    // the other source's screen goes, so the next screens read the chosen one
                    USERCONTROL_WINDOW_TYPE other = SourceScreen() == USERCONTROL_WINDOW_TYPE.QBO_WINDOW ? USERCONTROL_WINDOW_TYPE.PEACH_TREE_WINDOW : USERCONTROL_WINDOW_TYPE.QBO_WINDOW;
                    // Example: with QBO chosen, other is PEACH_TREE_WINDOW. If that screen exists,
                    // its view model is disposed and it is deleted together with the QBDT screen.
                    if (UserControlWindowManger.isUSControlWindowTypeExist(other))
                    {
                        ((ViewModelBase)UserControlWindowManger.GetDataContext(other)).Dispose();
                        UserControlWindowManger.DeleteUserControl(other);
                        UserControlWindowManger.DeleteUserControl(USERCONTROL_WINDOW_TYPE.QBDT_WINDOW);
                    }
                    ShowScreen(SourceScreen());
                    break;
                case USERCONTROL_WINDOW_TYPE.PEACH_TREE_WINDOW:
                case USERCONTROL_WINDOW_TYPE.QBO_WINDOW:
                    // When GoheadNextState returns false, the user stays on the current screen.
                    if (((ViewModelBase)DataContext).GoheadNextState()) ShowScreen(USERCONTROL_WINDOW_TYPE.QBDT_WINDOW);
                    break;
                case USERCONTROL_WINDOW_TYPE.QBDT_WINDOW:
                    if (((ViewModelBase)DataContext).GoheadNextState()) ShowScreen(USERCONTROL_WINDOW_TYPE.CONVERSION_WINDOW);
                    break;
                case USERCONTROL_WINDOW_TYPE.CONVERSION_WINDOW:
                    // The progress screen is shown first, and the conversion then runs off the UI
                    // thread.
                    ShowScreen(USERCONTROL_WINDOW_TYPE.CONVERSION_PROGRESSBAR);
                    StartConversion();
                    break;
                case USERCONTROL_WINDOW_TYPE.CONVERSION_PROGRESSBAR:
                    // On the progress screen, Next acts as Cancel. The null check covers a run
                    // that has not been created yet.
                    if (conversion != null) conversion.CancelConverion(true);
                    break;
                case USERCONTROL_WINDOW_TYPE.GENERIC_ERROR_WINDOW:
                    Close();
                    break;
            }
        }

        void Back_Click(object sender, RoutedEventArgs e)
        {
            switch (current)
            {
                case USERCONTROL_WINDOW_TYPE.SOURCE_SELCTION_WINDOW:
                    ShowScreen(USERCONTROL_WINDOW_TYPE.INIT_WINDOW);
                    break;
                case USERCONTROL_WINDOW_TYPE.PEACH_TREE_WINDOW:
                case USERCONTROL_WINDOW_TYPE.QBO_WINDOW:
                    ShowScreen(USERCONTROL_WINDOW_TYPE.SOURCE_SELCTION_WINDOW);
                    break;
                case USERCONTROL_WINDOW_TYPE.QBDT_WINDOW:
                    // Back from QBDT returns to whichever source screen the current choice
                    // selects.
                    ShowScreen(SourceScreen());
                    break;
                case USERCONTROL_WINDOW_TYPE.CONVERSION_WINDOW:
                    // built again from the screens before it when it comes back
                    UserControlWindowManger.DeleteUserControl(USERCONTROL_WINDOW_TYPE.CONVERSION_WINDOW);
                    ShowScreen(USERCONTROL_WINDOW_TYPE.QBDT_WINDOW);
                    break;
                case USERCONTROL_WINDOW_TYPE.CONVERSION_PROGRESSBAR:
                    // "Open in FenriVex"
                    ((ProgressBarManager)DataContext).LunchQBW.Execute(null);
                    break;
            }
        }

        /// <summary>
        /// Builds the conversion data from the screens and runs the conversion on a worker thread
        /// </summary>
        void StartConversion()
        {
            // Reads all of its input from the screens' data contexts, so those screens must still
            // exist when Convert is pressed.
            SourceTypes sourceType = ((InputSource)UserControlWindowManger.GetDataContext(USERCONTROL_WINDOW_TYPE.SOURCE_SELCTION_WINDOW)).GetSourceType();
            QBDTInfo target = (QBDTInfo)UserControlWindowManger.GetDataContext(USERCONTROL_WINDOW_TYPE.QBDT_WINDOW);
            QBDTInstationInfoCalss product = target.GetSelectQBInstInfo();
            ConversionData data = new ConversionData();
            if (sourceType == SourceTypes.QBO)
            {
                QBOInfo qbo = ((QBOCmpInfo)UserControlWindowManger.GetDataContext(USERCONTROL_WINDOW_TYPE.QBO_WINDOW)).QBOCompanyInfo;
                data.qboInfo = new QBOConversionInfo();
                data.qboInfo.XMLFileName = qbo.QBOFileName;
                data.qboInfo.CompanyName = qbo.QBOCompanyName;
                // PTCompanyName receives the source company's name in both branches, not only for
                // Peachtree.
                data.PTCompanyName = qbo.QBOCompanyName;
            }
            else
            {
                DataBaseInfo db = ((DSNCreator)UserControlWindowManger.GetDataContext(USERCONTROL_WINDOW_TYPE.PEACH_TREE_WINDOW)).PervasiveDSN;
                data.peachtreeInfo = new PeachtreeInfo();
                data.peachtreeInfo.DBName = db.DBName;
                data.peachtreeInfo.DBUserName = db.DBUserName;
                data.peachtreeInfo.DBPassword = db.DBPassword;
                data.PTCompanyName = db.ComanyName;
            }
            data.QBCompanyFile = target.QBDTCompany.QBCompanyFilePath;
            data.QBWExePath = product.QBWExePath;
            data.MajVersion = product.MajorVersion;
            data.Flavor = product.Flavor;
            data.QBShellFileName = product.ShellFileName;
            data.ConversionDate = DateTime.Now;
            data.ConvertToQB = true;
            data.DataConversionLevel = new DataConversionLevel();
            // The flags are combined with a bitwise OR, so both lists and transactions are
            // converted.
            data.DataConversionLevel.List_Transactions = DataConversionLevel.LIST | DataConversionLevel.TRANSACTIONS;
            data.DataConversionLevel.ImportAllHistoricalTr = true;

            // The field is assigned before the thread starts, so Cancel and OnClosed can reach the
            // run at once.
            conversion = new QBDTConversionMangaer(data, sourceType);
            Thread worker = new Thread(() =>
            {
                // The engine starts only when InitializeConversion returns true; otherwise the
                // thread just ends.
                if (conversion.InitializeConversion()) conversion.StartConversionEngine();
            });
            // As a background thread, the worker does not keep the process alive once the window
            // has closed.
            worker.IsBackground = true;
            worker.Start();
        }

        // JOB_STOP closes the tool (after "Open in FenriVex", or when the user leaves); a serious error shows the error screen
        void JobStatusEvent(object sender, EventInfoEventArgs e)
        {
            // The event can come from the worker thread, so any UI change is posted through
            // Dispatcher. Statuses other than these two are ignored.
            JOB_STATUS status = e.GetJobStatusEventData();
            Dispatcher.BeginInvoke((Action)(() =>
            {
                if (status == JOB_STATUS.JOB_STOP) Close();
                else if (status == JOB_STATUS.SERIOUS_ERROR_TERMINATE) ShowScreen(USERCONTROL_WINDOW_TYPE.GENERIC_ERROR_WINDOW);
            }));
        }

        protected override void OnClosed(EventArgs e)
        {
            // Unsubscribing first means that events raised by the cancel below no longer reach
            // this closing window.
            JobStatusPublishingCalss.OnJobStatusEvent -= JobStatusEvent;
            if (conversion != null) conversion.CancelConverion(true);
            UserControlWindowManger.CleanUp();
            base.OnClosed(e);
        }
    }
}
