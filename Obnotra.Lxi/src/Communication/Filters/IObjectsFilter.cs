using System;
using System.Linq;

namespace Obnotra.Lxi.Communication.Filters
{
    /// <summary>
    /// Interface for data transfer using objects.
    /// </summary>
    public interface IObjectsFilter : IFilter
    {
        /// <summary>
        /// Method for reading response from device
        /// </summary>
        /// <param name="types"></param>
        /// <returns></returns>
        object[] ReadResponse(Type[] types);
        /// <summary>
        /// Method for sending command to server.
        /// </summary>
        /// <param name="msg">Array of objects.</param>
        void WriteMessage(object[] msg);
    }
}
