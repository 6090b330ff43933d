/*
 * Enumerates Bluetooth LE devices, finds the first whose name matches the first argument
 * case-insensitively, reads its standard Battery Level characteristic and returns that byte, 0 to
 * 255, as the exit code. Negative codes mark failures: -1 for no argument or no usable device, -2
 * for a missing service or characteristic, -3 for a failed read or any exception.
 */
using System;
using System.Linq;
using System.Threading.Tasks;
using Windows.Devices.Bluetooth;
using Windows.Devices.Bluetooth.GenericAttributeProfile;
using Windows.Devices.Enumeration;

class Program
{
    static async Task<int> Main(string[] args)
    {
        if (args.Length == 0)
            return -1;

        string wantedName = args[0];

        try
        {
            var devices = await DeviceInformation.FindAllAsync(
                BluetoothLEDevice.GetDeviceSelector());

            foreach (var d in devices)
            {
                // Only the first matching device is tried, because every path below it returns.
                if (!d.Name.Equals(wantedName, StringComparison.OrdinalIgnoreCase))
                    continue;

                var device = await BluetoothLEDevice.FromIdAsync(d.Id);
                if (device == null)
                    return -1;

                var services =
                    await device.GetGattServicesForUuidAsync(
                        GattServiceUuids.Battery);

                if (services.Status != GattCommunicationStatus.Success)
                    return -2;

                var service = services.Services.FirstOrDefault();
                if (service == null)
                    return -2;

                var chars =
                    await service.GetCharacteristicsForUuidAsync(
                        GattCharacteristicUuids.BatteryLevel);

                if (chars.Status != GattCommunicationStatus.Success)
                    return -2;

                var charac = chars.Characteristics.FirstOrDefault();
                if (charac == null)
                    return -2;

                var read = await charac.ReadValueAsync();
                if (read.Status != GattCommunicationStatus.Success)
                    return -3;

                // The first byte of the value is returned as it stands, so a reading of 87 becomes
                // exit code 87.
                return Windows.Storage.Streams.DataReader
                        .FromBuffer(read.Value)
                        .ReadByte();
            }

            // Reached when no enumerated device has the wanted name.
            return -1;
        }
        catch
        {
            // Exceptions from enumeration, connection or reading share the failed-read code, so
            // callers cannot tell them apart.
            return -3;
        }
    }
}
