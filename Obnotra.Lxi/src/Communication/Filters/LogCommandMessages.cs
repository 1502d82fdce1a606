using System;
using System.Globalization;
using System.IO;
using Obnotra.Lxi.Communication.Filters;

namespace Obnotra.Lxi.Communication.Filters
{
    /// <summary>
    /// Implementation of the ILogCommandMessages interface that logs the command-response
    /// traffic of a LXI card.
    /// </summary>
    [Serializable]
    public class LogCommandMessages : IBytesFilter, ILogCommandMessages
    {
        /// <summary>Default name of the log file.</summary>
        public const string DefaultLogFile = "ClientBridgeNETLogs.txt";

        #region ILogCommandMessages Members
            /// <summary>
            /// Property accessor for the TextWriter for output
            /// </summary>
            public TextWriter Output { get; set; }
            /// <summary>
            /// Close the underlying TextWriter for output
            /// </summary>
            public void Close()
            {
                // Close can be called more than once. The second call finds Output null and does
                // nothing.
                if (Output != null)
                {
                    Output.WriteLine("END.");
                    Output.Write("-------------------------------------------------------------");
                    Output.Close();
                    Output = null;
                }
            }
        #endregion

        #region IDisposable Members
            /// <summary>
            /// Dispose of the LogCommandMessage class, reclaim any allocated resources.
            /// </summary>
            /// <remarks>
            /// This method will call the virtual Dipose(boolean) method to perform the actual
            /// work, after it is called it will call GC.SuppressFinallize to prevent the GC
            /// from calling the destructor.
            /// </remarks>
            public void Dispose()
            {
                Dispose( true );
                GC.SuppressFinalize( this );
            }

            /// <summary>
            /// Virtual dispose method to dispose of managed and unamanged objects.
            /// </summary>
            /// <param name="disposing">
            /// True if disposing, False if not initiated Dispose method.
            /// </param>
            protected virtual void Dispose( bool disposing )
            {
                // Dispose can be called more than once and only closes the output the first time.
                if ( m_Disposed )
                    return;

                if ( disposing )
                {
                    //
                    // This is where other Disposable object are freed.  In this case
                    // the output writer.
                    //
                    Close();
                }

                m_Disposed = true;
            }			
		#endregion

        #region IBytesFilter Members

        /// <summary>
        /// Write a byte array to the filter with no expected response.
        /// </summary>
        /// <param name="message">Byte array containing command.</param>
        public void WriteMessage(byte[] message)
        {
            // A null message is rejected here, so the "Null value written." branch below never
            // runs.
            if (message == null)
            {
                throw new ArgumentNullException("message");
            }

                if (Output != null)
                {
                    // DateTime.ToString uses the current culture, so the timestamp format depends
                    // on the machine.
                    Output.Write("{0}: W->|", DateTime.Now.ToString());
                    if (message != null && message.Length >= 8)
                    {
                        // The first 8 bytes are shown as two Int32 values in machine byte order,
                        // and the remaining bytes follow one by one in hex.
                        Output.Write("0x{0:X2},0x{1:X2}-", BitConverter.ToInt32(message, 0), BitConverter.ToInt32(message, 4));
                        for (int i = 8; i < message.Length; i++)
                            Output.Write("0x{0:X2} ",message[i]);
                        Output.WriteLine();
                    }
                    else if (message == null)
                    {
                        Output.WriteLine("{0}", "Null value written.");
                    }
                    else
                    {
                        for (int i = 0; i < message.Length; i++)
                            Output.Write("0x{0:X2} ", message[i]);
                        Output.WriteLine();
                    }
                }

                //Forward the mesage to the network layer to handle the acutal 
                //question-response pair.
                if (m_NextFilter != null)
                {
                    m_NextFilter.WriteMessage(message);
                }
        }

        /// <summary>
        /// Read a response from the LXI device.
        /// </summary>
        /// <returns>
        /// Raw bytes of the response.
        /// </returns>
        public byte[] ReadResponse()
        {
                //Ask the underlying layer for a response.
                byte[] response = m_NextFilter.ReadResponse();

                // Unlike WriteMessage, this does not check m_NextFilter. Without a next filter, it
                // throws NullReferenceException.
                if (Output != null)
                {
                    Output.Write("{0}: R<-|", DateTime.Now.ToString());
                    if (response != null && response.Length >= 8)
                    {
                        Output.Write("0x{0:X2},0x{1:X2}-", BitConverter.ToInt32(response, 0), BitConverter.ToInt32(response, 4));
                        for (int i = 8; i < response.Length; i++)
                            Output.Write("0x{0:X2} ", response[i]);
                        Output.WriteLine();
                    }
                    else if (response == null)
                    {
                        Output.WriteLine("{0}", "Null value received.");
                    }
                    else
                    {
                        for (int i = 0; i < response.Length; i++)
                           Output.Write("0x{0:X2} ",response[i]);
                        Output.WriteLine();
                    }
                }

                //Return the respones to the layer above us.
                return response;
        }

        /// <summary>
        /// Read an extended response from the LXI device, used for fast repsonse devices.
        /// </summary>
        /// <returns>
        /// Raw bytes of the response.
        /// </returns>
        public byte[] ReadResponseEx()
        {
                //Ask the underlying layer for a response.
                byte[] response = m_NextFilter.ReadResponseEx();

                if (Output != null)
                {
                    Output.Write("{0}: R<-|", DateTime.Now.ToString());
                    if (response != null && response.Length >= 8)
                    {
                        Output.Write("0x{0:X2},0x{1:X2}-", BitConverter.ToInt32(response, 0), BitConverter.ToInt32(response, 4));
                        for (int i = 8; i < response.Length; i++)
                            Output.Write("0x{0:X2} ", response[i]);
                        Output.WriteLine();
                    }
                    else if (response == null)
                    {
                        Output.WriteLine("{0}", "Null value received.");
                    }
                    else
                    {
                        for (int i = 0; i < response.Length; i++)
                            Output.Write("0x{0:X2} ", response[i]);
                        Output.WriteLine();
                    }
                }

                //Return the respones to the layer above us.
                return response;
        }

        #endregion

        #region IFilter interface members
            /// <summary>
            /// Property accessor for the Next Filter in terms of the physical layer.
            /// </summary>
            public IFilter NextFilter
            {
                get { return m_NextFilter;  }
                set 
                {
                    if (value == null)
                    {
                        throw new ArgumentNullException("value");
                    }

                    // Only byte-level filters are accepted below this one. A filter of any other
                    // kind throws with the wanted interface name filled into the message.
                    IBytesFilter bytesFilter = value as IBytesFilter;
                    if (bytesFilter == null)
                    {
                        throw new InvalidCastException(string.Format(CultureInfo.InvariantCulture, Properties.Resources.ResEmIncorrectObjectType, "IBytesFilter"));
                    }
                    m_NextFilter = bytesFilter;
                }
            }

            /// <summary>
            /// Property accessor for the Previous Filter in terms of the application
            /// layer.
            /// </summary>
            public IFilter PreviousFilter
            {
                get { return m_PreviousFilter;  }
                set
                {
                    if (value == null)
                    {
                        throw new ArgumentNullException("value");
                    }

                    // Only object-level filters are accepted above this one.
                    IObjectsFilter objectsFilter = value as IObjectsFilter;
                    if (objectsFilter == null)
                    {
                        throw new InvalidCastException(string.Format(CultureInfo.InvariantCulture, Properties.Resources.ResEmIncorrectObjectType, "IObjectsFilter"));
                    }
                    m_PreviousFilter = objectsFilter;
                }
            }
        #endregion
        #region construction and destruction
        /// <summary>
        /// Create an instance of a LogCommandMessages.
        /// </summary>
        public LogCommandMessages()
        {
            m_Disposed = false;
        }
        /// <summary>
        /// Create an instance of a LogCommandMessages with a filename.
        /// </summary>
        public LogCommandMessages(string logFileName = DefaultLogFile)
			: this(new StreamWriter(logFileName,false))
        {
        }
        /// <summary>
        /// Create an instance of LogCommandMessages with a TextWriter object to load to.
        /// </summary>
        /// <param name="output">The textwriter to output to</param>
        public LogCommandMessages(System.IO.TextWriter output)
            : this()
        {
            if (output == null)
            {
                throw new ArgumentNullException("output");
            }

            Output = output;
            // The header is flushed right away, so the file shows the log has started even if the
            // process ends before Close.
            Output.WriteLine("-------------------------------------------------------------");
            Output.WriteLine("           PI LOG MESSAGES BASED ON COMMUNICATION            ");
            Output.WriteLine("-------------------------------------------------------------");
            Output.WriteLine("BEGIN:");
            Output.Flush();
        }
        #endregion

        #region Private members
            private bool            m_Disposed;
            private IBytesFilter    m_NextFilter;
            private IObjectsFilter  m_PreviousFilter;
        #endregion
    }
}
