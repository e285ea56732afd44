using System;
using System.Xml;
using System.Windows.Forms;

namespace QUATETRA.Common
{
	/// <summary>
	/// Summary description for CAliasedObjectCollection.
	/// </summary>
	public class CAliasedObjectCollection : CObjectCollection
	{
		//----------------------------
		//	CONSTRUCTORS AND DESTRUCTORS
		//----------------------------

		/// <summary>
		/// This is the default constructor used when objects will be added to the collection after it is created.
		/// </summary>
		public CAliasedObjectCollection()
		{
		}//end of CAliasedObjectCollection()


		/// <summary>
		/// This is the copy constructor used to make copies of aliased object collections.
		/// </summary>
		/// <param name="collection">The CAliasedObjectCollection to be copied.</param>
		public CAliasedObjectCollection(CAliasedObjectCollection collection)
		{
			try
			{
				// A null source gives an empty collection instead of an exception. Each item is
				// copied through the CAliasedObject copy constructor, so the new collection does
				// not share item objects with the source.
				for(int j = 0; collection != null && j < collection.Count; j++)
					this.Add(new CAliasedObject(collection[j]));
			}
			catch(Exception e)
			{
				MessageBox.Show("Please copy this information and report this incident to Contoso Labs Ltd.\n\n" + e.Message + "\n" + e.StackTrace, "Exception Caught.", MessageBoxButtons.OK, MessageBoxIcon.Error);
			}
		}//end of AliasObjectCollection(CAliasedObjectCollection collection)


		//----------------------------
		//	METHODS
		//----------------------------
		private void Add(CObject obj)
		{

		}


		/// <summary>
		/// Adds an aliased object to the collection.  Duplicate entries are allowed.
		/// </summary>
		/// <param name="aliasedObject">The aliased object to add to the collection.</param>
		public void Add(CAliasedObject aliasedObject)
		{
			try
			{
				// This calls the base class Add directly, so the private Add(CObject) declared in
				// this class is bypassed.
				base.Add(((CObject)aliasedObject));
			}
			catch(Exception e)
			{
				MessageBox.Show("Please copy this information and report this incident to Contoso Labs Ltd.\n\n" + e.Message + "\n" + e.StackTrace, "Exception Caught.", MessageBoxButtons.OK, MessageBoxIcon.Error);
			}
		}//end of Add(CAliasedObject aliasedObject)


		/// <summary>
		/// Searches the collection to see if an alias exists or not.
		/// </summary>
		/// <param name="strAlias">The alias to search for.</param>
		/// <returns>True of the alias exists. Otherwise, false.</returns>
		public bool AliasExists(string strAlias)
		{
			try
			{
				// This is a linear scan using ordinal, case-sensitive string equality. A null
				// argument matches only an item whose alias is null.
				for(int j = 0; j < this.Count; j++)
				{
					if(this[j].Alias == strAlias)
						return true;
				}
			}
			catch(Exception e)
			{
				MessageBox.Show("Please copy this information and report this incident to Contoso Labs Ltd.\n\n" + e.Message + "\n" + e.StackTrace, "Exception Caught.", MessageBoxButtons.OK, MessageBoxIcon.Error);
			}
			return false;
		}//end of AliasExists(string strAlias)


		/// <summary>
		/// This method is used to delete an alias from a collection.
		/// </summary>
		/// <param name="strAlias">The alias to search for.</param>
		public void DeleteAlias(string strAlias)
		{
			try
			{
				// Only the first match is removed. Duplicates are allowed, so later items with the
				// same alias stay. Returning right after RemoveAt also keeps the shifted indexes
				// from being walked.
				for(int j = 0; j < this.Count; j++)
				{
					if(this[j].Alias == strAlias)
					{
						this.Objects.RemoveAt(j);
						return;
					}
				}
			}
			catch(Exception e)
			{
				MessageBox.Show("Please copy this information and report this incident to Contoso Labs Ltd.\n\n" + e.Message + "\n" + e.StackTrace, "Exception Caught.", MessageBoxButtons.OK, MessageBoxIcon.Error);
			}
		}//end of DeleteAlias(string strAlias)

		/// <summary>
		/// This method is used to find an item that is collected using the collection. If no item matches, null is retured.
		/// </summary>
		/// <param name="strName">The name to search for.</param>
		/// <returns>If successful, the AliasedObject is returned. Otherwise, null is returned.</returns>
		public new CAliasedObject Find(string strName)
		{
			try
			{
				// If the base returns an object that is not a CAliasedObject, the cast throws. The
				// exception is reported here and null is returned.
				return (CAliasedObject)base.Find(strName);
			}
			catch(Exception e)
			{
				MessageBox.Show("Please copy this information and report this incident to Contoso Labs Ltd.\n\n" + e.Message + "\n" + e.StackTrace, "Exception Caught.", MessageBoxButtons.OK, MessageBoxIcon.Error);
			}
			return null;
		}//end of Find(string strName)


		/// <summary>
		/// Searches the collection for a given alias. If the item is found, it is returned.
		/// </summary>
		/// <param name="strAlias">The alias to search for.</param>
		/// <returns>Returns the AliasedObject if found. Otherwise, null.</returns>
		public CAliasedObject FindAlias(string strAlias)
		{
			try
			{
				// When aliases are duplicated, the item with the lowest index wins.
				for(int j = 0; j < this.Count; j++)
				{
					if(this[j].Alias == strAlias)
						return this[j];
				}
				return null;
			}
			catch(Exception e)
			{
				MessageBox.Show("Please copy this information and report this incident to Contoso Labs Ltd.\n\n" + e.Message + "\n" + e.StackTrace, "Exception Caught.", MessageBoxButtons.OK, MessageBoxIcon.Error);
			}
			return null;
		}//end of FindAlias(string strAlias)


		/// <summary>
		/// This method gives array access to the AliasedObjectCollection.  Any element in the internal collection can be accessed by using collection[index].
		/// </summary>
		public new CAliasedObject this[int index]
		{
			get
			{
				try
				{
					// An out-of-range index or an item of the wrong type is reported to the user
					// and gives null instead of an exception.
					return (CAliasedObject)base[index];
				}
				catch(Exception e)
				{
					MessageBox.Show("Please copy this information and report this incident to Contoso Labs Ltd.\n\n" + e.Message + "\n" + e.StackTrace, "Exception Caught.", MessageBoxButtons.OK, MessageBoxIcon.Error);
				}
				return null;
			}
		}//end of this[int index]


		/// <summary>
		/// Reads the object of the node passed in.
		/// </summary>
		/// <param name="node">The node from which to read the object.</param>
		/// <returns>Returns true if the object was read. Otherwise, false.</returns>
		protected override bool ReadData(XmlNode node)
		{
			try
			{
				// Existing items are discarded first, so a read replaces the contents rather than
				// appending to them.
				this.Clear();

				for(int j = 0; j < node.ChildNodes.Count; j++)
				{
					CAliasedObject aliasedObject = new CAliasedObject();

					// Child nodes that fail to read are skipped. The method can therefore return
					// true with fewer items than child nodes.
					if(aliasedObject.Read(node.ChildNodes[j]))
						this.Add(aliasedObject);
				}
				return true;
			}
			catch(Exception e)
			{
				MessageBox.Show("Please copy this information and report this incident to Contoso Labs Ltd.\n\n" + e.Message + "\n" + e.StackTrace, "Exception Caught.", MessageBoxButtons.OK, MessageBoxIcon.Error);
			}
			return false;
		}//end of ReadData(XmlNode node)
	}
}
