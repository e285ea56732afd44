/*
 * Holds the CChargeAmplifierChannel objects of one amplifier and handles their XML persistence.
 * The typed Add, Find and indexer members cast what CObjectCollection stores. Write asks each
 * channel in order to write itself under the given parent node, and stops at the first failure.
 * Read walks every child of the given node, tries to read a channel from each child, and keeps
 * only the channels whose read succeeds. Exceptions are shown in a message box and end as false,
 * null or nothing.
 */
using System;
using System.Xml;
using QUATETRA.Common;
using QUATETRA.FileIO;

namespace QUATETRA.Instruments
{
	///<summary>
	///CChargeAmplifierChannelCollection
	///</summary>
	public class CChargeAmplifierChannelCollection : CObjectCollection
	{
		#region Constructor - Destructor

		public CChargeAmplifierChannelCollection()
		{
		}

		/// <summary>
		/// Each channel is cloned, so the new collection and its source share no channel objects;
		/// an exception ends the loop with only part of the channels copied.
		/// </summary>
		public  CChargeAmplifierChannelCollection(CChargeAmplifierChannelCollection collection)
		{
			try
			{
				for (int i = 0; i < collection.Count; i++)
				{
					this.Add(new CChargeAmplifierChannel(collection[i]));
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
		/// Inside this class, an Add call whose argument is typed as a plain CObject binds to this
		/// empty method and stores nothing; Add(CChargeAmplifierChannel) is the overload that
		/// stores.
		/// </summary>
		private new void Add(CObject obj)
		{
		}

		public void Add(CChargeAmplifierChannel channel)
		{
			try
			{
				base.Add(channel);
			}
			catch (Exception ex)
			{
				System.Windows.Forms.MessageBox.Show("Please copy this information and report this incident to Contoso Systems.\n\n"+ex.Message+"\n"+ex.StackTrace,"Exception Caught.",System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Stop);
			}
		}

		/// <summary>
		/// A null from the base stays null; an element of another type makes the cast throw, and
		/// the exception is shown and ends as null.
		/// </summary>
		public new CChargeAmplifierChannel Find(string strName)
		{
			try
			{
				return (CChargeAmplifierChannel)base.Find(strName);
			}
			catch (Exception ex)
			{
				System.Windows.Forms.MessageBox.Show("Please copy this information and report this incident to Contoso Systems.\n\n"+ex.Message+"\n"+ex.StackTrace,"Exception Caught.",System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Stop);
			}
			return null;
		}

		public new CChargeAmplifierChannel this[int index]
		{
			get
			{
				try
				{
					return (CChargeAmplifierChannel)base[index];
				}
				catch (Exception ex)
				{
					System.Windows.Forms.MessageBox.Show("Please copy this information and report this incident to Contoso Systems.\n\n"+ex.Message+"\n"+ex.StackTrace,"Exception Caught.",System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Stop);
				}
				return null;
			}
		}

		/// <summary>
		/// Channels are written in index order under the same parent node. If one fails, false is
		/// returned, and the channels already written stay in the document.
		/// </summary>
		public override bool Write(XmlDocument doc, XmlNode parent)
		{
			try
			{
				for(int i = 0; i < this.Count; i++)
				{
					if(!this[i].Write(doc, parent))
					{
						return false;
					}
				}
				return true;
			}
			catch (Exception ex)
			{
				System.Windows.Forms.MessageBox.Show("Please copy this information and report this incident to Contoso Systems.\n\n"+ex.Message+"\n"+ex.StackTrace,"Exception Caught.",System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Stop);
			}
			return false;
		}

		public override bool Read(XmlNode node)
		{
			try
			{
				// Every child node is tried, including any child that is not a channel. Children
				// without a Channel attribute fail to read and are skipped, so a node with no
				// channels still returns true.
				for(int i = 0; i < node.ChildNodes.Count; i++)
				{
					CChargeAmplifierChannel channel = new CChargeAmplifierChannel();
					if(channel.Read(node.ChildNodes[i]))
					{
						// This binds to the typed overload and appends the channel; channels
						// already in the collection are kept, so reading the same node twice holds
						// each channel twice.
						Add(channel);
					}
				}
				return true;
			}
			catch (Exception ex)
			{
				System.Windows.Forms.MessageBox.Show("Please copy this information and report this incident to Contoso Systems.\n\n"+ex.Message+"\n"+ex.StackTrace,"Exception Caught.",System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Stop);
			}
			return false;
		}
		#endregion
	}
}
