/*
 * Holds one named string setting of an action together with a type that picks its validation rule
 * and a list of validation values whose meaning depends on that type: the allowed entries for
 * Choice, the minimum and maximum in the first two entries for Integer, and a first entry of
 * "true" marking a String as required. Validate shows a warning box on failure and stores the
 * value on success. Only Name and Value go to and come from XML attributes. The collection class
 * gives typed Find and index access over CObjectCollection and disposes each property when
 * disposed.
 */
using System;
using System.Collections;
using System.Xml;

using QUATETRA.Common;

namespace QUATETRA.ActionSets
{
	public class CActionProperty : CObject, IDisposable
	{
		private string m_strValue;
		private ArrayList m_alstValidationValues;
		private ActionPropertyType m_type;
		private QUATETRA.Filters.CFilterCollection m_filters;
		private QUATETRA.Calculations.CCalculations m_calculations;

		/// <summary>
		/// Starts as an empty String with no validation values, which Validate accepts for any
		/// input.
		/// </summary>
		public CActionProperty()
		{
			try
			{
				Value = "";
				Type = ActionPropertyType.String;
				ValidationValues = new ArrayList();
				XmlName = "ActionProperty";
			}
			catch (Exception e)
			{
				System.Windows.Forms.MessageBox.Show("Please copy this information and report this incident to Contoso Instruments Ltd.\n\n" + e.ToString(), "Exception Caught!", System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Stop);
			}
		}

		/// <summary>
		/// Copies Value and Type and builds a new list of validation values converted to strings,
		/// so sorting the copy's list, as the properties form does, leaves the source's order
		/// alone; Filters and CalculationsComponent are not copied.
		/// </summary>
		public CActionProperty(CActionProperty actionProperty) : base(actionProperty)
		{
			try
			{
				Value = actionProperty.Value;
				Type = actionProperty.Type;
				ValidationValues = new ArrayList();
				for (int i = 0; i < actionProperty.ValidationValues.Count; i++)
				{
					ValidationValues.Add(actionProperty.ValidationValues[i].ToString());
				}
				XmlName = "ActionProperty";
			}
			catch (Exception e)
			{
				System.Windows.Forms.MessageBox.Show("Please copy this information and report this incident to Contoso Instruments Ltd.\n\n" + e.ToString(), "Exception Caught!", System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Stop);
			}
		}

		/// <summary>
		/// Dispose(false) is empty here; subclasses that override it get called from the finalizer.
		/// </summary>
		~CActionProperty()
		{
			try
			{
				Dispose(false);
			}
			catch (Exception e)
			{
				System.Windows.Forms.MessageBox.Show("Please copy this information and report this incident to Contoso Instruments Ltd.\n\n" + e.ToString(), "Exception Caught!", System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Stop);
			}
		}

		/// <summary>
		/// Hides the base Dispose; calls through a CActionProperty reference, including the
		/// collection's dispose loop, reach this empty method.
		/// </summary>
		new public void Dispose()
		{
		}

		protected virtual void Dispose(bool bDisposing)
		{
		}
		public string Value
		{
			set
			{
				m_strValue = value;
			}
			get
			{
				return m_strValue;
			}
		}
		public ArrayList ValidationValues
		{
			set
			{
				m_alstValidationValues = value;
			}
			get
			{
				return m_alstValidationValues;
			}
		}
		public ActionPropertyType Type
		{
			set
			{
				m_type = value;
			}
			get
			{
				return m_type;
			}
		}

		public QUATETRA.Filters.CFilterCollection Filters
		{
			set
			{
				m_filters = value;
			}
			get
			{
				return m_filters;
			}
		}
		
		public QUATETRA.Calculations.CCalculations CalculationsComponent
		{
			set
			{
				m_calculations = value;
			}
			get
			{
				return m_calculations;
			}
		}

		/// <summary>
		/// Picks the rule by Type; Form and any type without a case are accepted. On success the
		/// value is also stored, so a caller need not assign it, and on failure Value is left
		/// unchanged.
		/// </summary>
		public bool Validate(string strValue)
		{
			bool bValidated = false;
			switch (Type)
			{
				case ActionPropertyType.Bool:
					bValidated = ValidateBool(strValue);
					break;
				case ActionPropertyType.Choice:
					bValidated = ValidateChoice(strValue);
					break;
				case ActionPropertyType.File:
					bValidated = ValidateFile(strValue);
					break;
				case ActionPropertyType.Integer:
					bValidated = ValidateInteger(strValue);
					break;
				case ActionPropertyType.String:
					bValidated = ValidateString(strValue);
					break;
				default:
					bValidated = true;
					break;
			}
			if (bValidated)
			{
				Value = strValue;
			}
			return bValidated;
		}

		/// <summary>
		/// Any text is accepted for a Bool.
		/// </summary>
		private bool ValidateBool(string strValue)
		{
			return true;
		}

		private bool ValidateChoice(string strValue)
		{
			// ArrayList.Contains compares with Equals, so the match is exact and case-sensitive:
			// with choices "A" and "B", "a" is rejected.
			if (!ValidationValues.Contains(strValue))
			{
				System.Windows.Forms.MessageBox.Show("Please choose a number from the list.", Name, System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Warning);
				return false;
			}
			return true;
		}

		private bool ValidateFile(string strValue)
		{
			// Rejects an empty path and the literal text "Browse..."; the file itself is not
			// checked for existence.
			if (strValue == "" || strValue == "Browse...")
			{
				System.Windows.Forms.MessageBox.Show("Please specify a file", Name, System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Warning);
				return false;
			}
			return true;
		}

		private bool ValidateInteger(string strValue)
		{
			int iMinimum = int.MinValue;
			int iMaximum = int.MaxValue;
			// Bounds come from the first two entries only when at least two exist; for example
			// ["1", "10"] with "11" is rejected with "Please enter an integer between 1 and 10".
			// The bounds are parsed outside the try, so a bound int.Parse rejects throws to the
			// caller.
			if (ValidationValues.Count > 1)
			{
				iMinimum = int.Parse(ValidationValues[0].ToString());
				iMaximum = int.Parse(ValidationValues[1].ToString());
			}
			try
			{
				int iValue = int.Parse(strValue);
				if (iValue < iMinimum || iValue > iMaximum)
				{
					System.Windows.Forms.MessageBox.Show("Please enter an integer between " + iMinimum.ToString() + " and " + iMaximum.ToString(), Name, System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Warning);
					return false;
				}
			}
			catch
			{
				// int.Parse failures, such as "", "abc" or a number beyond the int range, land
				// here and get the same warning.
				System.Windows.Forms.MessageBox.Show("Please enter an integer between " + iMinimum.ToString() + " and " + iMaximum.ToString(), Name, System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Warning);
				return false;
			}
			return true;
		}

		private bool ValidateString(string strValue)
		{
			bool bRequired = false;
			// Required only when the first entry reads "true" in any case; then just the empty
			// string is rejected, so a value of spaces passes.
			if (ValidationValues.Count > 0 && ValidationValues[0].ToString().ToLower() == "true")
			{
				bRequired = true;
			}
			if (!bRequired)
			{
				return true;
			}
			else
			{
				if (strValue == "")
				{
					System.Windows.Forms.MessageBox.Show("This field is required.", Name, System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Warning);
					return false;
				}
			}
			return true;
		}

		//Override to use a custom form for this property
		public virtual bool ShowForm(System.Drawing.Icon icon, QUATETRA.Filters.CFilterCollection filters, QUATETRA.Calculations.CCalculations calculations, QUATETRA.Units.CUnits units)
		{
			// With no form the base returns false, so the properties form leaves a Form-type value
			// unchanged unless a subclass shows a form, sets Value and returns true.
			return false;
		}

		/// <summary>
		/// Type and ValidationValues are not written, so reading back restores only the name and
		/// value.
		/// </summary>
		protected override bool WriteData(XmlDocument doc, XmlNode node)
		{
			//Name
			AddAttribute(doc, node, "Name", Name);

			//Value
			AddAttribute(doc, node, "Value", Value);
			return true;
		}

		protected override bool ReadData(XmlNode node)
		{
			//Name
			Name = GetAttribute(node, "Name", "");
			// A missing or empty Name attribute makes the read fail.
			if (Name == "")
			{
				return false;
			}

			//Value
			Value = GetAttribute(node, "Value", "");
			return true;
		}
	} //public class CActionProperty : CObject


	public class CActionPropertyCollection : CObjectCollection, IDisposable
	{
		private bool m_bDisposed;

		public CActionPropertyCollection() : base()
		{
			try
			{
				XmlName = "ActionProperties";
			}
			catch (Exception e)
			{
				System.Windows.Forms.MessageBox.Show("Please copy this information and report this incident to Contoso Instruments Ltd.\n\n" + e.ToString(), "Exception Caught!", System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Stop);
			}
		}

		public CActionPropertyCollection(CActionPropertyCollection collection) : base()
		{
			try
			{
				XmlName = "ActionProperties";
			}
			catch (Exception e)
			{
				System.Windows.Forms.MessageBox.Show("Please copy this information and report this incident to Contoso Instruments Ltd.\n\n" + e.ToString(), "Exception Caught!", System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Stop);
			}
		}

		~CActionPropertyCollection()
		{
			try
			{
				Dispose(false);
			}
			catch (Exception e)
			{
				System.Windows.Forms.MessageBox.Show("Please copy this information and report this incident to Contoso Instruments Ltd.\n\n" + e.ToString(), "Exception Caught!", System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Stop);
			}
		}

		/// <summary>
		/// m_bDisposed makes repeat calls do nothing; with bDisposing true each property is
		/// disposed before the base collection.
		/// </summary>
		override protected void Dispose(bool bDisposing)
		{
			try
			{
				if (!m_bDisposed)
				{
					if (bDisposing)
					{
						// Release the managed objects stored by this collection
						for (int i = 0; i < Count; i++)
						{
							this[i].Dispose();
						}
					}
					base.Dispose(bDisposing);
					m_bDisposed = true;
				}//if (!m_bDisposed)
			}
			catch (Exception e)
			{
				System.Windows.Forms.MessageBox.Show("Please copy this information and report this incident to Contoso Instruments Ltd.\n\n" + e.ToString(), "Exception Caught!", System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Stop);
			}
		}

		/// <summary>
		/// Exceptions from the base Add are shown in a message box and not rethrown.
		/// </summary>
		public void Add(CActionProperty actionProperty)
		{
			try
			{
				base.Add(actionProperty);
			}
			catch (Exception e)
			{
				System.Windows.Forms.MessageBox.Show("Please copy this information and report this incident to Contoso Instruments Ltd.\n\n" + e.ToString(), "Exception Caught!", System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Stop);
			}
		}
		
		public CActionProperty Find(string strName)
		{
			try
			{
				// A found item that is not a CActionProperty makes the cast throw, which ends in a
				// message box and a null result; the properties form treats null as no match.
				return (CActionProperty)base.Find(strName);
			}
			catch (Exception e)
			{
				System.Windows.Forms.MessageBox.Show("Please copy this information and report this incident to Contoso Instruments Ltd.\n\n" + e.ToString(), "Exception Caught!", System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Stop);
			}
			return null;
		}

		public CActionProperty this[int index]
		{
			get
			{
				try
				{
					// Any exception from the base indexer or the cast shows a message box and
					// yields null.
					return (CActionProperty)(base[index]);
				}
				catch (Exception e)
				{
					System.Windows.Forms.MessageBox.Show("Please copy this information and report this incident to Contoso Instruments Ltd.\n\n" + e.ToString(), "Exception Caught!", System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Stop);
				}
				return null;
			}
		}

	} //public class CActionPropertyCollection : CObjectCollection

} //namespace QUATETRA.ActionSets
