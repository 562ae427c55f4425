/*
 * Declares QBOCustMsgAddRq, an empty class with only a parameterless constructor.
 */
namespace QBDTNextGen.QBODst
{
    class QBOCustMsgAddRq
    {
        public QBOCustMsgAddRq()
        { }
    }
}
