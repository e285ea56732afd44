// Stands in for NationalInstruments.NI4882, the NI-488.2 .NET driver: a Device on a GPIB bus whose
// bench instruments (Fluke 5440B, HP 3245A, Advantest R6161) keep the state written to them and
// answer their queries from it. Only the members QuadaLio calls are here.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;

namespace NationalInstruments.NI4882
{
	/// <summary>
	/// GPIB status bits (ibsta).
	/// </summary>
	[Flags]
	public enum GpibStatusFlags
	{
		None = 0,
		Remote = 0x0800,
		Timeout = 0x4000,
		Error = 0x8000
	}

	/// <summary>
	/// Raised for a failed bus transfer, as the driver does.
	/// </summary>
	public class GpibException : Exception
	{
		public GpibException(string message) : base(message)
		{
		}
	}

	/// <summary>
	/// One listener on a GPIB board. The instruments are found by the bus layout, which the
	/// NI4882_STANDIN_BUS variable may set as "board:address=MODEL,..." (models FLUKE5440B, HP3245A,
	/// ADR6161); an address with no instrument answers as no listener.
	/// </summary>
	public class Device : IDisposable
	{
		#region Members
		private Instrument m_Instrument;
		private bool m_Disposed;
		#endregion

		public Device(int boardNumber, byte primaryAddress, byte secondaryAddress)
		{
			if (primaryAddress > 30)
			{
				throw new ArgumentOutOfRangeException("primaryAddress");
			}
			m_Instrument = Instrument.At(boardNumber, primaryAddress);
		}

		public byte EndOfStringCharacter { get; set; }

		public bool TerminateReadOnEndOfString { get; set; }

		public void Clear()
		{
			Listener().Clear();
		}

		public void Wait(GpibStatusFlags mask)
		{
			if ((mask & GpibStatusFlags.Remote) != 0 && !Listener().Remote)
			{
				throw new GpibException("Timeout waiting for the device to go remote (EABO)");
			}
		}

		public void Write(string data)
		{
			Listener().Write(data);
		}

		public string ReadString()
		{
			string reply = Listener().Read();
			if (reply == null)
			{
				throw new GpibException("I/O operation aborted, the device has nothing to send (EABO)");
			}
			return reply;
		}

		public void Dispose()
		{
			m_Disposed = true;
		}

		private Instrument Listener()
		{
			if (m_Disposed)
			{
				throw new ObjectDisposedException("Device");
			}
			if (m_Instrument == null)
			{
				throw new GpibException("No listeners on the GPIB (ENOL)");
			}
			return m_Instrument;
		}
	}

	/// <summary>
	/// A bench instrument: commands change its state, queries leave one reply to read. The voltage at
	/// its output terminals is also written to the file named by NI4882_STANDIN_OUTPUT (default
	/// ni4882-standin-output.txt in the temp folder), which the board stand-in reads as its input.
	/// </summary>
	internal abstract class Instrument
	{
		private static readonly Dictionary<string, Instrument> s_Bus = new Dictionary<string, Instrument>();
		protected static readonly CultureInfo CI = CultureInfo.InvariantCulture;
		private string m_Reply;
		protected double m_Volts;
		protected bool m_Operate;

		public bool Remote { get; private set; }

		public static Instrument At(int board, int address)
		{
			string layout = Environment.GetEnvironmentVariable("NI4882_STANDIN_BUS") ?? "0:9=HP3245A,0:7=FLUKE5440B,0:5=ADR6161";
			string key = board + ":" + address;
			lock (s_Bus)
			{
				if (!s_Bus.ContainsKey(key))
				{
					foreach (string entry in layout.Split(','))
					{
						string[] parts = entry.Trim().Split('=');
						if (parts.Length == 2 && parts[0] == key)
						{
							s_Bus[key] = parts[1] == "FLUKE5440B" ? new Fluke5440B() : parts[1] == "HP3245A" ? (Instrument)new HP3245A() : new ADR6161();
						}
					}
				}
				return s_Bus.ContainsKey(key) ? s_Bus[key] : null;
			}
		}

		public void Clear()
		{
			m_Reply = null;
			Remote = true;
		}

		public void Write(string data)
		{
			Remote = true;
			m_Reply = Execute(data.Trim());
		}

		public string Read()
		{
			string reply = m_Reply == null ? null : m_Reply + "\n";
			m_Reply = null;
			return reply;
		}

		/// <summary>
		/// Carries out one command; returns the reply of a query, null for a command.
		/// </summary>
		protected abstract string Execute(string command);

		protected static double Number(string text)
		{
			return double.Parse(text.Trim(), NumberStyles.Float, CI);
		}

		protected void SetOutput(double volts, bool operate)
		{
			m_Volts = volts;
			m_Operate = operate;
			string file = Environment.GetEnvironmentVariable("NI4882_STANDIN_OUTPUT") ?? Path.Combine(Path.GetTempPath(), "ni4882-standin-output.txt");
			File.WriteAllText(file, (operate ? volts : 0.0).ToString("R", CI));
		}
	}

	/// <summary>
	/// Fluke 5440B: queries start with G; a refused command leaves an error code for GERR.
	/// </summary>
	internal class Fluke5440B : Instrument
	{
		private double m_MaxLimit = 1100;
		private double m_MinLimit = -1100;
		private bool m_GuardGrounded;
		private int m_Error;

		protected override string Execute(string command)
		{
			string[] words = command.Split(new char[] { ' ' }, 2);
			try
			{
				switch (words[0])
				{
					case "GVRS": return "2.0";
					case "GERR": int error = m_Error; m_Error = 0; return error.ToString(CI);
					// status: voltage mode, internal sense, guard, operate
					case "GSTS": return (0x01 | 0x10 | (m_GuardGrounded ? 0x40 : 0) | (m_Operate ? 0x20 : 0)).ToString(CI);
					// serial poll: output settled, error pending
					case "GSPB": return (0x10 | (m_Error != 0 ? 0x20 : 0)).ToString(CI);
					case "GVLM": return string.Format(CI, "{0},{1}", m_MaxLimit, m_MinLimit);
					case "GOUT": return m_Volts.ToString(CI);
					case "RESET": m_MaxLimit = 1100; m_MinLimit = -1100; m_GuardGrounded = false; SetOutput(0, false); break;
					case "SVLM":
						foreach (string limit in command.Split(','))
						{
							double value = Number(limit.Trim().Substring(4));
							if (value < 0) m_MinLimit = value; else m_MaxLimit = value;
						}
						break;
					case "SOUT":
						double volts = Number(words[1]);
						if (volts > m_MaxLimit || volts < m_MinLimit) m_Error = 2; else SetOutput(volts, m_Operate);
						break;
					case "OPER": SetOutput(m_Volts, true); break;
					case "STBY": SetOutput(m_Volts, false); break;
					case "EGRD": m_GuardGrounded = true; break;
					default: m_Error = 1; break;
				}
			}
			catch (Exception)
			{
				m_Error = 1;
			}
			return null;
		}
	}

	/// <summary>
	/// HP 3245A universal source: queries end with '?'; APPLY DCV drives the output at once.
	/// </summary>
	internal class HP3245A : Instrument
	{
		protected override string Execute(string command)
		{
			if (command == "ID?") return "HP3245";
			if (command == "OUTPUT?") return m_Volts.ToString(CI);
			if (command == "RST") SetOutput(0, true);
			else if (command.StartsWith("APPLY DCV ")) SetOutput(Number(command.Substring(10)), true);
			return null;
		}
	}

	/// <summary>
	/// Advantest R6161: D&lt;volts&gt;V sets the output, OP,E operates and SB,H stands by.
	/// </summary>
	internal class ADR6161 : Instrument
	{
		protected override string Execute(string command)
		{
			if (command == "*IDN?") return "ADVANTEST,R6161";
			if (command == "OP,E") SetOutput(m_Volts, true);
			else if (command == "SB,H") SetOutput(m_Volts, false);
			else if (command.Length > 2 && command[0] == 'D' && command.EndsWith("V")) SetOutput(Number(command.Substring(1, command.Length - 2)), m_Operate);
			return null;
		}
	}
}
