/*
 * Carries an exception to event handlers, as DeviceManager does when it raises LoadCardsException.
 */
using System;

namespace Obnotra.Lxi.Communication
{
    public class ExceptionEventArgs : EventArgs
    {
        public ExceptionEventArgs(Exception ex)
        {
            this.iException = ex;
        }

        public Exception Exception
        {
            get
            {
                return this.iException;
            }
        }

        private Exception iException;
    }
}
