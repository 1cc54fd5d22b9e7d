#pragma warning disable 1591 // Missing XML comment

namespace mshtml
{
    using System;
    using System.Runtime.InteropServices;

    /// <summary>
    /// Declares only the members this program uses; TypeIdentifier lets this local definition stand
    /// in for the COM type by its GUID.
    /// </summary>
    [ComImport, Guid("332C4425-26CB-11D0-B483-00C04FD90119")]
    [TypeIdentifier]
    public interface IHTMLDocument2 : IHTMLDocument
    {
        // Calls go by vtable slot: Script (from IHTMLDocument) and all come before body.
        void _VtblGap1_2();
        IHTMLElement body { [DispId(1004)][return: MarshalAs(UnmanagedType.Interface)] get; }
    }

    [ComImport, Guid("626FC520-A41E-11CF-A731-00A0C9082637")]
    [TypeIdentifier]
    public interface IHTMLDocument
    {
    }

    [ComImport]
    [Guid("3050F1FF-98B5-11CF-BB82-00AA00BDCE0B")]
    [TypeIdentifier]
    public interface IHTMLElement
    {
        // Calls go by vtable slot: the 50 methods from setAttribute to offsetParent come before
        // innerHTML, whose put comes before its get.
        void _VtblGap1_50();
        /// <summary>
        /// The DispId must match the COM dispatch id, because the name alone does not bind the
        /// property for late-bound callers.
        /// </summary>
        string innerHTML { [DispId(-2147417086)][param: In][param: MarshalAs(UnmanagedType.BStr)] set; [DispId(-2147417086)][return: MarshalAs(UnmanagedType.BStr)] get; }
    }
}
