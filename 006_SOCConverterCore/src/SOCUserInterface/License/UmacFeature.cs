/*
 * Defines licensable converter features as bit flags. Each member is a distinct power of two, so
 * features combine with bitwise OR into one int and are tested by masking.
 */
using SOCInterfaces;
using System;

namespace SOCUserInterface.License {
	/// <summary>License config, in binary form.</summary>
	[Flags]
	public enum UmacFeature : int {
		/// <summary>
		/// For example, ConvertPremiumHardware | HandleIoScanner gives 0x2001, and None (0) means
		/// no feature is enabled.
		/// </summary>
		None = 0,
		ConvertPremiumHardware = 0x1,
		ConvertQuantumEio =
			0x2,
		ConvertQuantumRio = 0x4,
		HandleMissingFfbs = 0x8,
		HandleAnimationTables = 0x10,
		HandleOperatorScreens = 0x20,
		HandleAlignmentInPremium = 0x40,
		HandleAlignmentInArrays = 0x80,
		HandleAlignmentInStructures = 0x100,
		HandleOddAddressIssue = 0x200,
		HandleAddrAndAddmInst = 0x400,
		RetainLogic = 0x800,
		AdjustMemoryBuffer = 0x1000,
		HandleIoScanner = 0x2000,
	}
}
