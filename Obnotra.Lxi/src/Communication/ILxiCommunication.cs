using System;

namespace Obnotra.Lxi.Communication {
   /// <summary>
   /// Provides methods for sending and receiving messages(commands)
   /// between client and server.
   /// </summary>
   public interface ILxiCommunication {

      /// <summary>
      /// Receives a message with the specified types of values.
      /// </summary>
      /// <param name="types">The types of the values to receive.</param>
      /// <returns>array of received values.</returns>
      object[] ReceiveMessage (params Type[] types);

      /// <summary>
      /// Sends a message made of the specified values.
      /// </summary>
      /// <param name="commandSignature">The values to send.</param>
      void SendMessage (params object[] commandSignature);
   }
}
