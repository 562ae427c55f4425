/*
 * Declares one embedded COM enum whose three members take the values 0, 1 and 2 in order.
 */
namespace Interop.QBXMLRP2Lib
{
	[System.Runtime.InteropServices.TypeIdentifier("4351618f-9059-4a79-b638-dcb8b97b3262", "Interop.QBXMLRP2Lib.QBFileMode")]
	[System.Runtime.InteropServices.Guid("1BF2FE55-3BE7-44F7-AEC4-157814B73ADB")]
	public enum QBFileMode
	{
		qbFileOpenSingleUser,
		qbFileOpenMultiUser,
		qbFileOpenDoNotCare
	}
}
