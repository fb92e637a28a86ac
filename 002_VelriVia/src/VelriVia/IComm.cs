using System;
using System.Collections.Generic;
using System.Net;
using System.Security.Cryptography.X509Certificates;

namespace VelriVia
{
	/// <summary>
	/// This interface defines a common interface for classes which can
	/// handle communication with a FlexNet Operations server.
	/// </summary>
	public interface IComm : IDisposable 
	{
		/// <summary>
		/// Resets all the IComm state.
		/// </summary>
		void Reset();

		/// <summary>
		/// A readonly flag that indicates whether or not a a transfer is already in progress with this object.
		/// For the duration of a transfer, this value will be true. 
		/// Since only one transfer is allowed per object, this flag can be used 
		/// to check if it is safe to perform a new transfer. 
		/// Initial value: <c>false</c>
		/// </summary>
		bool Busy 
		{
			// Implementations handle one transfer at a time, so callers are meant to check this
			// before they start another send.
			get;
		}

		/// <summary>
		/// This is a server URL/path over HTTP that follows a specific format.  
		/// For a request/response transaction, the server value is the address 
		/// for the FulfillmentPoint Connector or FlexNet Operations Server.
		/// </summary>
		string Server 
		{
			get;
			set;
		}

		/// <summary>
		/// This is a message verb, such as "put", "get", "update", "execute", "batch", etc.
		/// It is included in the underlying HTTP message to offer additional information 
		/// about what a particular request is trying to accomplish.  
		/// It is often the same as the requestType, but not always.  
		/// For example, when making an UploadCertAndAddToPublisher request, we can send 
		/// "http://server:port/blah/UploadCertAndAddToPublisher.axd with a request verb of "PUT", or
		/// "http://server:port/blah/PublisherPutCert.axd" with a request verb of "PUT",
		/// but they are of specific types and pertain to specific server actions.
		/// </summary>
		string Verb 
		{
			get;
			set;
		}

		/// <summary>
		/// This is a URI version string that implementations can use for 
		/// determining what messaging protocol to use.
		/// </summary>
		Version ProtocolVersion
		{
			get;
			set;
		}

		/// <summary>
		/// This indicates whether or not the default web credentials should be used.
		/// In otherwords, this causes HTTP Authentication to be performed on the server 
		/// with the windows credentials of the currently running process/user.
        /// This is only needed in something like an ASP.NET scenario.  
        /// If false, then Credentials, UserID, and Password fields can be used 
        /// instead if required.
		/// </summary>
		bool UseDefaultCredentials
		{
			get;
			set;
		}

		/// <summary>
		/// This defines specific web credentials to be used in HTTP Authentication.
		/// This is an alternative way of specifying credentials instead of UserID 
		/// and/or Password properties.
		/// </summary>
		ICredentials Credentials
		{
			get;
			set;
		}
		
		/// <summary>
		/// This defines the type of proxy server to use when communicating with the target server.
        /// The default value, ProxyType.Default, indicates that proxy configuration should be
        /// read from the system. 
		/// </summary>
		ProxyType ProxyType
		{
			get;
			set;
		}
		
		/// <summary>
		/// This defines the URL to a proxy server to be used when making HTTP requests.
		/// For example, http://proxyserver:8888.  If port is specified, it takes precedence.
		/// </summary>
		string ProxyServer
		{
			get;
			set;
		}

		/// <summary>
		/// This defines whether or not local addresses are automatically bypassed.
		/// The value defaults to true.
		/// </summary>
		bool ProxyBypassLocal
		{
			get;
			set;
		}
		
		/// <summary>
		/// This defines a list of proxy server names that will be bypassed by the client 
		/// if those targets are encountered.
		/// For example, "localhost", "*.myDomain.com", "192.168.0.*", or "*article*"
		/// </summary>
		string[] ProxyBypassList
		{
			get;
			set;
		}


		/// <summary>
		/// This indicates whether or not the default web credentials should be used when HTTP Authenticating to a proxy server.
		/// In otherwords, this causes HTTP Authentication to be performed on the proxy server 
		/// with the windows credentials of the currently running process/user.
		/// This is only needed in something like an asp.net scenario.  
		/// If false, then ProxyCredentials, or PublisherID/Password fields can be used 
		/// instead if required.
		/// </summary>
		bool ProxyUseDefaultCredentials
		{
			get;
			set;
		}

		/// <summary>
		/// This defines specific web credentials to be used in HTTP Authentication to
		/// a proxy server.
		/// This is an alternative way of specifying credentials instead of 
		/// ProxyUserID and ProxyPassword.
		/// </summary>
		ICredentials ProxyCredentials
		{
			get;
			set;
		}

		/// <summary>
		/// This defines the username typically used during HTTP Authentication for a request
		/// to a web service requiring authentication.  This value may also need to be specified
		/// as a URL parameters in some circumstances (depending on server configuration, but
		/// generally this is done automatically if the field is set).
		/// </summary>
		string UserID
		{
			get;
			set;
		}

		/// <summary>
		/// This is write only to prevent getting/displaying a password.
		/// It simply sets the value that is normally used to transmit the HTTP Authentication credentials
		/// along with UserID to the server.
		/// </summary>
		string Password
		{
			// The property has no getter, so a value set here can only be read back inside the
			// implementation.
			set;
		}

		/// <summary>
		/// This contains a set of client certificates to use in an HTTP request.
		/// Set this value if the target server requires one or more client certificates
		/// for identification.
		/// </summary>
		X509Certificate2Collection ClientCertificates
		{
			get;
			set;
		}

		/// <summary>
		/// This contains the subject of a client certificate to retrieve from the local certificate store. 
		/// Set this value if the target server requires a client certificate
		/// for identification and if the certificate is installed in the local 
		/// certificate store. The ClientCertificate field can be used as an alternative.
		/// </summary>
		string ClientCertificateName
		{
			get;
			set;
		}

		/// <summary>
		/// This contains the filesystem path for a certificate file (pfx file). 
		/// Set this value if the target server requires a client certificate
		/// that does not exist in the local certificate store. The ClientCertificateName 
		/// and ClientCertificates fields can be used as an alternative.
		/// </summary>
		string ClientCertificatePath
		{
			get;
			set;
		}

		/// <summary>
		/// This tells the maximum number of redirects the client should tolerate from the server.
		/// Setting it to 0 prevents any redirection from the server.
		/// </summary>
		uint MaxRedirect
		{
			// The property is unsigned, so it can't go below zero; 0 turns off redirects
			// completely.
			get;
			set;
		}

		/// <summary>
		/// This value holds additional HTTP headers to be added to any request made by this object.
		/// These are added to the set of headers used internally.  The Key represents
		/// the HTTP header name, and the value represents the HTTP header value.
		/// </summary>
		Dictionary<string, string> AdditionalHttpHeaders
		{
			// These headers are added alongside the ones the implementation sets itself, so a key
			// that matches an internal header name can clash with it.
			get;
			set;
		}

		/// <summary>
		/// This sets the connection timeout for the HTTP connection, in milliseconds.  If
		/// the value is not specified, the default is used.  This specifies a maximum 
		/// amount of time that can elapse between when the connection is created and  
		/// when the HTTP connection is successfully established.
		/// </summary>
		uint? ConnectTimeout
		{
			// Null means "use the default"; any value that is set is in milliseconds, so 30000
			// means 30 seconds.
			get;
			set;
		}

		/// <summary>
		/// This specifies a maximum amount of time in milliseconds that can elapse between 
		/// when a read call is made and when the read call returns with data.
		/// </summary>
		uint? ReadTimeout
		{
			// Null uses the default, the same way ConnectTimeout does; the value limits how long
			// one read waits, not the whole transfer.
			get;
			set;
		}

		/// <summary>
		/// Sends a binary message to the server, stores the response from the server 
		/// in a binary array, and returns immediately. This is preferred over
		/// SendBinaryMessageAsync whenever possible.
		/// </summary>
		/// <param name="request">The binary data of the request.</param>
		/// <param name="response">The binary data of the response.</param>
		void SendBinaryMessage(byte[] request, out byte[] response);

		/// <summary>
		/// Sends a binary message to the server, stores the response from the server 
		/// in a binary array, and returns immediately.
		/// </summary>
		/// <param name="request">The binary data of the request.</param>
		/// <param name="response">The binary data of the response.</param>
		/// <param name="serverCode">The filled out http code for the response.</param>
		void SendBinaryMessageAsync(byte[] request, out byte[] response, out int serverCode);
	}
}
