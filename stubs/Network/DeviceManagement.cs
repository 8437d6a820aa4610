// Stand-in for the ETS SDK: ETS and the device it talks to are the host and are not rebuilt.
// DeviceManagement reaches a plain device that keeps its property values in memory.
using System;
using System.Collections.Generic;
using System.Linq;

using Knx.Ets.Sdk.Project;

namespace Knx.Ets.Sdk.Network
{
    /// <summary>
    /// ETS's access over the bus to a device of the project. Elements are counted from 1.
    /// </summary>
    public class DeviceManagement
    {
        private readonly Device device;
        private bool connected;

        public DeviceManagement(Device device)
        {
            this.device = device;
        }

        /// <summary>
        /// A device that holds no property at all is taken as one that does not answer.
        /// </summary>
        public void Connect()
        {
            if (device.Properties.Count == 0)
                throw new InvalidOperationException("The device does not answer.");
            connected = true;
        }

        public void Disconnect()
        {
            connected = false;
        }

        public byte[] ReadProperty(int objectIndex, int propertyId, int start, int count)
        {
            byte[][] elements = Elements(objectIndex, propertyId);
            List<byte> value = new List<byte>();
            for (int element = start; element < start + count; element++)
            {
                value.AddRange(elements[element - 1]);
            }
            return value.ToArray();
        }

        /// <summary>
        /// Stores the data as count elements of equal size from start on.
        /// </summary>
        public void WriteProperty(int objectIndex, int propertyId, int start, int count, byte[] data)
        {
            byte[][] elements = Elements(objectIndex, propertyId);
            int size = data.Length / count;
            for (int i = 0; i < count; i++)
            {
                elements[start - 1 + i] = data.Skip(i * size).Take(size).ToArray();
            }
        }

        private byte[][] Elements(int objectIndex, int propertyId)
        {
            if (!connected)
                throw new InvalidOperationException("Not connected to the device.");

            byte[][] elements;
            if (!device.Properties.TryGetValue((objectIndex, propertyId), out elements))
                throw new InvalidOperationException("The device has no property " + propertyId + " in interface object " + objectIndex + ".");
            return elements;
        }
    }
}
