using Autodesk.Extensions;
using Autodesk.Extensions.Json;
using Autodesk.Http;
using Autodesk.Http.DevPortal;
using Autodesk.Http.OAuth;
using Autodesk.Http.OAuth.Implementation;
using Autodesk.WipDm.Client.Entities;
using Microsoft.Extensions.Logging.Abstractions;
using Microsoft.Extensions.Logging;
using Newtonsoft.Json;
using Autodesk.Http.Pipeline;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.Options;

namespace Autodesk.WipDm.Client
{
	/// <summary>
	/// Constants used by the WipDm client library.
	/// </summary>
	public static class Constants
	{
		/// <summary>
		/// Accept header
		/// </summary>
		public static readonly string AcceptHeader = "Accept";

		/// <summary>
		/// Accept plain text header value
		/// </summary>
		public static readonly string AcceptPlainText = "text/plain";

		/// <summary>
		/// Header that uniquely identifies the user
		/// </summary>
		public static readonly string UserIdHeader = "x-user-id";

		/// <summary>
		/// Header that uniquely identifies the service
		/// </summary>
		public static readonly string ServiceIdHeader = "x-service-id";

		/// <summary>
		/// Header that identifies the user name
		/// </summary>
		public static readonly string UserNameHeader = "x-user-name-base64";

		/// <summary>
		/// Header to uniquely identify requests
		/// </summary>
		public static readonly string RequestIdHeader = "x-request-id";

		/// <summary>
		/// Header to impersonate privileges
		/// </summary>
		public static readonly string ImpersonatePrivilegesHeader = "x-impersonate-privileges";

		/// <summary>
		/// Retry link name
		/// </summary>
		public static readonly string RetryLinkName = "IWipDmClient-RetryLink";
	}
}
