/*
 * Defines one async callback type that maps an access token to another token.
 */
using UC.Common.Core;
using System.Net.Http;
using System.Threading.Tasks;
using Newtonsoft.Json;

namespace Device.Zoom.Client
{
	/// <summary>
	/// Callers await the returned task to get the resulting token.
	/// </summary>
	public delegate Task<AccessToken> RefreshTokenDelegate(AccessToken token);
}
