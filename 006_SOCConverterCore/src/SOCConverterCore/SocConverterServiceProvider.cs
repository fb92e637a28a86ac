/*
 * Hands out the shared converter core manager through a static property, filling it once in the
 * static constructor from SOCConverterCoreManager.GetSocConverterCoreManager.
 */
using System.Diagnostics.CodeAnalysis;

namespace SOCConverterCore {
	[ExcludeFromCodeCoverage]
	public class SOCConverterServiceProvider {
		private static readonly ISOCConverterCoreManager Service;

		static SOCConverterServiceProvider()
		{
			if (Service == null)
			{
				Service = SOCConverterCoreManager.GetSocConverterCoreManager();
			}
		}

		public static ISOCConverterCoreManager SOCConverterService => Service;
	}
}
