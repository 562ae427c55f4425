/*
 * Declares QBOAdapter, an internal class with no members.
 */
using CCTNextGen.ValidationRuleLib;
using CommonInterfacelib.ProgressbarMesgEventLib;

namespace CCTNextGen.QBAdapter.QBO
{
    class QBOAdapter
    {
        
    }
}
