using System;
using System.Net;
using System.Net.Http;
using System.Threading.Tasks;

namespace Device.Zoom.Client
{
    public partial class ZoomClient
    {
        /// <summary>
        /// Runs the request with the held token. A 401 with a refresher renews the held token and
        /// retries once; concurrent calls that met the same 401 share the one renewal.
        /// </summary>
        private async Task<T> ExecuteWithAccessToken<T>(Func<string, Task<T>> request)
        {
            var token = await _accessToken.ReaderLockForResult(Task.FromResult, false);
            try
            {
                return await request(token.Value);
            }
            catch (HttpRequestException ex) when (ex.StatusCode == HttpStatusCode.Unauthorized && _tokenRefresh != null)
            {
                var renewed = await _accessToken.UpdateObjectForResult(async held =>
                {
                    var fresh = held == token ? await _tokenRefresh(held) : held;
                    return Tuple.Create(fresh, fresh);
                }, null);
                return await request(renewed.Value);
            }
        }
    }
}
