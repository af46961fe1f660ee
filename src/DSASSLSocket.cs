using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Net.Sockets;
using System.Net.Security;
using System.Security.Cryptography.X509Certificates;
using System.Reflection;
using System.Threading;

namespace Com.DocuSign.DSA
{
    public enum ARClientServerMessageType
    {
        // Supported message types for DSS v6.0. Client-server authentication.
        SSPI = 1,					// Attempt SSPI login
        RPC,						// Perform RPC operation
        USRPWD,						// Attempt User/Password login
        RETURN_PRINCIPAL,			// For testing purposes: return the principal name (authorized user)
        END_SESSION,				// I'm done and you can close my connection
        SSPI_WITH_ADMIN,			// Attempt SSPI login in Administration mode
        USRPWD_WITH_ADMIN,			// Attempt User/Password in Administration mode

        // from mobPKI.h
        GET_FILE,      // get a file from the server
        PUT_FILE,      // put a file on the server
        SAML,          // Attempt SAML login
        VALIDATE_OTP,
        

        // Pushstatus patch
        CLEAR_SESSION,
        MAX_MESSAGE = 100,				// File size can't be this big!
    }

    public class DSASSLSocket
    {
        public const int majorVersion = 1;
        public const int minorVersion = 2;

        public const int DefaultConnectTimeout = 10000;
        public const int DefaultSocketTimeout = 10000;

        static int m_TransId;

        SslStream m_SslStream;
        TcpClient m_Client;

        bool m_UseBuiltInSSL;

        string m_ProxyAddress;

        public bool ValidateServerCertificate(Object sender, X509Certificate certificate, X509Chain chain, SslPolicyErrors sslPolicyErrors)
        {
            // good to go.
            if(sslPolicyErrors == SslPolicyErrors.None)
            {
                return true;
            }

            // get status codes
            X509ChainStatus[] status = chain.ChainStatus;

            // more than one! very bad!
            if(status.Length > 1)
            {
                return false;
            }

            // one... sure, check it out.
            if(status.Length == 1 && status[0].Status != X509ChainStatusFlags.UntrustedRoot)
            {
                return false;
            }

            // check root
            X509Certificate2 root = chain.ChainElements[chain.ChainElements.Count - 1].Certificate;

            byte[] rootPub = root.PublicKey.EncodedKeyValue.RawData;
            byte[] truePub = encodedARPub;

            if(rootPub.Length != truePub.Length)
            {
                return false;
            }

            for(int i = 0; i < rootPub.Length; i++)
            {
                if(rootPub[i] != truePub[i])
                {
                    return false;
                }
            }

            return true;
        }

        // DER-encoded public key of the trusted root
        readonly byte[] encodedARPub = new byte[] 
                       { 0x00 /* placeholder: encoded root public key */
                       }; 

        int m_ProxyPort = 443;

        // Time to wait for a connection
        //
        int m_ConnectTimeout = 10000;

        // Set the Socket communication timeout (in milliseconds).
        //
        // The socket timeout applies to all socket reads and
        // writes.
        //
        // @param timeout  The socket timeout (in milliSeconds). A
        //                 zero value is interpreted as an infinite
        //                 timeout.
        //
        int m_SocketTimeout = 10000;

        public DSASSLSocket(bool useBuiltInSSL = false)
        {
            m_UseBuiltInSSL = true;   
        }

        public void Close()
        {
            if (m_UseBuiltInSSL)
            {
                if (m_SslStream != null)
                {
                    m_Client.Close();

                    m_SslStream.Close();
                    m_SslStream = null;
                }
            }
        }


		// Establish a client connection with an AR Server.
		//
        // param  machineName   The Server name to connect with.
        //
        public int Connect(string machineName)
        {
            if (m_UseBuiltInSSL)
            {
                // built in
                TcpClient tcpClient = new TcpClient();

                string connectServer = machineName;
                int connectPort = 443;

                // are we using a proxy?
                bool proxy = !String.IsNullOrEmpty(ProxyAddress);
                if (proxy)
                {
                    connectServer = ProxyAddress;
                    connectPort = ProxyPort;
                }
                // timeout

                IAsyncResult res = tcpClient.BeginConnect(connectServer, connectPort, null, null);
                res.AsyncWaitHandle.WaitOne(TimeSpan.FromMilliseconds(ConnectTimeout));

                if(!tcpClient.Connected)
                {
                    return (int)MobLocal.MOB_UNABLE_TO_CONNECT;
                }

                tcpClient.EndConnect(res);

                tcpClient.SendTimeout = m_SocketTimeout;
                tcpClient.ReceiveTimeout = m_SocketTimeout;

                NetworkStream stream = tcpClient.GetStream();

                if (proxy)
                {
                    // connect to target server
                    byte[] response = new byte[30000];

                    byte[] clienthello = System.Text.Encoding.UTF8.GetBytes(
                            string.Format("CONNECT {0}:443  HTTP/1.0\r\nUser-agent: Mozilla/4.0\r\n\r\n", machineName));

                    stream.Write(clienthello, 0, clienthello.Length);
                    stream.Flush();
                    int readcount = stream.Read(response, 0, response.Length);

                    // could also look at response - e.g., a "200 Connection established" header should be present
                    System.Text.Encoding.UTF8.GetString(response, 0, readcount);
                }

                m_Client = tcpClient;
                m_SslStream = new SslStream(stream, true, ValidateServerCertificate, null);
                try
                {
                    m_SslStream.AuthenticateAsClient("cosign", null, System.Security.Authentication.SslProtocols.Tls12, false);
                }
                catch (Exception ex)
                {
                    // A server the proxy cannot reach, or one that fails the handshake, is a
                    // failed connect, so the caller can try the next server.
                    LOG(LogEventType.Error, "Unable to establish a secure connection: ", ex.Message);
                    Close();
                    return (int)MobLocal.MOB_UNABLE_TO_CONNECT;
                }

                return 0;
            }

            Thread thread = new Thread(InnerConnect);

            ThreadParams tparams = new ThreadParams();
            tparams.machineName = machineName;

            thread.Start(tparams);

            bool done = thread.Join(m_ConnectTimeout);

            if (done)
            {
                if(tparams.ok)
                {
                    return 0;
                }
                else
                {
                    return (int)MobLocal.MOB_UNABLE_TO_CONNECT;
                }
            }
            else
            {
                return (int)MobLocal.MOB_UNABLE_TO_CONNECT;
            }
        }


        class ThreadParams
        {
            internal string machineName;
            internal bool ok;
        }

        void InnerConnect(Object obj)
        {
            ThreadParams tparams = obj as ThreadParams;

            if (Connected)
            {
                LOG(LogEventType.Error, "Unable to connect a socket that is already connected");
                tparams.ok = false;
                return;
            }

            if (m_UseBuiltInSSL)
            {
                TcpClient tcpClient = new TcpClient(tparams.machineName, 443);

                tcpClient.SendTimeout = m_SocketTimeout;
                tcpClient.ReceiveTimeout = m_SocketTimeout;

                m_SslStream = new SslStream(tcpClient.GetStream(), true, ValidateServerCertificate, null);

                m_SslStream.AuthenticateAsClient("cosign", null, System.Security.Authentication.SslProtocols.Tls12, false);


                m_Client = tcpClient;
            }
            else
            {
                LOG(LogEventType.Error, "Unable to establish a secure connection");
                tparams.ok = false;
                return;
            }


            tparams.ok = true;
        }

        // Send a message to the server.
        //
        // @param msg The message to send.
        // @param len Number of bytes of msg to send.
        // @return |true| if the message could be sent sucessfuly, |false| otherwise.
        //

        public bool Write(byte[] msg, int len)
        {
            if (m_UseBuiltInSSL)
            {
                if (m_SslStream == null)
                {
                    return false;
                }

                m_SslStream.Write(msg, 0, len);
                m_SslStream.Flush();
 
            }

            return true;
        }



		// Write a 4-byte integer in big-endian order
        static void WriteBigEndian(byte[] buf, int p, int value) 
        {
			buf[p+3] = (byte)(value         & 0xFF);
			buf[p+2] = (byte)((value >> 8)  & 0xFF);
			buf[p+1] = (byte)((value >> 16) & 0xFF);
			buf[p+0] = (byte)((value >> 24) & 0xFF);
        }



		// Write a standard AR style header
        //
        // @param header       Buffer to hold the resulting header.
        // @param len          Length of the message remaining.
        // @param answerType   What type of answer was expected.
        // @param type         What type of message this is.
        //
        public void WriteHeader(byte[] header, int len, int answerType, ARClientServerMessageType type)
        {
            header[0] = (byte)type; 

            WriteBigEndian(header, 4, len);
            WriteBigEndian(header, 8, 1);
            WriteBigEndian(header, 12, 2);
            WriteBigEndian(header, 16, m_TransId); m_TransId = m_TransId+1;
            WriteBigEndian(header, 20, 0);
            WriteBigEndian(header, 24, answerType);
            WriteBigEndian(header, 28, 0);
            WriteBigEndian(header, 32, 0);
            WriteBigEndian(header, 36, 0);

        }

        // Read up to maxCount bytes of data from the encrypted
        // communication channel.
        //
        // @param buffer   Buffer to read the data into.
        // @param maxCount Maximum number of bytes to read.
        // @param p        Offset in buffer to start writing at.
        //
        // @return The actual number of bytes read, or -1 when not connected.
        //
        public int Read(byte[] buffer, int maxCount, int p = 0)
        {
            if (m_UseBuiltInSSL)
            {
                if (m_SslStream == null)
                {
                    return -1;
                }

                int count = -1;
                int bufferPos = 0;

                do
                {
                    count = m_SslStream.Read(buffer, p, maxCount - bufferPos);

                    bufferPos += count;
                    p += count;

                } while (count != 0 && bufferPos < maxCount);

                return bufferPos;

            }
            else
            {
                throw new NotSupportedException("Mentalis");
            }
        }

       

        // Send a message and receive the 'response' to the server.
        public bool Xmsg(byte[] inBuffer, int inLen, ref byte[] outBuffer, ARClientServerMessageType msgType)
        {
            WriteHeader(inBuffer, inLen, 0, msgType);

            // send
            Write(inBuffer, inLen);

            // response
      
            byte[] rspBuffer = new byte[8];


            // read 8-byte short header
            int nRead = Read(rspBuffer, 8);


            if (nRead < 8)
            {
                throw new Exception("Unable to read first 8 bytes of response");
            }

            int msgLen = rspBuffer[7] + rspBuffer[6] * 256 + rspBuffer[5] * 256 * 256 + rspBuffer[4] * 256 * 256 * 256;

            outBuffer = new byte[msgLen];

            // copy first 8 bytes to output
            rspBuffer.CopyTo(outBuffer, 0);

           
            nRead += Read(outBuffer, msgLen - 8, 8);


            if (nRead < msgLen)
            {
                throw new Exception("Unable to read full length of response");
            }

            // Success!
            return true;
        
        }


        // Determine whether this connection is presently connected.
        //
        // @return |true| when this connection is connected, false otherwise.
        //
        public bool Connected
        {
            get
            {
                // Yuck...
                return !(m_SslStream == null);
            }
        }

        // Set the Socket communication timeout (in milliseconds).
        //
        // The socket timeout applies to all socket reads and
        // writes.
        //
        // @param timeout  The socket timeout (in milliSeconds). A
        //                 zero value is interpreted as an infinite
        //                 timeout.
        //
        public int SocketTimeout
        {
            get
            {
                return m_SocketTimeout;
            }

            set
            {
                m_SocketTimeout = value;
            }
        }

  
        public int ConnectTimeout
        {
            get
            {
                return m_ConnectTimeout;
            }

            set
            {
                m_ConnectTimeout = value;
            }
        }

        public string ProxyAddress
        {
            get
            {
                return m_ProxyAddress;
            }

            set
            {
                m_ProxyAddress = value;
            }
        }

        public int ProxyPort
        {
            get
            {
                return m_ProxyPort;
            }

            set
            {
                m_ProxyPort = value;
            }
        }


        #region Log
        void LOG(LogEventType et, params object[] args)
        {
            Com.DocuSign.DSA.StdLog.SL.Write(Assembly.GetCallingAssembly(), et, args);
        }
        #endregion

    }
}
