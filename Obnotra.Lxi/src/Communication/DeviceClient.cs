using System;

namespace Obnotra.Lxi.Communication
{
    /// <summary>
    /// A client session connected to the device: its id and its address.
    /// </summary>
    [Serializable]
    public sealed class DeviceClient
    {
        /// <summary>
        /// Creates instance of this class.
        /// </summary>
        /// <param name="address">The address of the client.</param>
        /// <param name="id">The identifier of the client session.</param>
        public DeviceClient(string address, int id)
        {
            Address = address;
            Id = id;
        }

        /// <summary>
        /// Gets the address of the client.
        /// </summary>
        public string Address { get; private set; }

        /// <summary>
        /// Gets the identifier of the client session.
        /// </summary>
        public int Id { get; private set; }
    }
}
