/*
 * Wraps CInstrumentCollection so that it holds CChargeAmplifier objects, casting what the base
 * stores in its typed Add, Find and indexer members. The copy constructor clones each amplifier,
 * and the amplifier copy constructor also clones each amplifier's channels, so the copied
 * collection shares no objects at any level. Exceptions are caught, shown in a message box and
 * turned into null or nothing.
 */
using System;

namespace QUATETRA.Instruments
{
	/// <summary>
	/// Summary description for ChargeAmplifierCollection.
	/// </summary>
	public class CChargeAmplifierCollection : CInstrumentCollection
	{
		#region Constructor - Destructor

		public CChargeAmplifierCollection()
		{
		}

		/// <summary>
		/// If copying one amplifier throws, the loop stops and the collection keeps only the
		/// amplifiers copied before it.
		/// </summary>
		public  CChargeAmplifierCollection(CChargeAmplifierCollection collection)
		{
			try
			{
				for (int i = 0; i < collection.Count; i++)
				{
					this.Add(new CChargeAmplifier(collection[i]));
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
		/// this empty method and stores nothing; Add(CChargeAmplifier) is the overload that stores.
		/// </summary>
		private new void Add(CInstrument instrument)
		{
		}

		public void Add(CChargeAmplifier amp)
		{
			try
			{
				base.Add(amp);
			}
			catch (Exception ex)
			{
				System.Windows.Forms.MessageBox.Show("Please copy this information and report this incident to Contoso Systems.\n\n"+ex.Message+"\n"+ex.StackTrace,"Exception Caught.",System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Stop);
			}
		}

		/// <summary>
		/// A missing name gives null from the base and stays null; an item of another type makes
		/// the cast throw, and the exception is shown and also ends as null.
		/// </summary>
		public new CChargeAmplifier Find(string strName)
		{
			try
			{
				return (CChargeAmplifier)base.Find(strName);
			}
			catch (Exception ex)
			{
				System.Windows.Forms.MessageBox.Show("Please copy this information and report this incident to Contoso Systems.\n\n"+ex.Message+"\n"+ex.StackTrace,"Exception Caught.",System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Stop);
			}
			return null;
		}

		/// <summary>
		/// An index out of range, or an element that is not a charge amplifier, shows a message box
		/// and returns null.
		/// </summary>
		public new CChargeAmplifier this[int index]
		{
			get
			{
				try
				{
					return (CChargeAmplifier)base[index];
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
