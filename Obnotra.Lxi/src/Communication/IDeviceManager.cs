using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Obnotra.Lxi.Communication.Filters;

namespace Obnotra.Lxi.Communication
{
    /// <summary>
    /// Contract for the connection to one chassis and the cards on it.
    /// </summary>
    public interface IDeviceManager
    {
        /// <summary>
        /// List of all cards in device.
        /// </summary>
        IList Cards { get; }
        /// <summary>
        /// Collection of the cards opened by this client.
        /// </summary>
        IList OpenedCards { get; }
        /// <summary>
        /// Connect.
        /// </summary>
        /// <param name="resource"></param>
        /// <param name="echoPort"></param>
        /// <param name="rpcPort"></param>
        void Connect(string resource, int echoPort, int rpcPort);
        /// <summary>
        /// Disconnect.
        /// </summary>
        void Disconnect();
        /// <summary>
        /// Method returns the number of cards of specific type in device.
        /// </summary>
        /// <param name="cardsType"></param>
        /// <returns></returns>
        int GetCountCardType(CardType cardsType);
        /// <summary>
        /// Get information about device.
        /// </summary>
        DeviceInfo Information { get; }
        /// <summary>
        /// Boolean indicating whether a PXI device is connected.
        /// </summary>
        bool Connected { get; }
        /// <summary>
        /// Check whether device is pxi device
        /// </summary>
        /// <returns>true if its PXI device</returns>
        bool IsPxiDevice();
        /// <summary>
        /// Read timeout for network stream (transparent for TCP)
        /// </summary>
        int ReadTimeout { get; set; }
        /// <summary>
        /// Get card with index (base on discovered lists).
        /// </summary>
        /// <param name="index"></param>
        /// <returns></returns>
        Card this[int index] { get; }
        /// <summary>
        /// Get version of server bridge library from connected device.
        /// </summary>
        string ServerBridgeVersion { get; }
        /// <summary>
        /// Write timeout for network stream (transparent for TCP)
        /// </summary>
        int WriteTimeout { get; set; }
        /// <summary>
        /// Get communication filter
        /// </summary>
        IFilter CommunicationFilter { get; }
        /// <summary>
        /// Count of all cards.
        /// </summary>
        int CardsCount { get; }
        /// <summary>
        /// Event raised when no cards is found.
        /// </summary>
        event EventHandler<ExceptionEventArgs> LoadCardsException;
        /// <summary>
        /// Object providing access to functions of devices that support IVI-4.11
        /// </summary>
        LxiDeviceManagement LxiManagement { get; }
    }
}
