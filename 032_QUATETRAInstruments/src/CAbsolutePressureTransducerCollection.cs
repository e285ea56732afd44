/*
 * Wraps CInstrumentCollection so that it holds CAbsolutePressureTransducer objects, adding typed
 * Add, Find and indexer members that cast what the base stores. The copy constructor clones each
 * element, so the two collections share no transducer objects. Every member catches exceptions,
 * shows them in a message box and returns null or nothing instead of rethrowing.
 */
using System;

namespace QUATETRA.Instruments
{
	/// <summary>
	/// Summary description for AbsolutePressureTransducerCollection.
	/// </summary>
	public class CAbsolutePressureTransducerCollection : CInstrumentCollection
	{
		#region Constructor - Destructor

		public CAbsolutePressureTransducerCollection()
		{
		}

		/// <summary>
		/// Each element is copied with the transducer's copy constructor; if an exception occurs,
		/// the loop stops and keeps only the items copied up to that point.
		/// </summary>
		public  CAbsolutePressureTransducerCollection(CAbsolutePressureTransducerCollection collection)
		{
			try
			{
				for (int i = 0; i < collection.Count; i++)
				{
					this.Add(new CAbsolutePressureTransducer(collection[i]));
				}
			}
			catch (Exception ex)
			{
				System.Windows.Forms.MessageBox.Show("Please copy this information and report this incident to Contoso Systems.\n\n"+ex.Message+"\n"+ex.StackTrace,"Exception Caught.",System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Stop);
			}
		}

		#endregion

		#region Methods

		/// <summary>
		/// Inside this class, an Add call whose argument is typed as a plain CInstrument binds to
		/// this empty method and stores nothing; only the typed overload below reaches the base
		/// list.
		/// </summary>
		private new void Add(CInstrument instrument)
		{
		}

		public void Add(CAbsolutePressureTransducer xducr)
		{
			try
			{
				base.Add(xducr);
			}
			catch (Exception ex)
			{
				System.Windows.Forms.MessageBox.Show("Please copy this information and report this incident to Contoso Systems.\n\n"+ex.Message+"\n"+ex.StackTrace,"Exception Caught.",System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Stop);
			}
		}

		/// <summary>
		/// A null from the base passes through the cast as null; an item of another type makes the
		/// cast throw, and that exception is shown and also ends as null.
		/// </summary>
		public new CAbsolutePressureTransducer Find(string strName)
		{
			try
			{
				return (CAbsolutePressureTransducer)base.Find(strName);
			}
			catch (Exception ex)
			{
				System.Windows.Forms.MessageBox.Show("Please copy this information and report this incident to Contoso Systems.\n\n"+ex.Message+"\n"+ex.StackTrace,"Exception Caught.",System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Stop);
			}
			return null;
		}

		/// <summary>
		/// An index out of range, or an element of another type, shows a message box and returns
		/// null rather than throwing.
		/// </summary>
		public new CAbsolutePressureTransducer this[int index]
		{
			get
			{
				try
				{
					return (CAbsolutePressureTransducer)base[index];
				}
				catch (Exception ex)
				{
					System.Windows.Forms.MessageBox.Show("Please copy this information and report this incident to Contoso Systems.\n\n"+ex.Message+"\n"+ex.StackTrace,"Exception Caught.",System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Stop);
				}
				return null;
			}
		}
		#endregion
	}
}
