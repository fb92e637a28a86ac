/*
 * Holds process-wide shared values: one SutConnect instance, a GroupSelector built from a fixed
 * product code, version and group name, and six counter names, a successful and a failed pair for
 * each of Quantum, Premium and M580 conversions.
 */
using JaldeMex.SutBrick;
using JaldeMex.SutContracts;
using System;
using System.Xml.Serialization;
namespace SOCConverterCore
{
    public static class Global
    {
        private static readonly Guid ProductCode = new Guid("{219242F1-B6D9-415B-A337-B7B109C036DD}");
        private static readonly string ProductVersion = "3.3";
        private static readonly string GroupName = "UmacConversionStatus";
        public static readonly SutConnect SutConnect = new SutConnect();
        /// <summary>
        /// Static initializers run in textual order, so ProductCode, ProductVersion and GroupName
        /// must stay declared above this line; otherwise the selector would receive Guid.Empty and
        /// nulls.
        /// </summary>
        public static GroupSelector GroupSelector { get; } = new GroupSelector(ProductCode, ProductVersion, GroupName);
        public static readonly string QuantumSuccessfulConversionCounter = "QuantumSuccessfulConversions";
        public static readonly string QuantumFailedConversionCounter = "QuantumFailedConversions";
        public static readonly string PremiumSuccessfulConversionCounter = "PremiumSuccessfulConversions";
        public static readonly string PremiumFailedConversionCounter = "PremiumFailedConversions";
        public static readonly string M580SuccessfulConversionCounter = "M580SuccessfulConversions";
        public static readonly string M580FailedConversionCounter = "M580FailedConversions";
    }
}
