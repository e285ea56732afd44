// Stands in for the boards QuadaLio tests, on this machine only: Phoenix over UDP, Falcon (same
// framed commands over TCP) and Ankaa (its own calibration header over TCP) on one port of
// 127.0.0.1, plus the rexec service the Ankaa connection starts its application through.
using System;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;

namespace BoardStandIn
{
	public static class Program
	{
		/// <summary>
		/// BoardStandIn [--port 5001] [--falcon] [--input FILE] [--rexec-port 512]
		/// </summary>
		public static void Main(string[] args)
		{
			int Port = 5001, RexecPort = 512;
			bool Falcon = false;
			string Input = Path.Combine(Path.GetTempPath(), "ni4882-standin-output.txt");
			for (int i = 0; i < args.Length; i++)
			{
				if (args[i] == "--port") Port = int.Parse(args[++i]);
				else if (args[i] == "--rexec-port") RexecPort = int.Parse(args[++i]);
				else if (args[i] == "--input") Input = args[++i];
				else if (args[i] == "--falcon") Falcon = true;
				else throw new ArgumentException("Unknown option " + args[i]);
			}
			BoardServer Server = new BoardServer(new Board(Falcon, Input), Port, RexecPort);
			Server.Start();
			Console.WriteLine("{0} board stand-in on 127.0.0.1:{1}, analog input from {2}", Falcon ? "Falcon" : "Phoenix", Port, Input);
			Thread.Sleep(Timeout.Infinite);
		}
	}

	/// <summary>
	/// Serves one board: UDP datagrams (unless it is a Falcon, which answers over TCP only) and TCP
	/// connections carrying framed commands or Ankaa calibration commands.
	/// </summary>
	public class BoardServer
	{
		#region Members
		private Board m_Board;
		private Ankaa m_Ankaa = new Ankaa();
		private UdpClient m_Udp;
		private TcpListener m_Tcp;
		private TcpListener m_Rexec;
		#endregion

		public BoardServer(Board TheBoard, int Port, int RexecPort)
		{
			m_Board = TheBoard;
			m_Udp = new UdpClient(new IPEndPoint(IPAddress.Loopback, Port));
			m_Tcp = new TcpListener(IPAddress.Loopback, Port);
			try
			{
				m_Rexec = RexecPort > 0 ? new TcpListener(IPAddress.Loopback, RexecPort) : null;
				if (m_Rexec != null) m_Rexec.Start();
			}
			catch (SocketException e)
			{
				Console.WriteLine("rexec service not started on port {0}: {1}", RexecPort, e.Message);
				m_Rexec = null;
			}
		}

		public Ankaa TheAnkaa { get { return m_Ankaa; } }

		public void Start()
		{
			m_Tcp.Start();
			Run(ServeUdp);
			Run(() => Accept(m_Tcp, ServeConnection));
			if (m_Rexec != null) Run(() => Accept(m_Rexec, ServeRexec));
		}

		private static void Run(ThreadStart Work)
		{
			new Thread(() => { try { Work(); } catch (Exception) { } }) { IsBackground = true }.Start();
		}

		private void ServeUdp()
		{
			while (true)
			{
				IPEndPoint From = null;
				byte[] Packet = m_Udp.Receive(ref From);
				if (!m_Board.Falcon)
					foreach (byte[] Reply in m_Board.Handle(Packet, Packet.Length))
						m_Udp.Send(Reply, Reply.Length, From);
			}
		}

		private static void Accept(TcpListener Listener, Action<NetworkStream> Serve)
		{
			while (true)
			{
				TcpClient Client = Listener.AcceptTcpClient();
				Run(() => { using (Client) Serve(Client.GetStream()); });
			}
		}

		/// <summary>
		/// A connection starting with "A&amp;DT" carries framed commands; any other carries Ankaa
		/// commands: command, data length, reply length, data. An Ankaa reply is 12 bytes: the
		/// number of analog outputs (0 when the command was refused), then two zero words.
		/// </summary>
		private void ServeConnection(NetworkStream Stream)
		{
			byte[] Head;
			while ((Head = Read(Stream, 12)) != null)
			{
				if (Encoding.ASCII.GetString(Head, 0, 4) == "A&DT")
				{
					int Length = BitConverter.ToInt32(Head, 4);
					byte[] Packet = new byte[Math.Max(Length, 12)];
					Head.CopyTo(Packet, 0);
					byte[] Rest = Read(Stream, Packet.Length - 12);
					if (Rest == null) return;
					Rest.CopyTo(Packet, 12);
					foreach (byte[] Reply in m_Board.Handle(Packet, Packet.Length))
						Stream.Write(Reply, 0, Reply.Length);
				}
				else
				{
					byte[] Data = Read(Stream, BitConverter.ToInt32(Head, 4));
					if (Data == null) return;
					byte[] Reply = new byte[12];
					Reply[0] = (byte)(m_Ankaa.Handle(BitConverter.ToUInt32(Head, 0), Data) ? Ankaa.OUTPUTS : 0);
					Stream.Write(Reply, 0, Reply.Length);
				}
			}
		}

		/// <summary>
		/// rexec: stderr port, user, password and command, each ending in a zero byte; a zero byte
		/// answers that the command was started.
		/// </summary>
		private void ServeRexec(NetworkStream Stream)
		{
			for (int Zeros = 0; Zeros < 4; )
			{
				int b = Stream.ReadByte();
				if (b < 0) return;
				if (b == 0) Zeros++;
			}
			Stream.WriteByte(0);
		}

		private static byte[] Read(NetworkStream Stream, int Count)
		{
			byte[] Buffer = new byte[Count];
			for (int Done = 0; Done < Count; )
			{
				int n = Stream.Read(Buffer, Done, Count - Done);
				if (n <= 0) return null;
				Done += n;
			}
			return Buffer;
		}
	}

	/// <summary>
	/// An Ankaa board's output calibration (commands numbered as QuadaLio's eANKAA_COMMANDS): drive
	/// the outputs to plus and minus full scale, take the expected range and the measured values,
	/// calculate a gain and offset per output, make them active and burn them to the EEPROM.
	/// </summary>
	public class Ankaa
	{
		public const int OUTPUTS = 16;
		private double m_Upper, m_Lower;
		private double[] m_Plus, m_Minus, m_Gain, m_Offset;
		private bool m_Calculated;
		public int OutputLevel;
		public double[] ActiveGain, ActiveOffset, EepromGain, EepromOffset;

		/// <summary>
		/// Carries out one command; false when it is refused (unknown, malformed or out of order).
		/// </summary>
		public bool Handle(uint Command, byte[] Data)
		{
			lock (this)
			{
				switch (Command)
				{
					case 0: OutputLevel = 0; m_Plus = m_Minus = null; m_Calculated = false; return true;
					case 1: OutputLevel = 1; return true;
					case 2: OutputLevel = -1; return true;
					case 4:
						if (Data.Length != OUTPUTS * 16) return false;
						m_Plus = new double[OUTPUTS];
						m_Minus = new double[OUTPUTS];
						for (int i = 0; i < OUTPUTS; i++)
						{
							m_Plus[i] = BitConverter.ToDouble(Data, i * 8);
							m_Minus[i] = BitConverter.ToDouble(Data, (OUTPUTS + i) * 8);
						}
						return true;
					case 5:
						if (Data.Length != 16) return false;
						m_Upper = BitConverter.ToDouble(Data, 0);
						m_Lower = BitConverter.ToDouble(Data, 8);
						return true;
					case 6:
						if (m_Plus == null || m_Upper == m_Lower) return false;
						m_Gain = new double[OUTPUTS];
						m_Offset = new double[OUTPUTS];
						for (int i = 0; i < OUTPUTS; i++)
						{
							if (m_Plus[i] == m_Minus[i]) return false;
							m_Gain[i] = (m_Upper - m_Lower) / (m_Plus[i] - m_Minus[i]);
							m_Offset[i] = m_Upper - m_Gain[i] * m_Plus[i];
						}
						m_Calculated = true;
						return true;
					case 8:
						if (!m_Calculated) return false;
						ActiveGain = m_Gain;
						ActiveOffset = m_Offset;
						return true;
					case 10:
						if (ActiveGain == null) return false;
						EepromGain = ActiveGain;
						EepromOffset = ActiveOffset;
						return true;
					default:
						return false;
				}
			}
		}
	}
}
