// Stands in for the boards QuadaLio tests: a Phoenix or Falcon board answering the production test
// commands (the UDP_PRODUCTION_TEST sub commands) in the reply layout ProductionTest parses, and
// keeping what is written to it (identity, DAC values, coefficients, comparator values, flash).
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text;

namespace BoardStandIn
{
	/// <summary>
	/// The board's state and its answers. Its analog inputs measure the voltage found in the input
	/// file (the calibrator output the GPIB stand-in writes there), through a small per channel gain
	/// and offset error that calibration has to take out.
	/// </summary>
	public class Board
	{
		#region Members
		public const int UDP_PRODUCTION_TEST = 52;
		private const int CHANNELS = 12;
		private static readonly int[] Ranges = { 1, 2, 5, 10, 50 };
		private static readonly double[] VrefVolts = { 5, -5, 10 };

		private readonly bool m_Falcon;
		private readonly string m_InputFile;
		private byte[] m_Identity = new byte[40];
		private Dictionary<uint, byte[]> m_Expansions = new Dictionary<uint, byte[]>();
		private ulong[] m_FpgaRegisters = new ulong[13];
		private byte[] m_FrontPanel = new byte[0];
		private ushort[,] m_Dac = new ushort[CHANNELS, 2];
		private int[] m_AdcConfig = new int[5];
		private byte[] m_CalInfo = { 1, 0, 1, 0, 0xD8, 0x07, (byte)'F', (byte)'A', (byte)'C' };
		private byte[] m_DigCalInfo = { 1, 0, 1, 0, 0xD8, 0x07, (byte)'F', (byte)'A', (byte)'C' };
		private int m_Range = 10;
		private bool[] m_FrontEnd = new bool[CHANNELS];
		private float[,,] m_Working = new float[CHANNELS, 5, 2];
		private float[,,] m_Flash = new float[CHANNELS, 5, 2];
		private bool[,] m_Applied = new bool[CHANNELS, 5];
		private int[][] m_CompTable;
		private uint[] m_RisingEdges = new uint[8];
		private uint[] m_FallingEdges = new uint[8];
		private uint m_Samples;
		private uint m_FalconT4;
		private Dictionary<uint, List<byte>> m_Download = new Dictionary<uint, List<byte>>();
		private Dictionary<uint, uint[]> m_Expected = new Dictionary<uint, uint[]>();
		#endregion

		/// <summary>
		/// A board with serial number 1, MAC 00-09-1F-00-00-01, factory calibration dated
		/// 1 January 2008 (theoretical coefficients) and an empty comparator table.
		/// </summary>
		public Board(bool Falcon, string InputFile)
		{
			m_Falcon = Falcon;
			m_InputFile = InputFile;
			byte[] Identity = { 1, 0, 0, 0, 1, 0, 1, 0, 0xD8, 0x07, 0, 9, 0x1F, 0, 0, 1, 0xF0, 0xF0, 0, 0 };
			Identity.CopyTo(m_Identity, 0);
			m_FpgaRegisters[12] = 0x01020300;
			for (int ch = 0; ch < CHANNELS; ch++)
				for (int r = 0; r < 5; r++)
					m_Flash[ch, r, 0] = m_Working[ch, r, 0] = 1;
			m_CompTable = new int[Thresholds][];
			for (int i = 0; i < Thresholds; i++)
				m_CompTable[i] = new int[Inputs * 2];
		}

		public bool Falcon { get { return m_Falcon; } }
		private int Inputs { get { return m_Falcon ? 4 : 8; } }
		private int Thresholds { get { return m_Falcon ? 20 : 29; } }

		/// <summary>
		/// Answers one framed command packet; returns the reply packets (none for a reboot or a
		/// packet that is not a command).
		/// </summary>
		public List<byte[]> Handle(byte[] Packet, int Length)
		{
			List<byte[]> Replies = new List<byte[]>();
			if (Length < 24 || Encoding.ASCII.GetString(Packet, 0, 4) != "A&DT" || BitConverter.ToInt32(Packet, 4) != Length)
				return Replies;
			int Sub = BitConverter.ToInt32(Packet, 16);
			byte[] p = new byte[Length - 24];
			Array.Copy(Packet, 20, p, 0, p.Length);
			lock (this)
			{
				try
				{
					if (BitConverter.ToInt32(Packet, 12) != UDP_PRODUCTION_TEST)
						Replies.Add(Reply(Packet, Sub, 1, "Unsupported command"));
					else if (Sub == 4)
						RunMemoryTest(Packet, p, Replies);
					else if (Sub == 204)
						Reboot();
					else
						Replies.Add(Answer(Packet, Sub, p));
				}
				catch (ArgumentException e)
				{
					Replies.Add(Reply(Packet, Sub, 2, e.Message));
				}
			}
			return Replies;
		}

		private byte[] Answer(byte[] Req, int Sub, byte[] p)
		{
			MemoryStream Out = new MemoryStream();
			BinaryWriter w = new BinaryWriter(Out);
			switch (Sub)
			{
				case 1:
					int Register = BitConverter.ToInt32(p, 0);
					if (Register < 0 || Register >= m_FpgaRegisters.Length) return Reply(Req, Sub, 5, "Unsupported register");
					w.Write(m_FpgaRegisters[Register]);
					break;
				case 2: w.Write(3u); w.Write(2u); w.Write(0x5Au); break;
				case 3: m_FrontPanel = p; break;
				case 5: int Dc = Channel(p, 0); w.Write(m_Dac[Dc, 0]); w.Write(m_Dac[Dc, 1]); break;
				case 6: int Wc = Channel(p, 0); m_Dac[Wc, 0] = BitConverter.ToUInt16(p, 4); m_Dac[Wc, 1] = BitConverter.ToUInt16(p, 6); break;
				case 7: for (int i = 0; i < 5; i++) m_AdcConfig[i] = BitConverter.ToInt32(p, i * 4); break;
				case 14: w.Write(0x01020300u); break;   // main DSP 2.3.0.1 (development, major, minor, build)
				case 15: w.Write(0x00010200u); break;   // encoder DSP 1.2.0.0
				case 16:
					bool Vref = m_AdcConfig[0] != 0 && m_AdcConfig[1] >= 0 && m_AdcConfig[1] < VrefVolts.Length;
					for (int ch = 0; ch < CHANNELS; ch++)
						w.Write(Measure(ch, m_AdcConfig[4], Vref ? VrefVolts[m_AdcConfig[1]] : Input(), Vref || m_FrontEnd[ch]));
					break;
				case 50: w.Write(m_Identity); break;
				case 51: Array.Copy(p, 4, m_Identity, 0, 40); break;
				case 60:
					byte[] Expansion;
					if (!m_Expansions.TryGetValue(BitConverter.ToUInt32(p, 4), out Expansion))
					{
						Expansion = new byte[28];
						BitConverter.GetBytes(0xFFFFFFFFu).CopyTo(Expansion, 0);
					}
					w.Write(Expansion);
					break;
				case 61: byte[] Written = new byte[28]; Array.Copy(p, 8, Written, 0, 28); m_Expansions[BitConverter.ToUInt32(p, 0)] = Written; break;
				case 100: w.Write(m_CalInfo); break;
				case 101:
					if (BitConverter.ToInt32(p, 0) != 0)
						for (int ch = 0; ch < CHANNELS; ch++)
							for (int r = 0; r < 5; r++) { m_Working[ch, r, 0] = 1; m_Working[ch, r, 1] = 0; }
					break;
				case 102: m_Range = Ranges[RangeIndex(BitConverter.ToInt32(p, 0))]; break;
				case 103:
					for (int ch = 0; ch < CHANNELS; ch++)
						w.Write(Measure(ch, m_Range, Input(), m_FrontEnd[ch]));
					break;
				case 104: int Rc = Channel(p, 0), Rr = RangeIndex(BitConverter.ToInt32(p, 4)); w.Write(m_Working[Rc, Rr, 0]); w.Write(m_Working[Rc, Rr, 1]); break;
				case 105:
					int Cc = Channel(p, 0), Cr = RangeIndex(BitConverter.ToInt32(p, 4));
					m_Working[Cc, Cr, 0] = BitConverter.ToSingle(p, 8);
					m_Working[Cc, Cr, 1] = BitConverter.ToSingle(p, 12);
					break;
				case 106: int Ac = Channel(p, 0); for (int r = 0; r < 5; r++) m_Applied[Ac, r] = BitConverter.ToInt32(p, 4 + r * 4) != 0; break;
				case 107: Array.Copy(p, m_CalInfo, 9); break;
				case 108: Commit(); break;
				case 109: for (int ch = 0; ch < CHANNELS; ch++) m_FrontEnd[ch] = BitConverter.ToInt16(p, ch * 2) == 1; break;
				case 111: int Gc = Channel(p, 0); for (int k = 0; k < 2; k++) for (int r = 0; r < 5; r++) w.Write(m_Working[Gc, r, k]); break;
				case 112: for (int r = 0; r < 10; r++) w.Write(r < 5 ? 1f : 0f); break;
				case 120: w.Write(m_DigCalInfo); break;
				case 121: WriteRegister(w, BitConverter.ToSingle(p, 0), BitConverter.ToUInt32(p, 4)); break;
				case 122: w.Write(Inputs); foreach (int v in CompRow(BitConverter.ToInt32(p, 0))) w.Write(v); break;
				case 123:
					if (BitConverter.ToInt32(p, 0) != Inputs) throw new ArgumentException("Number of inputs out of range");
					int[] Row = CompRow(BitConverter.ToInt32(p, 4));
					for (int i = 0; i < Row.Length; i++) Row[i] = BitConverter.ToInt32(p, 8 + i * 4);
					break;
				case 124: Array.Copy(p, m_DigCalInfo, 9); break;
				case 125: break;
				case 150: m_FalconT4 = BitConverter.ToUInt32(p, 0); break;
				case 200: case 201: case 202: case 203: return Flash(Req, Sub, p);
				default: return Reply(Req, Sub, 1, "Unsupported test");
			}
			return Reply(Req, Sub, 0, null, Out.ToArray());
		}

		#region Analog inputs
		/// <summary>
		/// What channel ch reads on range Fsv: the input through the channel's front end error
		/// (0.1 % gain and 2 mV offset per channel number), clipped at 110 % of the range, then
		/// corrected by the channel's working gain and offset coefficients.
		/// </summary>
		private float Measure(int ch, int Fsv, double Volts, bool Connected)
		{
			int r = Array.IndexOf(Ranges, Fsv);
			if (r < 0) return 0;
			double Raw = Connected ? Volts * (1 + 0.001 * (ch + 1)) + 0.002 * (ch + 1) : 0;
			Raw = Math.Max(-1.1 * Fsv, Math.Min(1.1 * Fsv, Raw));
			return (float)(m_Working[ch, r, 0] * Raw - m_Working[ch, r, 1] * OffsetVoltsPerCount(Fsv));
		}

		/// <summary>
		/// The offset coefficient's scale: 16 bit counts over the range on Phoenix, over 20 V on
		/// the Falcon main board, and inverted counts over 110 % of the range on the expansion.
		/// </summary>
		private double OffsetVoltsPerCount(int Fsv)
		{
			if (!m_Falcon) return 2.0 * Fsv / 65536;
			if (m_FalconT4 != 0) return 20.0 / 65535;
			return -1.1 * Fsv / 32768;
		}

		private double Input()
		{
			try
			{
				return File.Exists(m_InputFile) ? double.Parse(File.ReadAllText(m_InputFile), CultureInfo.InvariantCulture) : 0;
			}
			catch (Exception)
			{
				return 0;
			}
		}
		#endregion

		#region Comparators
		/// <summary>
		/// Comparator registers: on an edge read, the compensation code at which each input switches
		/// at the applied voltage (0x80 + 8 codes a volt, plus the input's own offset; 3 codes of
		/// hysteresis on the falling edge); the edge counters otherwise.
		/// </summary>
		private void WriteRegister(BinaryWriter w, float Threshold, uint Command)
		{
			if (Command > 4) throw new ArgumentException("Unsupported register command");
			w.Write(Inputs);
			w.Write(++m_Samples);
			for (int i = 0; i < Inputs; i++)
			{
				int Code = 0x80 + (int)Math.Round(Input() * 8) + i - 2;
				if (Command == 0) { m_RisingEdges[i]++; w.Write(Code); }
				else if (Command == 1) { m_FallingEdges[i]++; w.Write(Code - 3); }
				else if (Command == 2) w.Write(m_FallingEdges[i]);
				else if (Command == 3) w.Write(m_RisingEdges[i]);
				else { m_RisingEdges[i] = m_FallingEdges[i] = 0; w.Write(0); }
			}
		}

		private int[] CompRow(int Index)
		{
			if (Index < 0 || Index >= Thresholds) throw new ArgumentException("Threshold index out of range");
			return m_CompTable[Index];
		}
		#endregion

		#region Flash, memory test, reboot
		private byte[] Flash(byte[] Req, int Sub, byte[] p)
		{
			uint Target = BitConverter.ToUInt32(p, 0);
			if (Target != 1 && Target != 11 && Target != 15) return Reply(Req, Sub, 1, "Unsupported target");
			if (Sub == 200)
			{
				m_Expected[Target] = new uint[] { BitConverter.ToUInt32(p, 4), BitConverter.ToUInt32(p, 8) };
				m_Download[Target] = new List<byte>();
			}
			else if (!m_Download.ContainsKey(Target))
				return Reply(Req, Sub, 200, "Flash buffer not prepared");
			else if (Sub == 201)
			{
				uint Size = BitConverter.ToUInt32(p, 4);
				if (m_Download[Target].Count + Size > m_Expected[Target][0]) return Reply(Req, Sub, 201, "Download exceeds the prepared size");
				for (int i = 0; i < Size; i++) m_Download[Target].Add(p[8 + i]);
			}
			else
			{
				uint Sum = 0;
				foreach (byte b in m_Download[Target]) Sum += b;
				if (Sum != m_Expected[Target][1] || m_Download[Target].Count != m_Expected[Target][0])
					return Reply(Req, Sub, 202, "Check sum verification failed");
			}
			return Reply(Req, Sub, 0, null);
		}

		/// <summary>
		/// Bytes held in flash for a target after a completed download (checked by sub command 202).
		/// </summary>
		public byte[] FlashContents(uint Target)
		{
			lock (this)
			{
				return m_Download.ContainsKey(Target) ? m_Download[Target].ToArray() : null;
			}
		}

		private void RunMemoryTest(byte[] Req, byte[] p, List<byte[]> Replies)
		{
			ulong Start = BitConverter.ToUInt32(p, 4), Length = BitConverter.ToUInt32(p, 8);
			if (Start < 0xE0000000 || Start + Length > 0xF0000000)
			{
				Replies.Add(Reply(Req, 4, 3, "Parameter exceeds memory"));
				return;
			}
			foreach (float Done in new float[] { 50, 100 })
			{
				byte[] Progress = new byte[8];
				BitConverter.GetBytes(1u).CopyTo(Progress, 0);
				BitConverter.GetBytes(Done).CopyTo(Progress, 4);
				Replies.Add(Reply(Req, 4, 0, null, Progress));
			}
			Replies.Add(Reply(Req, 4, 0, null, BitConverter.GetBytes(3u)));
		}

		/// <summary>
		/// Applied coefficients go to flash; the working set then restarts from flash.
		/// </summary>
		private void Commit()
		{
			for (int ch = 0; ch < CHANNELS; ch++)
				for (int r = 0; r < 5; r++)
					for (int k = 0; k < 2; k++)
					{
						if (m_Applied[ch, r]) m_Flash[ch, r, k] = m_Working[ch, r, k];
						m_Working[ch, r, k] = m_Flash[ch, r, k];
					}
			m_Applied = new bool[CHANNELS, 5];
		}

		private void Reboot()
		{
			m_Applied = new bool[CHANNELS, 5];
			Commit();
			m_FrontEnd = new bool[CHANNELS];
		}
		#endregion

		#region Replies
		private static int Channel(byte[] p, int Offset)
		{
			int ch = BitConverter.ToInt32(p, Offset);
			if (ch < 0 || ch >= CHANNELS) throw new ArgumentException("Channel out of range");
			return ch;
		}

		private static int RangeIndex(int Fsv)
		{
			int r = Array.IndexOf(Ranges, Fsv);
			if (r < 0) throw new ArgumentException("Range out of range");
			return r;
		}

		/// <summary>
		/// The reply: the request's header (marker, length, message number), command, sub command,
		/// error code, display type (string), error text size, 50 bytes of error text, 2 bytes,
		/// payload, end marker.
		/// </summary>
		private static byte[] Reply(byte[] Req, int Sub, uint Error, string Text, byte[] Payload = null)
		{
			Payload = Payload ?? new byte[0];
			byte[] ErrorText = Encoding.ASCII.GetBytes(Text ?? string.Empty);
			byte[] r = new byte[84 + Payload.Length + 4];
			Array.Copy(Req, 0, r, 0, 12);
			BitConverter.GetBytes(r.Length).CopyTo(r, 4);
			BitConverter.GetBytes(UDP_PRODUCTION_TEST).CopyTo(r, 12);
			BitConverter.GetBytes(Sub).CopyTo(r, 16);
			BitConverter.GetBytes(Error).CopyTo(r, 20);
			BitConverter.GetBytes(1).CopyTo(r, 24);
			BitConverter.GetBytes(Math.Min(ErrorText.Length, 50)).CopyTo(r, 28);
			Array.Copy(ErrorText, 0, r, 32, Math.Min(ErrorText.Length, 50));
			Payload.CopyTo(r, 84);
			Encoding.ASCII.GetBytes("TD&A").CopyTo(r, r.Length - 4);
			return r;
		}
		#endregion
	}
}
