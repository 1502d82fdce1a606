using System.Text;

using Obnotra.Pilpxi.Interop;

namespace Obnotra.Lxi.Piplx.Interop
{
    /// <summary>
    /// Calls made straight into the local card driver.
    /// </summary>
    internal static class NativeMethods
    {
        /// <summary>
        /// Writes the driver's text for the error <paramref name="code"/> into
        /// <paramref name="message"/>, which must have room for it.
        /// </summary>
        /// <returns>The driver's status of the call.</returns>
        internal static int DirectErrorMessage(int code, StringBuilder message)
        {
            return PilpxiModule.ErrorMessage(code, message);
        }
    }
}
