namespace Obnotra.Lxi.Communication {
   /// <summary>
   /// Describes the status and information of a device.
   /// </summary>
   public interface IDeviceInfo {
      /// <summary>
      /// Gets the number of cards in the device.
      /// </summary>
      int CardsCount {
         // Counts all cards in the device, opened or not; compare with OpenedCardsCount for those
         // in use.
         get;
      }

      /// <summary>
      /// Gets the class of the device.
      /// </summary>
      LxiClass LxiClass {
         // None (0) means the class is not specified, so callers should not treat zero as a valid
         // class.
         get;
      }

      /// <summary>
      /// Gets the number of clients connected to the device.
      /// </summary>
      int ClientsCount {
         // Reflects clients connected to the device, which matters because a card or device used
         // by another client is reported through ClientCardUsed or DeviceAlreadyConnected.
         get;
      }

      /// <summary>
      /// Gets the description of the device.
      /// </summary>
      string Description {
         get;
      }

      /// <summary>
      /// Gets the echo port of the device.
      /// </summary>
      int EchoPort {
         // This is the port discovery echoes are sent to, separate from RpcPort used for commands.
         get;
      }

      /// <summary>
      /// Gets the firmware of the device.
      /// </summary>
      string Firmware {
         get;
      }

      /// <summary>
      /// Gets the host of the device.
      /// </summary>
      string Host {
         get;
      }

      /// <summary>
      /// Determines whether the device has a local address.
      /// </summary>
      /// <returns>true if the address is local, false otherwise</returns>
      bool IsLocalAddress();

      /// <summary>
      /// Gets the model of the device.
      /// </summary>
      string Model {
         get;
      }

      /// <summary>
      /// Gets the name of the device.
      /// </summary>
      string Name {
         get;
      }

      /// <summary>
      /// Gets the number of opened cards.
      /// </summary>
      int OpenedCardsCount {
         get;
      }

      /// <summary>
      /// Gets the RPC port of the device.
      /// </summary>
      int RpcPort {
         // Port for command traffic, distinct from the echo port used by discovery.
         get;
      }

      /// <summary>
      /// Gets the serial number of the device.
      /// </summary>
      string SerialNumber {
         get;
      }

      /// <summary>
      /// Gets the version of the device.
      /// </summary>
      string Version {
         get;
      }

      /// <summary>
      /// Determines whether the device is a pxi device.
      /// </summary>
      /// <returns>true if the device is a pxi device, false otherwise</returns>
      bool IsPxiDevice();
   }//IDeviceInfo

   /// <summary>
   /// Describes locking of device resources.
   /// </summary>
   public interface IDeviceResources {
      /// <summary>
      /// Locks the device resources.
      /// </summary>
      /// <param name="timeout">The time to wait for the lock.</param>
      void Lock(int timeout);

      /// <summary>
      /// Unlocks the device resources.
      /// </summary>
      void Unlock();

      /// <summary>
      /// Gets whether the lock is held.
      /// </summary>
      bool HasLock {
         // Check this before Unlock; Lock takes a timeout and the lock may not be held when it
         // returns.
         get;
      }
   }//IDeviceResources
}//Obnotra.Lxi.Communication
