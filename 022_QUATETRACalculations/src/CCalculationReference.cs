/*
 * Records a named link from a calculation to an assembly string and a type string, together with
 * its own settings object. Every constructor assigns a new CCalculationSettings. So a reference
 * never starts out holding the settings object it was given or copied from.
 */
using System;
using QUATETRA.FileIO;
using QUATETRA.Common;
using System.Reflection;


namespace QUATETRA.Calculations
{
  public class CCalculationReference : CObject
  {
    //Class Members
    private string m_strType;
    private string m_strAssembly;
    private CCalculationSettings m_calculationSettings;

    //Constructors
    public CCalculationReference()
    {
      Assembly = "";
      Type = "";
      CalculationSettings = new CCalculationSettings();
    }

    /// <summary>
    /// Name and other base data come from the base copy constructor; the settings are copied into a
    /// new object.
    /// </summary>
    public CCalculationReference(CCalculationReference calculationReference)
      : base(calculationReference)
    {
      Type = calculationReference.Type;
      Assembly = calculationReference.Assembly;
      CalculationSettings = new CCalculationSettings(calculationReference.CalculationSettings);
    }

    /// <summary>
    /// Sets Name directly rather than through a base copy.
    /// </summary>
    public CCalculationReference(string strName, string strAssembly, string strType, CCalculationSettings settings)
    {
      Name = strName;
      Assembly = strAssembly;
      Type = strType;
      CalculationSettings = new CCalculationSettings(settings);
    }

    //Properties
    public string Type
    {
      get { return m_strType; }
      set { m_strType = value; }
    }
    public string Assembly
    {
      get { return m_strAssembly; }
      set { m_strAssembly = value; }
    }
    public CCalculationSettings CalculationSettings
    {
      get { return m_calculationSettings; }
      set { m_calculationSettings = value; }
    }


  }
}
