using System;
using System.Windows.Forms;
using System.Xml;

namespace QUATETRA.Common
{
	/// <summary>
	/// This is the base class that stories all of the information pertaining to a definition.
	/// Any definition can be derived from this class.
	/// </summary>
	public class CDefinition : CObject, System.ICloneable
	{
		private string m_strDescription;			// The description of the definition.


    /// <summary>
    /// Constructor.
    /// </summary>
    public CDefinition()
		{
			try
			{
				// This is the element name used when the definition is saved. The description
				// starts empty rather than null.
				XmlName = "Definition";
        Description = "";
			}//end of Try
			catch(Exception e)
			{
				MessageBox.Show("Please copy this information and report this incident to Contoso Labs Ltd.\n\n" + e.ToString(), "Exception Caught!", MessageBoxButtons.OK, MessageBoxIcon.Error);
			}//end of Catch
		}//end of CDefinition()


    /// <summary>
    /// Copy constructor.
    /// </summary>
    /// <param name="definition">The definition to be copied.</param>
    public CDefinition(CDefinition definition) : base(definition)
		{
			try
			{
				// Only the description is copied here; the base copy constructor copies the
				// CObject part.
				Description = definition.Description;
			}//end of Try
			catch(Exception e)
			{
				MessageBox.Show("Please copy this information and report this incident to Contoso Labs Ltd.\n\n" + e.ToString(), "Exception Caught!", MessageBoxButtons.OK, MessageBoxIcon.Error);
			}//end of Catch
		}//end of CDefinition(CDefinition definition)


    /// <summary>
    /// Clones the definition.
    /// </summary>
    /// <returns>A copy of the definition.</returns>
		public object Clone()
		{
			try
			{
				// Clone always builds a plain CDefinition through the copy constructor, so data
				// held only by a derived type is not part of the copy.
				return new CDefinition(this);
			}//end of Try
			catch(Exception e)
			{
				MessageBox.Show("Please copy this information and report this incident to Contoso Labs Ltd.\n\n" + e.ToString(), "Exception Caught!", MessageBoxButtons.OK, MessageBoxIcon.Error);
			}//end of Catch
			return null;
		}//end of Clone()


    /// <summary>
    /// A property set to the description of the definition.
    /// </summary>
    public string Description
		{
			get
			{
				return m_strDescription;
			}//end of get

			set
			{
				m_strDescription = value;
			}//end of set
		}//end of Description

    
    /// <summary>
    /// Writes the definition to the given node in the XmlDocument.
    /// </summary>
    /// <param name="doc">The XmlDocument to write to.</param>
    /// <param name="node">The node to write to.</param>
    /// <returns>True if the definintion was written to the node successfully. Otherwise, false.</returns>
    protected override bool WriteData(XmlDocument doc, XmlNode node)
		{
			// A failure in the base is recorded, but the description is still written. The node
			// can then hold partial data even though false is returned.
			bool bResult = true;

			try
			{
				if(!base.WriteData(doc, node))
					bResult = false;

				AddAttribute(doc, node, "Description", Description);
			}//end of Try
			catch(Exception e)
			{
				MessageBox.Show("Please copy this information and report this incident to Contoso Labs Ltd.\n\n" + e.ToString(), "Exception Caught!", MessageBoxButtons.OK, MessageBoxIcon.Error);
				bResult = false;
			}//end of Catch

			return bResult;
		}//end of WriteData()


    /// <summary>
    /// Reads the definition from the given node in the XmlDocument.
    /// </summary>
    /// <param name="node">The node to read.</param>
    /// <returns>True if the definintion was read from the node successfully. Otherwise, false.</returns>
    protected override bool ReadData(XmlNode node)
		{
			bool bResult = true;
			try
			{
        if(!base.ReadData(node))
          return false;

        // A node without a Description attribute loads an empty description.
        Description = GetAttribute(node, "Description", "");
      }//end of Try
			catch(Exception e)
			{
				MessageBox.Show("Please copy this information and report this incident to Contoso Labs Ltd.\n\n" + e.ToString(), "Exception Caught!", MessageBoxButtons.OK, MessageBoxIcon.Error);
			}//end of Catch
			return bResult;
		}//end of ReadData()
	}//end of CDefinition
}//end of Namespace
