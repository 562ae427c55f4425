/*
 * Declares DoConversion, the one conversion method each source converter implements.
 */
namespace QBDTConversionToolLib
{
    interface QBDTConversionMgr
    {
        bool DoConversion();
    }
}
