using System;

namespace Obnotra.Lxi.Communication {
   /// <summary>
   /// Describes possible error codes of a server bridge level.
   /// </summary>
   [Serializable]
   public enum ServerBridgeErrorCode {
      /// <summary>
      /// The operation is successfully completed.
      /// </summary>
      Success = 0,

      /// <summary>
      /// Invalid function code.
      /// </summary>
      InvalidFunction = 0x1000000,
      /// <summary>
      /// Invalid data.
      /// </summary>
      InvalidData = 0x1000001,
      /// <summary>
      /// Invalid card Id.
      /// </summary>
      InvalidCardId = 0x1000002,
      /// <summary>
      /// Invalid address.
      /// </summary>
      InvalidAddress = 0x1000003,
      /// <summary>
      /// Access denied.
      /// </summary>
      AccessDenied = 0x1000005,
      /// <summary>
      /// Not supported function.
      /// </summary>
      NotSupported = 0x1000006,
      /// <summary>
      /// Device info remote stub invalid.
      /// </summary>
      DeviceInfo = 0x1000007,
      /// <summary>
      /// Lacks resources for full execution of the operation.
      /// </summary>
      OutOfResources = 0x1000008,
      /// <summary>
      /// Data length is invalid.
      /// </summary>
      DataLength = 0x1000009,
      /// <summary>
      /// Card type.
      /// </summary>
      CardType = 0x100000a,
      /// <summary>
      /// Not implemented function.
      /// </summary>
      FunctionNotImplemented = 0x100000b,
      /// <summary>
      /// Card is already used by another client.
      /// </summary>
      ClientCardUsed = 0x100000c,
      /// <summary>
      /// Wait timeout.
      /// </summary>
      WaitTimeout = 0x100000d,
      /// <summary>
      /// Device is currently locked by lxi resource.
      /// </summary>
      DeviceLocked = 0x100000e
   }

   /// <summary>
   /// Describes possible error codes of a client bridge level.
   /// </summary>
   [Serializable]
   public enum ClientBridgeErrorCode {
      /// <summary>
      /// The operation is successfully completed.
      /// </summary>
      Success = 0,

      /// <summary>
      /// Incorrect broadcast reply format.
      /// </summary>
      DiscoveryFormat = 0x20000,
      /// <summary>
      /// Failed to communicate with host.
      /// </summary>
      CommunicationFailed = 0x20001,
      /// <summary>
      /// Unsupported object type.
      /// </summary>
      UnsupportedType = 0x20002,
      /// <summary>
      /// Incorrect broadcast reply.
      /// </summary>
      InvalidMessage = 0x20003,
      /// <summary>
      /// Connection closed.
      /// </summary>
      Disconnected = 0x20004,
      /// <summary>
      /// Command is not supported by pxi device.
      /// </summary>
      DeviceIsPxi = 0x20005,
      /// <summary>
      /// Device is already connected to another client.
      /// </summary>
      DeviceAlreadyConnected = 0x20006
   }

   /// <summary>
   /// Describes the class of a device.
   /// </summary>
   [Serializable]
   public enum DeviceClass {
      /// <summary>
      /// The device class is not specified.
      /// </summary>
      None = 0,
      /// <summary>
      /// Class A device.
      /// </summary>
      A = 1,
      /// <summary>
      /// Class B device.
      /// </summary>
      B = 2,
      /// <summary>
      /// Class C device.
      /// </summary>
      C = 3
   }
}//Obnotra.Lxi.Communication
