// Stands in for stdole.dll, the interop assembly of the OLE Automation type library (stdole2.tlb).
// The AxFPSpread wrapper imports its namespace; it calls none of its members.
using System.Runtime.InteropServices;

namespace stdole
{
	/// <summary>
	/// The OLE font, the type ActiveX wrappers give a control's font as.
	/// </summary>
	[ComImport, Guid("BEF6E003-A874-101A-8BBA-00AA00300CAB"), InterfaceType(ComInterfaceType.InterfaceIsIDispatch)]
	public interface IFontDisp
	{
	}
}
