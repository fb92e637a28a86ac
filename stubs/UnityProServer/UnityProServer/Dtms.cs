// Stand-in for the engineering server (UnityProServer): in-memory DTMs of a project, as the DTM
// root (PSRDtmLib.DTMRootClass) holds them. Nothing here talks to the server.
using System.Collections;
using System.Collections.Generic;
using System.Xml;
using System.Xml.Linq;

namespace UnityProServer
{
    /// <summary>
    /// A device DTM: its id, its parent, its alias and its control parameters as XML text.
    /// </summary>
    public class PServerDtmClass : PServerDtm
    {
        private string _controlParameter = string.Empty;

        public PServerDtmClass(string dtmId, string parentDtmId, string progId)
        {
            DtmId = dtmId;
            ParentDtmId = parentDtmId;
            ProgId = progId;
        }

        public string AliasName { get; set; }

        public string DtmId { get; }

        public string ParentDtmId { get; }

        public string ProgId { get; }

        /// <summary>
        /// Keeps the parameters when they are well-formed XML; otherwise reports an error and keeps
        /// the earlier ones.
        /// </summary>
        public void SetControlParameter(string bstrXmlControlParameter, out bool pvbApplicationError)
        {
            try
            {
                new XmlDocument().LoadXml(bstrXmlControlParameter);
                _controlParameter = bstrXmlControlParameter;
                pvbApplicationError = false;
            }
            catch (XmlException)
            {
                pvbApplicationError = true;
            }
        }

        /// <summary>
        /// Reports an error while no parameters have been set.
        /// </summary>
        public void GetControlParameter(out string pbstrXmlControlParameter, out bool pvbApplicationError)
        {
            pbstrXmlControlParameter = _controlParameter;
            pvbApplicationError = _controlParameter.Length == 0;
        }

        internal XElement ToXml()
        {
            return new XElement("Dtm", new XAttribute("Id", DtmId), new XAttribute("Parent", ParentDtmId ?? string.Empty), new XAttribute("ProgId", ProgId ?? string.Empty), new XAttribute("Alias", AliasName ?? string.Empty), _controlParameter);
        }

        internal static PServerDtmClass FromXml(XElement dtm)
        {
            return new PServerDtmClass((string)dtm.Attribute("Id"), (string)dtm.Attribute("Parent"), (string)dtm.Attribute("ProgId")) { AliasName = (string)dtm.Attribute("Alias"), _controlParameter = dtm.Value };
        }
    }

    /// <summary>
    /// The DTMs of a project as they stood when the collection was asked for.
    /// </summary>
    public class PServerDtmsClass : IPServerDtms
    {
        private readonly List<PServerDtmClass> _dtms;

        public PServerDtmsClass(List<PServerDtmClass> dtms)
        {
            _dtms = dtms;
        }

        public IEnumerator GetEnumerator()
        {
            return _dtms.GetEnumerator();
        }
    }
}
