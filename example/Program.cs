// The host's part and no more: finds the device by its DeviceDescription, signs in through
// ZoomProvider with the authorization code given, loads the device, lists peers and call history,
// prints call changes, and dials each number typed. An empty line or the end of input unloads.
using System;
using System.Linq;
using System.Reflection;
using Device.Zoom;
using UC.Common;
using UC.Common.Device;
using UC.Common.Device.Features;
using UC.Common.Dialing;
using UC.Common.Exceptions;
using UC.Common.OAuth;

// Exactly one argument, the authorization code, is accepted; any other count prints the usage and
// exits with 2, which keeps it apart from the 1 of a refused sign-in or a failed load.
if (args.Length != 1)
{
    Console.Error.WriteLine("usage: dotnet run --project example -- AUTHORIZATION_CODE");
    return 2;
}

// The device class is the one type in the provider's assembly that carries
// DeviceDescriptionAttribute; Single throws if there are none or several.
var deviceClass = typeof(ZoomProvider).Assembly.GetTypes()
    .Single(t => t.GetCustomAttribute<DeviceDescriptionAttribute>() != null);
var provider = new ZoomProvider();
// The code is set on OAuthFlow before ProvideCredentials runs, since it is handed to the sign-in
// in no other way here.
OAuthFlow.AuthorizationCode = args[0];
LoginCredentials creds;
UserProfile profile;
// A UserFriendlyException from either call ends the program with 1 and its message; any other
// exception is not caught.
try
{
    creds = await provider.ProvideCredentials(new LoginCredentials(), provider.Id, false);
    profile = await provider.GetUserProfile(creds);
}
catch (UserFriendlyException ex)
{
    Console.Error.WriteLine("Sign-in refused: " + ex.Message);
    return 1;
}
Console.WriteLine($"Signed in as {creds.Username}: {profile.Name}, {profile.Department}, " +
    $"extension {profile.InternalTel}, external {profile.ExternalTel}, account {profile.UserId}");
// Exactly one device profile is expected, and Single throws otherwise; the device is loaded with
// this profile's access token, not with the token in creds.
var deviceProfile = (await provider.GetDeviceProfiles(creds)).Single();
Console.WriteLine($"Device profile {deviceProfile.Id}: {deviceProfile.DeviceType} {deviceProfile.DeviceClass} for {deviceProfile.Username}");

var device = (DeviceBase)Activator.CreateInstance(deviceClass);
// Both handlers are attached before Load so that ready-state changes and calls raised while
// loading are printed too.
device.ReadyStateChanged += d => Console.WriteLine($"Ready state: {d.HookState}");
var telephony = (ITelephonyFeature)device.GetFeature(FeatureType.Telephony);
telephony.CallHub.CallChanged += call => Console.WriteLine("Call: " + call);
await device.Load(new DeviceLoadInfo
{
    AccessToken = deviceProfile.AccessToken,
    OwnerName = profile.Name,
    Email = profile.Email,
    Department = profile.Department,
    InternalTel = profile.InternalTel,
    ExternalTel = profile.ExternalTel
});
// Any hook state but Connected after loading exits with 1, and Unload is not called on that path.
if (device.HookState != HookState.Connected) return 1;

foreach (var peer in await ((IPeerFeature)device.GetFeature(FeatureType.Peer)).FetchPeers())
    Console.WriteLine($"Peer {peer.Id}: {peer.Contact}, {peer.Email}");
foreach (var item in await ((ICallHistoryFeature)device.GetFeature(FeatureType.CallHistory)).FetchCallHistory())
    Console.WriteLine($"History {item.StartTimeUtc:u}: {item.Direction} {item.CallerContact} -> {item.CalledContact}, " +
        $"{(item.IsAnswered ? "answered" : "not answered")}, {item.Duration}");

Console.WriteLine("Type a number to dial; an empty line unloads.");
string line;
// ReadLine gives null at the end of input, so both that and an empty line end the loop; each line
// is dialled as typed, and each call is awaited before the next read.
while (!string.IsNullOrEmpty(line = Console.ReadLine()))
    await telephony.MakeCall(new PreparedNumber(line));
// Unloads with reset left at its default of false.
await device.Unload();
return 0;
