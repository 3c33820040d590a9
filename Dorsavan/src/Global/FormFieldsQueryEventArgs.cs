/*
 * Carries a list of attributes and a list of values for a query event. Both are set once in the
 * constructor and exposed read-only.
 */
using System;
using System.Collections;

namespace Dorsavan.Global
{
	/// <summary>
	/// Summary description for FormFieldsQueryEventArgs.
	/// </summary>
	public class FormFieldsQueryEventArgs : EventArgs
	{
		private ArrayList saObjectAttribute;
		public ArrayList PropArrayListAttribute
		{
			get
			{
				return saObjectAttribute;
			}
		}

		private ArrayList saObjectValue;
		public ArrayList PropArrayListValue
		{
			get
			{
				return saObjectValue;
			}
		}


		/// <summary>
		/// Stores the caller's list references, so later changes to those lists are visible here.
		/// </summary>
		public FormFieldsQueryEventArgs(ArrayList psaObjectAttribute, ArrayList psaObjectValue)
		{
			saObjectAttribute = psaObjectAttribute;
			saObjectValue = psaObjectValue;
		}
	}
}
