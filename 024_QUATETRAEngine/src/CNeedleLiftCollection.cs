/*
 * Keeps a typed collection of CNeedleLift objects with wrappers over the base collection's add,
 * find-by-name, find-by-alias and indexer that cast results back to CNeedleLift. ReadData turns
 * each child node into a new CNeedleLift and adds it only when that item's Read succeeds, which
 * for CNeedleLift requires a non-empty Name. The copy constructor builds new items through the
 * CNeedleLift copy constructor, so copied items have no Injector. The typed members catch any
 * exception, show it in an error dialog, and return null or false instead of rethrowing.
 */
using System;
using System.Windows.Forms;
using System.Xml;

namespace QUATETRA.Engine
{
	public class CNeedleLiftCollection : CTestObjectCollection
	{
		public CNeedleLiftCollection()
		{
			try
			{
				// The collection uses the same element name, NeedleLift, as each CNeedleLift item,
				// unlike the plural names the other collections here use.
				XmlName = "NeedleLift";
			}
			catch (Exception exc)
			{
				System.Windows.Forms.MessageBox.Show("Please copy this information and report this incident to Northwind Instruments Co.\n\n" + exc.Message + "\n" + exc.StackTrace, "Exception Caught.",System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Error);	
			}
		}


		/// <summary>
		/// Deep copy through the CNeedleLift copy constructor. The copy keeps the element name
		/// "NeedleLift" that the default constructor sets and ReadData is matched against.
		/// </summary>
		public CNeedleLiftCollection(CNeedleLiftCollection collection)
		{
			try
			{
				// XmlName is assigned only after every item is copied, so an exception in an item
				// copy leaves this constructor's name unset and the collection holding the items
				// added so far.
				for (int i = 0; i < collection.Count; i++)
				{
					this.Add(new CNeedleLift(collection[i]));
				}
				this.XmlName = "NeedleLift";
			}
			catch (Exception exc)
			{
				System.Windows.Forms.MessageBox.Show("Please copy this information and report this incident to Northwind Instruments Co.\n\n" + exc.Message + "\n" + exc.StackTrace, "Exception Caught.",System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Error);	
			}
		}


		/// <summary>
		/// Within this class, a CNeedleLift argument binds to the more specific typed Add below, so
		/// this empty body only receives other CTestObject values and drops them.
		/// </summary>
		private void Add(CTestObject testObject)
		{
			// So that we do not accidentally use this method.
		}

		new public void Add(CNeedleLift needle)
		{
			try
			{
				base.Add(needle);
			}
			catch (Exception exc)
			{
				System.Windows.Forms.MessageBox.Show("Please copy this information and report this incident to Northwind Instruments Co.\n\n" + exc.Message + "\n" + exc.StackTrace, "Exception Caught.",System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Error);	
			}
		}


		/// <summary>
		/// A null base result casts to null unchanged, while an item of another type raises an
		/// invalid cast that is reported and turned into null.
		/// </summary>
		new public CNeedleLift Find(string strName)
		{
			try
			{
				return (CNeedleLift)base.Find(strName);
			}
			catch (Exception exc)
			{
				System.Windows.Forms.MessageBox.Show("Please copy this information and report this incident to Northwind Instruments Co.\n\n" + exc.Message + "\n" + exc.StackTrace, "Exception Caught.",System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Error);	
			}
			return null;
		}


		/// <summary>
		/// Same null and cast handling as Find, applied to the base alias lookup.
		/// </summary>
		new public CNeedleLift FindAlias(string strAlias)
		{
			try
			{
				return (CNeedleLift)base.FindAlias(strAlias);
			}
			catch (Exception exc)
			{
				System.Windows.Forms.MessageBox.Show("Please copy this information and report this incident to Northwind Instruments Co.\n\n" + exc.Message + "\n" + exc.StackTrace, "Exception Caught.",System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Error);	
			}
			return null;
		}


		/// <summary>
		/// Typed view of the base indexer; any exception from the lookup or the cast is reported
		/// and null returned, so callers must test for null.
		/// </summary>
		new public CNeedleLift this[int index]
		{
			get
			{
				try
				{
					return (CNeedleLift)base[index];
				}
				catch (Exception exc)
				{
					System.Windows.Forms.MessageBox.Show("Please copy this information and report this incident to Northwind Instruments Co.\n\n" + exc.Message + "\n" + exc.StackTrace, "Exception Caught.",System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Error);	
				}
				return null;
			}
		}


		protected override bool ReadData(System.Xml.XmlNode node)
		{
			try
			{
				// A child whose Read fails, for example one with no Name attribute, is skipped
				// silently; the method still returns true, and only an exception yields false.
				for (int i = 0; i < node.ChildNodes.Count; i++)
				{
					CNeedleLift needle;

					needle = new CNeedleLift();
					if (needle.Read(node.ChildNodes[i]) == true)
					{
						this.Add(needle);
					}
				}
				return true;
			}
			catch (Exception exc)
			{
				System.Windows.Forms.MessageBox.Show("Please copy this information and report this incident to Northwind Instruments Co.\n\n" + exc.Message + "\n" + exc.StackTrace, "Exception Caught.",System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Error);	
			}
			return false;
		}
	}
}
