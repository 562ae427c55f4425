/*
 * Declares embedded COM interop types: three enums of matching modes and one ComImport interface
 * with a fixed GUID. TypeIdentifier lets the runtime treat these as equivalent to the type
 * library's types. The interface exposes two members, bound through DispId 7 and 13.
 */
using System;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

namespace QBInstanceFinder
{
	[TypeIdentifier("0f788034-0ec6-4eb8-8803-6bd9305a69ef", "QBInstanceFinder.FLAVORMATCHTYPE")]
	public enum FLAVORMATCHTYPE
	{
		ANY_FLAVOR,
		MATCH_STRATUM,
		MATCH_FLAVOR
	}
	[ComImport]
	[Guid("6FBA4AED-1E0F-42C8-B564-DC42E218D976")]
	[TypeIdentifier]
	public interface IInstalledInstanceInfo
	{
		string exePath
		{
			// The path comes back from COM as a BSTR and is marshaled to a .NET string.
			[return: MarshalAs(UnmanagedType.BStr)]
			[DispId(7)]
			get;
		}

		[DispId(13)]
		void RegisterAsServer();
	}
	[TypeIdentifier("0f788034-0ec6-4eb8-8803-6bd9305a69ef", "QBInstanceFinder.VERSIONMATCHTYPE")]
	public enum VERSIONMATCHTYPE
	{
		ANY_VERSION,
		AT_LEAST_VERSION,
		EXACT_VERSION
	}
	[TypeIdentifier("0f788034-0ec6-4eb8-8803-6bd9305a69ef", "QBInstanceFinder.VERSIONTYPE")]
	public enum VERSIONTYPE
	{
		VERSION_TYPE_NOT_APPLICABLE,
		MATCH_DATA_FILE_VERSION,
		MATCH_MAJOR_VERSION,
		MATCH_RELEASE_NUMBER
	}
}
