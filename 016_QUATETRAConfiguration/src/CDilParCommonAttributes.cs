using System;
using System.Xml;

namespace QUATETRA.Configuration
{
   /// <summary>
   /// Three angle settings shared by the owning configuration. The field initializers, -35, 10 and
   /// 55, are the defaults.
   /// </summary>
   public class CDilParCommonAttributes : QUATETRA.FileIO.CXmlSerialize, ICloneable
   {
      #region Private class variables
      private float m_fAngle1 = -35.0F;
      private float m_fAngle2 = 10.0F;
      private float m_fAngle3 = 55.0F;
      #endregion

      #region Public Methods

      public CDilParCommonAttributes()
      {
      }
      /// <summary>
      /// Copy Constructor
      /// </summary>
      /// <param name="attributes">The CDilParCommonAttributes to copy</param>
      public CDilParCommonAttributes( CDilParCommonAttributes attributes )
      {
         Angle1 = attributes.Angle1;
         Angle2 = attributes.Angle2;
         Angle3 = attributes.Angle3;
      }

      public float Angle1
      {
         get
         {
            return m_fAngle1;
         }
         set
         {
            m_fAngle1 = value;
         }
      }

      public float Angle2
      {
         get
         {
            return m_fAngle2;
         }
         set
         {
            m_fAngle2 = value;
         }
      }

      public float Angle3
      {
         get
         {
            return m_fAngle3;
         }
         set
         {
            m_fAngle3 = value;
         }
      } 

      /// <summary>
      /// This method implements ICloneable.Clone() and 
      /// returns a clone of this object.
      /// </summary>
      /// <returns> returns a clone of this object </returns>
      public override object Clone()
      {
         return new CDilParCommonAttributes(this);
      } // end clone

      /// ------------------------------------------------------------------
      /// <summary>
      ///   Method to read the parameters for this class
      /// </summary>
      /// <param name="node">
      ///   The name of the node that contains the info for this class
      /// </param>
      /// <returns>True=The data was read successfully</returns>
      /// ------------------------------------------------------------------
      protected override bool ReadData( XmlNode node )
      {
         // Each missing attribute falls back to the angle's current value, so a partial node
         // changes only the angles it names. This method always returns true.
         Angle1 = GetAttribute( node, "Angle1", Angle1 );
         Angle2 = GetAttribute( node, "Angle2", Angle2 );
         Angle3 = GetAttribute( node, "Angle3", Angle3 );
         return true;
      } // ReadData( XmlNode node )

      /// ------------------------------------------------------------------
      /// <summary>
      ///   Method to write the parameters for this class
      /// </summary>
      /// <param name=" doc">Xml Document</param>
      /// <param name=" node">
      ///   The name of the node that is to contain the info for this class
      /// </param>
      /// <returns>True=The data was written successfully</returns>
      /// ------------------------------------------------------------------
      protected override bool WriteData( XmlDocument doc, XmlNode node )
      {
         // Writing always returns true; errors are not caught here but passed to the caller.
         AddAttribute( doc, node, "Angle1", Angle1 );
         AddAttribute( doc, node, "Angle2", Angle2 );
         AddAttribute( doc, node, "Angle3", Angle3 );
         return true;
      } // WriteData( XmlDocument doc, XmlNode node )
      #endregion
   }
}
