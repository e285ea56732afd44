using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows.Forms;
using System.Xml;

namespace QUATETRA.Configuration
{
   /// <summary>
   /// One configured analog output channel, driven by a named calculation's signal and statistic
   /// and scaled between a lower and an upper range.
   /// </summary>
   public class CDACOutput : QUATETRA.Common.CObject, ICloneable
   {
      #region Auto Implemented Public Parameters

      /// ------------------------------------------------------------
      /// <summary>
      ///    Name of calculation this output is a result of
      /// </summary>
      /// ------------------------------------------------------------
      public string CalcName
      {
         get
         {
            return m_strCalcName;
         }
         set
         {
            m_strCalcName = value;
         }
      }
      private string m_strCalcName;

      /// ------------------------------------------------------------
      /// <summary>
      ///    Signal name of calculation this output is a result of
      /// </summary>
      /// ------------------------------------------------------------
      public string Signal
      {
         get
         {
            return m_strSignal;
         }
         set
         {
            m_strSignal = value;
         }
      }
      private string m_strSignal;

      /// ------------------------------------------------------------
      /// <summary>
      ///    Statistic of concern
      /// </summary>
      /// ------------------------------------------------------------
      public string Statistic
      {
         get
         {
            return m_strStatistic;
         }
         set
         {
            m_strStatistic = value;
         }
      }
      private string m_strStatistic;

      /// ------------------------------------------------------------
      /// <summary>
      ///    Engineering Units
      /// </summary>
      /// ------------------------------------------------------------
      public string Units
      {
         get
         {
            return m_strUnits;
         }
         set
         {
            m_strUnits = value;
         }
      }
      private string m_strUnits;
      
      /// ------------------------------------------------------------
      /// <summary>
      ///    Lower range 
      /// </summary>
      /// ------------------------------------------------------------
      public double LowerRange
      {
         get
         {
            return m_dLowerRange;
         }
         set
         {
            m_dLowerRange = value;
         }
      }
      private double m_dLowerRange;

      /// ------------------------------------------------------------
      /// <summary>
      ///    Upper range
      /// </summary>
      /// ------------------------------------------------------------
      public double UpperRange
      {
         get
         {
            return m_dUpperRange;
         }
         set
         {
            m_dUpperRange = value;
         }
      }
      private double m_dUpperRange;
      #endregion

      #region Public Methods

      /// <summary>
      /// Starts with empty strings and a zero range, so a new output has no source and 0 to 0 as
      /// its range until it is set or read.
      /// </summary>
      public CDACOutput()
      {
         try
         {
            CalcName = "";
            Signal = "";
            Statistic = "";
            Units = "";
            LowerRange = 0;
            UpperRange = 0;
            // The element name used when this output is written to or read from XML.
            XmlName = "DacOutput";
         }
         catch ( Exception ex )
         {
            MessageBox.Show( "Please copy this information and report this incident to Example Test Systems Co.\n\n" + ex.ToString(), "Exception Caught!", MessageBoxButtons.OK, MessageBoxIcon.Stop );
         }
      }

      /// <summary>
      /// Copies the fields one by one, and the base copy constructor handles what CObject holds,
      /// such as Name. All members here are strings and doubles, so the copy shares nothing that
      /// can change.
      /// </summary>
      public CDACOutput(CDACOutput output)
         : base(output)
      {
         try
         {
            CalcName = output.CalcName;
            Signal = output.Signal;
            Statistic = output.Statistic;
            Units = output.Units;
            LowerRange = output.LowerRange;
            UpperRange = output.UpperRange;
            XmlName = "DacOutput";
         }
         catch ( Exception ex )
         {
            MessageBox.Show( "Please copy this information and report this incident to Example Test Systems Co.\n\n" + ex.ToString(), "Exception Caught!", MessageBoxButtons.OK, MessageBoxIcon.Stop );
         }
      }

      /// <summary>
      /// Clones this CDACOutput and returns the new copy
      /// </summary>
      /// <returns>The object reference to the new copy</returns>
      public object Clone()
      {
         try
         {
            CDACOutput dacOutput = new CDACOutput(this);
            return dacOutput;
         }
         catch ( Exception ex )
         {
            MessageBox.Show( "Please copy this information and report this incident to Example Test Systems Co.\n\n" + ex.ToString(), "Exception Caught!", MessageBoxButtons.OK, MessageBoxIcon.Stop );
         }
         return null;
      }
       
      #endregion

      #region Private Methods

      /// <summary>
      /// Writes the CDACOutput data to the input xml node
      /// </summary>
      /// <param name="doc">The xml document to write to</param>
      /// <param name="node">The xml node to write the data to</param>
      /// <returns>True if write was successful</returns>
      protected override bool WriteData(XmlDocument doc, XmlNode node)
      {
         bool retval = true;
         try
         {
            // The channel is stored as "Channel", not "Name", and ReadData looks under the same
            // key, so both must change together.
            AddAttribute( doc, node, "Channel", Name );
            AddAttribute( doc, node, "CalcName", CalcName );
            AddAttribute( doc, node, "Signal", Signal );
            AddAttribute( doc, node, "Statistic", Statistic );
            AddAttribute( doc, node, "Units", Units );
            // The range keys end in "SI"; renaming them without changing ReadData would lose the
            // range on reload.
            AddAttribute( doc, node, "LowRangeSI", LowerRange );
            AddAttribute( doc, node, "HighRangeSI", UpperRange );
         }
         catch ( Exception ex )
         {
            MessageBox.Show( "Please copy this information and report this incident to Example Test Systems Co.\n\n" + ex.ToString(), "Exception Caught!", MessageBoxButtons.OK, MessageBoxIcon.Stop );
            retval = false;
         }
         return retval;
      }

      /// <summary>
      /// Reads the CDACOutput data from the input xml node
      /// </summary>
      /// <param name="node">The xml node to read from</param>
      /// <returns>True if the read was successful</returns>
      protected override bool ReadData(XmlNode node)
      {
         bool retval = true;
         try
         {
            // An output with no channel still has its other fields read, but it returns false, so
            // the collection's ReadData skips it.
            Name = GetAttribute( node, "Channel", "" );
            if ( Name == "" )
            {
               retval = false;
            }
            CalcName = GetAttribute( node, "CalcName", "" );
            Signal = GetAttribute( node, "Signal", "" );
            Statistic = GetAttribute( node, "Statistic", "" );
            Units = GetAttribute( node, "Units", "" );
            // If an attribute is missing, the range falls back to 0.0, which matches the
            // constructor default.
            LowerRange = GetAttribute( node, "LowRangeSI", 0.0 );
            UpperRange = GetAttribute( node, "HighRangeSI", 0.0 );
         }
         catch ( Exception ex )
         {
            MessageBox.Show( "Please copy this information and report this incident to Example Test Systems Co.\n\n" + ex.ToString(), "Exception Caught!", MessageBoxButtons.OK, MessageBoxIcon.Stop );
            retval = false;
         }
         return retval;
      }
      #endregion
   }

   /// -------------------------------------------------------------------
   /// <summary>
   ///   List container of calculations to drive Drift DACs
   /// </summary>
   /// -------------------------------------------------------------------
   public class CDACOutputCollection : QUATETRA.Common.CObjectCollection, ICloneable
   {
      #region Public Enums

      /// -----------------------------------------------------------------
      /// <summary>
      ///   Various methods of referencing the analog outputs before test
      /// </summary>
      /// -----------------------------------------------------------------
      public enum ReferenceTypes
      {
         /// -----------------------------------------------------------------
         /// <summary>
         ///   No reference before test, output returns to resting state after 
         ///    test
         /// </summary>
         /// -----------------------------------------------------------------
         NoReference,
         /// -----------------------------------------------------------------
         /// <summary>
         ///   Reference before each test window to reference analog 
         ///    output value
         /// </summary>
         /// -----------------------------------------------------------------
         ReferenceBeforeEachWindow
      }
      #endregion

      #region Public Methods

      public CDACOutputCollection()
      {
         try
         {
            ReferenceType = ReferenceTypes.NoReference;
            // The collection's element name differs in case from the item name "DacOutput";
            // ReadData accepts child nodes by whatever Read checks, not by position.
            XmlName = "DACOutputs";
         }
         catch ( Exception ex )
         {
            MessageBox.Show( "Please copy this information and report this incident to Example Test Systems Co.\n\n" + ex.ToString(), "Exception Caught!", MessageBoxButtons.OK, MessageBoxIcon.Stop );
         }
      }

      /// ---------------------------------------------------------------
      /// <summary>
      ///   Copy Constructor
      /// </summary>
      /// ---------------------------------------------------------------
      public CDACOutputCollection(CDACOutputCollection collection)
         : base(collection)
      {
         try
         {
            ReferenceType = collection.ReferenceType;
            // Each item is cloned, so changing an output in the copy leaves the source collection
            // as it was.
            for ( int index = 0; index < collection.Count; ++index )
            {
               // If an item's Clone returns null after a shown error, the cast passes null through
               // and a null entry is added.
               Add( (CDACOutput)collection[index].Clone() );
            }
            XmlName = "DACOutputs";
         }
         catch ( Exception ex )
         {
            MessageBox.Show( "Please copy this information and report this incident to Example Test Systems Co.\n\n" + ex.ToString(), "Exception Caught!", MessageBoxButtons.OK, MessageBoxIcon.Stop );
         }
      }

      /// ---------------------------------------------------------------
      /// <summary>
      ///   Sets/Returns method of referencing analog output before test
      /// </summary>
      /// ---------------------------------------------------------------
      public ReferenceTypes ReferenceType
      {
         get
         {
            return m_eReferenceType;
         }
         set
         {
            m_eReferenceType = value;
         }
      }
      private ReferenceTypes m_eReferenceType;


      /// <summary>
      /// Copies this CDACOutputCollection and returns the new copy
      /// </summary>
      /// <returns>The object reference to the new copy</returns>
      public object Clone()
      {
         try
         {
            CDACOutputCollection dacOutput = new CDACOutputCollection(this);
            return dacOutput;
         }
         catch ( Exception ex )
         {
            MessageBox.Show( "Please copy this information and report this incident to Example Test Systems Co.\n\n" + ex.ToString(), "Exception Caught!", MessageBoxButtons.OK, MessageBoxIcon.Stop );
         }
         return null;
      }

      /// <summary>
      /// Adds the input CDACOutput object to the collection
      /// </summary>
      /// <param name="dacOutput">The input CDACOutput object to add to 
      ///    the collection of CDACOutput's</param>
      public void Add( CDACOutput dacOutput )
      {
         try
         {
            base.Add( dacOutput );
         }
         catch ( Exception ex )
         {
            MessageBox.Show( "Please copy this information and report this incident to Example Test Systems Co.\n\n" + ex.ToString(), "Exception Caught!", MessageBoxButtons.OK, MessageBoxIcon.Stop );
         }
      }

      /// <summary>
      /// Returns the CDACOutput object with the specified name
      /// </summary>
      /// <param name="strName">The name of the CDACOutput object to find</param>
      /// <returns>A reference to the CDACOutput object. null if not found</returns>
      public new CDACOutput Find( string strName )
      {
         try
         {
            return (CDACOutput)base.Find( strName );
         }
         catch ( Exception ex )
         {
            MessageBox.Show( "Please copy this information and report this incident to Example Test Systems Co.\n\n" + ex.ToString(), "Exception Caught!", MessageBoxButtons.OK, MessageBoxIcon.Stop );
         }
         return null;
      }

      /// <summary>
      /// Allows the user to access a CDACOutput in the collection by index
      /// </summary>
      /// <param name="index">The index of the CDACOutput to access</param>
      /// <returns>CDACOutput in the position of index in the list</returns>
      public new CDACOutput this[int index]
      {
         get
         {
            return (CDACOutput)base[index];
         }
      }

      #endregion

      #region Private Methods

      /// <summary>
      /// Writes the CDACOutputCollection data to the input xml node
      /// </summary>
      /// <param name="doc">The xml document to write to</param>
      /// <param name="node">The xml node to write the data to</param>
      /// <returns>True if write was successful</returns>
      protected override bool WriteData(XmlDocument doc, XmlNode node)
      {
         bool retval = true;
         try
         {
            // The reference mode is written through the type converter, so the text in the file is
            // whatever that converter produces and not necessarily the enum's own name.
            TypeConverter converter = new DACOutputCollectionReferenceTypesTypeConverter();
            AddAttribute( doc, node, "DACReference", converter.ConvertToString( ReferenceType ) );

            // The reference attribute is added before the base writes the items, so it sits on the
            // collection node itself.
            if ( !base.WriteData( doc, node ) )
            {
               retval = false;
            }
         }
         catch ( Exception ex )
         {
            MessageBox.Show( "Please copy this information and report this incident to Example Test Systems Co.\n\n" + ex.ToString(), "Exception Caught!", MessageBoxButtons.OK, MessageBoxIcon.Stop );
            retval = false;
         }
         return retval;
      }

      /// <summary>
      /// Reads the CDACOutputCollection data from the input xml node
      /// </summary>
      /// <param name="node">The xml node to read the CDACOutputCollection from</param>
      /// <returns>True if the read was successful</returns>
      protected override bool ReadData( XmlNode node )
      {
         bool retval = true;
         try
         {
            TypeConverter converter = new DACOutputCollectionReferenceTypesTypeConverter();
            // If "DACReference" is missing, the current value, converted to text, serves as the
            // default, so the mode set before reading stays in place. Unknown text makes the
            // converter throw, which reaches the catch and returns false.
            ReferenceType = (ReferenceTypes)converter.ConvertFromString( GetAttribute( node, "DACReference", converter.ConvertToString( ReferenceType ) ) );
            // Read adds the items to the ones already held; it does not clear the collection
            // first, so reading twice into the same object doubles the entries.
            for ( int index = 0; index < node.ChildNodes.Count; ++index )
            {
               CDACOutput output = new CDACOutput();
               // A child that fails to read, for example one with no Channel, is dropped without
               // stopping the rest.
               if ( output.Read( node.ChildNodes[index] ) )
               {
                  Add( output );
               }
            }
         }
         catch ( Exception ex )
         {
            MessageBox.Show( "Please copy this information and report this incident to Example Test Systems Co.\n\n" + ex.ToString(), "Exception Caught!", MessageBoxButtons.OK, MessageBoxIcon.Stop );
            retval = false;
         }
         return retval;
      }

      #endregion
   }
}
