using System;

namespace QUATETRA.Instruments
{
	/// <summary>
	/// Summary description for CAbsoluteGenericTransducerCollection.
	/// </summary>
	public class CAbsoluteGenericTransducerCollection : CInstrumentCollection
	{
		#region Constructor - Destructor

		public CAbsoluteGenericTransducerCollection()
		{
		}

		/// <summary>
		/// Builds a deep copy: each transducer is copied with its own copy constructor, so the two
		/// lists share no items.
		/// </summary>
		public  CAbsoluteGenericTransducerCollection(CAbsoluteGenericTransducerCollection collection)
		{
			try
			{
				for (int i = 0; i < collection.Count; i++)
				{
					this.Add(new CAbsoluteGenericTransducer(collection[i]));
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
		/// Hides the base Add that takes any instrument, so only generic transducers can be added
		/// through this type.
		/// </summary>
		private new void Add(CInstrument instrument)
		{
		}

		public void Add(CAbsoluteGenericTransducer xducr)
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
		/// Returns null on a failed cast or lookup after showing the error, so callers must check
		/// for null.
		/// </summary>
		public new CAbsoluteGenericTransducer Find(string strName)
		{
			try
			{
				return (CAbsoluteGenericTransducer)base.Find(strName);
			}
			catch (Exception ex)
			{
				System.Windows.Forms.MessageBox.Show("Please copy this information and report this incident to Contoso Systems.\n\n"+ex.Message+"\n"+ex.StackTrace,"Exception Caught.",System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Stop);
			}
			return null;
		}

		/// <summary>
		/// An out-of-range index or wrong item type shows a message and returns null rather than
		/// throwing.
		/// </summary>
		public new CAbsoluteGenericTransducer this[int index]
		{
			get
			{
				try
				{
					return (CAbsoluteGenericTransducer)base[index];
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
