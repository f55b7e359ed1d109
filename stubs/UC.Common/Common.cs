// Stand-in for the host's UC.Common library: the provider interfaces and the sign-in, profile and
// device profile types, with only the members the plug-in and the host's part use.
using System;
using System.Threading.Tasks;
using UC.Common.Core;

namespace UC.Common
{
    public enum DeviceType
    {
        Zoom
    }

    public enum DeviceClass
    {
        ISoftDevice
    }

    public interface IProvider
    {
        string Id { get; }
    }

    public interface ICredentialsProvider
    {
        Task<LoginCredentials> ProvideCredentials(LoginCredentials creds, string providerId, bool auto);

        Task ChangePassword(LoginCredentials creds, string oldPassword, string newPassword);
    }

    public interface IProfileProvider
    {
        Task<UserProfile> GetUserProfile(LoginCredentials credentials);

        Task<DeviceProfile[]> GetDeviceProfiles(LoginCredentials creds);
    }

    public class LoginCredentials : ICloneable
    {
        public string Username { get; set; }
        public string Password { get; set; }
        public string Server { get; set; }
        public AccessToken AccessToken { get; set; }

        public object Clone() => MemberwiseClone();
    }

    public class UserProfile
    {
        public string UserId { get; set; }
        public string Name { get; set; }
        public string Email { get; set; }
        public string Department { get; set; }
        public string InternalTel { get; set; }
        public string ExternalTel { get; set; }
    }

    public class DeviceProfile
    {
        public DeviceProfile(string id) => Id = id;

        public string Id { get; }
        public string Username { get; set; }
        public string Password { get; set; }
        public string Server { get; set; }
        public AccessToken AccessToken { get; set; }
        public DeviceClass DeviceClass { get; set; }
        public DeviceType DeviceType { get; set; }
    }
}
