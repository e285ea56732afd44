using System;
using System.Windows.Forms;
using System.Xml;

namespace QUATETRA.Common
{
  /// <summary>
  /// The definition collection base class. You can derive from it, but you must override the 
  /// ToReportString() method.
  /// </summary>
  public class CDefinitionCollection : CObjectCollection
	{
     
    /// <summary>
    /// The default constructor.
    /// </summary>
    public CDefinitionCollection()
		{
			try
			{
				// This is the element name used when the collection is saved.
				XmlName = "Definition";
			}
			catch(Exception e)
			{
				MessageBox.Show("Please copy this information and report this incident to Contoso Labs Ltd.\n\n" + e.Message+ "\n" + e.StackTrace, "Exception Caught.", MessageBoxButtons.OK, MessageBoxIcon.Error);
			}
		}//end of CDefinitionCollection()
		

    /// <summary>
    /// The copy constructor.
    /// </summary>
    /// <param name="collection">The collection to copy.</param>
    public CDefinitionCollection(CDefinitionCollection collection)
		{
			try
			{
				// This is the element name used when the collection is saved.
				XmlName = "Definition";

				// A null source gives an empty collection. Each item is copied as a plain
				// CDefinition, so data held only by a derived type is not carried over.
				for(int j = 0; collection != null && j < collection.Count; j++)
					Add(new CDefinition(collection[j]));
			}
			catch(Exception e)
			{
				MessageBox.Show("Please copy this information and report this incident to Contoso Labs Ltd.\n\n" + e.Message+ "\n" + e.StackTrace, "Exception Caught.", MessageBoxButtons.OK, MessageBoxIcon.Error);
			}
		}//end of CDefinitionCollection(CDefinitionCollection)


    /// <summary>
    /// A method provided to hide this inherited method.
    /// </summary>
    /// <param name="obj">N/A</param>
    private void Add(CObject obj)
		{
		}//end of Add(CObject obj)

    /// <summary>
    /// Add a definition to the collection.
    /// </summary>
    /// <param name="definition">The definition to add.</param>
    public void Add(CDefinition definition)
		{
			try
			{
				// This calls the base class Add directly, so the private Add(CObject) in this
				// class is bypassed.
				base.Add(definition);
			}//end of Try
			catch(Exception e)
			{
				MessageBox.Show("Please copy this information and report this incident to Contoso Labs Ltd.\n\n" + e.Message+ "\n" + e.StackTrace, "Exception Caught.", MessageBoxButtons.OK, MessageBoxIcon.Error);
			}//end of Catch
		}//end of Add(CDefinition definition)


    /// <summary>
    /// Finds a definition in the collection.
    /// </summary>
    /// <param name="strName">The name of the definition to find.</param>
    /// <returns>The definition you are searching for or null if not found.</returns>
    public new CDefinition Find(string strName)
		{
			try
			{
				// If the base returns an object that is not a CDefinition, the cast throws. The
				// exception is reported and null is returned.
				return (CDefinition)base.Find(strName);
			}//end of Try
			catch(Exception e)
			{
				MessageBox.Show("Please copy this information and report this incident to Contoso Labs Ltd.\n\n" + e.Message+ "\n" + e.StackTrace, "Exception Caught.", MessageBoxButtons.OK, MessageBoxIcon.Error);
			}//end of Catch

			return null;
		}//end of Find(string strName)

    /// <summary>
    /// This method gives array access to the DefinitionCollection.  Any element in the collection can be accessed by using collection[index] where 
    /// collection is a DefinitionCollection.
    /// </summary>
    public new CDefinition this[int index]
		{
			get
			{
				try
				{
					// An out-of-range index or an item of the wrong type is reported to the user
					// and gives null.
					return (CDefinition)base[index];
				}//end of Try
				catch(Exception e)
				{
					MessageBox.Show("Please copy this information and report this incident to Contoso Labs Ltd.\n\n" + e.Message + "\n" + e.StackTrace, "Exception Caught.", MessageBoxButtons.OK, MessageBoxIcon.Error);
				}//end of Catch
				return null;
			}//end of get
		}//end of this


    /// <summary>
    /// This method is used to create a formatted string to be used by reports.  It is to be
    /// overridden by the derived class of this base class.
    /// </summary>
    /// <returns>A formatted string to use in reports.</returns>
		public virtual string ToReportString()
		{
			// The base version returns an empty string; derived collections supply the report
			// text.
			return ("");
		}//end of ToReportString()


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
				Clear();

				for(int j = 0; j < node.ChildNodes.Count; j++)
				{
					// Every child node is read as a plain CDefinition whatever its element name.
					// Children that fail to read are skipped.
					CDefinition definition = new CDefinition();

					if(definition.Read(node.ChildNodes[j]))
						Add(definition);
				}
				return true;
			}//end of Try
			catch(Exception e)
			{
				MessageBox.Show("Please copy this information and report this incident to Contoso Labs Ltd.\n\n" + e.Message + "\n" + e.StackTrace, "Exception Caught.", MessageBoxButtons.OK, MessageBoxIcon.Error);
			}//end of Catch
			return false;
		}//end of ReadData(XmlNode node)
	}//end of CDefinitionCollection
}//end of Namespace
