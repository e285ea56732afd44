/*
 * Presents twelve channel check boxes plus an All box, and relabels or hides channels according to
 * the calibration target. m_MyCheckBoxes lists the channel boxes in channel order, so index i is
 * channel i + 1, and both CalTarget and ChannelsChecked depend on that order. Every box shares
 * CheckedChanged, which copies the All box state to every channel and, when a single channel is
 * cleared, clears All without that change spreading back to the channels. Channel changes are
 * reported outward through AfterChecked.
 */
using System;
using System.Collections;
using System.ComponentModel;
using System.Linq;
using System.Windows.Forms;

namespace ProductionTestControlsLib
{
    public partial class PhoenixModuleChannelSelectionControl : UserControl
    {
        /// <summary>
        /// Excludes the All box, so loops over this list touch only the channel boxes.
        /// </summary>
        private ArrayList m_MyCheckBoxes;
        /// <summary>
        /// Set while the handler itself unchecks the All box, so that the nested CheckedChanged
        /// call returns immediately.
        /// </summary>
        private bool m_bIgnoreCheckChange;

        public PhoenixModuleChannelSelectionControl()
        {
            InitializeComponent();

            m_bIgnoreCheckChange = false;

            m_MyCheckBoxes = new ArrayList();
            m_MyCheckBoxes.Add(Channel1CheckBox);
            m_MyCheckBoxes.Add(Channel2CheckBox);
            m_MyCheckBoxes.Add(Channel3CheckBox);
            m_MyCheckBoxes.Add(Channel4CheckBox);
            m_MyCheckBoxes.Add(Channel5CheckBox);
            m_MyCheckBoxes.Add(Channel6CheckBox);
            m_MyCheckBoxes.Add(Channel7CheckBox);
            m_MyCheckBoxes.Add(Channel8CheckBox);
            m_MyCheckBoxes.Add(Channel9CheckBox);
            m_MyCheckBoxes.Add(Channel10CheckBox);
            m_MyCheckBoxes.Add(Channel11CheckBox);
            m_MyCheckBoxes.Add(Channel12CheckBox);
        }

        [DefaultValue(12),
        Category("Behavior"),
        Browsable(true)]
        public eCalTarget CalTarget
        {
            // Write-only. PHOENIX_C3_LEIA relabels channels 1-6 and shows only the first 4, and
            // PHOENIX_C3_MAIN relabels 1-6 and shows only the first 2. Any other value keeps the
            // current labels and shows all 12.
            set
            {
                int iNumChannels = 12;

                //Check for ranging to show appropriate channels.
                if (value == eCalTarget.PHOENIX_AM)
                {
                    int iChannelNum;

                    for (iChannelNum = 0; iChannelNum < m_MyCheckBoxes.Count; iChannelNum++)
                    {
                        ((CheckBox)m_MyCheckBoxes[iChannelNum]).Text = "Channel " + (iChannelNum + 1);
                    }
                }
                else if (value == eCalTarget.PHOENIX_C3_LEIA)
                {
                    int iChannelNum;

                    for (iChannelNum = 0; iChannelNum < 6; iChannelNum++)
                    {
                        ((CheckBox)m_MyCheckBoxes[iChannelNum]).Text = "AIN Channel " + (iChannelNum + 1);
                    }

                    //Only four channels can be configued for just ranging.
                    iNumChannels = 4;
                }
                else if (value == eCalTarget.PHOENIX_C3_MAIN)
                {
                    int iChannelNum;

                    for (iChannelNum = 0; iChannelNum < 6; iChannelNum++)
                    {
                        ((CheckBox)m_MyCheckBoxes[iChannelNum]).Text = "AUX Channel " + (iChannelNum + 1);
                    }

                    //Only two channels can be configued for just AP.
                    iNumChannels = 2;
                }

                //Show/hide apprpriate check boxes as required
                for (int i = 0; i < m_MyCheckBoxes.Count; i++)
                {
                    CheckBox cbChannel = (CheckBox)m_MyCheckBoxes[i];

                    // Hidden boxes keep their Checked state and still appear in ChannelsChecked.
                    if (i < iNumChannels)
                    {
                        cbChannel.Visible = true;
                    }
                    else
                    {
                        cbChannel.Visible = false;
                    }
                }

            }
        }

        [Category("Property AfterChecked"),
        Description("Event raised when the value of one of the check boxes have been changed")]
        public event EventHandler AfterChecked;

        [DefaultValue(0),
        Category("Behavior"),
        Browsable(true)]
        public bool[] ChannelsChecked
        {
            get
            {
                // One entry per channel box in channel order, so the array always has 12 elements.
                bool[] bChk = new bool[m_MyCheckBoxes.Count];
                int index = 0;
                foreach (CheckBox item in m_MyCheckBoxes)
                {
                    bChk[index++] = item.Checked;
                }

                return bChk;
            }

            set
            {
                int index = 0;
                // Values beyond the twelfth are ignored. A shorter array leaves the remaining
                // channels unchanged, and each box whose state changes raises AfterChecked through
                // the shared handler.
                foreach (bool item in value)
                {
                    //Check for too many bits come in
                    if (index < m_MyCheckBoxes.Count)
                    {
                        //Set the check box (value);
                        ((CheckBox)m_MyCheckBoxes[index++]).Checked = item;
                    }
                }
            }
        }

        [DefaultValue(false),
        Category("Behavior"),
        Browsable(true)]
        public bool AllChecked
        {
            get
            {
                return AllChannelsCheckBox.Checked;
            }

            set
            {
                // A change here runs CheckBox_CheckedChanged, which copies the value to all twelve
                // channels, including hidden ones.
                AllChannelsCheckBox.Checked = value;
            }
        }

        private void CheckBox_CheckedChanged(object sender, EventArgs e)
        {
            if (m_bIgnoreCheckChange)
            {
                return;
            }

            // The All box does not raise AfterChecked directly. Each channel it changes re-enters
            // this handler as the sender and raises the event itself.
            if ((CheckBox)sender == AllChannelsCheckBox)
            {
                foreach (CheckBox item in m_MyCheckBoxes)
                {
                    item.Checked = AllChannelsCheckBox.Checked;
                }
            }
            else
            {
                //If there is something unchecked (not the allchecked box)
                //AND allchannels is checked then unchecked allchannels box
                if (((CheckBox)sender).Checked == false && AllChannelsCheckBox.Checked == true)
                {
                    // Without the flag, unchecking All would re-enter this handler and uncheck
                    // every channel.
                    m_bIgnoreCheckChange = true;
                    AllChannelsCheckBox.Checked = false;
                    m_bIgnoreCheckChange = false;
                }

                //Pass the event up!!
                if (AfterChecked != null)
                {
                    AfterChecked(this, EventArgs.Empty);
                }
            }
        }
    }
}
