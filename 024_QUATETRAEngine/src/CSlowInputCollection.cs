/*
 * Keeps a typed collection of CSlowInput objects under the element name "SlowInputs", with
 * wrappers over the base collection's add, find-by-name, find-by-alias and indexer that cast
 * results back to CSlowInput. ReadData turns each child node into a new CSlowInput and keeps only
 * those whose Read succeeds, and the copy constructor builds a new CSlowInput from each source
 * item. The typed members catch any exception, show it in an error dialog, and return null or
 * false instead of rethrowing.
 */
using System;
using System.Windows.Forms;
using System.Xml;

namespace QUATETRA.Engine
{
	public class CSlowInputCollection : CTestObjectCollection
	{
		public CSlowInputCollection()
		{
			try
			{
				XmlName = "SlowInputs";
			}
			catch (Exception exc)
			{
				System.Windows.Forms.MessageBox.Show("Please copy this information and report this incident to Northwind Instruments Co.\n\n" + exc.Message + "\n" + exc.StackTrace, "Exception Caught.",System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Error);	
			}
		}


		public CSlowInputCollection(CSlowInputCollection collection)
		{
			try
			{
				// Each item is rebuilt through the CSlowInput copy constructor, so the copy holds
				// new objects, and XmlName is set only after the loop completes.
				for (int i = 0; i < collection.Count; i++)
				{
					this.Add(new CSlowInput(collection[i]));
				}
				this.XmlName = "SlowInputs";
			}
			catch (Exception exc)
			{
				System.Windows.Forms.MessageBox.Show("Please copy this information and report this incident to Northwind Instruments Co.\n\n" + exc.Message + "\n" + exc.StackTrace, "Exception Caught.",System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Error);	
			}
		}


		/// <summary>
		/// Within this class, a CSlowInput argument binds to the more specific typed Add below, so
		/// this empty body only receives other CTestObject values and drops them.
		/// </summary>
		private void Add(CTestObject testObject)
		{
			// So that we do not accidentally use this method.
		}

		new public void Add(CSlowInput slowInput)
		{
			try
			{
				base.Add(slowInput);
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
		new public CSlowInput Find(string strName)
		{
			try
			{
				return (CSlowInput)base.Find(strName);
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
		new public CSlowInput FindAlias(string strAlias)
		{
			try
			{
				return (CSlowInput)base.FindAlias(strAlias);
			}
			catch (Exception exc)
			{
				System.Windows.Forms.MessageBox.Show("Please copy this information and report this incident to Northwind Instruments Co.\n\n" + exc.Message + "\n" + exc.StackTrace, "Exception Caught.",System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Error);	
			}
			return null;
		}


		/// <summary>
		/// Typed view of the base indexer; any exception from the lookup or the cast is reported
		/// and null returned.
		/// </summary>
		new public CSlowInput this[int index]
		{
			get
			{
				try
				{
					return (CSlowInput)base[index];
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
				// Children whose Read returns false are skipped silently; the method returns true
				// even when nothing was added, and false only after an exception.
				for (int i = 0; i < node.ChildNodes.Count; i++)
				{
					CSlowInput slowInput;

					slowInput = new CSlowInput();
					if (slowInput.Read(node.ChildNodes[i]) == true)
					{
						this.Add(slowInput);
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
