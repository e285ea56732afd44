/*
 * Drives post-processing runs over a list of processing nodes. A run goes through an optional
 * starting action set, then each node in turn, then an optional ending action set. For each node
 * it resolves the source, configuration, destination and calculation set, then builds, orders and
 * runs the calculations, and writes a configuration copy and a text log to the destination. Each
 * step returns an error count that callers add up, and exceptions are caught and reported through
 * the MessageDisplayer delegate rather than rethrown. A shared Processing flag is set by the
 * public entry points, cleared by StopProcessing, and rechecked after Application.DoEvents calls
 * so a run can stop between steps. ProcessActionsOnly runs only the action sets, with no
 * calculations.
 */
using System;
using System.Text;
using System.Windows.Forms;
using System.IO;
using System.Diagnostics;
using System.Threading;
using QUATETRA.FileIO;
using QUATETRA.Configuration;
using QUATETRA.Filters;
using QUATETRA.Units;
using QUATETRA.Calculations;
using QUATETRA.ActionSets;
using QUATETRA.Engine;
using QUATETRA.Wiring;
using QUATETRA.Common;

namespace QUATETRA.Process
{
  public class CProcess
  {
    /// <summary>
    /// Run flag that each public entry point sets to true and StopProcessing sets to false; almost
    /// every step checks it before doing work.
    /// </summary>
    private bool m_bProcessing;
    /// <summary>
    /// Width of the separator lines. The list level uses all 79 characters, while node-level lines
    /// shrink by 4 per indent level, so indent 1 gives 75 dashes.
    /// </summary>
    private const int MAX_WIDTH = 79;
    /// <summary>
    /// Delegate that Display forwards to. It is replaced at the start of every list-level and
    /// node-level PostProcess call.
    /// </summary>
    private MessageDisplayer m_displayDelegate;
    /// <summary>
    /// Text collected by Display for the current node. It is reset when each node starts, and
    /// LogOutput writes it to the node's destination.
    /// </summary>
    private string m_strOutput;

    /// <summary>
    /// Receives one message and an indent level; the caller decides how the indent is rendered.
    /// </summary>
    public delegate void MessageDisplayer(string strMessage, int iIndentLevel);

    public CProcess()
    {}

    private bool Processing
    {
      get { return m_bProcessing; }
      set { m_bProcessing = value; }
    }

    /// <summary>
    /// Clearing the flag only stops work at the next point where a step checks Processing, so a
    /// calculation already running goes on until it returns.
    /// </summary>
    public void StopProcessing(MessageDisplayer display)
    {
      try
      {
        Processing = false;
        // Lets queued window messages run before the status message is shown.
        Application.DoEvents();
        display("Processing Stopped", 0);
      }
      catch (System.Exception e)
      {
        MessageBox.Show("Please copy this information and report this incident to Contoso Instruments Ltd.\n\n" + 
          e.ToString(), "Exception Caught!", MessageBoxButtons.OK, MessageBoxIcon.Error);
      }
    }

    /// <summary>
    /// Entry point for running action sets without calculations. It re-arms the Processing flag, so
    /// a run stopped earlier can be started again, and it starts at indent level 0.
    /// </summary>
    public int ProcessActionsOnly(CProcessingNodeCollection processingList, CFilterCollection calcSets, CCalculations calculations, 
      CActionSetCollection actionSets, CUnits units, MessageDisplayer display)
    {
      int iResult = 0;
      try
      {
        Processing = true;
        iResult += ProcessActionsOnly(processingList, calcSets, calculations, actionSets, units, display, 0);
      }
      catch (System.Exception e)
      {
        display("Exception Caught!\n\nPlease copy this information and report this incident to Contoso Instruments Ltd.\n\n" + e.ToString() + "\n", 0);
        iResult++;
      }
      return iResult;
    }

    /// <summary>
    /// Runs the starting action set, each node's action set on the node's destination, then the
    /// ending action set, without processing the calculations. The return value is the total
    /// error count.
    /// </summary>
    private int ProcessActionsOnly(CProcessingNodeCollection processingList, CFilterCollection calcSets, CCalculations calculations,
      CActionSetCollection actionSets, CUnits units, MessageDisplayer display, int iIndentLevel)
    {
      // Each action-set call below adds its own error count, and the method returns the sum.
      int iResult = 0;
      try
      {
        display("Processing Actions Only", 0);
        display("".PadLeft(MAX_WIDTH, '='), iIndentLevel);
        display("", iIndentLevel);

        if (processingList == null)
        {
          display("ERROR: Null Reference Passed - CProcessingNodeCollection", iIndentLevel + 1);
          iResult++;
          return iResult;
        }

        // The starting set, each node's set and the ending set all run one level deeper than the
        // banner. ProcessActionSet itself skips the name "None" or an empty name, so no "None"
        // check is needed here.
        iResult += ProcessActionSet(processingList.StartingActionSet, calcSets, calculations, actionSets, units, display, iIndentLevel + 1);
        for (int i = 0; i < processingList.Count; i++)
        {
          iResult += ProcessActionSet(processingList[i], processingList[i].GetFullDestination(), calcSets, calculations, actionSets, units, display, iIndentLevel + 1);
        }
        iResult += ProcessActionSet(processingList.EndingActionSet, calcSets, calculations, actionSets, units, display, iIndentLevel + 1);
        display("Processing Complete", iIndentLevel);
        // Pluralises the summary: a count of 1 prints "1 Error", while 0 or 2 print "0 Errors" and
        // "2 Errors".
        display(string.Format("{0} Error{1}", iResult, ((1 == iResult) ? "" : "s")), iIndentLevel);
      }
      catch (System.Exception e)
      {
        display("Exception Caught!\n\nPlease copy this information and report this incident to Contoso Instruments Ltd.\n\n" + e.ToString() + "\n", iIndentLevel);
        iResult++;
      }
      return iResult;
    }

    /// <summary>
    /// Public entry for a full run over a node list. It re-arms Processing and starts the private
    /// overload at indent 0; the arguments are reordered to match that overload.
    /// </summary>
    public int PostProcess(CProcessingNodeCollection processingList, DataDirectoryActions dataDirectoryAction, CFilterCollection filters, CCalculations calculations, 
      CActionSetCollection actionSets, bool bLogOnlineAndRealtime, CUnits units, MessageDisplayer display)
    {
      int iResult = 0;
      try
      {
        Processing = true;
        iResult += PostProcess(processingList, dataDirectoryAction, filters, calculations, actionSets, units, bLogOnlineAndRealtime, display, 0);
      }
      catch (System.Exception e)
      {
        display("Exception Caught!\n\n Please copy this information and report this incident to Contoso Instruments Ltd.\n\n" +
          e.ToString(), 0);
        iResult++;
      }
      return iResult;
    }

    private int PostProcess(CProcessingNodeCollection processingList, DataDirectoryActions dataDirectoryAction, CFilterCollection calcSets, CCalculations calculations, 
      CActionSetCollection actionSets, CUnits units, bool bLogOnlineAndRealtime, MessageDisplayer display, int iIndentLevel)
    {
      int iResult = 0;
      try
      {
        // Stored so that Display has a target, although this level writes its own messages
        // straight to the display delegate.
        m_displayDelegate = display;
        display("Processing Started", iIndentLevel);
        display("".PadLeft(MAX_WIDTH, '='), iIndentLevel);
        display("", iIndentLevel);

        if (processingList == null)
        {
          display("ERROR: Null Reference Passed - CProcessingListCollection", iIndentLevel);
          iResult++;
          return iResult;
        }

        // Pumping messages before each phase and checking Processing afterwards lets a stop
        // request end the run between the start set, the nodes and the end set.
        Application.DoEvents();
        if (Processing)
        {
          // Skipping "None" here also skips the blank line that would otherwise follow the
          // action-set output.
          if (processingList.StartingActionSet != "None")
          {
            iResult += ProcessActionSet(processingList.StartingActionSet, calcSets, calculations, actionSets, units, display, iIndentLevel + 1);
            display("", iIndentLevel);
          }
        }

        Application.DoEvents();
        if (Processing)
        {
          // Processing is checked again before every node, so a stop request leaves the remaining
          // nodes unprocessed while the summary lines below are still printed.
          for (int i = 0; i < processingList.Count; i++)
          {
            Application.DoEvents();
            if (Processing)
            {
              // The list-wide ProcessAsStartUpData setting is passed to every node.
              iResult += PostProcess(processingList[i], dataDirectoryAction, calcSets, calculations, actionSets, units, processingList.ProcessAsStartUpData, bLogOnlineAndRealtime, display, iIndentLevel + 1);
            }
          }
        }

        Application.DoEvents();
        if (Processing)
        {
          if (processingList.EndingActionSet != "None")
          {
            iResult += ProcessActionSet(processingList.EndingActionSet, calcSets, calculations, actionSets, units, display, iIndentLevel + 1);
            display("", iIndentLevel);
          }
        }
        display("Processing Complete", iIndentLevel);
        display(string.Format("{0} Error{1}", iResult, ((1 == iResult) ? "" : "s")), iIndentLevel);
      }
      catch (System.Exception e)
      {
        display("Exception Caught!\n\n Please copy this information and report this incident to Contoso Instruments Ltd.\n\n" +
          e.ToString(), 0);
        iResult++;
      }
      return iResult;
    }


    /// <summary>
    /// Public entry for a single node outside a list. It re-arms Processing and runs the node at
    /// indent 0 with the caller's start-up flag.
    /// </summary>
    public int PostProcess(CProcessingNode node, DataDirectoryActions dataDirectoryAction, CFilterCollection filters, CCalculations calculations,
        CActionSetCollection actionSets, CUnits units, bool processAsStartupData, bool bLogOnlineAndRealtime, MessageDisplayer display)
    {
      int iResult = 0;
      try
      {
        Processing = true;
        iResult += PostProcess(node, dataDirectoryAction, filters, calculations, actionSets, units, processAsStartupData, bLogOnlineAndRealtime, display, 0);
      }
      catch (System.Exception e)
      {
        display("Exception Caught! \n\n Please copy this information and report this incident to Contoso Instruments Ltd.\n\n" +
          e.ToString(), 0);
        iResult++;
      }
      return iResult;
    }

    /// <summary>
    /// Forwards a message to the current delegate, if there is one, and always appends it plus a
    /// newline to m_strOutput. That is how node messages end up in the output log.
    /// </summary>
    private void Display(string strMessage, int iIndentLevel)
    {
      if (null != m_displayDelegate)
      {
        m_displayDelegate(strMessage, iIndentLevel);
      }
      m_strOutput += strMessage + "\n";
    }

    private int PostProcess(CProcessingNode node, DataDirectoryActions dataDirectoryAction, CFilterCollection calcSets, CCalculations calculations,
        CActionSetCollection actionSets, CUnits units, bool processAsStartUpData, bool bLogOnlineAndRealtime, MessageDisplayer display, int iIndentLevel)
    {
      int iResult = 0;
      try
      {
        // Each node run starts with an empty log buffer, so the file written at the end holds only
        // this node's messages.
        m_displayDelegate = display;
        m_strOutput = "";
        
        if (node == null)
        {
          Display("ERROR: Null Reference Passed - CProcessingNode", iIndentLevel);
          iResult++;
          return iResult;
        }

        string strSource = "";

        Application.DoEvents();
        if (Processing)
        {
          // Node methods get Display wrapped in their own delegate type, so their messages reach
          // both the screen and the log.
          iResult += node.ProcessSource(out strSource, new CProcessingNode.MessageDisplayer2(Display), iIndentLevel);
          Display(string.Format("Processing directory: {0}", strSource), iIndentLevel);
          // With iIndentLevel 1 the dash line is 79 - 4 = 75 characters long, matching the deeper
          // indent.
          Display("".PadLeft(MAX_WIDTH - (iIndentLevel * 4), '-'), iIndentLevel);
        }

        CCASConfiguration config = null;
        CCASConfiguration oldConfig = null;
        string strConfigName = "";
        string strOldConfigName = "";
        Application.DoEvents();
        if (Processing)
        {
          // With the "Default" configuration only one configuration is loaded and oldConfig stays
          // null. Otherwise "Default" is loaded first as oldConfig, and then the selected name is
          // put back and loaded as config.
          if (node.Configuration == "Default")
          {
            iResult += node.ProcessConfiguration(out strConfigName, out config, new CProcessingNode.MessageDisplayer2(Display), iIndentLevel + 1);
            if (null == config)
            {
              return iResult;
            }
          }
          else
          {
            string strConfig = node.Configuration;
            // ProcessConfiguration reads the name from node.Configuration, so the name is switched
            // to "Default" for the first load and restored before the second load.
            node.Configuration = "Default";
            iResult += node.ProcessConfiguration(out strOldConfigName, out oldConfig, new CProcessingNode.MessageDisplayer2(Display), iIndentLevel + 1);
            if (null == oldConfig)
            {
              return iResult;
            }

            node.Configuration = strConfig;
            iResult += node.ProcessConfiguration(out strConfigName, out config, new CProcessingNode.MessageDisplayer2(Display), iIndentLevel + 1);
            if (null == config)
            {
              return iResult;
            }
          }
        }

        // oldConfig is non-null only when a non-default configuration was chosen. In that case a
        // differing cycle-start setting makes the user confirm or abort.
        if ((null != oldConfig) && (config.CommonSettings.LoggingSettings.CycleBegin != oldConfig.CommonSettings.LoggingSettings.CycleBegin))
        {
          if (MessageBox.Show("The selected Configuration has a different Engine Cycle\ndefintion than what the data was stored with.\n\n" +
            "Do you want to continue?", "Engine Cycle Conflict!", MessageBoxButtons.YesNo, MessageBoxIcon.Warning) == DialogResult.No)
          {
            // This and the other messages sent through display in this method go straight to the
            // caller's delegate and are not added to the text that LogOutput writes.
            display("Processing aborted due to conflicting Engine Cycle definitions.", iIndentLevel + 1);
            iResult++;
            return iResult;
          }
          display("Processing performed with conflicting Engine Cycle definitions.", iIndentLevel + 1);
        }

        // Time-based test data is rejected after showing a dialog, and it counts as one error.
        if (CLoggingSettings.TestTypes.TimeBased == config.CommonSettings.LoggingSettings.TestType)
        {
          MessageBox.Show("The selected configuration data was recorded in Time Based mode.\n" +
            "Post Processing Pro does not support Time Based calculations.", "Time Based Mode Data", 
            MessageBoxButtons.OK, MessageBoxIcon.Error);
          display("Processing aborted due to Time Based configuration.", iIndentLevel + 1);
          iResult++;
          return iResult;
        }

        string strDestination = "";
        Application.DoEvents();
        if (Processing)
        {
          iResult += node.ProcessDestination(out strDestination, dataDirectoryAction, new CProcessingNode.MessageDisplayer2(Display), iIndentLevel + 1);
          // An empty destination means ProcessDestination could not provide one, so the node stops
          // here with whatever errors it has reported.
          if (strDestination == "")
          {
            return iResult;
          }
        }

        CFilter calcSet = null;
        Application.DoEvents();
        if (Processing)
        {
          iResult += node.ProcessCalcSet(out calcSet, calcSets, calculations, config, bLogOnlineAndRealtime, new CProcessingNode.MessageDisplayer2(Display), iIndentLevel + 1);
          // A null calculation set ends the node, and its errors are already counted.
          if (null == calcSet)
          {
            return iResult;
          }
        }

        Application.DoEvents();
        if (Processing)
        {
          // The node counts as online when its filter is "Online". The calculation stage then
          // refreshes global properties and does not save the configuration.
          iResult += PostProcess(strSource, strConfigName, config, strOldConfigName, oldConfig, calcSet, calculations, strDestination, units, processAsStartUpData, new MessageDisplayer(Display), iIndentLevel + 1, (node.Filter == "Online"));
        }

        Application.DoEvents();
        // Source and destination are compared in lower case, so paths that differ only in letter
        // case count as the same folder and no copy is made.
        string strActionDestination = strDestination.ToLower();
        string strLowerSource = strSource.ToLower();
        if ((node.Filter != "Online") && (strActionDestination != strLowerSource))
        {
          // File.Copy without overwrite throws if the target exists, which is why an existing
          // destination copy is deleted first.
          if (System.IO.File.Exists(strSource + "time0.001"))
          {
            if (System.IO.File.Exists(strDestination + "time0.001"))
            {
              System.IO.File.Delete(strDestination + "time0.001");
            }
            System.IO.File.Copy(strSource + "time0.001", strDestination + "time0.001");
          }
        }
        if (Processing)
        {
          // The node's action set runs after the calculations and the file copy, using the
          // resolved destination.
          iResult += ProcessActionSet(node, strDestination, calcSets, calculations, actionSets, units, new MessageDisplayer(Display), iIndentLevel + 1);
        }

        Display("", iIndentLevel);
        Display("Processing Complete", iIndentLevel);
        Display(string.Format("{0} Error{1}", iResult, ((1 == iResult) ? "" : "s")), iIndentLevel);
        Display("", iIndentLevel);

        // Writes the collected node log into the destination folder. On early returns this point
        // is never reached, so no log file is written.
        LogOutput(strDestination);
      }
      catch (System.Exception e)
      {
        display("Exception Caught!\n\n Please copy this information and report this incident to Contoso Instruments Ltd.\n\n" +
          e.ToString(), iIndentLevel);
        iResult++;
      }
      // Runs for both normal and exception exits, after the node's work is finished.
      GC.Collect();
      return iResult;
    }

    /// <summary>
    /// Writes the header line and then each collected line to PPPOutput.txt, replacing any existing
    /// file. Because every buffered message ends in a newline, the split leaves one trailing empty
    /// entry, so the file ends with a blank line.
    /// </summary>
    private void LogOutput(string strDestination)
    {
      string[] strArray = m_strOutput.Split('\n');
      FileStream fs = new FileStream(strDestination + "PPPOutput.txt", FileMode.Create);
      StreamWriter sw = new StreamWriter(fs);
      string[] strHeaderArray = Application.ProductVersion.Split('.');
      string strVersion = string.Format("{0}.{1}.{2}", strHeaderArray[0], strHeaderArray[1], strHeaderArray[2]);
      sw.WriteLine("Post Processing Pro v" + strVersion);
      for (int i = 0; i < strArray.Length; i++)
      {
        sw.WriteLine(strArray[i]);
      }
      sw.Close();
      fs.Close();
    }

    /// <summary>
    /// Runs an action set by name with no node context: node name, configuration, filter and
    /// destination are all passed as empty strings.
    /// </summary>
    private int ProcessActionSet(string strName, CFilterCollection calcSets, CCalculations calculations,
        CActionSetCollection actionSets, CUnits units, MessageDisplayer display, int iIndentLevel)
    {
      int iResult = 0;
      try
      {
        // Returns zero errors when stopped, so a cancelled run does not add errors.
        if (!Processing)
        {
          return iResult;
        }

        if (null == actionSets)
        {
          display("Null Reference Passed: CActionSetCollection", iIndentLevel);
          iResult++;
          return iResult;
        }

        // The names "None" and empty both mean no action set is configured, and neither counts as
        // an error.
        if ((strName == "None") || (strName == ""))
        {
          return iResult;
        }

        // A name that is set but not found in the collection counts as one error.
        CActionSet actionSet = actionSets.Find(strName);
        if (null == actionSet)
        {
          display("ERROR: Unable to find ActionSet - " + strName, iIndentLevel);
          iResult++;
          return iResult;
        }
        iResult += actionSet.Process("", "", "", calcSets, "", calculations, units, new CActionSet.MessageDisplayer2(display),
            iIndentLevel);
        return iResult;
      }
      catch (System.Exception e)
      {
        display("Exception Caught!\n\n Please copy this information and report this incident to Contoso Instruments Ltd.\n\n" +
          e.ToString(), iIndentLevel);
        iResult++;
      }
      return iResult;
    }

    /// <summary>
    /// Runs a node's own action set against its destination folder, passing the node's name,
    /// configuration and filter as context.
    /// </summary>
    private int ProcessActionSet(CProcessingNode node, string strDestination, CFilterCollection calcSets, CCalculations calculations,
        CActionSetCollection actionSets, CUnits units, MessageDisplayer display, int iIndentLevel)
    {
      int iResult = 0;
      try
      {
        if (!Processing)
        {
          return iResult;
        }

        if (null == node)
        {
          display("Null Reference Passed: CProcessingNode", iIndentLevel);
          iResult++;
          return iResult;
        }

        if (null == actionSets)
        {
          display("Null Reference Passed: CActionSetCollection", iIndentLevel);
          iResult++;
          return iResult;
        }

        if ((node.ActionSet == "None") || (node.ActionSet == ""))
        {
          return iResult;
        }

        {
          CActionSet actionSet = actionSets.Find(node.ActionSet);
          if (null == actionSet)
          {
            display("ERROR: Unable to find ActionSet - " + node.ActionSet, iIndentLevel);
            iResult++;
            return iResult;
          }
          // The special destination ".\Post" is turned into a Post folder under the node name; for
          // example node name "C:\Data\Run1" gives "C:\Data\Run1\Post\".
          if (strDestination == @".\Post")
          {
            strDestination = node.Name;
            if (!strDestination.EndsWith(@"\"))
            {
              strDestination = strDestination + @"\";
            }
            strDestination = strDestination + @"Post\";
          }
          // Guarantees a trailing backslash so that the action set can append file names directly.
          if (!strDestination.EndsWith(@"\"))
          {
            strDestination = strDestination + @"\";
          }
          iResult += actionSet.Process(node.Name, node.Configuration, node.Filter, calcSets, strDestination, calculations, 
              units, new CActionSet.MessageDisplayer2(display), iIndentLevel);
          return iResult;
        }
      }
      catch (System.Exception e)
      {
        display("Exception Caught!\n\n Please copy this information and report this incident to Contoso Instruments Ltd.\n\n" +
          e.ToString(), iIndentLevel);
        iResult++;
      }
      return iResult;
    }

    /// <summary>
    /// Calculation stage for one node: build the calculation list, add dependencies, put it in
    /// order, run it, and then, when not online, save the configuration next to the results.
    /// </summary>
    private int PostProcess(string strSource, string strConfigName, CCASConfiguration config, string strOldConfigName, CCASConfiguration oldConfig, 
        CFilter calcSet, CCalculations calculations, string strDestination, CUnits units, bool processAsStartUpData, 
        MessageDisplayer display, int iIndentLevel, bool bOnline)
    {
      int iResult = 0;
      try
      {
        if (!Processing)
        {
          return iResult;
        }

        CCalculationCollection calcList = null;
        // For online nodes, the calculation set's global properties are refreshed before any
        // calculation is created from it.
        if (bOnline) { calcSet.Calculations.RefreshGlobalProperties(); }
        iResult += GenerateCalcList(out calcList, config, oldConfig, calcSet, calculations, display, iIndentLevel);
        // GenerateCalcList always assigns calcList before its try block, so it is never null here.
        // An empty list is counted as an error.
        if (calcList.Count <= 0)
        {
          display("No calculations to process", iIndentLevel + 1);
          iResult++;
          return iResult;
        }

        Application.DoEvents();
        if (Processing)
        {
          iResult += AddDependencies(calcList, calculations, calcSet, display, iIndentLevel);
        }
        
        Application.DoEvents();
        if (Processing)
        {
          // Passed by ref because ArrangeCalcList replaces the list with a newly ordered
          // collection.
          iResult += ArrangeCalcList(ref calcList, display, iIndentLevel);
        }

        Application.DoEvents();
        if (Processing)
        {
          iResult += ProcessCalcList(strSource, strDestination, config.CommonSettings.LoggingOptions.TestComment, calcList, config, oldConfig, units, processAsStartUpData, display, iIndentLevel);
        }

        string strConfigSetDirectory = strDestination;

        Application.DoEvents();
        if (Processing && !bOnline)
        {
          // A separator is added only when neither side already has one; for example "D:\Out" and
          // "Cfg" give "D:\Out\Cfg", while "D:\Out\" and "Cfg" are joined as they are.
          if (!strConfigSetDirectory.EndsWith("\\") && !strConfigName.StartsWith(@"\"))
          {
            strConfigSetDirectory += @"\";
          }
          string strSaveToPath = strConfigSetDirectory + strConfigName;
          string strCAS = strConfigSetDirectory + "cas.ini";

          display("Saving Configuration", iIndentLevel);
          config.Save(strSaveToPath);

          // OpenOrCreate creates an empty cas.ini if none exists and leaves an existing one
          // unchanged; the stream is closed straight away without writing.
          FileStream fsCAS = new FileStream(strCAS, FileMode.OpenOrCreate);
          fsCAS.Close();
        }
      }
      catch (System.Exception e)
      {
        display("Exception Caught!\n\n Please copy this information and report this incident to Contoso Instruments Ltd.\n\n" +
          e.ToString() + "\n", iIndentLevel);
        iResult++;
      }
      GC.Collect();
      return iResult;
    }

    /// <summary>
    /// Splits every calculation in the set into one copy per input signal, each copy holding
    /// exactly that one signal. For example, a calculation on wired inputs A and B yields two
    /// entries. Later steps rely on InputSignals[0] being present.
    /// </summary>
    private int GenerateCalcList(out CCalculationCollection calcList, CCASConfiguration config, CCASConfiguration oldConfig, 
        CFilter calcSet, CCalculations calculations, MessageDisplayer display, int iIndentLevel)
    {
      int iResult = 0;
      // Assigned before the try so that the out parameter is valid on every exit, including a stop
      // or an exception.
      calcList = new CCalculationCollection();
      try
      {
        if (!Processing)
        {
          return iResult;
        }

        display("Initializing calculations", iIndentLevel);
        for (int i = 0; i < calcSet.Calculations.Count; i++)
        {
          Application.DoEvents();

          if (!Processing)
          {
            return iResult;
          }

          // A calculation the factory cannot create is reported and counted, and the loop goes on
          // with the next one.
          CCalculation calc = (CCalculation)calculations.References.CreateCalculation(calcSet.Calculations[i]);
          if (null == calc)
          {
            display("Unable to create calculation: " + calcSet.Calculations[i].Alias, iIndentLevel);
            iResult++;
            continue;
          }

          for (int j = 0; j < calc.InputSignals.Count; j++)
          {
            Application.DoEvents();
            if (!Processing)
            {
              return iResult;
            }

            CCalculation newCalc = (CCalculation)calculations.References.CreateCalculation(calc);
            // The copy starts from the template calculation but loses all its signals; exactly one
            // is added back below.
            newCalc.InputSignals.Clear();

            CTestObject tstobj = null;
            // Names "EA", "Crankshaft…"/"Timer…" and "Encoder…" map to built-in test objects. Any
            // other name must be a wire in the configuration.
            if (calc.InputSignals[j].Name == "EA")
            {
              tstobj = new CTestObject();
              tstobj.Name = "EA";
              tstobj.Alias = "EA";
            }
            else if (calc.InputSignals[j].Name.StartsWith("Crankshaft") || calc.InputSignals[j].Name.StartsWith("Timer"))
            {
              tstobj = new CTestObject();
              tstobj.Name = "Crankshaft";
              tstobj.Alias = "Timer";
            }
            else if (calc.InputSignals[j].Name.StartsWith("Encoder"))
            {
              tstobj = new CTestObject();
              tstobj.Name = "Encoder";
              tstobj.Alias = "Encoder";
            }
            else
            {
              CWire wire = config.Wiring.Wires.Find(calc.InputSignals[j].Name);
              if (null == wire)
              {
                // An input with no matching wire is skipped without a message or an error, so a
                // calculation whose inputs are all unwired produces no entries.
                continue;
              }
              else
              {
                tstobj = wire.TestObject;
              }
            }

            newCalc.InputSignals.Add(tstobj);
            newCalc.Configuration = config;
            // Without a separate stored configuration, the current one also serves as the old
            // configuration.
            if (null == oldConfig)
            {
              newCalc.OldConfiguration = config;
            }
            else
            {
              newCalc.OldConfiguration = oldConfig;
            }
            newCalc.Log = true;
            // Each entry keeps a reference to the shared list it belongs to.
            newCalc.CalcList = calcList;
            calcList.Add(newCalc);
          }
        }
      }
      catch (System.Exception e)
      {
        display("Exception Caught!\n\n Please copy this information and report this incident to Contoso Instruments Ltd.\n\n" +
          e.ToString() + "\n", iIndentLevel);
        iResult++;
      }
      return iResult;
    }

    private int AddDependencies(CCalculationCollection calcList, CCalculations calculations, CFilter calcSet, MessageDisplayer display, int iIndentLevel)
    {
      int iResult = 0;
      try
      {
        if (!Processing)
        {
          return iResult;
        }

        CCalculationCollection testCalcList = new CCalculationCollection();
        // The bound is re-read on every pass, so any entries appended to calcList during the loop
        // are visited too.
        for (int i = 0; i < calcList.Count; i++)
        {
          Application.DoEvents();
          if (!Processing)
          {
            return iResult;
          }

          CCalculation calc = calcList[i];
          for (int j = 0; j < calc.InputSignals.Count; j++)
          {
            Application.DoEvents();
            if (!Processing)
            {
              return iResult;
            }

            // Each signal's dependencies are resolved against the whole list and the calculation
            // set's global properties, and their error counts are summed.
            iResult += calc.AddDependencies(calc.InputSignals[j], calcList, calculations, 
                calcSet.Calculations.GlobalProperties, new CCalculation.MessageDisplayer2(display), iIndentLevel); 
          }
        }
      }
      catch (System.Exception e)
      {
        display("Exception Caught!\n\n Please copy this information and report this incident to Contoso Instruments Ltd.\n\n" + 
          e.ToString(), iIndentLevel);
        iResult++;
      }

      return iResult;
    }

    private int AddEngineAverageDependencies(CCalculationCollection calcList, CCalculations calculations, CFilter calcSet, MessageDisplayer display, int iIndentLevel)
    {
      int iResult = 0;
      try
      {
        if (!Processing)
        {
          return iResult;
        }

        for (int i = 0; i < calcList.Count; i++)
        {
          if (calcList[i].InputSignals[0].Name == "EA")
          {
            iResult += calcList[i].AddEngineAverageDependencies(calcList, calculations, calcSet.Calculations.GlobalProperties, 
                new CCalculation.MessageDisplayer2(display), iIndentLevel); 
          }
        }
      }
      catch (System.Exception e)
      {
        display("Exception Caught!\n\nPlease copy this information and report this incident to Contoso Instruments Ltd.\n\n" +
          e.ToString() + "\n", iIndentLevel);
        iResult++;
      }

      return iResult;
    }

    /// <summary>
    /// Rebuilds the list in dependency order. Each entry not yet present is added through
    /// AddToCalcList, so its parents come before it and its children after it. "EA" entries are
    /// then appended at the end in their original order.
    /// </summary>
    private int ArrangeCalcList(ref CCalculationCollection calcList, MessageDisplayer display, int iIndentLevel)
    {
      int iResult = 0;
      try
      {
        if (!Processing)
        {
          return iResult;
        }

        CCalculationCollection tempList = new CCalculationCollection();

        for (int i = 0; i < calcList.Count; i++)
        {
          Application.DoEvents();
          if (!Processing)
          {
            return iResult;
          }

          // Presence is decided by alias together with the first input signal, so the same alias
          // on different signals counts as different entries.
          if (!tempList.AliasExists(calcList[i].Alias, calcList[i].InputSignals[0]))
          {
            iResult += AddToCalcList(tempList, calcList[i], display, iIndentLevel);
          }
        }

        for (int i = 0; i < calcList.Count; i++)
        {
          if (calcList[i].InputSignals[0].Name == "EA")
          {
            tempList.Add(calcList[i]);
          }
        }
        // The caller's reference now points at the ordered list.
        calcList = tempList;
      }
      catch (System.Exception e)
      {
        display("Exception caught!\n\nPlease copy this information and report this incident to Contoso Instruments Ltd.\n\n" +
          e.ToString() + "\n", iIndentLevel);
        iResult++;
      }
      GC.Collect();
      return iResult;
    }

    /// <summary>
    /// Adds a calculation depth-first: missing parents first, then the calculation itself, then
    /// missing children, each time checking alias plus first signal to avoid duplicates. "EA"
    /// entries are never added here.
    /// </summary>
    private int AddToCalcList(CCalculationCollection calcList, CCalculation calc, MessageDisplayer display, int iIndentLevel)
    {
      int iResult = 0;
      try
      {
        if (!Processing)
        {
          return iResult;
        }

        if (calc.InputSignals[0].Name == "EA")
        {
          return iResult;
        }

        for (int i = 0; i < calc.Parents.Count; i++)
        {
          Application.DoEvents();
          if (!Processing)
          {
            return iResult;
          }

          if (!calcList.AliasExists(calc.Parents[i].Alias, calc.Parents[i].InputSignals[0]))
          {
            iResult += AddToCalcList(calcList, calc.Parents[i], display, iIndentLevel);
          }
        }

        // Checked again because adding the parents recursively may already have added this
        // calculation through a child link.
        if (!calcList.AliasExists(calc.Alias, calc.InputSignals[0]))
        {
          Application.DoEvents();
          if (!Processing)
          {
            return iResult;
          }

          calcList.Add(calc);
        }

        for (int i = 0; i < calc.Children.Count; i++)
        {
          Application.DoEvents();
          if (!Processing)
          {
            return iResult;
          }

          if (!calcList.AliasExists(calc.Children[i].Alias,calc.Children[i].InputSignals[0]))
          {
            iResult += AddToCalcList(calcList, calc.Children[i], display, iIndentLevel);
          }
        }
      }
      catch (System.Exception e)
      {
        display("Exception caught!\n\nPlease copy this information and report this incident to Contoso Instruments Ltd.\n\n" +
          e.ToString() + "\n", iIndentLevel);
        iResult++;
      }

      return iResult;
    }

    /// <summary>
    /// Runs the ordered calculations. After each one it restarts the scan from the head, and it
    /// stops only once a full pass finds nothing that is Ready or Done without children. It then
    /// clears the list and, when the configuration has no calc-set name, copies certain raw files
    /// from source to destination.
    /// </summary>
    private int ProcessCalcList(string strSource, string strDestination, string strTestComment, CCalculationCollection calcList,
      CCASConfiguration config, CCASConfiguration oldConfig, CUnits units, bool processAsStartupData, MessageDisplayer display, int iIndentLevel)
    {
      int iResult = 0;
      try
      {
        if (!Processing)
        {
          return iResult;
        }

        // Taken once so that every calculation in this run gets the same timestamp.
        string strTimeStamp = DateTime.Now.ToShortDateString() + "  " + DateTime.Now.ToLongTimeString();
        CCalculationCollection childList = new CCalculationCollection();
        for (int i = 0; i < calcList.Count; i++)
        {
          Application.DoEvents();
          if (!Processing)
          {
            return iResult;
          }

          if ((calcList[i].Status == CalculationStatus.Ready) ||
            ((calcList[i].Status == CalculationStatus.Done) &&
            (calcList[i].Children.Count == 0)))
          {
            // Run context is pushed onto each calculation just before it is processed, rather than
            // once for the whole list.
            calcList[i].Units = units;
            calcList[i].Source = strSource;
            calcList[i].Destination = strDestination;
            calcList[i].TimeStamp = strTimeStamp;
            calcList[i].TestComment = strTestComment;
            calcList[i].ProcessAsStartupData = processAsStartupData;
            iResult += calcList[i].Process( calcList, new CCalculation.MessageDisplayer2(display), iIndentLevel);
            // Setting i to -1 makes the loop increment bring it back to 0, so scanning restarts
            // from the top after every processed calculation.
            i = -1;
          }
        }
        calcList.Clear();

        // Only when the configuration has an empty calc-set name are matching files copied with
        // overwrite. Only the second pattern's copies are announced in the log.
        if (string.Empty == config.CalcSetName)
        {
          DirectoryInfo d = new DirectoryInfo(strSource);
          FileInfo[] fiKnockFKI4Files = d.GetFiles("Knock FKI4*.001");
          foreach (FileInfo fi in fiKnockFKI4Files)
          {
            fi.CopyTo(Path.Combine(strDestination, fi.Name), true);
          }
          FileInfo[] fiKFKIFiles = d.GetFiles("CycleTime*.001");
          foreach (FileInfo fi in fiKFKIFiles)
          {
            fi.CopyTo(Path.Combine(strDestination, fi.Name), true);
            display("Logging File: " + fi.Name, iIndentLevel);
          }
        }
      }
      catch (System.Exception e)
      {
        display("Exception Caught!\n\nPlease copy this information and report this incident to Contoso Instruments Ltd.\n\n" +
          e.ToString() + "\n", iIndentLevel);
        iResult++;
      }
      GC.Collect();
      return iResult;
    }

  }
}
