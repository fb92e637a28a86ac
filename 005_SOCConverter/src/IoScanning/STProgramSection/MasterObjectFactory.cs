/*
 * Chooses the ST code generator for a scanline from the prefix of its master object address,
 * ignoring case; any other prefix, or null, is logged and the caller receives null.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using LogManager = SOCUtility.LogManager;

namespace SOCConverter.IoScanning.STProgramSection
{
    [ExcludeFromCodeCoverage]
    public class MasterObjectFactory
    {
        public BaseMasterObjectHandler GetMasterObjectHandler(String masterObjectType, ScanlineConfiguration scanlineConfiguration)
        {
            // The two-letter word prefixes are tested before the one-letter bit prefixes because
            // "%MW100" also starts with "%M"; reversing the order would send word addresses to the
            // bit handlers.
            if(masterObjectType != null && masterObjectType.StartsWith("%MW", StringComparison.OrdinalIgnoreCase))
            {
                return new PercentmwMasterObjectHandler(scanlineConfiguration);
            }

            if (masterObjectType != null && masterObjectType.StartsWith("%IW", StringComparison.OrdinalIgnoreCase))
            {
                return new PercentiwMasterObjectHandler(scanlineConfiguration);
            }

            if (masterObjectType != null && masterObjectType.StartsWith("%M", StringComparison.OrdinalIgnoreCase))
            {
                return new PercentmMasterObjectHandler(scanlineConfiguration);
            }

            if (masterObjectType != null && masterObjectType.StartsWith("%I", StringComparison.OrdinalIgnoreCase))
            {
                return new PercentiMasterObjectHandler(scanlineConfiguration);
            }

            LogManager.WriteMessage("Unhandled Master Object" + masterObjectType);
            return null;

        }
    }
}
