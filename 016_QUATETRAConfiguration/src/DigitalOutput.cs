using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Xml;

namespace QUATETRA.Configuration
{
   /// <summary>
   /// One digital trigger output. Its parameter conditions are combined as OR, and the output is
   /// held for a number of samples once it fires.
   /// </summary>
   public class CDigitalOutput : QUATETRA.Common.CObject, ICloneable
   {
      #region Auto Implemented Public Parameters
      /// ------------------------------------------------------------
      /// <summary>
      ///   Sets/Returns non-latching state of the output
      /// </summary>
      /// ------------------------------------------------------------
      public bool NonLatching
      {
         get
         {
            return m_bNonLatching;
         }
         set
         {
            m_bNonLatching = value;
         }
      }
      private bool m_bNonLatching;


      /// ------------------------------------------------------------
      /// <summary>
      ///   Sets/Returns amount of time to hold the trigger
      /// </summary>
      /// ------------------------------------------------------------
      public int TriggerSampleCount
      {
         get
         {
            return m_iTriggerSampleCount;
         }
         set
         {
            m_iTriggerSampleCount = value;
         }
      }
      private int m_iTriggerSampleCount;

      /// ------------------------------------------------------------
      /// <summary>
      ///   Collection of trigger 'OR' parameter conditions
      /// </summary>
      /// ------------------------------------------------------------
      public CDigitalOutputParameterCollection Parameters
      {
         get
         {
            return m_parameters;
         }
         set
         {
            m_parameters = value;
         }
      }
      private CDigitalOutputParameterCollection m_parameters;
      #endregion
      #region Public Methods

      public CDigitalOutput()
      {
         try
         {
            NonLatching = false;
            // The default hold time is 100 samples, the same fallback ReadData uses when the
            // attribute is missing.
            TriggerSampleCount = 100;
            // Parameters starts as an empty collection and not null, so WriteData and ReadData can
            // use it without a check.
            Parameters = new CDigitalOutputParameterCollection();
            XmlName = "DigitalOutput";
         }
         catch ( Exception ex )
         {
            MessageBox.Show( "Please copy this information and report this incident to Example Test Systems Co.\n\n" + ex.ToString(), "Exception Caught!", MessageBoxButtons.OK, MessageBoxIcon.Stop );
         }
      }

      public CDigitalOutput(CDigitalOutput output)
         : base(output)
      {
         try
         {
            NonLatching = output.NonLatching;
            TriggerSampleCount = output.TriggerSampleCount;
            // The parameters are cloned as a deep copy, so editing conditions on the copy leaves
            // the original unchanged.
            Parameters = (CDigitalOutputParameterCollection)output.Parameters.Clone();
            XmlName = "DigitalOutput";
         }
         catch ( Exception ex )
         {
            MessageBox.Show( "Please copy this information and report this incident to Example Test Systems Co.\n\n" + ex.ToString(), "Exception Caught!", MessageBoxButtons.OK, MessageBoxIcon.Stop );
         }
      }

      /// <summary>
      /// Clones this CDigitalOutput and returns the new copy
      /// </summary>
      /// <returns>The object reference to the new copy</returns>
      public object Clone()
      {
         try
         {
            CDigitalOutput digitalOutput = new CDigitalOutput(this);
            return digitalOutput;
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
      /// Writes the CDigitalOutput data to the input xml node
      /// </summary>
      /// <param name="doc">The xml document to write to</param>
      /// <param name="node">The xml node to write the data to</param>
      /// <returns>True if write was successful</returns>
      protected override bool WriteData(XmlDocument doc, XmlNode node)
      {
         bool retval = true;
         try
         {
            // The output's own attributes come first; each parameter is then written by its own
            // Write to this same node, and ReadData reads them back from the child nodes.
            AddAttribute( doc, node, "Channel", Name );
            AddAttribute( doc, node, "NonLatching", NonLatching );
            AddAttribute( doc, node, "TriggerSampleCount", TriggerSampleCount );
            // A failing parameter marks the result false, but the loop goes on, so the other
            // parameters are still written.
            for ( int index = 0; index < Parameters.Count; ++index )
            {
               if ( !Parameters[index].Write( doc, node ) )
               {
                  retval = false;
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

      /// <summary>
      /// Reads the CDigitalOutput data from the input xml node
      /// </summary>
      /// <param name="node">The xml node to read from</param>
      /// <returns>True if the read was successful</returns>
      protected override bool ReadData(XmlNode node)
      {
         bool retval = true;
         try
         {
            // An output without a Channel still reads its parameters, but it returns false, so the
            // collection drops it.
            Name = GetAttribute( node, "Channel", "" );
            if ( Name == "" )
            {
               retval = false;
            }
            NonLatching = GetAttribute( node, "NonLatching", false );
            // If the attribute is missing, the hold count falls back to 100, the same as the
            // constructor.
            TriggerSampleCount = GetAttribute( node, "TriggerSampleCount", 100 );
            // Every child node is tried as a parameter, and those that fail to read, such as nodes
            // with no Number or Name, are skipped. Parameters are added to any already present.
            for ( int index = 0; index < node.ChildNodes.Count; ++index )
            {
               CDigitalOutputParameter parameter = new CDigitalOutputParameter();
               if ( parameter.Read(node.ChildNodes[index]) )
               {
                  Parameters.Add( parameter );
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

   /// -------------------------------------------------------------------
   /// <summary>
   ///   List container of digital outputs
   /// </summary>
   /// -------------------------------------------------------------------
   public class CDigitalOutputCollection : QUATETRA.Common.CObjectCollection, ICloneable
   {

      #region Public Methods

      public CDigitalOutputCollection()
      {
         try
         {
            // Channel 0 is the default for both watchdog and logging indicator, and ReadData uses
            // the same value when the attribute is missing.
            WatchdogChannel = 0;
            LoggingIndicatorChannel = 0;
            XmlName = "DigitalOutputs";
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
      public CDigitalOutputCollection(CDigitalOutputCollection collection)
         : base(collection)
      {
         try
         {
            // The copy constructor copies the items along with WatchdogChannel and
            // LoggingIndicatorChannel, so a clone keeps the source's values.
            WatchdogChannel = collection.WatchdogChannel;
            LoggingIndicatorChannel = collection.LoggingIndicatorChannel;
            for ( int index = 0; index < collection.Count; ++index )
            {
               Add( (CDigitalOutput)collection[index].Clone() );
            }
            XmlName = "DigitalOutputs";
         }
         catch ( Exception ex )
         {
            MessageBox.Show( "Please copy this information and report this incident to Example Test Systems Co.\n\n" + ex.ToString(), "Exception Caught!", MessageBoxButtons.OK, MessageBoxIcon.Stop );
         }
      }

      /// <summary>
      /// Copies this CDigitalOutputCollection and returns the new copy
      /// </summary>
      /// <returns>The object reference to the new copy</returns>
      public object Clone()
      {
         try
         {
            CDigitalOutputCollection digitalOutputCollection = new CDigitalOutputCollection(this);
            return digitalOutputCollection;
         }
         catch ( Exception ex )
         {
            MessageBox.Show( "Please copy this information and report this incident to Example Test Systems Co.\n\n" + ex.ToString(), "Exception Caught!", MessageBoxButtons.OK, MessageBoxIcon.Stop );
         }
         return null;
      }

      /// ------------------------------------------------------------
      /// <summary>
      ///    Calc channel for watchdog log active toggle measurement 
      /// </summary>
      /// ------------------------------------------------------------
      public int WatchdogChannel
      {
         get
         {
            return m_iWatchdogChannel;
         }
         set
         {
            m_iWatchdogChannel = value;
         }
      }
      private int m_iWatchdogChannel;

      /// ------------------------------------------------------------
      /// <summary>
      ///    Calc channel for logging active toggle measurement
      /// </summary>
      /// ------------------------------------------------------------
      public int LoggingIndicatorChannel
      {
         get
         {
            return m_iLoggingIndicatorChannel;
         }
         set
         {
            m_iLoggingIndicatorChannel = value;
         }
      }
      private int m_iLoggingIndicatorChannel;
      /// <summary>
      /// Adds the input CDigitalOutput object to the collection
      /// </summary>
      /// <param name="output">The input CDigitalOutput object to add to 
      ///    the collection of CDigitalOutputs</param>
      public void Add( CDigitalOutput output )
      {
         try
         {
            base.Add( output );
         }
         catch ( Exception ex )
         {
            MessageBox.Show( "Please copy this information and report this incident to Example Test Systems Co.\n\n" + ex.ToString(), "Exception Caught!", MessageBoxButtons.OK, MessageBoxIcon.Stop );
         }
      }

      /// <summary>
      /// Returns the CDigitalOutput object with the specified name
      /// </summary>
      /// <param name="strName">The name of the CDigitalOutput object to find</param>
      /// <returns>A reference to the CDigitalOutput object. null if not found</returns>
      public new CDigitalOutput Find( string strName )
      {
         try
         {
            return (CDigitalOutput)base.Find( strName );
         }
         catch ( Exception ex )
         {
            MessageBox.Show( "Please copy this information and report this incident to Example Test Systems Co.\n\n" + ex.ToString(), "Exception Caught!", MessageBoxButtons.OK, MessageBoxIcon.Stop );
         }
         return null;
      }

      /// <summary>
      /// Allows the user to access a CDigitalOutput in the collection by index
      /// </summary>
      /// <param name="index">The index of the CDigitalOutput to access</param>
      /// <returns>CDigitalOutput in the position of index in the list</returns>
      public new CDigitalOutput this[int index]
      {
         get
         {
            return (CDigitalOutput)base[index];
         }
      }

      #endregion

      #region Private Methods

      /// <summary>
      /// Writes the CDigitalOutputCollection data to the input xml node
      /// </summary>
      /// <param name="doc">The xml document to write to</param>
      /// <param name="node">The xml node to write the data to</param>
      /// <returns>True if write was successful</returns>
      protected override bool WriteData(XmlDocument doc, XmlNode node)
      {
         bool retval = true;
         try
         {
            // The channel attributes are written to the collection node before the base writes the
            // items, matching the order ReadData reads them back in.
            AddAttribute( doc, node, "WatchdogChannel", WatchdogChannel );
            AddAttribute( doc, node, "LoggingIndicatorChannel", LoggingIndicatorChannel );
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
      /// Reads the CDigitalOutputCollection data from the input xml node
      /// </summary>
      /// <param name="node">The xml node to read the CDigitalOutputCollection from</param>
      /// <returns>True if the read was successful</returns>
      protected override bool ReadData( XmlNode node )
      {
         bool retval = true;
         try
         {
            WatchdogChannel = GetAttribute( node, "WatchdogChannel", 0 );
            LoggingIndicatorChannel = GetAttribute( node, "LoggingIndicatorChannel", 0 );

            // Items are added to what the collection already holds; a child that fails to read,
            // such as one with no Channel, is skipped.
            for ( int index = 0; index < node.ChildNodes.Count; ++index )
            {
               CDigitalOutput output = new CDigitalOutput();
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

   /// <summary>
   /// One threshold condition on a calculation's signal and statistic. The trigger type decides
   /// whether the upper threshold, the lower one, or both bounds are used.
   /// </summary>
   public class CDigitalOutputParameter : QUATETRA.Common.CObject, ICloneable
   {
      #region Public Methods

      public CDigitalOutputParameter()
      {
         // CalcName is set outside the try, unlike the other fields.
         CalcName = "";
         try
         {
            Signal = "";
            Statistic = "";
            Type = TriggerTypes.UpperThreshold;
            // The defaults, +1 upper and -1 lower, give a symmetric window around zero; ReadData
            // falls back to the same values.
            UpperThreshold = 1;
            LowerThreshold = -1;

            XmlName = "Parameter";
         }
         catch ( Exception ex )
         {
            MessageBox.Show( "Please copy this information and report this incident to Example Test Systems Co.\n\n" + ex.ToString(), "Exception Caught!", MessageBoxButtons.OK, MessageBoxIcon.Stop );
         }
      }

      public CDigitalOutputParameter(CDigitalOutputParameter parameter)
         : base(parameter)
      {
         try
         {
            CalcName = parameter.CalcName;
            Signal = parameter.Signal;
            Statistic = parameter.Statistic;
            Type = parameter.Type;
            UpperThreshold = parameter.UpperThreshold;
            LowerThreshold = parameter.LowerThreshold;

            XmlName = "Parameter";
         }
         catch ( Exception ex )
         {
            MessageBox.Show( "Please copy this information and report this incident to Example Test Systems Co.\n\n" + ex.ToString(), "Exception Caught!", MessageBoxButtons.OK, MessageBoxIcon.Stop );
         }
      }

      /// <summary>
      /// Clones this CDigitalOutputParameter and returns the new copy
      /// </summary>
      /// <returns>The object reference to the new copy</returns>
      public object Clone()
      {
         try
         {
            CDigitalOutputParameter digitalOutputParameter = new CDigitalOutputParameter(this);
            return digitalOutputParameter;
         }
         catch ( Exception ex )
         {
            MessageBox.Show( "Please copy this information and report this incident to Example Test Systems Co.\n\n" + ex.ToString(), "Exception Caught!", MessageBoxButtons.OK, MessageBoxIcon.Stop );
         }
         return null;
      }

      /// ------------------------------------------------------------
      /// <summary>
      ///   Name of calculation 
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
      ///   Signal name of calculation 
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
      ///   Statistic of concern 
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
      ///   Trigger type 
      /// </summary>
      /// ------------------------------------------------------------
      public TriggerTypes Type
      {
         get
         {
            return m_type;
         }
         set
         {
            m_type = value;
         }
      }
      private TriggerTypes m_type;

      /// ------------------------------------------------------------
      /// <summary>
      ///   Threshold level
      /// </summary>
      /// ------------------------------------------------------------
      public double LowerThreshold
      {
         get
         {
            return m_dLowerThreshold;
         }
         set
         {
            m_dLowerThreshold = value;
         }
      }
      private double m_dLowerThreshold;
      
      /// ------------------------------------------------------------
      /// <summary>
      ///   Threshold level
      /// </summary>
      /// ------------------------------------------------------------
      public double UpperThreshold
      {
         get
         {
            return m_dUpperThreshold;
         }
         set
         {
            m_dUpperThreshold = value;
         }
      }
      private double m_dUpperThreshold;
      #endregion

      #region Private Methods

      /// <summary>
      /// Writes the CDigitalOutputParameter data to the input xml node
      /// </summary>
      /// <param name="doc">The xml document to write to</param>
      /// <param name="node">The xml node to write the data to</param>
      /// <returns>True if write was successful</returns>
      protected override bool WriteData(XmlDocument doc, XmlNode node)
      {
         bool retval = true;
         try
         {
            // The identifier is stored as "Number"; ReadData also accepts an older "Name" key.
            AddAttribute( doc, node, "Number", Name );
            AddAttribute( doc, node, "CalcName", CalcName );
            AddAttribute( doc, node, "Signal", Signal );
            AddAttribute( doc, node, "Statistic", Statistic );
            // The type is stored by its enum name, and ReadData compares against those same names,
            // so renaming an enum member breaks files that were saved before.
            AddAttribute( doc, node, "Type", Type.ToString() );
            AddAttribute( doc, node, "LowerThreshold", LowerThreshold );
            AddAttribute( doc, node, "UpperThreshold", UpperThreshold );
         }
         catch ( Exception ex )
         {
            MessageBox.Show( "Please copy this information and report this incident to Example Test Systems Co.\n\n" + ex.ToString(), "Exception Caught!", MessageBoxButtons.OK, MessageBoxIcon.Stop );
            retval = false;
         }
         return retval;
      }

      /// <summary>
      /// Reads the CDigitalOutputParameter data from the input xml node
      /// </summary>
      /// <param name="node">The xml node to read from</param>
      /// <returns>True if the read was successful</returns>
      protected override bool ReadData(XmlNode node)
      {
         bool retval = true;
         try
         {
            // "Number" comes first, and "Name" is used only when "Number" is missing. If neither
            // exists, the name is empty and the read returns false.
            Name = GetAttribute( node, "Number", GetAttribute( node, "Name", "" ) );
            if ( Name == "" )
            {
               retval = false;
            }
            CalcName = GetAttribute( node, "CalcName", "" );
            Signal = GetAttribute( node, "Signal", "" );
            Statistic = GetAttribute( node, "Statistic", "" );
            string type = GetAttribute( node, "Type", "" );
            // Any text that is missing or unknown becomes UpperThreshold rather than an error, so
            // a misspelled type loads without complaint.
            if ( type == TriggerTypes.InsideWindow.ToString() )
            {
               Type = TriggerTypes.InsideWindow;
            }
            else if ( type == TriggerTypes.LowerThreshold.ToString() )
            {
               Type = TriggerTypes.LowerThreshold;
            }
            else if ( type == TriggerTypes.OutsideWindow.ToString() )
            {
               Type = TriggerTypes.OutsideWindow;
            }
            else
            {
               Type = TriggerTypes.UpperThreshold;
            }
            // The defaults are float literals, widened to double when they are assigned; -1 and 1
            // are exact in both types.
            LowerThreshold = GetAttribute( node, "LowerThreshold", -1.0f );
            UpperThreshold = GetAttribute( node, "UpperThreshold", 1.0f );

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

   /// <summary>
   /// Collection of a digital output's OR conditions. It has no WriteData or ReadData of its own;
   /// CDigitalOutput writes and reads the items itself.
   /// </summary>
   public class CDigitalOutputParameterCollection : QUATETRA.Common.CObjectCollection, ICloneable
   {
      #region Public Methods

      public CDigitalOutputParameterCollection()
      {
         try
         {
            // This default element name is spelled differently from the one set in the copy
            // constructor, so an empty collection and a copied one carry different XmlName values.
            XmlName = "DigitalOutputParamterCollection";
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
      public CDigitalOutputParameterCollection(CDigitalOutputParameterCollection collection)
      {
         try
         {
            // Each parameter is cloned, so the copy shares no condition objects with the source.
            for ( int index = 0; index < collection.Count; ++index )
            {
               Add( (CDigitalOutputParameter)collection[index].Clone() );
            }
            XmlName = "DigitalOutputParameterCollection";
         }
         catch ( Exception ex )
         {
            MessageBox.Show( "Please copy this information and report this incident to Example Test Systems Co.\n\n" + ex.ToString(), "Exception Caught!", MessageBoxButtons.OK, MessageBoxIcon.Stop );
         }
      }

      /// <summary>
      /// Copies this CDigitalOutputParameterCollection and returns the new copy
      /// </summary>
      /// <returns>The object reference to the new copy</returns>
      public object Clone()
      {
         try
         {
            CDigitalOutputParameterCollection digitalOutputParameterCollection = new CDigitalOutputParameterCollection(this);
            return digitalOutputParameterCollection;
         }
         catch ( Exception ex )
         {
            MessageBox.Show( "Please copy this information and report this incident to Example Test Systems Co.\n\n" + ex.ToString(), "Exception Caught!", MessageBoxButtons.OK, MessageBoxIcon.Stop );
         }
         return null;
      }

      /// <summary>
      /// Adds the input CDigitalOutputParameter object to the collection
      /// </summary>
      /// <param name="parameter">The input CDigitalOutputParameter object to add to 
      ///    the collection of CDigitalOutputParameters</param>
      public void Add( CDigitalOutputParameter parameter )
      {
         try
         {
            base.Add( parameter );
         }
         catch ( Exception ex )
         {
            MessageBox.Show( "Please copy this information and report this incident to Example Test Systems Co.\n\n" + ex.ToString(), "Exception Caught!", MessageBoxButtons.OK, MessageBoxIcon.Stop );
         }
      }

      /// <summary>
      /// Returns the CDigitalOutputParameter object with the specified name
      /// </summary>
      /// <param name="strName">The name of the CDigitalOutputParameter object to find</param>
      /// <returns>A reference to the CDigitalOutputParameter object. null if not found</returns>
      public new CDigitalOutputParameter Find( string strName )
      {
         try
         {
            return (CDigitalOutputParameter)base.Find( strName );
         }
         catch ( Exception ex )
         {
            MessageBox.Show( "Please copy this information and report this incident to Example Test Systems Co.\n\n" + ex.ToString(), "Exception Caught!", MessageBoxButtons.OK, MessageBoxIcon.Stop );
         }
         return null;
      }

      /// <summary>
      /// Allows the user to access a CDigitalOutputParameter in the collection by index
      /// </summary>
      /// <param name="index">The index of the CDigitalOutputParameter to access</param>
      /// <returns>CDigitalOutputParameter in the position of index in the list</returns>
      public new CDigitalOutputParameter this[int index]
      {
         get
         {
            return (CDigitalOutputParameter)base[index];
         }
      }

      #endregion
   }
}
