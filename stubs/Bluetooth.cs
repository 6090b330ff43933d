// Stand-in for the Windows Bluetooth LE stack and its devices, which this machine lacks.
using System;
using System.Linq;
using System.Threading.Tasks;
using Windows.Devices.Bluetooth.GenericAttributeProfile;

namespace Windows.Devices.Enumeration
{
    public class DeviceInformation
    {
        public string Id, Name;

        /// <summary>
        /// Ignores the selector and reads devices from BLE_DEVICES, unlike Windows, which
        /// enumerates matching devices.
        /// </summary>
        public static Task<DeviceInformation[]> FindAllAsync(string selector) =>
            Task.FromResult((Environment.GetEnvironmentVariable("BLE_DEVICES") ?? "")
                .Split(';', StringSplitOptions.RemoveEmptyEntries)
                .Select(e => new DeviceInformation { Id = e, Name = e.Split('=')[0] })
                .ToArray());
    }
}

namespace Windows.Devices.Bluetooth
{
    public class BluetoothLEDevice(string level)
    {
        public static string GetDeviceSelector() => "BluetoothLE";

        public static Task<BluetoothLEDevice> FromIdAsync(string id) =>
            Task.FromResult(new BluetoothLEDevice(id.Split('=', 2).ElementAtOrDefault(1)));

        public Task<GattResult> GetGattServicesForUuidAsync(Guid uuid) =>
            Task.FromResult(new GattResult
            {
                Services = level != null && uuid == GattServiceUuids.Battery
                    ? new[] { new GattDeviceService(level) } : new GattDeviceService[0]
            });
    }
}

namespace Windows.Devices.Bluetooth.GenericAttributeProfile
{
    public enum GattCommunicationStatus { Success, Unreachable }

    public static class GattServiceUuids
    {
        public static Guid Battery = new("0000180f-0000-1000-8000-00805f9b34fb");
    }

    public static class GattCharacteristicUuids
    {
        public static Guid BatteryLevel = new("00002a19-0000-1000-8000-00805f9b34fb");
    }

    public class GattResult
    {
        public GattCommunicationStatus Status;
        public GattDeviceService[] Services;
        public GattCharacteristic[] Characteristics;
        public byte[] Value;
    }

    public class GattDeviceService(string level)
    {
        /// <summary>
        /// Ignores the UUID, unlike Windows, which returns only matching characteristics.
        /// </summary>
        public Task<GattResult> GetCharacteristicsForUuidAsync(Guid uuid) =>
            Task.FromResult(new GattResult { Characteristics = new[] { new GattCharacteristic(level) } });
    }

    public class GattCharacteristic(string level)
    {
        public Task<GattResult> ReadValueAsync() =>
            Task.FromResult(byte.TryParse(level, out var value)
                ? new GattResult { Value = new[] { value } }
                : new GattResult { Status = GattCommunicationStatus.Unreachable });
    }
}

namespace Windows.Storage.Streams
{
    public class DataReader(byte[] buffer)
    {
        public static DataReader FromBuffer(byte[] buffer) => new DataReader(buffer);

        /// <summary>
        /// Always returns the first byte, unlike Windows, which advances on each read.
        /// </summary>
        public byte ReadByte() => buffer[0];
    }
}
