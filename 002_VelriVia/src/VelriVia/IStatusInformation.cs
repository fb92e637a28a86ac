using System;

namespace VelriVia 
{
	/// <summary>
	/// This is a interface for classes to provide status.  It also provides
	/// localizable descriptions for convenience.
	/// </summary>
	public interface IStatusInformation 
	{
		/// <summary>
		/// An enumeration describing the type of the message in english
		/// </summary>
		MessageStatusType Type 
		{
			// Type and Code are separate enums; TypeDescription and CodeDescription give their
			// localized text.
			get;
		}

		/// <summary>
		/// A string representation of the Type, localized
		/// </summary>
		string TypeDescription 
		{
			get;
		}
    
		/// <summary>
		/// An enumeration describing the status code of the message in english
		/// </summary>
		MessageStatusCode Code 
		{
			get;
		}

		/// <summary>
		/// A string representation of the Code, localized
		/// </summary>
		string CodeDescription 
		{
			get;
		}

		/// <summary>
		/// Other details as returned by the server
		/// </summary>
		string Details 
		{
			// This holds the text exactly as the server sent it, so it is not localized like the
			// two descriptions.
			get;
		}
	}
}
