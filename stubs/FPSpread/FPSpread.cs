// Stands in for FPSpread.dll, the interop assembly (tlbimp) of the FarPoint Spread ActiveX
// control's type library: the control's dispatch interface, its event interface and the enums,
// with only the members that AxFPSpread.AxvaSpread and its users call. No logic: the control
// itself is the OCX. The type library's interface GUIDs are not known here, so the members are
// reached by name through IDispatch.
using System.Runtime.InteropServices;

namespace FPSpread
{
	public enum CellTypeConstants
	{
		CellTypeEdit = 1,
		CellTypeInteger = 3,
		CellTypeStaticText = 5,
		CellTypeButton = 7,
		CellTypeComboBox = 8,
		CellTypeCheckBox = 10
	}

	public enum TypeHAlignConstants
	{
		TypeHAlignLeft = 0,
		TypeHAlignCenter = 2
	}

	/// <summary>
	/// The control's properties and methods. Col/Row (and Col2/Row2 with BlockMode) select the
	/// cell or block that the other properties read and write.
	/// </summary>
	[InterfaceType(ComInterfaceType.InterfaceIsIDispatch)]
	public interface _DSpread
	{
		int Col { get; set; }
		int Row { get; set; }
		int Col2 { get; set; }
		int Row2 { get; set; }
		int MaxCols { get; set; }
		int MaxRows { get; set; }
		int ActiveRow { get; }
		bool BlockMode { get; set; }
		bool Lock { get; set; }
		string Text { get; set; }
		CellTypeConstants CellType { get; set; }
		string TypeComboBoxString { get; set; }
		bool TypeComboBoxEditable { get; set; }
		TypeHAlignConstants TypeHAlign { get; set; }
		bool TypeCheckCenter { get; set; }
		string TypeButtonText { get; set; }
		void SetActiveCell(int Col, int Row);
	}

	/// <summary>
	/// The control's events that its users handle.
	/// </summary>
	[InterfaceType(ComInterfaceType.InterfaceIsIDispatch)]
	public interface _DSpreadEvents
	{
		void ButtonClicked(int Col, int Row, short ButtonDown);
		void Change(int Col, int Row);
		void Click(int Col, int Row);
	}
}
