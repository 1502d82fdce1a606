using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using System.Text;

using Obnotra.Lxi.Communication;
using Obnotra.Lxi.Piplx.Interop;

namespace Obnotra.Lxi.Piplx
{
    /// <summary>
    /// Contains methods that help dealing with PIPLX error descriptions provided in the PIPLX API.dll.
    /// Use it to update the descriptions if PIPLX API has provided updated descriptions.
    /// </summary>
    [Serializable]
    [ComVisible(false)]
    public static class PiplxErrors
    {
        /// <summary>
        /// Library-defined codes start here, such as 1000 for card-not-open and 1001 for an unknown
        /// subunit type.
        /// </summary>
        internal const int PIPLX_ERRORS_START_AT = 1000;

        /// <summary>
        /// Every PiplxErrorCode member needs a Description attribute; without one, loading the
        /// table throws.
        /// </summary>
        internal static IDictionary<int, string> GetPiplxErrors()
        {
            var piplxErrors = new Dictionary<int, string>();
            foreach (PiplxErrorCode errorCode in Enum.GetValues(typeof(PiplxErrorCode)))
            {
                piplxErrors.Add(
                   (int)errorCode,
                   EnumExtensions.GetAttribute<System.ComponentModel.DescriptionAttribute>(errorCode).Description);
            }

            return piplxErrors;
        }

        /// <summary>
        /// Updates the Obnotra LXI software development kit with the PIPLX errors loaded in the given manager.
        /// </summary>
        /// <param name="manager">A <c>PiplxManager</c> instance from which to load new error descriptions.</param>
        public static void UpdateErrors(PiplxManager manager)
        {
            try
            {
                if (manager != null
                    && manager.IsConnected)
                {
                    var errorMessage = string.Empty;
                    var index = 0;
                    // Messages are fetched from index 0 upward, but only codes already in the
                    // table are replaced, so new codes are never added.
                    do
                    {
                        errorMessage = manager.ErrorMesage(index);
                        if (!string.IsNullOrEmpty(errorMessage)
                            && errors.ContainsKey(index))
                        {
                            errors[index] = errorMessage;
                        }
                        index++;
                    }
                    // The loop stops at an empty message or at one containing the text for code
                    // -2; the table must hold -2 or this lookup throws and the update is dropped
                    // by the catch below.
                    while (!errorMessage.ToUpper().Contains(errors[-2].ToUpper())
                    && !string.IsNullOrEmpty(errorMessage));
                }
            }
            catch (ServerBridgeException bridgeException)
            {
                // A lost connection leaves the old descriptions in place; other bridge errors are
                // rethrown.
                if (bridgeException.ErrorCode.Value != 0x01000000) // DCOM_COMM_FAILURE
                {
                    throw bridgeException;
                }
            }
            catch (Exception)
            {
                // it should not update because that package is not correct;
            }
        }

        /// <summary>
        /// Returns a description of the specified error code. The error code should be defined in the PiplxError.dll.
        /// </summary>
        /// <param name="code">Error code in numeric format.</param>
        /// <returns>Error message if succeeded; otherwise error message that describes the non-existence of the error code.</returns>
        public static string GetMessage(int code)
        {
            var message = "Description of the error code doesn't exist";
            // TryGetValue overwrites the default text, so an unknown code gets whatever the native
            // lookup writes, not the default message.
            if (!errors.TryGetValue(code, out message))
            {
                // The native message is read into a buffer with an initial capacity of 100
                // characters.
                var errMessageBuilder = new StringBuilder(100);
                NativeMethods.DirectErrorMessage(code, errMessageBuilder);
                message = errMessageBuilder.ToString();
            }

            return message;
        }

        /// <summary>
        /// Returns a description of the specified piplx error code.
        /// </summary>
        /// <param name="code">Piplx error code.</param>
        /// <returns>Error message if succeeded; otherwise error message that describes the non-existence of the error code.</returns>
        public static string GetMessage(PiplxErrorCode code)
        {
            return GetMessage((int)code);
        }

        /// <summary>
        /// Determines whether the message is a known PIPLX error based on Obnotra.Lxi.Piplx.PiplxErrorCode.
        /// </summary>
        /// <param name="code">The error code.</param>
        /// <returns>A value indicating whether the error code is known PIPLX error.</returns>
        public static bool IsError(int code)
        {
            // Only codes in the local table count; codes the native lookup would know still return
            // false.
            var message = string.Empty;
            return errors.TryGetValue(code, out message);
        }

        /// <summary>
        /// Determines whether the message is a known PIPLX error based on Obnotra.Lxi.Piplx.PiplxErrorCode.
        /// </summary>
        /// <param name="code">The error code.</param>
        /// <returns>A value indicating whether the error code is known PIPLX error.</returns>
        public static bool IsError(PiplxErrorCode code)
        {
            return IsError((int)code);
        }

        /// <summary>
        /// Declared last but set during type initialization, before any static method here runs;
        /// updates change this shared table for the whole process.
        /// </summary>
        private static IDictionary<int, string> errors = GetPiplxErrors();
    }
}
