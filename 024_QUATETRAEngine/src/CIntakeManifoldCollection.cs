/*
 * Keeps a typed collection of CIntakeManifold objects under the element name "IntakeManifolds",
 * with wrappers over the base collection's add, find-by-name, find-by-alias and indexer that cast
 * results back to CIntakeManifold. ReadData turns each child node of the collection element into a
 * new CIntakeManifold and keeps only those whose own Read succeeds. The copy constructor builds a
 * new CIntakeManifold from each source item through that type's copy constructor. The typed
 * members catch any exception, show its message and stack trace in an error dialog, and return
 * null or false instead of rethrowing.
 */
using System;
using System.Windows.Forms;
using System.Xml;

namespace QUATETRA.Engine
{
	public class CIntakeManifoldCollection : CTestObjectCollection
	{
		public CIntakeManifoldCollection()
		{
			try
			{
				// The element name this collection is written and read under; the copy constructor
				// assigns the same value.
				XmlName = "IntakeManifolds";
			}
			catch (Exception exc)
			{
				System.Windows.Forms.MessageBox.Show("Please copy this information and report this incident to Northwind Instruments Co.\n\n" + exc.Message + "\n" + exc.StackTrace, "Exception Caught.",System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Error);	
			}
		}


		/// <summary>
		/// The copy holds new CIntakeManifold objects rather than the source's references, and
		/// XmlName is set only after the loop, so an exception in an item copy leaves this
		/// constructor's name unset.
		/// </summary>
		public CIntakeManifoldCollection(CIntakeManifoldCollection collection)
		{
			try
			{
				for (int i = 0; i < collection.Count; i++)
				{
					this.Add(new CIntakeManifold(collection[i]));
				}
				this.XmlName = "IntakeManifolds";
			}
			catch (Exception exc)
			{
				System.Windows.Forms.MessageBox.Show("Please copy this information and report this incident to Northwind Instruments Co.\n\n" + exc.Message + "\n" + exc.StackTrace, "Exception Caught.",System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Error);	
			}
		}


		/// <summary>
		/// Within this class, overload resolution sends a CIntakeManifold argument to the more
		/// specific typed Add below, so this empty body only receives other CTestObject values and
		/// drops them.
		/// </summary>
		private void Add(CTestObject testObject)
		{
			// So that we do not accidentally use this method.
		}

		new public void Add(CIntakeManifold manifold)
		{
			try
			{
				base.Add(manifold);
			}
			catch (Exception exc)
			{
				System.Windows.Forms.MessageBox.Show("Please copy this information and report this incident to Northwind Instruments Co.\n\n" + exc.Message + "\n" + exc.StackTrace, "Exception Caught.",System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Error);	
			}
		}


		/// <summary>
		/// A null result from the base lookup casts to null unchanged, while an item of another
		/// type raises an invalid cast that is shown in the dialog and turned into null.
		/// </summary>
		new public CIntakeManifold Find(string strName)
		{
			try
			{
				return (CIntakeManifold)base.Find(strName);
			}
			catch (Exception exc)
			{
				System.Windows.Forms.MessageBox.Show("Please copy this information and report this incident to Northwind Instruments Co.\n\n" + exc.Message + "\n" + exc.StackTrace, "Exception Caught.",System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Error);	
			}
			return null;
		}


		new public CIntakeManifold FindAlias(string strAlias)
		{
			try
			{
				return (CIntakeManifold)base.FindAlias(strAlias);
			}
			catch (Exception exc)
			{
				System.Windows.Forms.MessageBox.Show("Please copy this information and report this incident to Northwind Instruments Co.\n\n" + exc.Message + "\n" + exc.StackTrace, "Exception Caught.",System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Error);	
			}
			return null;
		}


		/// <summary>
		/// Read-only typed view of the base indexer; any exception from the lookup or the cast is
		/// reported and null returned, so callers must test for null rather than catch.
		/// </summary>
		new public CIntakeManifold this[int index]
		{
			get
			{
				try
				{
					return (CIntakeManifold)base[index];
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
				// Each child gets a fresh manifold, and only those whose Read returns true are
				// added, so rejected children are skipped silently and the method still returns
				// true, even for an empty node; false comes only from an exception.
				for (int i = 0; i < node.ChildNodes.Count; i++)
				{
					CIntakeManifold manifold;

					manifold = new CIntakeManifold();
					if (manifold.Read(node.ChildNodes[i]) == true)
					{
						this.Add(manifold);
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
