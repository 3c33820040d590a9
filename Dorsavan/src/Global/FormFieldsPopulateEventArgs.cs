/*
 * Carries a requested action (delete, edit or new) together with a list of attributes and a list
 * of values. All three are fixed at construction and exposed read-only.
 */
using System;
using System.Collections;

namespace Dorsavan.Global
{
	/// <summary>
	/// Summary description for FormFieldsPopulateEventArgs.
	/// </summary>
	public class FormFieldsPopulateEventArgs : EventArgs
	{
		public enum RequestType
		{
			Delete,
			Edit,
			New
		}

		private RequestType request;
		public RequestType Request
		{
			get
			{
				return request;
			}
		}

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
		/// Keeps the caller's list references, so later changes to those lists show through the
		/// properties.
		/// </summary>
		public FormFieldsPopulateEventArgs(RequestType pRequest, ArrayList psaObjectAttribute, ArrayList psaObjectValue)
		{
			request = pRequest;
			saObjectAttribute = psaObjectAttribute;
			saObjectValue = psaObjectValue;
		}
	}
}
