/*
 * Writes an export in which two AUX2 programs run next to a MAST task holding "Main". It invokes
 * the core manager's non-public MoveAux2Aux3TaskToMast by reflection on that file, then reloads
 * it. The test expects the AUX2 task to be gone and its sections appended to MAST after "Main",
 * each prefixed "AUX2_".
 */
using System.IO;
using System.Linq;
using System.Reflection;
using System.Xml;
using SOCConverterCore;
using Xunit;

namespace ConverterTests.SOCConverterCore
{
    /// <summary>
    /// The conversion's move of AUX2 and AUX3 sections into MAST, on the converted application
    /// file that the core manager adapts in place.
    /// </summary>
    public class AuxTaskTests
    {
        [Fact]
        public void AnAuxTaskWithSeveralSectionsIsRemovedOnceItsSectionsRunInMast()
        {
            string path = Path.GetTempFileName();
            File.WriteAllText(path,
                "<FEFExchangeFile><program><identProgram name=\"S1\" task=\"AUX2\"/></program><program><identProgram name=\"S2\" task=\"AUX2\"/></program>" +
                "<logicConf><resource><taskDesc task=\"MAST\"><sectionDesc name=\"Main\" SectionOrder=\"1\"/></taskDesc>" +
                "<taskDesc task=\"AUX2\"><sectionDesc name=\"S1\"/><sectionDesc name=\"S2\"/></taskDesc></resource></logicConf></FEFExchangeFile>");

            // The call targets SOCConverterServiceProvider.SOCConverterService, so that instance
            // must be a SOCConverterCoreManager for GetMethod's result to apply.
            typeof(SOCConverterCoreManager).GetMethod("MoveAux2Aux3TaskToMast", BindingFlags.Instance | BindingFlags.NonPublic)
                .Invoke(SOCConverterServiceProvider.SOCConverterService, new object[] { path });

            var converted = new XmlDocument();
            converted.Load(path);
            // The temp file is deleted before the asserts, so a failing assert does not leave it
            // behind.
            File.Delete(path);
            Assert.Null(converted.SelectSingleNode("//taskDesc[@task='AUX2']"));
            Assert.Equal(new[] { "Main", "AUX2_S1", "AUX2_S2" },
                converted.SelectNodes("//taskDesc[@task='MAST']/sectionDesc").Cast<XmlElement>().Select(e => e.GetAttribute("name")));
        }
    }
}
