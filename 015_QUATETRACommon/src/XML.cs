using System;
using System.Security;

namespace QUATETRA.Common
{
	/// <summary>
	/// Builds XML element text by hand: an element holding an escaped value, or the open and close
	/// tags of an element holding others.
	/// </summary>
	public class XML
	{
		/// <summary>
		/// Returns &lt;name&gt;value&lt;/name&gt;, with the value's markup characters escaped.
		/// </summary>
		public static string XMLString(string strName, string strValue)
		{
			return XMLOpen(strName) + SecurityElement.Escape(strValue) + XMLClose(strName);
		}

		/// <summary> Returns the opening tag &lt;name&gt;. </summary>
		public static string XMLOpen(string strName)
		{
			return "<" + strName + ">";
		}

		/// <summary> Returns the closing tag &lt;/name&gt;. </summary>
		public static string XMLClose(string strName)
		{
			return "</" + strName + ">";
		}
	}
}
