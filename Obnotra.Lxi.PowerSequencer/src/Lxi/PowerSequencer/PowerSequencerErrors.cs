using Obnotra.Properties;
using System.Collections.Generic;

namespace Obnotra.Lxi.PowerSequencer {
    /// <summary>
    /// Power sequencer errors.
    /// </summary>
    internal static class PowerSequencerErrors {
        #region Methods
        /// <summary>
        /// Sets description of any error which can be occured in the power sequencer application.
        /// </summary>
        /// <returns>Dictionary errors with error codes as keys and its descriptions as values.</returns>
        private static IDictionary<int, string> SetPismlxErrors() {
            // Each code is added once; Add throws on a duplicate key, so two enum members with the
            // same value would break the static initialiser.
            IDictionary<int, string> errs = new Dictionary<int, string>();

            errs.Add((int)PowerSequencerErrorCode.BadFormatData, Obnotra.Properties.Resources.ResBadFormatData);
            errs.Add((int)PowerSequencerErrorCode.Busy, Obnotra.Properties.Resources.ResBusy);
            errs.Add((int)PowerSequencerErrorCode.ChannelTestInProgress, Obnotra.Properties.Resources.ResChannelTestInProgress);
            errs.Add((int)PowerSequencerErrorCode.NotConnected, Obnotra.Properties.Resources.ResNotConnected);
            errs.Add((int)PowerSequencerErrorCode.NotInitialized, Obnotra.Properties.Resources.ResNotInitialized);
            errs.Add((int)PowerSequencerErrorCode.NotLocalFunction, Obnotra.Properties.Resources.ResNotLocalFunction);
            errs.Add((int)PowerSequencerErrorCode.NotOpened, Obnotra.Properties.Resources.ResNotOpened);
            errs.Add((int)PowerSequencerErrorCode.ParameterSize, Obnotra.Properties.Resources.ResParameterSize);
            errs.Add((int)PowerSequencerErrorCode.SequenceDownInProgress, Obnotra.Properties.Resources.ResSequenceDownInProgress);
            errs.Add((int)PowerSequencerErrorCode.SequenceUpInProgress, Obnotra.Properties.Resources.ResSequenceUpInProgress);
            errs.Add((int)PowerSequencerErrorCode.SerialFailed, Obnotra.Properties.Resources.ResSerialFailed);
            errs.Add((int)PowerSequencerErrorCode.SwitchFault, Obnotra.Properties.Resources.ResSwitchFault);
            errs.Add((int)PowerSequencerErrorCode.UnknownCommand, Obnotra.Properties.Resources.ResUnknownCommand);
            errs.Add((int)PowerSequencerErrorCode.BadVisaResource, Resources.ResErrorBadVisaResource);

            return errs;
        }

        /// <summary>
        /// Returns a message that describes the current error.
        /// </summary>
        /// <param name="code">An error code.</param>
        /// <returns>The error message string that explains the reason for the exception, or a default text if the code is unknown.</returns>
        public static string GetMessage(int code) {
            string str;

            // Unknown codes, including Success and InvalidSession which have no entry, get a fixed
            // fallback text instead of throwing.
            if(!errors.TryGetValue(code, out str))
                str = "Description of the error code doesn't exist";

            return str;
        }

        /// <summary>
        /// Test does error exist in PowerSequencer errors list.
        /// </summary>
        /// <param name="code">An error code.</param>
        /// <returns>Result of test.</returns>
        public static bool IsError(int code) {
            string str = string.Empty;

            // True only for codes that have a message; Success returns false.
            return errors.TryGetValue(code, out str);
        }
        #endregion Methods

        #region Private Methods
        /// <summary>
        /// Built once when the class is first used; the message texts are read in the resource
        /// culture current at that moment and do not follow later culture changes.
        /// </summary>
        private static IDictionary<int, string> errors = SetPismlxErrors();
        #endregion Private Methods
    }
}
