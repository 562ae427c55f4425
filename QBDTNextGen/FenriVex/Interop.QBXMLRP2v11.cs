/*
 * Declares three enums embedded from a COM type library, with TypeIdentifier marking them as
 * equivalent to the library's own types; members take integer values from zero in declaration
 * order.
 */
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using System.Security;

namespace FenriVex
{
	[TypeIdentifier("cc8cfcf6-c518-4275-9d5e-262cb3f37a33", "FenriVex.AppSource")]
	public enum AppSource
	{
		appRegular,
		appIntuit
	}
	[TypeIdentifier("cc8cfcf6-c518-4275-9d5e-262cb3f37a33", "FenriVex.CertificateStatus")]
	public enum CertificateStatus
	{
		certNone,
		certValid,
		certInvalid,
		certExpired,
		certRevoked
	}
	[TypeIdentifier("cc8cfcf6-c518-4275-9d5e-262cb3f37a33", "FenriVex.SDKOpenFileMode")]
	public enum SDKOpenFileMode
	{
		sdkOpenFileModeSingleUser,
		sdkOpenFileModeMultiUser,
		sdkOpenFileModeDoNotCare
	}
}
