// The rest of the generated (aximp) wrapper of the FarPoint Spread ActiveX control: the control's
// CLSID, the ocx interface, the event sink, the properties and methods its users call, and the
// event delegates and argument classes the events name.
namespace AxFPSpread
{
	using System;
	using System.Windows.Forms;

	public partial class AxvaSpread : AxHost
	{
		/// <summary>
		/// The control's dispatch interface, assigned only in AttachInterfaces. It stays null until
		/// then, and also when the cast there fails; while it is null, every property and
		/// SetActiveCell below throws InvalidActiveXStateException instead of reaching the control.
		/// </summary>
		private FPSpread._DSpread ocx;
		/// <summary>
		/// Created in CreateSink and handed to the connection point, so the control calls its
		/// methods for each event it fires. It holds the wrapper and forwards each event to the
		/// matching RaiseOn method.
		/// </summary>
		private AxvaSpreadEventMulticaster eventMulticaster;
		/// <summary>
		/// The live connection between the control's event source and the sink. CreateSink sets it
		/// and DetachSink disconnects it. If CreateSink failed before assigning it, it is still
		/// null, so the Disconnect call throws and DetachSink's catch absorbs that.
		/// </summary>
		private AxHost.ConnectionPointCookie cookie;

		/// <summary>
		/// These fields take their types from the delegates declared at the end of the namespace,
		/// and those delegates' argument classes have no members.
		/// </summary>
		private _DSpreadEvents_OLEGiveFeedbackEventHandler oleGiveFeedback;
		private _DSpreadEvents_OLESetDataEventHandler oleSetData;
		private _DSpreadEvents_OLEStartDragEventHandler oleStartDrag;
		private _DSpreadEvents_BeforeUserSortEventHandler beforeUserSort;
		private _DSpreadEvents_AfterUserSortEventHandler afterUserSort;
		private _DSpreadEvents_KeyDownEventHandler keyDown;
		private _DSpreadEvents_KeyPressEventHandler keyPress;
		private _DSpreadEvents_KeyUpEventHandler keyUp;
		private _DSpreadEvents_MouseDownEventHandler mouseDown;
		private _DSpreadEvents_MouseMoveEventHandler mouseMove;
		private _DSpreadEvents_MouseUpEventHandler mouseUp;
		private _DSpreadEvents_ScriptCustomFunctionEventHandler scriptCustomFunction;
		private _DSpreadEvents_ScriptDataFillEventHandler scriptDataFill;
		private _DSpreadEvents_ScriptDragDropBlockEventHandler scriptDragDropBlock;
		private _DSpreadEvents_ScriptLeaveCellEventHandler scriptLeaveCell;
		private _DSpreadEvents_ScriptLeaveRowEventHandler scriptLeaveRow;
		private _DSpreadEvents_ScriptPrintAbortEventHandler scriptPrintAbort;
		private _DSpreadEvents_ScriptQueryAdvanceEventHandler scriptQueryAdvance;
		private _DSpreadEvents_ScriptQueryDataEventHandler scriptQueryData;
		private _DSpreadEvents_ScriptPrintMsgBoxEventHandler scriptPrintMsgBox;
		private _DSpreadEvents_ScriptTextTipFetchEventHandler scriptTextTipFetch;
		private _DSpreadEvents_ScriptOLECompleteDragEventHandler scriptOLECompleteDrag;
		private _DSpreadEvents_ScriptOLEDragDropEventHandler scriptOLEDragDrop;
		private _DSpreadEvents_ScriptOLEDragOverEventHandler scriptOLEDragOver;
		private _DSpreadEvents_ScriptOLEGiveFeedbackEventHandler scriptOLEGiveFeedback;

		/// <summary>
		/// AxHost receives the control's class id here and uses it to create the ActiveX object.
		/// The body sets nothing, so ocx stays null until AxHost calls AttachInterfaces.
		/// </summary>
		public AxvaSpread() : base("f5ff8524-a033-4836-8370-5365e38fc516")
		{
		}

		/// <summary>
		/// Raised by RaiseOnButtonClicked when the sink receives the control's ButtonClicked. The
		/// sender is always the wrapper, and the argument carries column, row and buttonDown as the
		/// control passed them.
		/// </summary>
		public event _DSpreadEvents_ButtonClickedEventHandler ButtonClicked;
		/// <summary>
		/// Raised through RaiseOnChange with the column and row the control reports for the change.
		/// </summary>
		public event _DSpreadEvents_ChangeEventHandler Change;
		/// <summary>
		/// Control already declares a Click event, so the control's cell click reaches users under
		/// this name. The sink's Click path calls only handlers attached here, not handlers on
		/// Click.
		/// </summary>
		public event _DSpreadEvents_ClickEventHandler ClickEvent;

		#region Properties
		/// <summary>
		/// Forwards to the control's Col. Like every property here, each accessor first checks ocx
		/// and throws InvalidActiveXStateException naming the property and whether it was a get or
		/// a set. Values pass through with no range check of the wrapper's own.
		/// </summary>
		public virtual int Col
		{
			get
			{
				if (this.ocx == null) throw new AxHost.InvalidActiveXStateException("Col", AxHost.ActiveXInvokeKind.PropertyGet);
				return this.ocx.Col;
			}
			set
			{
				if (this.ocx == null) throw new AxHost.InvalidActiveXStateException("Col", AxHost.ActiveXInvokeKind.PropertySet);
				this.ocx.Col = value;
			}
		}

		/// <summary>
		/// Forwards to the control's Row through the same ocx check as Col; the value reaches the
		/// control unchanged.
		/// </summary>
		public virtual int Row
		{
			get
			{
				if (this.ocx == null) throw new AxHost.InvalidActiveXStateException("Row", AxHost.ActiveXInvokeKind.PropertyGet);
				return this.ocx.Row;
			}
			set
			{
				if (this.ocx == null) throw new AxHost.InvalidActiveXStateException("Row", AxHost.ActiveXInvokeKind.PropertySet);
				this.ocx.Row = value;
			}
		}

		/// <summary>
		/// Forwards Col2. The wrapper keeps no copy, so each read asks the control and reflects any
		/// change the control made by itself.
		/// </summary>
		public virtual int Col2
		{
			get
			{
				if (this.ocx == null) throw new AxHost.InvalidActiveXStateException("Col2", AxHost.ActiveXInvokeKind.PropertyGet);
				return this.ocx.Col2;
			}
			set
			{
				if (this.ocx == null) throw new AxHost.InvalidActiveXStateException("Col2", AxHost.ActiveXInvokeKind.PropertySet);
				this.ocx.Col2 = value;
			}
		}

		/// <summary>
		/// Forwards Row2 with the same check. A get and a set each cross to the control separately,
		/// so a set followed by a get makes two calls.
		/// </summary>
		public virtual int Row2
		{
			get
			{
				if (this.ocx == null) throw new AxHost.InvalidActiveXStateException("Row2", AxHost.ActiveXInvokeKind.PropertyGet);
				return this.ocx.Row2;
			}
			set
			{
				if (this.ocx == null) throw new AxHost.InvalidActiveXStateException("Row2", AxHost.ActiveXInvokeKind.PropertySet);
				this.ocx.Row2 = value;
			}
		}

		/// <summary>
		/// Reads and writes go straight to the control each time, so a value set here is read back
		/// only as the control then holds it.
		/// </summary>
		public virtual int MaxCols
		{
			get
			{
				if (this.ocx == null) throw new AxHost.InvalidActiveXStateException("MaxCols", AxHost.ActiveXInvokeKind.PropertyGet);
				return this.ocx.MaxCols;
			}
			set
			{
				if (this.ocx == null) throw new AxHost.InvalidActiveXStateException("MaxCols", AxHost.ActiveXInvokeKind.PropertySet);
				this.ocx.MaxCols = value;
			}
		}

		/// <summary>
		/// Forwards MaxRows with the same null check; any clamping or rejection of the value is
		/// left to the control.
		/// </summary>
		public virtual int MaxRows
		{
			get
			{
				if (this.ocx == null) throw new AxHost.InvalidActiveXStateException("MaxRows", AxHost.ActiveXInvokeKind.PropertyGet);
				return this.ocx.MaxRows;
			}
			set
			{
				if (this.ocx == null) throw new AxHost.InvalidActiveXStateException("MaxRows", AxHost.ActiveXInvokeKind.PropertySet);
				this.ocx.MaxRows = value;
			}
		}

		/// <summary>
		/// A bool on both sides, so true and false pass through with no mapping.
		/// </summary>
		public virtual bool BlockMode
		{
			get
			{
				if (this.ocx == null) throw new AxHost.InvalidActiveXStateException("BlockMode", AxHost.ActiveXInvokeKind.PropertyGet);
				return this.ocx.BlockMode;
			}
			set
			{
				if (this.ocx == null) throw new AxHost.InvalidActiveXStateException("BlockMode", AxHost.ActiveXInvokeKind.PropertySet);
				this.ocx.BlockMode = value;
			}
		}

		/// <summary>
		/// Forwards Lock. As with the other setters, an exception raised by the control itself is
		/// not caught here and reaches the caller.
		/// </summary>
		public virtual bool Lock
		{
			get
			{
				if (this.ocx == null) throw new AxHost.InvalidActiveXStateException("Lock", AxHost.ActiveXInvokeKind.PropertyGet);
				return this.ocx.Lock;
			}
			set
			{
				if (this.ocx == null) throw new AxHost.InvalidActiveXStateException("Lock", AxHost.ActiveXInvokeKind.PropertySet);
				this.ocx.Lock = value;
			}
		}

		/// <summary>
		/// Forwards TypeComboBoxEditable; the get and the set report different access kinds in the
		/// exception when ocx is null.
		/// </summary>
		public virtual bool TypeComboBoxEditable
		{
			get
			{
				if (this.ocx == null) throw new AxHost.InvalidActiveXStateException("TypeComboBoxEditable", AxHost.ActiveXInvokeKind.PropertyGet);
				return this.ocx.TypeComboBoxEditable;
			}
			set
			{
				if (this.ocx == null) throw new AxHost.InvalidActiveXStateException("TypeComboBoxEditable", AxHost.ActiveXInvokeKind.PropertySet);
				this.ocx.TypeComboBoxEditable = value;
			}
		}

		/// <summary>
		/// Forwards TypeCheckCenter unchanged in both directions.
		/// </summary>
		public virtual bool TypeCheckCenter
		{
			get
			{
				if (this.ocx == null) throw new AxHost.InvalidActiveXStateException("TypeCheckCenter", AxHost.ActiveXInvokeKind.PropertyGet);
				return this.ocx.TypeCheckCenter;
			}
			set
			{
				if (this.ocx == null) throw new AxHost.InvalidActiveXStateException("TypeCheckCenter", AxHost.ActiveXInvokeKind.PropertySet);
				this.ocx.TypeCheckCenter = value;
			}
		}

		/// <summary>
		/// Forwards TypeComboBoxString as given; the wrapper neither splits nor checks the string.
		/// </summary>
		public virtual string TypeComboBoxString
		{
			get
			{
				if (this.ocx == null) throw new AxHost.InvalidActiveXStateException("TypeComboBoxString", AxHost.ActiveXInvokeKind.PropertyGet);
				return this.ocx.TypeComboBoxString;
			}
			set
			{
				if (this.ocx == null) throw new AxHost.InvalidActiveXStateException("TypeComboBoxString", AxHost.ActiveXInvokeKind.PropertySet);
				this.ocx.TypeComboBoxString = value;
			}
		}

		/// <summary>
		/// Forwards TypeButtonText as given, including null or empty strings, which are left to the
		/// control.
		/// </summary>
		public virtual string TypeButtonText
		{
			get
			{
				if (this.ocx == null) throw new AxHost.InvalidActiveXStateException("TypeButtonText", AxHost.ActiveXInvokeKind.PropertyGet);
				return this.ocx.TypeButtonText;
			}
			set
			{
				if (this.ocx == null) throw new AxHost.InvalidActiveXStateException("TypeButtonText", AxHost.ActiveXInvokeKind.PropertySet);
				this.ocx.TypeButtonText = value;
			}
		}

		/// <summary>
		/// Typed with the enumeration from the FPSpread interop types, so the wrapper passes the
		/// value with no mapping of its own.
		/// </summary>
		public virtual FPSpread.CellTypeConstants CellType
		{
			get
			{
				if (this.ocx == null) throw new AxHost.InvalidActiveXStateException("CellType", AxHost.ActiveXInvokeKind.PropertyGet);
				return this.ocx.CellType;
			}
			set
			{
				if (this.ocx == null) throw new AxHost.InvalidActiveXStateException("CellType", AxHost.ActiveXInvokeKind.PropertySet);
				this.ocx.CellType = value;
			}
		}

		/// <summary>
		/// Forwards TypeHAlign with the same pattern and enumeration typing as CellType.
		/// </summary>
		public virtual FPSpread.TypeHAlignConstants TypeHAlign
		{
			get
			{
				if (this.ocx == null) throw new AxHost.InvalidActiveXStateException("TypeHAlign", AxHost.ActiveXInvokeKind.PropertyGet);
				return this.ocx.TypeHAlign;
			}
			set
			{
				if (this.ocx == null) throw new AxHost.InvalidActiveXStateException("TypeHAlign", AxHost.ActiveXInvokeKind.PropertySet);
				this.ocx.TypeHAlign = value;
			}
		}

		/// <summary>
		/// Overrides Control.Text so that reads and writes go to the control's Text instead of the
		/// base implementation. Both throw InvalidActiveXStateException while ocx is null,
		/// including any read of Text made before AttachInterfaces has run.
		/// </summary>
		public override string Text
		{
			get
			{
				if (this.ocx == null) throw new AxHost.InvalidActiveXStateException("Text", AxHost.ActiveXInvokeKind.PropertyGet);
				return this.ocx.Text;
			}
			set
			{
				if (this.ocx == null) throw new AxHost.InvalidActiveXStateException("Text", AxHost.ActiveXInvokeKind.PropertySet);
				this.ocx.Text = value;
			}
		}

		/// <summary>
		/// Read only here: there is no setter, so moving the active cell goes through
		/// SetActiveCell.
		/// </summary>
		public virtual int ActiveRow
		{
			get
			{
				if (this.ocx == null) throw new AxHost.InvalidActiveXStateException("ActiveRow", AxHost.ActiveXInvokeKind.PropertyGet);
				return this.ocx.ActiveRow;
			}
		}
		#endregion // Properties

		#region Methods
		/// <summary>
		/// Forwards the column and row to the control's SetActiveCell. When ocx is null, the
		/// exception gives MethodInvoke as the kind rather than a property get or set.
		/// </summary>
		public virtual void SetActiveCell(int col, int row)
		{
			if (this.ocx == null) throw new AxHost.InvalidActiveXStateException("SetActiveCell", AxHost.ActiveXInvokeKind.MethodInvoke);
			this.ocx.SetActiveCell(col, row);
		}

		/// <summary>
		/// AxHost calls this to start receiving events. It builds the sink and connects it to the
		/// control's _DSpreadEvents connection point; because it reads ocx, AttachInterfaces must
		/// already have set it. Any exception is swallowed: the properties still work, but no
		/// ButtonClicked, Change or ClickEvent is raised, and cookie may stay null.
		/// </summary>
		protected override void CreateSink()
		{
			try
			{
				this.eventMulticaster = new AxvaSpreadEventMulticaster(this);
				this.cookie = new AxHost.ConnectionPointCookie(this.ocx, this.eventMulticaster, typeof(FPSpread._DSpreadEvents));
			}
			catch (Exception)
			{
			}
		}

		/// <summary>
		/// Ends the connection CreateSink made, so the control stops calling the sink. The catch
		/// absorbs any failure, including a null cookie after a failed CreateSink.
		/// </summary>
		protected override void DetachSink()
		{
			try
			{
				this.cookie.Disconnect();
			}
			catch (Exception)
			{
			}
		}

		/// <summary>
		/// GetOcx returns the created ActiveX object, and this cast gives the interface every
		/// property and method uses. If the cast throws, the catch leaves ocx null, so later calls
		/// fail with InvalidActiveXStateException instead of failing here.
		/// </summary>
		protected override void AttachInterfaces()
		{
			try
			{
				this.ocx = ((FPSpread._DSpread)(this.GetOcx()));
			}
			catch (Exception)
			{
			}
		}

		/// <summary>
		/// Called by the sink. The null check skips the call when no handler is attached, and the
		/// sender it receives is the wrapper, not the sink.
		/// </summary>
		internal void RaiseOnButtonClicked(object sender, _DSpreadEvents_ButtonClickedEvent e)
		{
			if (this.ButtonClicked != null) this.ButtonClicked(sender, e);
		}

		/// <summary>
		/// Same pattern as RaiseOnButtonClicked: with no handler there is no call; otherwise every
		/// attached Change handler runs with the sink's argument object.
		/// </summary>
		internal void RaiseOnChange(object sender, _DSpreadEvents_ChangeEvent e)
		{
			if (this.Change != null) this.Change(sender, e);
		}

		/// <summary>
		/// Invokes ClickEvent, not Control's Click, so only handlers on ClickEvent see a cell
		/// click.
		/// </summary>
		internal void RaiseOnClickEvent(object sender, _DSpreadEvents_ClickEvent e)
		{
			if (this.ClickEvent != null) this.ClickEvent(sender, e);
		}
		#endregion // Methods
	}

	/// <summary>
	/// The sink the control's events arrive at; each is raised on the wrapper.
	/// </summary>
	public class AxvaSpreadEventMulticaster : FPSpread._DSpreadEvents
	{
		/// <summary>
		/// The wrapper to whose RaiseOn methods each event is routed; set once in the constructor
		/// and never replaced.
		/// </summary>
		private AxvaSpread parent;

		public AxvaSpreadEventMulticaster(AxvaSpread parent)
		{
			this.parent = parent;
		}

		/// <summary>
		/// The control calls this with the clicked cell and buttonDown. It wraps the three values
		/// in a new argument object and passes the wrapper as sender. For example, col 3, row 5 and
		/// buttonDown 1 reach handlers as e.col 3, e.row 5 and e.buttonDown 1.
		/// </summary>
		public virtual void ButtonClicked(int col, int row, short buttonDown)
		{
			this.parent.RaiseOnButtonClicked(this.parent, new _DSpreadEvents_ButtonClickedEvent(col, row, buttonDown));
		}

		/// <summary>
		/// Wraps the changed cell's column and row. A new argument object is made for every change,
		/// so one handler's writes to its fields are not carried into the next event.
		/// </summary>
		public virtual void Change(int col, int row)
		{
			this.parent.RaiseOnChange(this.parent, new _DSpreadEvents_ChangeEvent(col, row));
		}

		/// <summary>
		/// The interface names this method Click; it raises the wrapper's ClickEvent with the
		/// clicked column and row.
		/// </summary>
		public virtual void Click(int col, int row)
		{
			this.parent.RaiseOnClickEvent(this.parent, new _DSpreadEvents_ClickEvent(col, row));
		}
	}

	/// <summary>
	/// Public fields that hold the ButtonClicked values exactly as the control sent them; nothing
	/// checks them.
	/// </summary>
	public class _DSpreadEvents_ButtonClickedEvent
	{
		public int col;
		public int row;
		/// <summary>
		/// Kept as the short the control sent; the wrapper gives it no meaning of its own.
		/// </summary>
		public short buttonDown;

		public _DSpreadEvents_ButtonClickedEvent(int col, int row, short buttonDown)
		{
			this.col = col;
			this.row = row;
			this.buttonDown = buttonDown;
		}
	}

	/// <summary>
	/// Column and row of a Change, copied unchanged from the sink's parameters.
	/// </summary>
	public class _DSpreadEvents_ChangeEvent
	{
		public int col;
		public int row;

		public _DSpreadEvents_ChangeEvent(int col, int row)
		{
			this.col = col;
			this.row = row;
		}
	}

	/// <summary>
	/// Column and row of a click, filled by the sink's Click method.
	/// </summary>
	public class _DSpreadEvents_ClickEvent
	{
		public int col;
		public int row;

		public _DSpreadEvents_ClickEvent(int col, int row)
		{
			this.col = col;
			this.row = row;
		}
	}

	/// <summary>
	/// Handler type for ButtonClicked; the sender is the wrapper, as passed by the sink.
	/// </summary>
	public delegate void _DSpreadEvents_ButtonClickedEventHandler(object sender, _DSpreadEvents_ButtonClickedEvent e);
	/// <summary>
	/// Handler type for Change, with the same sender rule as ButtonClicked.
	/// </summary>
	public delegate void _DSpreadEvents_ChangeEventHandler(object sender, _DSpreadEvents_ChangeEvent e);
	/// <summary>
	/// Handler type for the wrapper's ClickEvent.
	/// </summary>
	public delegate void _DSpreadEvents_ClickEventHandler(object sender, _DSpreadEvents_ClickEvent e);

	// The events no user handles: the sink above does not take them, so their arguments carry
	// nothing here.
	public class _DSpreadEvents_AfterUserSortEvent { }
	public delegate void _DSpreadEvents_AfterUserSortEventHandler(object sender, _DSpreadEvents_AfterUserSortEvent e);
	public class _DSpreadEvents_BeforeUserSortEvent { }
	public delegate void _DSpreadEvents_BeforeUserSortEventHandler(object sender, _DSpreadEvents_BeforeUserSortEvent e);
	public class _DSpreadEvents_ComboCloseUpEvent { }
	public delegate void _DSpreadEvents_ComboCloseUpEventHandler(object sender, _DSpreadEvents_ComboCloseUpEvent e);
	public class _DSpreadEvents_ComboDropDownEvent { }
	public delegate void _DSpreadEvents_ComboDropDownEventHandler(object sender, _DSpreadEvents_ComboDropDownEvent e);
	public class _DSpreadEvents_ComboSelChangeEvent { }
	public delegate void _DSpreadEvents_ComboSelChangeEventHandler(object sender, _DSpreadEvents_ComboSelChangeEvent e);
	public class _DSpreadEvents_DataFillEvent { }
	public delegate void _DSpreadEvents_DataFillEventHandler(object sender, _DSpreadEvents_DataFillEvent e);
	public class _DSpreadEvents_DblClickEvent { }
	public delegate void _DSpreadEvents_DblClickEventHandler(object sender, _DSpreadEvents_DblClickEvent e);
	public class _DSpreadEvents_DragDropBlockEvent { }
	public delegate void _DSpreadEvents_DragDropBlockEventHandler(object sender, _DSpreadEvents_DragDropBlockEvent e);
	public class _DSpreadEvents_DrawItemEvent { }
	public delegate void _DSpreadEvents_DrawItemEventHandler(object sender, _DSpreadEvents_DrawItemEvent e);
	public class _DSpreadEvents_EditChangeEvent { }
	public delegate void _DSpreadEvents_EditChangeEventHandler(object sender, _DSpreadEvents_EditChangeEvent e);
	public class _DSpreadEvents_EditErrorEvent { }
	public delegate void _DSpreadEvents_EditErrorEventHandler(object sender, _DSpreadEvents_EditErrorEvent e);
	public class _DSpreadEvents_EditModeEvent { }
	public delegate void _DSpreadEvents_EditModeEventHandler(object sender, _DSpreadEvents_EditModeEvent e);
	public class _DSpreadEvents_EnterRowEvent { }
	public delegate void _DSpreadEvents_EnterRowEventHandler(object sender, _DSpreadEvents_EnterRowEvent e);
	public class _DSpreadEvents_KeyDownEvent { }
	public delegate void _DSpreadEvents_KeyDownEventHandler(object sender, _DSpreadEvents_KeyDownEvent e);
	public class _DSpreadEvents_KeyPressEvent { }
	public delegate void _DSpreadEvents_KeyPressEventHandler(object sender, _DSpreadEvents_KeyPressEvent e);
	public class _DSpreadEvents_KeyUpEvent { }
	public delegate void _DSpreadEvents_KeyUpEventHandler(object sender, _DSpreadEvents_KeyUpEvent e);
	public class _DSpreadEvents_LeaveCellEvent { }
	public delegate void _DSpreadEvents_LeaveCellEventHandler(object sender, _DSpreadEvents_LeaveCellEvent e);
	public class _DSpreadEvents_LeaveRowEvent { }
	public delegate void _DSpreadEvents_LeaveRowEventHandler(object sender, _DSpreadEvents_LeaveRowEvent e);
	public class _DSpreadEvents_MouseDownEvent { }
	public delegate void _DSpreadEvents_MouseDownEventHandler(object sender, _DSpreadEvents_MouseDownEvent e);
	public class _DSpreadEvents_MouseMoveEvent { }
	public delegate void _DSpreadEvents_MouseMoveEventHandler(object sender, _DSpreadEvents_MouseMoveEvent e);
	public class _DSpreadEvents_MouseUpEvent { }
	public delegate void _DSpreadEvents_MouseUpEventHandler(object sender, _DSpreadEvents_MouseUpEvent e);
	public class _DSpreadEvents_OLECompleteDragEvent { }
	public delegate void _DSpreadEvents_OLECompleteDragEventHandler(object sender, _DSpreadEvents_OLECompleteDragEvent e);
	public class _DSpreadEvents_OLEDragDropEvent { }
	public delegate void _DSpreadEvents_OLEDragDropEventHandler(object sender, _DSpreadEvents_OLEDragDropEvent e);
	public class _DSpreadEvents_OLEDragOverEvent { }
	public delegate void _DSpreadEvents_OLEDragOverEventHandler(object sender, _DSpreadEvents_OLEDragOverEvent e);
	public class _DSpreadEvents_OLEGiveFeedbackEvent { }
	public delegate void _DSpreadEvents_OLEGiveFeedbackEventHandler(object sender, _DSpreadEvents_OLEGiveFeedbackEvent e);
	public class _DSpreadEvents_OLESetDataEvent { }
	public delegate void _DSpreadEvents_OLESetDataEventHandler(object sender, _DSpreadEvents_OLESetDataEvent e);
	public class _DSpreadEvents_OLEStartDragEvent { }
	public delegate void _DSpreadEvents_OLEStartDragEventHandler(object sender, _DSpreadEvents_OLEStartDragEvent e);
	public class _DSpreadEvents_PrintAbortEvent { }
	public delegate void _DSpreadEvents_PrintAbortEventHandler(object sender, _DSpreadEvents_PrintAbortEvent e);
	public class _DSpreadEvents_PrintMsgBoxEvent { }
	public delegate void _DSpreadEvents_PrintMsgBoxEventHandler(object sender, _DSpreadEvents_PrintMsgBoxEvent e);
	public class _DSpreadEvents_QueryAdvanceEvent { }
	public delegate void _DSpreadEvents_QueryAdvanceEventHandler(object sender, _DSpreadEvents_QueryAdvanceEvent e);
	public class _DSpreadEvents_QueryDataEvent { }
	public delegate void _DSpreadEvents_QueryDataEventHandler(object sender, _DSpreadEvents_QueryDataEvent e);
	public class _DSpreadEvents_RightClickEvent { }
	public delegate void _DSpreadEvents_RightClickEventHandler(object sender, _DSpreadEvents_RightClickEvent e);
	public class _DSpreadEvents_RowHeightChangeEvent { }
	public delegate void _DSpreadEvents_RowHeightChangeEventHandler(object sender, _DSpreadEvents_RowHeightChangeEvent e);
	public class _DSpreadEvents_ScriptCustomFunctionEvent { }
	public delegate void _DSpreadEvents_ScriptCustomFunctionEventHandler(object sender, _DSpreadEvents_ScriptCustomFunctionEvent e);
	public class _DSpreadEvents_ScriptDataFillEvent { }
	public delegate void _DSpreadEvents_ScriptDataFillEventHandler(object sender, _DSpreadEvents_ScriptDataFillEvent e);
	public class _DSpreadEvents_ScriptDragDropBlockEvent { }
	public delegate void _DSpreadEvents_ScriptDragDropBlockEventHandler(object sender, _DSpreadEvents_ScriptDragDropBlockEvent e);
	public class _DSpreadEvents_ScriptLeaveCellEvent { }
	public delegate void _DSpreadEvents_ScriptLeaveCellEventHandler(object sender, _DSpreadEvents_ScriptLeaveCellEvent e);
	public class _DSpreadEvents_ScriptLeaveRowEvent { }
	public delegate void _DSpreadEvents_ScriptLeaveRowEventHandler(object sender, _DSpreadEvents_ScriptLeaveRowEvent e);
	public class _DSpreadEvents_ScriptOLECompleteDragEvent { }
	public delegate void _DSpreadEvents_ScriptOLECompleteDragEventHandler(object sender, _DSpreadEvents_ScriptOLECompleteDragEvent e);
	public class _DSpreadEvents_ScriptOLEDragDropEvent { }
	public delegate void _DSpreadEvents_ScriptOLEDragDropEventHandler(object sender, _DSpreadEvents_ScriptOLEDragDropEvent e);
	public class _DSpreadEvents_ScriptOLEDragOverEvent { }
	public delegate void _DSpreadEvents_ScriptOLEDragOverEventHandler(object sender, _DSpreadEvents_ScriptOLEDragOverEvent e);
	public class _DSpreadEvents_ScriptOLEGiveFeedbackEvent { }
	public delegate void _DSpreadEvents_ScriptOLEGiveFeedbackEventHandler(object sender, _DSpreadEvents_ScriptOLEGiveFeedbackEvent e);
	public class _DSpreadEvents_ScriptPrintAbortEvent { }
	public delegate void _DSpreadEvents_ScriptPrintAbortEventHandler(object sender, _DSpreadEvents_ScriptPrintAbortEvent e);
	public class _DSpreadEvents_ScriptPrintMsgBoxEvent { }
	public delegate void _DSpreadEvents_ScriptPrintMsgBoxEventHandler(object sender, _DSpreadEvents_ScriptPrintMsgBoxEvent e);
	public class _DSpreadEvents_ScriptQueryAdvanceEvent { }
	public delegate void _DSpreadEvents_ScriptQueryAdvanceEventHandler(object sender, _DSpreadEvents_ScriptQueryAdvanceEvent e);
	public class _DSpreadEvents_ScriptQueryDataEvent { }
	public delegate void _DSpreadEvents_ScriptQueryDataEventHandler(object sender, _DSpreadEvents_ScriptQueryDataEvent e);
	public class _DSpreadEvents_ScriptTextTipFetchEvent { }
	public delegate void _DSpreadEvents_ScriptTextTipFetchEventHandler(object sender, _DSpreadEvents_ScriptTextTipFetchEvent e);
	public class _DSpreadEvents_SelChangeEvent { }
	public delegate void _DSpreadEvents_SelChangeEventHandler(object sender, _DSpreadEvents_SelChangeEvent e);
	public class _DSpreadEvents_TextTipFetchEvent { }
	public delegate void _DSpreadEvents_TextTipFetchEventHandler(object sender, _DSpreadEvents_TextTipFetchEvent e);
	public class _DSpreadEvents_TopLeftChangeEvent { }
	public delegate void _DSpreadEvents_TopLeftChangeEventHandler(object sender, _DSpreadEvents_TopLeftChangeEvent e);
	public class _DSpreadEvents_UserFormulaEnteredEvent { }
	public delegate void _DSpreadEvents_UserFormulaEnteredEventHandler(object sender, _DSpreadEvents_UserFormulaEnteredEvent e);
	public class _DSpreadEvents_VirtualClearDataEvent { }
	public delegate void _DSpreadEvents_VirtualClearDataEventHandler(object sender, _DSpreadEvents_VirtualClearDataEvent e);
}
