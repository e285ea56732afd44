using System;
using System.Net;
using System.Net.Sockets;
using System.Text;

namespace Socket_Class
{
	/// <summary>
	/// A TCP connection carrying the board's framed packets: "A&amp;DT", total length, message number,
	/// command, sub command, data, "TD&amp;A" (integers little endian). A reply starts with the same
	/// three header words and is read whole by Receive.
	/// </summary>
	public class PacketSocket
	{
		#region Members
		private Socket m_Socket;
		#endregion

		/// <summary>
		/// Connects to the board; throws a SocketException when nothing listens there.
		/// </summary>
		public PacketSocket(string Server, int Port, int SendTimeOutMs, int RecieveTimeOutMs)
		{
			m_Socket = new Socket(AddressFamily.InterNetwork, SocketType.Stream, ProtocolType.Tcp);
			m_Socket.SendTimeout = SendTimeOutMs;
			m_Socket.ReceiveTimeout = RecieveTimeOutMs;
			m_Socket.Connect(new IPEndPoint(IPAddress.Parse(Server), Port));
		}

		/// <summary>
		/// The connected socket, for its timeouts and buffer sizes.
		/// </summary>
		public Socket Socket
		{
			get { return m_Socket; }
		}

		public void Send(int MessageNumber, int Cmd, int SubCmd, byte[] pData, int DataLen)
		{
			byte[] Packet = new byte[20 + DataLen + 4];
			Array.Copy(Encoding.ASCII.GetBytes("A&DT"), 0, Packet, 0, 4);
			Array.Copy(BitConverter.GetBytes(Packet.Length), 0, Packet, 4, 4);
			Array.Copy(BitConverter.GetBytes(MessageNumber), 0, Packet, 8, 4);
			Array.Copy(BitConverter.GetBytes(Cmd), 0, Packet, 12, 4);
			Array.Copy(BitConverter.GetBytes(SubCmd), 0, Packet, 16, 4);
			if (DataLen > 0)
			{
				Array.Copy(pData, 0, Packet, 20, DataLen);
			}
			Array.Copy(Encoding.ASCII.GetBytes("TD&A"), 0, Packet, 20 + DataLen, 4);
			m_Socket.Send(Packet);
		}

		/// <summary>
		/// Reads one whole reply packet into Buffer and returns its length; a reply longer than the
		/// buffer, or a closed connection, throws.
		/// </summary>
		public int Receive(byte[] Buffer)
		{
			Fill(Buffer, 0, 8);
			int Length = BitConverter.ToInt32(Buffer, 4);
			if (Length < 8 || Length > Buffer.Length)
			{
				throw new SocketException((int)SocketError.MessageSize);
			}
			Fill(Buffer, 8, Length - 8);
			return Length;
		}

		public void Close()
		{
			m_Socket.Close();
		}

		private void Fill(byte[] Buffer, int Offset, int Count)
		{
			while (Count > 0)
			{
				int Read = m_Socket.Receive(Buffer, Offset, Count, SocketFlags.None);
				if (Read == 0)
				{
					throw new SocketException((int)SocketError.ConnectionReset);
				}
				Offset += Read;
				Count -= Read;
			}
		}
	}
}
