// ***************************************************************************
// CEngineSettings.cs
//
// DESCRIPTION
// Used to hold engine configuration settings
// ***************************************************************************

using System;
using System.Windows.Forms;
using System.Xml;
using QUATETRA.FileIO;

namespace QUATETRA.Engine
{
    // Represents a collection of engine configuration parameters
    public class CEngineSettings : CXmlSerialize, ICloneable, IDisposable
    {
        #region Private Members
        /// <summary>
        /// The timer settings object is this class's only content and is what WriteData and
        /// ReadData pass through.
        /// </summary>
        private CTimer m_timer;
        // Class has been disposed of
        private bool m_bDisposed;
        #endregion // Private Members

        #region Constructors & destructors
        /// <summary>
        /// If creating the CTimer throws, the message box reports it and Timer stays null.
        /// </summary>
        public CEngineSettings()
        {
            try
            {
                Timer = new CTimer();
                XmlName = "EngineSettings";
            }
            catch (Exception ex)
            {
                MessageBox.Show("Please copy this information and report this incident to Example Instruments, Inc.\n\n" + ex.ToString(), "Exception Caught!", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }
        /// <summary>
        /// Copies through CTimer's copy constructor, so the copy holds its own timer instance. A
        /// null argument throws inside the try, is reported, and leaves Timer null.
        /// </summary>
        public CEngineSettings(CEngineSettings settings)
        {
            try
            {
                Timer = new CTimer(settings.Timer);
                XmlName = "EngineSettings";
            }
            catch (Exception ex)
            {
                MessageBox.Show("Please copy this information and report this incident to Example Instruments, Inc.\n\n" + ex.ToString(), "Exception Caught!", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }
        // Class destructor
        ~CEngineSettings()
        {
            // Passes false, but Dispose(bool) ignores that flag, so the finalizer also sets Timer
            // to null.
            try
            {
                // If we didn't already get destroyed, go ahead and do it
                Dispose(false);
            }
            catch (Exception ex)
            {

                MessageBox.Show("Please copy this information and report this incident to Example Instruments, Inc.\n\n" + ex.ToString(), "Exception Caught!", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }
        #endregion // Constructors & destructors

        #region Public Methods

        #region IClonable
        // Creates a clone (copy) of the current object
        public object Clone()
        {
            try
            {
                // Built by the copy constructor; the null return below is reached only if that
                // call throws out to here.
                return new CEngineSettings(this);
            }
            catch (Exception ex)
            {
                MessageBox.Show("Please copy this information and report this incident to Example Instruments, Inc.\n\n" + ex.ToString(), "Exception Caught!", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
            return null;
        }
        #endregion // IClonable

        #region IDisposable
        // Disposes the current object
        public void Dispose()
        {
            // Dispose(true) sets Timer to null; SuppressFinalize then stops the finalizer from
            // repeating the work.
            try
            {
                // Cleanup managed & unmanaged resources
                Dispose(true);
                // Even though we've been destroyed stop the finalizer
                // method from being called.
                GC.SuppressFinalize(this);
            }
            catch (Exception ex)
            {
                MessageBox.Show("Please copy this information and report this incident to Example Instruments, Inc.\n\n" + ex.ToString(), "Exception Caught!", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        // Private virtual helper that allow us to clean both managed
        // and unmanaged resources
        protected virtual void Dispose(bool bDisposing)
        {
            // Disposal only drops the Timer reference; the timer object itself is not disposed.
            // Afterwards WriteData and ReadData find Timer null, the catch reports it, and they
            // return false.
            try
            {
                // If someone's already called us don't do it again
                if (!m_bDisposed)
                {
                    // Null out the pointer to the timer
                    Timer = null;
                }
                // Just let us know we've been destroyed so we don't do it again
                m_bDisposed = true;
            }
            catch (Exception ex)
            {
                MessageBox.Show("Please copy this information and report this incident to Example Instruments, Inc.\n\n" + ex.ToString(), "Exception Caught!", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }
        #endregion // IDisposable

        #region Public Properties
        /// <summary>
        /// Plain accessor; the setter accepts null without any check.
        /// </summary>
        public CTimer Timer
        {
            get { return m_timer; }
            set { m_timer = value; }
        }
        #endregion Public Properties

        #region Other Public Methods
        #endregion // Other Public Methods
        #endregion // Public Methods

        #region Private Methods
        /// <summary>
        /// The result follows Timer.Write, and any exception, including one from a null Timer,
        /// gives false.
        /// </summary>
        protected override bool WriteData(XmlDocument doc, XmlNode node)
        {
            bool success = true;
            try
            {
                if (!Timer.Write(doc, node))
                {
                    success = false;
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show("Please copy this information and report this incident to Example Instruments, Inc.\n\n" + ex.ToString(), "Exception Caught!", MessageBoxButtons.OK, MessageBoxIcon.Error);
                success = false;
            }
            return success;
        }

        /// <summary>
        /// Offers every child element to Timer.Read and ignores the result, so success is false
        /// only when an exception is caught.
        /// </summary>
        protected override bool ReadData(XmlNode node)
        {
            bool success = true;
            try
            {
                for (int i = 0; i < node.ChildNodes.Count; i++)
                {
                    Timer.Read(node.ChildNodes[i]);
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show("Please copy this information and report this incident to Example Instruments, Inc.\n\n" + ex.ToString(), "Exception Caught!", MessageBoxButtons.OK, MessageBoxIcon.Error);
                success = false;
            }
            return success;
        }
        #endregion // Private Methods
    }
}
