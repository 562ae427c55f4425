/*
 * Provides a base class that raises property-change events, the interface a screen hands on to
 * later screens, the identifiers of the wizard's screens and the edition numbers. It also lets the
 * test assembly reach internal members.
 */
using System.ComponentModel;
using System.Runtime.CompilerServices;
using CommonInterfacelib;

[assembly: InternalsVisibleTo("CCTNextGen.Tests")]

namespace CCTNextGen
{
    public class CCTPropertyNotifier : INotifyPropertyChanged
    {
        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// Raises PropertyChanged for the named property. Copying the delegate to a local first
        /// means a handler removed on another thread between the null check and the call cannot
        /// cause a null call.
        /// </summary>
        protected void OnPropertyChanged(string name)
        {
            PropertyChangedEventHandler handler = PropertyChanged;
            if (handler != null) handler(this, new PropertyChangedEventArgs(name));
        }
    }
}

namespace CCTNextGen.ViewModel
{
    // What a screen hands on to the next ones
    interface ICompanyBasicInfo
    {
        string GetProductName();
        string GetCompanyInfo();
        SourceTypes GetSourceType();
    }
}

namespace CommonUtilities.GlobalSettings
{
    /// <summary>
    /// MainWindow switches on these identifiers by name. No numeric meaning is relied on here.
    /// </summary>
    public enum USERCONTROL_WINDOW_TYPE
    {
        INIT_WINDOW,
        SOURCE_SELCTION_WINDOW,
        PEACH_TREE_WINDOW,
        QBO_WINDOW,
        QBDT_WINDOW,
        CONVERSION_WINDOW,
        CONVERSION_PROGRESSBAR,
        GENERIC_ERROR_WINDOW,
        USERCONTROL_WINDOW_NONE,
        SOURCE_WINDOW,
        SOURCE_WINDOW_NONE,
        DESTNATION_SOURCE_SELECTION_END
    }
}

namespace CCTNextGen.DataAccess.QBDT
{
    // What Utilities.isEnterpriseEdition answers
    public enum QBEditions
    {
        /// <summary>
        /// The explicit values 1 to 4 keep each edition's number fixed, whatever the order of
        /// declaration.
        /// </summary>
        EnterSolution = 1,
        PremierEdition = 2,
        EnterSolutionPP = 3,
        PremierEditionPP = 4
    }
}

// Namespaces the files name and that hold nothing of their own
namespace CCTNextGen.ValidationRuleLib { }
namespace CCTNextGen.QBDTConversionToolLib { }
