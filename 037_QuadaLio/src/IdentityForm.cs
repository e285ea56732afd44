using System;
using System.Windows.Forms;

namespace QuadaLio
{
	/// <summary>
	/// Edits the identity of one expansion (C3-VI) board and saves it to the board. The dialog
	/// closes with Yes when the board took the identity, Cancel when it refused it, and No when
	/// closed without saving.
	/// </summary>
	public partial class IdentityForm : Form
	{
		#region Members
		private ProductionTest TheProductionTest;
		private uint m_BoardNumber;
		private BOARD_IDENTITY_EXPANSION_DATA m_Identity;
		#endregion

		/// <summary>
		/// BoardNumber is one-based, as chosen on the board identity page.
		/// </summary>
		public IdentityForm(ProductionTest ProdTest, uint BoardNumber)
		{
			TheProductionTest = ProdTest;
			m_BoardNumber = BoardNumber;
			InitializeComponent();
			Text = string.Format("C3-VI Board {0} Identity", BoardNumber);
			DialogResult = DialogResult.No;
		}

		/// <summary>
		/// The identity shown in and taken from the dialog; BoardType passes through unchanged.
		/// </summary>
		public BOARD_IDENTITY_EXPANSION_DATA IdentitySettings
		{
			get
			{
				m_Identity.SerialNumber = SerialNumber.Value;
				m_Identity.EngineeringChangeOrder = EngineeringChangeOrder.Value;
				m_Identity.ProductModificationNumber = ProductModificationNumber.Value;
				m_Identity.ProductionDate = ToDate(ProductionDate.Value);
				m_Identity.ProductionModDate = ToDate(ProductionModDate.Value);
				return m_Identity;
			}
			set
			{
				m_Identity = value;
				SerialNumber.Value = value.SerialNumber;
				EngineeringChangeOrder.Value = value.EngineeringChangeOrder;
				ProductModificationNumber.Value = value.ProductModificationNumber;
				ProductionDate.Value = ToDateTime(value.ProductionDate);
				ProductionModDate.Value = ToDateTime(value.ProductionModDate);
			}
		}

		private void SaveButton_Click(object sender, EventArgs e)
		{
			if (TheProductionTest.SaveBoardExpansionIdentity(m_BoardNumber - 1, IdentitySettings, RebootCheckBox.Checked))
			{
				DialogResult = DialogResult.Yes;
			}
			else
			{
				MessageBox.Show(this, string.Format("The board refused the identity : Error code: {0} Error Data: {1}",
					TheProductionTest.LastParseErrorCode, TheProductionTest.LastParseErrorMessage), Text);
				DialogResult = DialogResult.Cancel;
			}
		}

		private static DATE ToDate(DateTime Value)
		{
			DATE Date = new DATE();
			Date.Day = (ushort)Value.Day;
			Date.Month = (ushort)Value.Month;
			Date.Year = (ushort)Value.Year;
			return Date;
		}

		/// <summary>
		/// An unset or invalid stored date shows as today.
		/// </summary>
		private static DateTime ToDateTime(DATE Date)
		{
			try
			{
				return new DateTime(Date.Year, Date.Month, Date.Day);
			}
			catch (ArgumentException)
			{
				return DateTime.Today;
			}
		}
	}
}
