/*
 * Declares the types for querying installed instances through COM: an imported interface exposing
 * an instance's flavor, stratum, executable path and major version, plus enums for how flavor and
 * version are matched. The enums set no explicit values, so each member's integer value is its
 * position, counting from zero.
 */
namespace QBInstanceFinder
{
    using System;
    using System.Runtime.CompilerServices;
    using System.Runtime.InteropServices;

    public enum FLAVORMATCHTYPE
    {
        ANY_FLAVOR,
        MATCH_STRATUM,
        MATCH_FLAVOR
    }

    /// <summary>
    /// The Guid must equal the interface ID of the COM type being imported, and each DispId names
    /// the member called.
    /// </summary>
    [ComImport, Guid("6FBA4AED-1E0F-42C8-B564-DC42E218D976")]
    public interface IInstalledInstanceInfo
    {
        string flavor
        {
            [DispId(1)]
            [return: MarshalAs(UnmanagedType.BStr)]
            get;
        }

        short majorVersion
        {
            [DispId(2)]
            get;
        }

        string stratum
        {
            [DispId(5)]
            [return: MarshalAs(UnmanagedType.BStr)]
            get;
        }

        string exePath
        {
            [DispId(7)]
            [return: MarshalAs(UnmanagedType.BStr)]
            get;
        }

        [DispId(13)]
        void RegisterAsServer();
    }

    public enum VERSIONMATCHTYPE
    {
        ANY_VERSION,
        AT_LEAST_VERSION,
        EXACT_VERSION
    }

    /// <summary>
    /// VERSION_TYPE_NOT_APPLICABLE is 0, so an unset VERSIONTYPE value defaults to it.
    /// </summary>
    public enum VERSIONTYPE
    {
        VERSION_TYPE_NOT_APPLICABLE,
        MATCH_DATA_FILE_VERSION,
        MATCH_MAJOR_VERSION,
        MATCH_RELEASE_NUMBER
    }
}
