using System;
using System.IO;
using System.Web.Services.Protocols;
using System.Windows.Forms;

namespace melremex.navrepo.webmodel
{
    /// <summary>
    /// Copies the whole SOAP response into memory before deserialization, reporting progress to the
    /// calling client's progress bar while it reads.
    /// </summary>
    public class ProgressExtension : SoapExtension
    {
        Stream m_oldStream = null;
        Stream m_newStream = null;
        byte[] m_bufferIn = null;
        ProgressBar m_Progress;
        int m_readSize;
        UpdateDelegate m_progressDelegate;
        bool m_isAfterSerialization = false;

        public override void ProcessMessage(SoapMessage message)
        {
            switch (message.Stage)
            {
                case SoapMessageStage.AfterSerialize:
                    m_isAfterSerialization = true;
                    break;
                case SoapMessageStage.BeforeDeserialize:
                    // get the Progress/ProgressDelegate from the client to tell the 
                    // user how far the reading has gotten.
                    SoapClientMessage soapClient = (SoapClientMessage)message;
                    // With any other client, m_Progress stays null and m_readSize stays 0, so the
                    // response is copied in whole-buffer reads with no progress calls.
                    if (soapClient.Client is WebModelerExt)
                    {
                        WebModelerExt client = (WebModelerExt)soapClient.Client;
                        m_Progress = client.Progress;
                        // Reads about one percent of the expected size per step, e.g. 500000 gives
                        // 5000 bytes. A TransferSize under 100 gives 0.
                        m_readSize = client.TransferSize / 100;
                        m_progressDelegate = client.ProgressDelegate;
                    }
                    // start reading the message into our sneaky little memory stream
                    while (true)
                    {
                        try
                        {
                            // A read is never larger than the buffer, and a size under 1 reads a whole buffer.
                            int size = m_oldStream.Read(m_bufferIn, 0, m_readSize > 0 ? Math.Min(m_readSize, m_bufferIn.Length) : m_bufferIn.Length);
                            // Declared inside the loop, so each Invoke passes 1.
                            int progress = 0;
                            if (size == 0)
                            {
                                // done copying - on to deserialization
                                m_newStream.Seek(0, SeekOrigin.Begin);
                                break;
                            }
                            else
                            {
                                m_newStream.Write(m_bufferIn, 0, size);
                                // the next two lines does the big magic!
                                // tells the application how far we've got
                                progress++;
                                // Control.Invoke runs the delegate on the progress bar's UI thread
                                // and blocks this read until it returns.
                                if (m_Progress != null)
                                    m_Progress.Invoke(m_progressDelegate, new object[] { progress });
                            }
                        }
                        catch
                        {
                            // A read error or timeout fails the call, so a part of the answer is never
                            // deserialized as if it were whole.
                            m_newStream.Seek(0, SeekOrigin.Begin);
                            throw;
                        }
                    }
                    break;
                default:
                    break;
            }
        }

        /// <summary>
        /// Called for both the request and the response. Only after AfterSerialize, when the
        /// request has been written, is the response stream swapped for the memory stream that
        /// BeforeDeserialize fills.
        /// </summary>
        public override Stream ChainStream(Stream stream)
        {
            if (m_isAfterSerialization)
            {
                m_oldStream = stream;
                m_newStream = new System.IO.MemoryStream();
                m_bufferIn = new byte[8192];
                return m_newStream;
            }
            else
            {
                return stream;
            }
        }

        public override object GetInitializer(Type serviceType)
        {
            return null;
        }

        public override object GetInitializer(LogicalMethodInfo methodInfo, SoapExtensionAttribute attribute)
        {
            return null;
        }

        /// <summary>
        /// Clears the flag so the request stream of a new call is passed through unchanged.
        /// </summary>
        public override void Initialize(object initializer)
        {
            m_isAfterSerialization = false;
        }

    }

}
