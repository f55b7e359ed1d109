// Stand-in for the host's UC.Common library: the OAuth access token and the async lock.
using System;
using System.Threading;
using System.Threading.Tasks;
using Newtonsoft.Json;

namespace UC.Common.Core
{
    /// <summary>
    /// An OAuth token pair, read from the token endpoint's answer.
    /// </summary>
    public class AccessToken
    {
        public AccessToken()
        {
        }

        public AccessToken(string value) => Value = value;

        [JsonProperty("access_token")]
        public string Value { get; set; }

        [JsonProperty("refresh_token")]
        public string RefreshToken { get; set; }
    }
}

namespace UC.Common.Misc
{
    /// <summary>
    /// One async lock around a value: updates and reads take turns.
    /// </summary>
    public class AsyncLocked<T> where T : class
    {
        private readonly SemaphoreSlim _lock = new(1, 1);
        private T _value;

        public AsyncLocked(T value = null) => _value = value;

        /// <summary>
        /// The update returns its result and the value to keep.
        /// </summary>
        public async Task<TResult> UpdateObjectForResult<TResult>(Func<T, Task<Tuple<TResult, T>>> update, TimeSpan? timeout)
        {
            if (!await _lock.WaitAsync(timeout ?? Timeout.InfiniteTimeSpan)) throw new TimeoutException();
            try
            {
                var (result, value) = await update(_value);
                _value = value;
                return result;
            }
            finally
            {
                _lock.Release();
            }
        }

        public Task UpdateObject(Func<T, Task<T>> update)
            => UpdateObjectForResult(async value => Tuple.Create(true, await update(value)), null);

        /// <summary>
        /// With throwIfNull, a null value (nothing connected) throws instead of reaching the read.
        /// </summary>
        public Task<TResult> ReaderLockForResult<TResult>(Func<T, Task<TResult>> read, bool throwIfNull)
            => UpdateObjectForResult(async value =>
            {
                if (value == null && throwIfNull) throw new InvalidOperationException("Not connected.");
                return Tuple.Create(await read(value), value);
            }, null);
    }
}
