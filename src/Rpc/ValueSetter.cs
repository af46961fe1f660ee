/*
 * Pairs an object with a delegate that stores one value into it, either in a reflected field of an
 * object or in one slot of an array.
 */
using System;
using System.Reflection;
using System.Linq.Expressions;

namespace Com.DocuSign.DSA.Rpc
{
	internal class ValueSetter
	{
		SetValueDelegate m_Setter;
		object m_Object;

		internal ValueSetter(object o, SetValueDelegate setter)
		{
			m_Object = o;
			m_Setter = setter;
		}

		internal SetValueDelegate Setter
		{
			get { return m_Setter; }
		}

		public object Object
		{
			get { return m_Object; }
		}

		/// <summary>
		/// The closure captures o and fi, so each call writes the given value into that field of
		/// that same object.
		/// </summary>
		static internal SetValueDelegate CreateSetter(object o, FieldInfo fi) {
            return value =>
            {
                fi.SetValue(o, value); 
             };
        }

		/// <summary>
		/// An out-of-range index fails only when the delegate runs, not when it is created.
		/// </summary>
		static internal SetValueDelegate CreateSetter(object[] arr, int i)
		{
            return value =>
            {
                arr[i] = value; 
             };
		}
	}
}
