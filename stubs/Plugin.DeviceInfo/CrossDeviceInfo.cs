// Stand-in for the Xam.Plugin.DeviceInfo package (not served here): only CrossDeviceInfo.Current.Id,
// an id that stays the same for this machine.
using System;
using System.IO;
using Plugin.DeviceInfo.Abstractions;

namespace Plugin.DeviceInfo.Abstractions
{
    public interface IDeviceInfo
    {
        string Id { get; }
    }
}

namespace Plugin.DeviceInfo
{
    public static class CrossDeviceInfo
    {
        public static IDeviceInfo Current { get; } = new MachineDevice();

        class MachineDevice : IDeviceInfo
        {
            public string Id { get; } = File.Exists("/etc/machine-id") ? File.ReadAllText("/etc/machine-id").Trim().Substring(0, 16) : Environment.MachineName;
        }
    }
}
