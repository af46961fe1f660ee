using System.Reflection;

[assembly: AssemblyProduct("Docusign Connect")]
[assembly: AssemblyCopyright(Versions.GENERAL_LEGAL_COPYRIGHT)]
[assembly: AssemblyTrademark(Versions.GENERAL_COMMENTS)]
[assembly: AssemblyCompany(Versions.GENERAL_COMPANY_NAME)]
[assembly: System.Runtime.CompilerServices.InternalsVisibleTo("Security.Tests")]

#pragma warning disable 436	// redefinition of type

/// <summary>
/// Members are const because attribute arguments must be compile-time constants.
/// </summary>
internal static class Versions
{
    public const string GENERAL_COMMENTS             = "http://www.docusign.example";
    public const string GENERAL_COMPANY_NAME         = "DocuSign Inc.";
    public const string GENERAL_LEGAL_COPYRIGHT      = "Copyright © DocuSign Inc., 2003 - 2018";

    /// <summary>
    /// Per-component file versions; as constants, their values are copied at compile time into each
    /// assembly that uses them.
    /// </summary>
    public const string ARInfoPathXMLDigSigs_FileVersion	= "8.5.1.0";
    public const string ARXMLDigSigs_FileVersion			= "8.5.1.0";
    public const string ARNativeXMLDSIG_FileVersion			= "8.5.1.0";
    public const string AROSigRibbon_FileVersion				= "8.5.1.0";
    public const string AROSig_FileVersion					= "8.5.1.0";
    public const string CoSignOutlookAddIn_FileVersion		= "8.5.1.0";
    public const string SignatureDesign_FileVersion			= "8.5.1.0";
    public const string CoSignAPI_FileVersion					= "8.5.1.0";
    public const string ActiveClientCom_FileVersion			= "8.5.1.0";
    public const string XMLSignBase_FileVersion				= "8.5.1.0";
    public const string BatchSignUtility_FileVersion			= "8.5.1.0";
    public const string BatchSignDLL_FileVersion				= "8.5.1.0";
    public const string DSARpc_FileVersion					= "8.5.1.0";
}
