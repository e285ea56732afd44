/*
 * Talks to a device over UDP using a framed command protocol and reports progress and failures to
 * a ProductionTestForm. Connect creates an unconnected datagram socket aimed at one endpoint and
 * records default send and receive timeouts. The SendCommand overloads frame a command, a
 * sub-command and an optional payload and send them to that endpoint. The RecieveCommandResponse
 * overloads read one datagram into a 400-byte buffer. The SendCommandAndWaitForReply overloads
 * chain a send and a receive, and the timeout variants override the socket timeouts and then
 * restore the recorded defaults, so Connect must run before any send or receive. Ping and
 * FlushARPCache run shell commands through cmd and echo their output to the form.
 */
using System;
using System.Text;
using System.Windows.Forms;
using System.Net;
using System.Net.Sockets;
using NationalInstruments.NI4882;
using System.Diagnostics;
using System.Text.RegularExpressions;
using System.Text.RegularExpressions;
using ProductionTestControlsLib;


namespace QuadaLio
{
    public class PhoenixDevice : IDeviceInterface
    {
        /// <summary>
        /// Incremented before every send and written into each packet, so the first packet after
        /// construction carries 1.
        /// </summary>
        int LastMessageNumber;
        ProductionTestForm MyParent;
        /// <summary>
        /// Target of every SendTo and starting endpoint of every ReceiveFrom; set by ConnectSocket.
        /// </summary>
        IPEndPoint PhoenixIpe;
        Socket TheSocket;
        /// <summary>
        /// Timeouts recorded at connect time; the per-call timeout overloads restore these after
        /// overriding the socket options.
        /// </summary>
        int DefaultSendTimeOutMs;
        int DefaultReceiveTimeOutMs;

        bool bConnected = false;

        /// <summary>
        /// When true, receive failures are not reported; send failures and command failures are
        /// still reported.
        /// </summary>
        bool _bQuiet = false;
        public bool Quiet
        {
            get
            {
                return _bQuiet;
            }
            set
            {
                _bQuiet = value;
            }
        }

#region COMMON_ROUTINES
        /// <summary>
        /// Creates a UDP datagram socket without binding or connecting it. If IPAddress.Parse
        /// throws on a malformed address, no socket is created and PhoenixIpe and the default
        /// timeouts keep their old values.
        /// </summary>
        private Socket ConnectSocket(string Server, int Port, int SendTimeOutMs, int RecieveTimeOutMs)
        {
            IPAddress ipAddress = IPAddress.Parse(Server);
            PhoenixIpe = new IPEndPoint(ipAddress, Port);

            Socket s = new Socket(PhoenixIpe.AddressFamily, SocketType.Dgram, ProtocolType.Udp);
            s.SetSocketOption(SocketOptionLevel.Socket, SocketOptionName.SendTimeout, SendTimeOutMs);
            s.SetSocketOption(SocketOptionLevel.Socket, SocketOptionName.ReceiveTimeout, RecieveTimeOutMs);

            DefaultSendTimeOutMs = SendTimeOutMs;
            DefaultReceiveTimeOutMs = RecieveTimeOutMs;

            return s;
        }

        public PhoenixDevice(ProductionTestForm Parent)
        {
            MyParent = Parent;
        }

        /// <summary>
        /// Returns false and keeps the existing socket if already connected. UDP is connectionless,
        /// so true says nothing about whether the device is reachable. An exception from
        /// ConnectSocket propagates and leaves bConnected false.
        /// </summary>
        public bool Connect(string Server, int Port, int SendTimeOutMs, int RecieveTimeOutMs)
        {
            if (!bConnected)
            {
                TheSocket = ConnectSocket(Server, Port, SendTimeOutMs, RecieveTimeOutMs);
                bConnected = true;
                return true;
            }
            return false;
        }

        /// <summary>
        /// The flag stops a second close. If Close throws, the warning is reported and bConnected
        /// stays true.
        /// </summary>
        public void Disconnect()
        {
            try
            {
                if (bConnected)
                {
                    TheSocket.Close();
                    bConnected = false;
                }
            }
            catch (Exception e)
            {
                UpdateProgress("Socket Close failed: " + e.Message, e_OUTPUT_HIGHLIGHT_LEVEL.WARNING);
            }
        }

        public bool IsConnected
        {
            get
            {
                return bConnected;
            }
        }

        public bool FlushARPCache(bool update = true)
        {
            return ExecuteCommandSynchronously("netsh interface ip delete arpcache", update);
        }

        public bool Ping(string IpAddress)
        {
            // The address is pasted into a cmd command line, so only letters, digits, dots, colons
            // and hyphens are allowed. Null or anything else is rejected before a process starts.
            if (IpAddress == null || !Regex.IsMatch(IpAddress, @"^[A-Za-z0-9.:\-]+$"))
            {
                UpdateProgress("Ping refused: invalid address", e_OUTPUT_HIGHLIGHT_LEVEL.WARNING);
                return false;
            }

            string command = "ping " + IpAddress;

            return ExecuteCommandSynchronously(command);
        }

        /// <summary>
        /// Runs the text through cmd /c with stdout redirected and no window. ReadToEnd blocks
        /// until the command closes its output, so a long ping holds the calling thread. Returns
        /// true whenever starting and reading succeed, whatever the command's own exit code, and
        /// false only when an exception is caught and reported.
        /// </summary>
        bool ExecuteCommandSynchronously(object command, bool update = true)
        {

            try
            {
                ProcessStartInfo procStartInfo = new ProcessStartInfo("cmd", "/c " + command);

                procStartInfo.RedirectStandardOutput = true;
                procStartInfo.UseShellExecute = false;
                procStartInfo.CreateNoWindow = true;

                Process proc = new Process();

                proc.StartInfo = procStartInfo;
                proc.Start();


                string result = proc.StandardOutput.ReadToEnd();

                if (update)
                {
                    UpdateProgress(string.Format("Execute command {0} on {1} at {2}", command.ToString(), DateTime.Now.ToLongDateString(), DateTime.Now.ToLongTimeString()), e_OUTPUT_HIGHLIGHT_LEVEL.INFORMATIONAL);
                    // Splitting on CR and LF separately leaves an empty entry between each CR/LF
                    // pair; the length check below drops those.
                    string[] strReplyLines = result.Split(new char[] { '\r', '\n' });
                    {
                        foreach (string line in strReplyLines)
                        {
                            if (line.Length > 0)
                            {
                                UpdateProgress(line, e_OUTPUT_HIGHLIGHT_LEVEL.INFORMATIONAL);
                            }
                        }
                    }
                }

                return true;
            }
            catch (Exception ex)
            {
                UpdateProgress(string.Format("Execute command {0} returned exception {1} on {2} at {3}", command.ToString(), ex.ToString(), DateTime.Now.ToLongDateString(), DateTime.Now.ToLongTimeString()), e_OUTPUT_HIGHLIGHT_LEVEL.WARNING);
                return false;
            }
        }

        /// <summary>
        /// These overloads forward to the parent form; -1 is passed as the percent when none is
        /// given.
        /// </summary>
        private void UpdateProgress(string strProgress, string strStatus, int PercentProgress, e_OUTPUT_HIGHLIGHT_LEVEL Level)
        {
            MyParent.ReportProgressItem(strProgress, strStatus, "", "", "", PercentProgress, Level, null);
        }

        private void UpdateProgress(string strProgress, string strStatus, e_OUTPUT_HIGHLIGHT_LEVEL Level)
        {
            MyParent.ReportProgressItem(strProgress, strStatus, "", "", "", -1, Level, null);
        }

        private void UpdateProgress(string strProgress, e_OUTPUT_HIGHLIGHT_LEVEL Level)
        {
            MyParent.ReportProgressItem(strProgress, "", "", "", "", -1, Level, null);
        }
        /// <summary>
        /// ASCII encoding writes one byte per character and maps any non-ASCII character to '?'.
        /// </summary>
        public static byte[] StrToByteArray(string str)
        {
            System.Text.ASCIIEncoding encoding = new System.Text.ASCIIEncoding();
            return encoding.GetBytes(str);
        }

#endregion

#region SOCKET_COMMAND_TEST_ROUTINES

        public byte[] SendCommandAndWaitForReply(int Cmd, int SubCmd)
        {
            return SendCommandAndWaitForReply(Cmd, SubCmd, (byte[])null, 0);
        }
        public byte[] SendCommandAndWaitForReply(int Cmd, int SubCmd, out int BytesReceived)
        {
            return SendCommandAndWaitForReply(Cmd, SubCmd, null, 0, out BytesReceived);
        }
        public byte[] SendCommandAndWaitForReply(int Cmd, int SubCmd, int TimeOutMs)
        {
            return SendCommandAndWaitForReply(Cmd, SubCmd, null, 0, TimeOutMs);
        }
        /// <summary>
        /// Overrides both socket timeouts for this one exchange, then restores the defaults from
        /// ConnectSocket. Send and receive errors are caught inside, so the restore lines still run
        /// on those failures.
        /// </summary>
        public byte[] SendCommandAndWaitForReply(int Cmd, int SubCmd, byte[] pData, int DataLen, int TimeOutMs)
        {
            TheSocket.SetSocketOption(SocketOptionLevel.Socket, SocketOptionName.SendTimeout, TimeOutMs);
            TheSocket.SetSocketOption(SocketOptionLevel.Socket, SocketOptionName.ReceiveTimeout, TimeOutMs);

            byte[] RetVal = SendCommandAndWaitForReply(Cmd, SubCmd, pData, DataLen);

            TheSocket.SetSocketOption(SocketOptionLevel.Socket, SocketOptionName.SendTimeout, DefaultSendTimeOutMs);
            TheSocket.SetSocketOption(SocketOptionLevel.Socket, SocketOptionName.ReceiveTimeout, DefaultReceiveTimeOutMs);

            return RetVal;
        }

        /// <summary>
        /// The length sent is the encoded byte count; iDataLen is not used.
        /// </summary>
        public byte[] SendCommandAndWaitForReply(int Cmd, int SubCmd, string strData, int iDataLen)
        {
            byte[] pData = StrToByteArray(strData);

            return SendCommandAndWaitForReply(Cmd, SubCmd, pData, pData.Length);
        }

        /// <summary>
        /// Returns a new 400-byte buffer that holds the reply, or all zeros when the send or
        /// receive fails. The out BytesReceived overload below reports the byte count.
        /// </summary>
        public byte[] SendCommandAndWaitForReply(int Cmd, int SubCmd, byte[] pData, int DataLen)
        {
            byte[] RcvReply = new byte[400];

            if (SendCommand(Cmd, SubCmd, pData, DataLen))
            {
                Int32 BytesReceived;
                RecieveCommandResponse(ref RcvReply, out BytesReceived);
            }

            return RcvReply;
        }

        /// <summary>
        /// BytesReceived is 0 when the send fails and also when the receive fails, because
        /// RecieveCommandResponse sets it to 0 first.
        /// </summary>
        public byte[] SendCommandAndWaitForReply(int Cmd, int SubCmd, byte[] pData, int DataLen, out int BytesReceived)
        {
            byte[] RcvReply = new byte[400];

            if (SendCommand(Cmd, SubCmd, pData, DataLen))
            {
                RecieveCommandResponse(ref RcvReply, out BytesReceived);
            }
            else
            {
                BytesReceived = 0;
            }

            return RcvReply;
        }

        /// <summary>
        /// Reads one datagram into the caller's buffer, blocking up to the current receive timeout.
        /// ReceiveFrom writes the sender into the local endpoint variable, so PhoenixIpe is left
        /// unchanged.
        /// </summary>
        public void RecieveCommandResponse(ref byte[] RcvReply, out int BytesReceived)
        {
            BytesReceived = 0;
            try
            {
                EndPoint rxendpoint = (EndPoint)PhoenixIpe;
                BytesReceived = TheSocket.ReceiveFrom(RcvReply, ref rxendpoint);
            }
            catch (Exception e)
            {
                if (!Quiet)
                {
                    UpdateProgress("Socket RecieveFrom failed: " + e.Message, e_OUTPUT_HIGHLIGHT_LEVEL.WARNING);
                }
            }
        }

        /// <summary>
        /// Polls until a reply with a nonzero first byte arrives or TimeOutMs has passed, so a
        /// reply that starts with a zero byte counts as nothing. Each poll can block for the
        /// socket's receive timeout, so the total wait can exceed TimeOutMs by up to one receive
        /// timeout.
        /// </summary>
        public byte[] RecieveCommandResponse(int TimeOutMs)
        {
            byte[] RcvReply;
            
            long dStartTimeTicks = DateTime.Now.Ticks;
            long dNowTicks;
            
            // wait a maximum of TimeOutMs milliseconds to see if we get something
            while (true)
            {
                RcvReply = RecieveCommandResponse(false);
                
                // if we got something get out
                if (RcvReply[0] != 0)
                {
                    break;
                }

                // see if we timed out
                dNowTicks = DateTime.Now.Ticks - dStartTimeTicks;

                // Ticks are 100 ns, so dividing by 10000 gives milliseconds: 25,000,000 elapsed
                // ticks is 2500 ms, which ends a 2000 ms wait.
                if ((dNowTicks / 10000) >= TimeOutMs)
                {
                    break;
                }
            }

            return RcvReply;
        }

        /// <summary>
        /// Does one receive into a new buffer and discards the byte count. On failure the buffer
        /// stays all zeros, which is how the polling loop above detects no reply. bAnnoy decides
        /// whether failures are logged, and the loop passes false.
        /// </summary>
        public byte[] RecieveCommandResponse(bool bAnnoy)
        {
            byte[] RcvReply = new byte[400];
            try
            {
                EndPoint rxendpoint = (EndPoint)PhoenixIpe;
                TheSocket.ReceiveFrom(RcvReply, ref rxendpoint);
            }
            catch (Exception e)
            {
                if (bAnnoy && !Quiet)
                {
                    UpdateProgress("Socket RecieveFrom failed: " + e.Message, e_OUTPUT_HIGHLIGHT_LEVEL.WARNING);
                }
            }

            return RcvReply;

        }

        public int SendCommandBufferMaxSize
        {
            get
            {
                // The 24 bytes are the fixed framing: a 20-byte header plus the 4-byte end marker.
                return TheSocket.SendBufferSize - 24;
            }
        }

        /// <summary>
        /// Frame layout, with integers in BitConverter's host byte order: start marker at 0, total
        /// length at 4, message number at 8, Cmd at 12, SubCmd at 16, payload from 20, then the end
        /// marker. With DataLen 8, PacketLen is 32 and the end marker sits at offset 28. DataLen
        /// must not exceed pData's length, and pData may be null only when DataLen is 0.
        /// </summary>
        public bool SendCommand(int Cmd, int SubCmd, byte[] pData, int DataLen)
        {

            int PacketLen = 20 + DataLen + 4;
            byte[] pSendData = new byte[PacketLen];

            // Copy begin of packet identifier into buffer
            Array.Copy(StrToByteArray("A&DT"), 0, pSendData, 0, 4);

            // Copy Packet Length into buffer (whole packet, including begin and end identifiers)
            Array.Copy(BitConverter.GetBytes(PacketLen), 0, pSendData, 4, 4);

            // Copy sender's command mesage number into buffer
            LastMessageNumber++;
            Array.Copy(BitConverter.GetBytes(LastMessageNumber), 0, pSendData, 8, 4);

            // Copy command into buffer
            Array.Copy(BitConverter.GetBytes(Cmd), 0, pSendData, 12, 4);

            // Copy sub command into buffer
            Array.Copy(BitConverter.GetBytes(SubCmd), 0, pSendData, 16, 4);

            // Copy data if we have any
            if (DataLen > 0)
            {
                Array.Copy(pData, 0, pSendData, 20, DataLen);
            }

            // Copy end of packet identifier into the buffer
            Array.Copy(StrToByteArray("TD&A"), 0, pSendData, 20 + DataLen, 4);



            try
            {
                TheSocket.SendTo(pSendData, 0, pSendData.Length, SocketFlags.None, PhoenixIpe);
            }
            catch (Exception e)
            {
                UpdateProgress("Socket Send failed: " + e.Message, e_OUTPUT_HIGHLIGHT_LEVEL.WARNING);
                return false;
            }

            return true;
        }

        /// <summary>
        /// Only the send timeout is overridden here; the receive timeout is untouched.
        /// </summary>
        public bool SendCommand(int Cmd, int SubCmd, byte[] pData, int DataLen, int TimeOutMs)
        {
            TheSocket.SetSocketOption(SocketOptionLevel.Socket, SocketOptionName.SendTimeout, TimeOutMs);
            bool rslt = SendCommand(Cmd, SubCmd, pData, DataLen);
            TheSocket.SetSocketOption(SocketOptionLevel.Socket, SocketOptionName.SendTimeout, DefaultSendTimeOutMs);

            return rslt;
        }

        public bool SendCommand(int Cmd, int SubCmd)
        {
            return SendCommand(Cmd, SubCmd, null, 0);
        }

#endregion
    }

}
