/*
 * Represents a firing indicator test object that can refer to one cylinder. Construction sets the
 * test-object type and the XML element name. Clone and the copy constructor copy the base
 * test-object data but start with no cylinder. Dispose and the finalizer clear the cylinder
 * reference after the base dispose has run. Every method catches its own exceptions and reports
 * them in an error dialog.
 */
using System;

using QUATETRA.FileIO;
using QUATETRA.Common;

namespace QUATETRA.Engine
{
   /// <summary>
   /// This object stores the FI objects.
   /// </summary>
   public class CFiringIndicator : CTestObject, ICloneable
   {
      #region Members

      /// <summary>
      /// The cylinder this indicator refers to. It is set through Cylinder and cleared by
      /// construction, copying and Dispose.
      /// </summary>
      private CCylinder m_cylinder;

      #endregion

      #region Construction

      /// <summary>
      /// Default constructor
      /// </summary>
      public CFiringIndicator() : base()
      {
         try
         {
            Cylinder = null;
            Type = TestObjectTypes.FiringIndicator;
            XmlName = "FiringIndicator";
         }
         catch (Exception ex)
         {
            System.Windows.Forms.MessageBox.Show("Please copy this information and report this incident to Example Instruments Co.\n\n" + ex.ToString(), "Exception Caught!"
               , System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Error);
         }
      }

      /// <summary>
      /// Copy Constructor
      /// </summary>
      /// <param name="fi">CFiringIndicator : The CFiringIndicator object to copy</param>
      public CFiringIndicator(CFiringIndicator fi): base(fi)
      {
         try
         {
            // The copy does not take the source's cylinder, so callers that need it must set
            // Cylinder after copying. Type is not set here, so the copy keeps whatever the base
            // copy constructor gives it.
            Cylinder = null;
            XmlName = "FiringIndicator";
         }
         catch (Exception ex)
         {
            System.Windows.Forms.MessageBox.Show("Please copy this information and report this incident to Example Instruments Co.\n\n" + ex.ToString(), "Exception Caught!"
               , System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Error);
         }
      }

      /// <summary>
      /// Destructor
      /// </summary>
      ~CFiringIndicator()
      {
         try
         {
            // Passing false marks this call as coming from the finalizer.
            Dispose(false);
         }
         catch (Exception ex)
         {
            System.Windows.Forms.MessageBox.Show("Please copy this information and report this incident to Example Instruments Co.\n\n" + ex.ToString(), "Exception Caught!"
               , System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Error);
         }
      }

    #endregion

      #region Overridden functions

      /// <summary>
      /// Frees all the objects owned by this object and invokes the base object's dispose method
      /// </summary>
      /// <param name="bDisposing"></param>
      protected override void Dispose(bool bDisposing)
      {
         try
         {
            // When m_bDisposed is already set, the body is skipped.
            if (!m_bDisposed)
            {
               base.Dispose(bDisposing);

               // Cleared after base.Dispose has run. The cylinder is only dropped as a reference
               // here and is not disposed.
               Cylinder = null;
            }
         }
         catch (Exception ex)
         {
            System.Windows.Forms.MessageBox.Show("Please copy this information and report this incident to Example Instruments Co.\n\n" + ex.ToString(), "Exception Caught!"
               , System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Error);
         }
      }

      #endregion

      #region ICloneable Members

      /// <summary>
      /// Clone function declared in the ICloneable interface
      /// </summary>
      /// <returns>object : The passed in object's clone</returns>
      public object Clone()
      {
         try
         {
            // Clones through the copy constructor, so a clone has no cylinder. Null is returned if
            // construction throws.
            return new CFiringIndicator(this);
         }
         catch (Exception ex)
         {
            System.Windows.Forms.MessageBox.Show("Please copy this information and report this incident to Example Instruments Co.\n\n" + ex.ToString(), "Exception Caught!"
               , System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Error);
         }
         return null;
      }

      #endregion

      #region Properties

      public CCylinder Cylinder
      {
         get
         {
            return m_cylinder;
         }
         set
         {
            m_cylinder = value;
         }
      }
      #endregion
    }
}
