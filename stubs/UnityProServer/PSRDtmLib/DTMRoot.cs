// Stand-in for the engineering server's DTM type library (PSRDtmLib): the DTM root that 004 reaches
// through IProject3.DTMRoot, with only the members that 004 calls, and its in-memory stand-in. The
// server's IID for IDTMRoot is not in the repo: the GUID below is a placeholder made for this
// stand-in.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.InteropServices;
using System.Xml.Linq;
using UnityProServer;

namespace PSRDtmLib
{
    [ComImport]
    [Guid("8FFB7799-4FEE-4BC0-8232-E4B3665DF74C")]
    public interface IDTMRoot
    {
        /// <summary>
        /// Adds a device DTM below the parent DTM and returns the new DTM's id.
        /// </summary>
        [DispId(1)]
        void AddSlaveDtm([MarshalAs(UnmanagedType.BStr), In] string bsParentDtmId, [MarshalAs(UnmanagedType.BStr), In] string bsFatherProtocolId, [MarshalAs(UnmanagedType.BStr), In] string bsDeviceTypeName, [MarshalAs(UnmanagedType.BStr), In] string bsProgId, [MarshalAs(UnmanagedType.BStr), In] string bsVersion, [MarshalAs(UnmanagedType.BStr), In] string bsAliasName, [In] bool vbOption, [MarshalAs(UnmanagedType.BStr)] out string pbsDtmId);

        /// <summary>
        /// Returns the DTM with the given id, or null when there is none.
        /// </summary>
        [DispId(2)]
        void GetDtmFromDtmId([MarshalAs(UnmanagedType.BStr), In] string bsDtmId, [MarshalAs(UnmanagedType.Interface)] out PServerDtm ppDtm);

        /// <summary>
        /// Hands back the project's DTMs as an IPServerDtms collection.
        /// </summary>
        [DispId(3)]
        void Dtms([MarshalAs(UnmanagedType.Struct), In, Out] ref object pvDtms);
    }

    [ComImport]
    [Guid("8FFB7799-4FEE-4BC0-8232-E4B3665DF74C")]
    [CoClass(typeof(DTMRootClass))]
    public interface DTMRoot : IDTMRoot
    {
    }

    /// <summary>
    /// In-memory DTM root of a project: it holds the device DTMs added to it.
    /// </summary>
    public class DTMRootClass : DTMRoot
    {
        private readonly List<PServerDtmClass> _dtms = new List<PServerDtmClass>();

        public void AddSlaveDtm(string bsParentDtmId, string bsFatherProtocolId, string bsDeviceTypeName, string bsProgId, string bsVersion, string bsAliasName, bool vbOption, out string pbsDtmId)
        {
            PServerDtmClass dtm = new PServerDtmClass(Guid.NewGuid().ToString("B"), bsParentDtmId, bsProgId) { AliasName = bsAliasName };
            _dtms.Add(dtm);
            pbsDtmId = dtm.DtmId;
        }

        public void GetDtmFromDtmId(string bsDtmId, out PServerDtm ppDtm)
        {
            ppDtm = _dtms.FirstOrDefault(dtm => dtm.DtmId == bsDtmId);
        }

        public void Dtms(ref object pvDtms)
        {
            pvDtms = new PServerDtmsClass(_dtms.ToList());
        }

        internal XElement ToXml()
        {
            return new XElement("Dtms", _dtms.Select(dtm => dtm.ToXml()));
        }

        internal void Read(XElement dtms)
        {
            _dtms.AddRange(dtms?.Elements("Dtm").Select(PServerDtmClass.FromXml) ?? Enumerable.Empty<PServerDtmClass>());
        }
    }
}
