/*
 * Carries commands to a Falcon board over a PacketSocket that Connect opens and Disconnect closes;
 * a null socket means not connected. Each SendCommandAndWaitForReply overload ends in one that
 * sends a numbered command and, only if the send succeeded, reads one reply into a fresh 400-byte
 * buffer. Timeout overloads change the socket timeouts for one call, then restore the defaults
 * saved by Connect.
 */
using System;
using System.Net.Sockets;
using ProductionTestControlsLib;
using Socket_Class;

namespace QuadaLio
{
	/// <summary>
	/// A Falcon board: takes the same production test commands and framed replies as PhoenixDevice,
	/// over a TCP connection instead of UDP datagrams. Failed sends and receives are reported to the
	/// main window; a failed receive returns an all-zero buffer, as PhoenixDevice does.
	/// </summary>
	public class FalconDevice : IDeviceInterface
	{
		#region Members
		private ProductionTestForm MyParent;
		/// <summary>
		/// Null until Connect succeeds and again after Disconnect. IsConnected rests on this alone,
		/// so it stays true after failed sends or receives.
		/// </summary>
		private PacketSocket TheSocket;
		/// <summary>
		/// Pre-incremented on each send, so the first message after construction is numbered 1.
		/// Neither Disconnect nor Connect resets it.
		/// </summary>
		private int LastMessageNumber;
		private int DefaultSendTimeOutMs;
		private int DefaultReceiveTimeOutMs;
		#endregion

		public FalconDevice(ProductionTestForm Parent)
		{
			MyParent = Parent;
		}

		#region Connection
		public bool IsConnected
		{
			get { return TheSocket != null; }
		}

		public int SendCommandBufferMaxSize
		{
			// For example, a send buffer of 8192 bytes gives 8168.
			get { return TheSocket.Socket.SendBufferSize - 24; }
		}

		/// <summary>
		/// Opens the TCP connection; false when already connected or when no Falcon answers.
		/// </summary>
		public bool Connect(string Server, int Port, int SendTimeOutMs, int RecieveTimeOutMs)
		{
			// A second Connect keeps the existing socket and its timeouts.
			if (TheSocket != null)
			{
				return false;
			}
			try
			{
				// If this throws, TheSocket stays null and the default timeouts keep their old
				// values.
				TheSocket = new PacketSocket(Server, Port, SendTimeOutMs, RecieveTimeOutMs);
				DefaultSendTimeOutMs = SendTimeOutMs;
				DefaultReceiveTimeOutMs = RecieveTimeOutMs;
				return true;
			}
			catch (Exception e)
			{
				UpdateProgress("Falcon connect failed: " + e.Message);
				return false;
			}
		}

		public void Disconnect()
		{
			if (TheSocket != null)
			{
				TheSocket.Close();
				TheSocket = null;
			}
		}
		#endregion

		#region Commands
		public byte[] SendCommandAndWaitForReply(int Cmd, int SubCmd)
		{
			// The cast picks the byte[] overload, because a bare null would match the string
			// overload too.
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

		public byte[] SendCommandAndWaitForReply(int Cmd, int SubCmd, byte[] pData, int DataLen, int TimeOutMs)
		{
			SetTimeOuts(TimeOutMs, TimeOutMs);
			byte[] RetVal = SendCommandAndWaitForReply(Cmd, SubCmd, pData, DataLen);
			// Reached even when sending or receiving fails, since both catch their exceptions.
			SetTimeOuts(DefaultSendTimeOutMs, DefaultReceiveTimeOutMs);
			return RetVal;
		}

		public byte[] SendCommandAndWaitForReply(int Cmd, int SubCmd, string strData, int iDataLen)
		{
			// iDataLen is not used; the length sent is that of the converted array.
			byte[] pData = PhoenixDevice.StrToByteArray(strData);
			return SendCommandAndWaitForReply(Cmd, SubCmd, pData, pData.Length);
		}

		public byte[] SendCommandAndWaitForReply(int Cmd, int SubCmd, byte[] pData, int DataLen)
		{
			int BytesReceived;
			return SendCommandAndWaitForReply(Cmd, SubCmd, pData, DataLen, out BytesReceived);
		}

		public byte[] SendCommandAndWaitForReply(int Cmd, int SubCmd, byte[] pData, int DataLen, out int BytesReceived)
		{
			byte[] RcvReply = new byte[400];
			BytesReceived = 0;
			if (SendCommand(Cmd, SubCmd, pData, DataLen))
			{
				// If the send failed, no receive is tried, and the caller gets 400 zero bytes with
				// BytesReceived 0.
				RecieveCommandResponse(ref RcvReply, out BytesReceived);
			}
			return RcvReply;
		}

		public void RecieveCommandResponse(ref byte[] RcvReply, out int BytesReceived)
		{
			BytesReceived = 0;
			try
			{
				BytesReceived = TheSocket.Receive(RcvReply);
			}
			catch (Exception e)
			{
				// Clearing drops any partial data, so a failed receive looks like an all-zero
				// reply.
				Array.Clear(RcvReply, 0, RcvReply.Length);
				UpdateProgress("Falcon receive failed: " + e.Message);
			}
		}

		public byte[] RecieveCommandResponse(int TimeOutMs)
		{
			SetTimeOuts(DefaultSendTimeOutMs, TimeOutMs);
			byte[] RcvReply = RecieveCommandResponse(true);
			SetTimeOuts(DefaultSendTimeOutMs, DefaultReceiveTimeOutMs);
			return RcvReply;
		}

		public byte[] RecieveCommandResponse(bool bAnnoy)
		{
			byte[] RcvReply = new byte[400];
			int BytesReceived;
			RecieveCommandResponse(ref RcvReply, out BytesReceived);
			return RcvReply;
		}

		public bool SendCommand(int Cmd, int SubCmd, byte[] pData, int DataLen)
		{
			try
			{
				// The number is taken before Send, so a failed send still uses it up.
				TheSocket.Send(++LastMessageNumber, Cmd, SubCmd, pData, DataLen);
				return true;
			}
			catch (Exception e)
			{
				UpdateProgress("Falcon send failed: " + e.Message);
				return false;
			}
		}

		public bool SendCommand(int Cmd, int SubCmd, byte[] pData, int DataLen, int TimeOutMs)
		{
			SetTimeOuts(TimeOutMs, DefaultReceiveTimeOutMs);
			bool Sent = SendCommand(Cmd, SubCmd, pData, DataLen);
			SetTimeOuts(DefaultSendTimeOutMs, DefaultReceiveTimeOutMs);
			return Sent;
		}

		public bool SendCommand(int Cmd, int SubCmd)
		{
			return SendCommand(Cmd, SubCmd, null, 0);
		}
		#endregion

		private void SetTimeOuts(int SendTimeOutMs, int ReceiveTimeOutMs)
		{
			// Before Connect there is no socket, so nothing is set and the timeouts are not
			// stored.
			if (TheSocket != null)
			{
				TheSocket.Socket.SendTimeout = SendTimeOutMs;
				TheSocket.Socket.ReceiveTimeout = ReceiveTimeOutMs;
			}
		}

		private void UpdateProgress(string strProgress)
		{
			MyParent.ReportProgressItem(strProgress, string.Empty, string.Empty, string.Empty, string.Empty, -1, e_OUTPUT_HIGHLIGHT_LEVEL.WARNING, null);
		}
	}
}
