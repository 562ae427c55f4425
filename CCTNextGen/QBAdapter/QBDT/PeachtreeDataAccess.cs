/*
 * Declares QBDTAdapter, an internal class with no members; none of the imported namespaces are
 * used by it.
 */
using System.Data.Odbc;
using CCTNextGen.ValidationRuleLib;
using CCTNextGen.QBDTConversionToolLib;
using CommonInterfacelib.ProgressbarMesgEventLib;
using System.Windows.Interop;
using System.Windows;
using System.Xml.XPath;
using Utilities;



namespace CCTNextGen.QBAdapter.QBDT
{
    class QBDTAdapter
    {
       
    }
}
