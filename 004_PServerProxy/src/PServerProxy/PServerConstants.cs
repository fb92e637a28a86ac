using System.Diagnostics.CodeAnalysis;

namespace PServerProxy
{
    /// <summary>
    /// Fixed catalogue values for the hardware migration; the rack references below are the
    /// catalogue names as written, space separated.
    /// </summary>
    [ExcludeFromCodeCoverage]
    public class PServerConstants
    {
        /// <summary>
        /// Appended to a Modbus version string that has fewer than the expected number of periods,
        /// so one such as "1.2" can be padded to "1.2.0".
        /// </summary>
        public const string ModbusVersionAdditionalZero = ".0";
        /// <summary>
        /// Number of periods a Modbus version is expected to contain once padded.
        /// </summary>
        public const int ModbusVersionExpectedPeriodCount = 3;

        /// <summary>
        /// Numeric software version used for comparison, kept as a double so it compares directly
        /// with other numeric versions.
        /// </summary>
        public const double UnityVersion_16 = 16;

        /// <summary>
        /// Gets or sets the m580_Bme8_Slot_Rack.
        /// </summary>
        /// <value>The m580_Bme8_Slot_Rack.</value>
        public static string M580Bme8SlotRack { get; private set; } = "BME XBP 0800";

        /// <summary>
        /// Gets or sets the m580_Bme10_Slot_Rack.
        /// </summary>
        /// <value>The m580_Bme10_Slot_Rack.</value>
        public static string M580Bme10SlotRack { get; private set; } = "BME XBP 1002";

        /// <summary>
        /// Gets or sets the m580_Bmx8_Slot_Rack.
        /// </summary>
        /// <value>The m580_Bmx8_Slot_Rack.</value>
        public static string M580Bmx8SlotRack { get; private set; } = "BMX XBP 0800";

        /// <summary>
        /// Gets or sets the m580_Bme12_Slot_Rack.
        /// </summary>
        /// <value>The m580_Bme12_Slot_Rack.</value>
        public static string M580Bme12SlotRack { get; private set; } = "BME XBP 1200";

        /// <summary>
        /// Gets or sets the m580_Bmx12_Slot_Rack.
        /// </summary>
        /// <value>The m580_Bmx12_Slot_Rack.</value>
        public static string M580Bmx12SlotRack { get; private set; } = "BMX XBP 1200";

        /// <summary>
        /// Gets or sets the m580_Bmx16_Slot_Rack.
        /// </summary>
        /// <value>The m580_Bmx16_Slot_Rack.</value>
        public static string M580Bmx16SlotRack { get; private set; } = "BMX XBP 1600";

        /// <summary>
        /// Gets or sets the m580_Bme4_Slot_Rack.
        /// </summary>
        /// <value>The m580_Bme4_Slot_Rack.</value>
        public static string M580Bme4SlotRack { get; private set; } = "BME XBP 0400";

        /// <summary>
        /// Gets or sets the m580_Bme6_Slot_Rack.
        /// </summary>
        /// <value>The m580_Bme6_Slot_Rack.</value>
        public static string M580Bme6SlotRack { get; private set; } = "BME XBP 0602";

        /// <summary>
        /// Gets or sets the m580_Bmx4_Slot_Rack.
        /// </summary>
        /// <value>The m580_Bmx4_Slot_Rack.</value>
        public static string M580Bmx4SlotRack { get; private set; } = "BMX XBP 0400";

        /// <summary>
        /// Gets or sets the m580_Bmx6_Slot_Rack.
        /// </summary>
        /// <value>The m580_Bmx6_Slot_Rack.</value>
        public static string M580Bmx6SlotRack { get; private set; } = "BMX XBP 0600";


        /// <summary>
        /// Gets the m580_ Main_Rack_ version.
        /// </summary>
        /// <value>The m580_ Main_Rack_ version.</value>
        public static string M580MainRackVersion { get; } = "01.00";

        /// <summary>
        /// Gets the m580_ Main_Rack_ topo address.
        /// </summary>
        /// <value>The m580_ Main_Rack_ topo address.</value>
        public static int M580MainRackTopoAddress { get; } = 0;

        /// <summary>
        /// Gets the m580_ Main_Rack_ ext address.
        /// </summary>
        /// <value>The m580_ Main_Rack_ ext address.</value>
        public static int M580MainRackExtAddress { get; } = 0;

        /// <summary>
        /// Gets the constant zero.
        /// </summary>
        /// <value>The constant zero.</value>
        public static int ConstantZero { get; } = 0;

        /// <summary>
        /// Gets the constant negative one.
        /// </summary>
        /// <value>The constant negative one.</value>
        public static int ConstantNegativeOne { get; } = -1;

        /// <summary>
        /// Gets the BME noc version.
        /// </summary>
        /// <value>The BME noc version.</value>
        public static string BMENOCVersion { get; } = "02.50";

        /// <summary>
        /// Gets the BMX NOE version.
        /// </summary>
        /// <value>The BMX NOE version.</value>
        public static string BMXNOEVersion { get; } = "02.00";

        /// <summary>
        /// Gets the BME noc321_ version.
        /// </summary>
        /// <value>The BME noc321_ version.</value>
        public static string BMENOC321Version { get; } = "01.00";

        /// <summary>
        /// Gets the BME noc302_ version.
        /// </summary>
        /// <value>The BME noc302_ version.</value>
        public static string BMENOC302Version { get; } = "01.00";

        /// <summary>
        /// Gets the BMX noc0401_2_ version.
        /// </summary>
        /// <value>The BMX noc0401_2_ version.</value>
        public static string BMXNOC0401_2Version { get; } = "02.00";

        /// <summary>
        /// Gets the BMX noc0401 version.
        /// </summary>
        /// <value>The BMX noc0401 version.</value>
        public static string BMXNOC0401_Version { get; } = "01.00";
    }
}
