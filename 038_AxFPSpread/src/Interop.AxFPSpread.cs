/*
 * Hosts a COM ActiveX grid control in Windows Forms and exposes its events, which cover cells,
 * rows, formulas, printing, combo lists and drag-and-drop, as .NET events. The AxHost base creates
 * the control from the class ID in the Clsid attribute. DefaultEvent names Advance as the event
 * the designer wires up on double-click.
 */
using System.ComponentModel;
using System.Windows.Forms;
using stdole;

namespace AxFPSpread
{
	[DefaultEvent("Advance")]
	[DesignTimeVisible(true)]
	[AxHost.Clsid("{f5ff8524-a033-4836-8370-5365e38fc516}")]
	public partial class AxvaSpread : AxHost
	{
		/// <summary>
		/// Each event's delegate type is named after the control's _DSpreadEvents interface. While
		/// an event has no handlers, its backing field is null.
		/// </summary>
		public event _DSpreadEvents_DataFillEventHandler DataFill;
		public event _DSpreadEvents_DblClickEventHandler DblClick;
		public event _DSpreadEvents_DragDropBlockEventHandler DragDropBlock;
		public event _DSpreadEvents_DrawItemEventHandler DrawItem;
		public event _DSpreadEvents_EditErrorEventHandler EditError;
		public event _DSpreadEvents_EditModeEventHandler EditModeEvent;
		public event _DSpreadEvents_EnterRowEventHandler EnterRow;
		public event _DSpreadEvents_LeaveCellEventHandler LeaveCell;
		public event _DSpreadEvents_LeaveRowEventHandler LeaveRow;
		public event _DSpreadEvents_PrintAbortEventHandler PrintAbort;
		public event _DSpreadEvents_QueryAdvanceEventHandler QueryAdvance;
		public event _DSpreadEvents_QueryDataEventHandler QueryData;
		public event _DSpreadEvents_RightClickEventHandler RightClick;
		public event _DSpreadEvents_RowHeightChangeEventHandler RowHeightChange;
		public event _DSpreadEvents_SelChangeEventHandler SelChange;
		public event _DSpreadEvents_TopLeftChangeEventHandler TopLeftChange;
		public event _DSpreadEvents_UserFormulaEnteredEventHandler UserFormulaEntered;
		public event _DSpreadEvents_VirtualClearDataEventHandler VirtualClearData;
		public event _DSpreadEvents_PrintMsgBoxEventHandler PrintMsgBox;
		public event _DSpreadEvents_ComboCloseUpEventHandler ComboCloseUp;
		public event _DSpreadEvents_ComboDropDownEventHandler ComboDropDown;
		public event _DSpreadEvents_ComboSelChangeEventHandler ComboSelChange;
		public event _DSpreadEvents_TextTipFetchEventHandler TextTipFetch;
		public event _DSpreadEvents_EditChangeEventHandler EditChange;
		/// <summary>
		/// These OLE drag events are separate from the DragDrop and DragOver events that AxHost
		/// inherits from Control.
		/// </summary>
		public event _DSpreadEvents_OLECompleteDragEventHandler OLECompleteDrag;
		public event _DSpreadEvents_OLEDragDropEventHandler OLEDragDrop;
		public event _DSpreadEvents_OLEDragOverEventHandler OLEDragOver;
	}
}
