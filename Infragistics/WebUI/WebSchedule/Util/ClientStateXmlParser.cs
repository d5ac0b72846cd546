/*
 * Copies values from an XML node into an object graph by reflection. For a one-dimensional array,
 * each child element with Index and Value attributes sets one element. For any other object, each
 * attribute names a property whose URL-decoded text is converted and assigned, and each child
 * element names a property whose current value is processed recursively. A property marked with
 * LinkedEventAttribute first passes its value to a control method, which can take over the
 * assignment.
 */
using System;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.ComponentModel;
using System.Xml;

namespace Infragistics.WebUI.WebSchedule.Util
{
	/// <summary>
	/// Names a public method on the control that receives the converted value before the property
	/// would be set.
	/// </summary>
	[AttributeUsage(AttributeTargets.Property, Inherited=false, AllowMultiple=true)]
	internal sealed class LinkedEventAttribute : Attribute
	{
		internal string eventName;
		internal LinkedEventAttribute(string eventName) 
		{
			this.eventName= eventName; 
		}
		internal string EventName { get { return eventName; } }

	}

	/// <summary>
	/// ClientStateXmlParser
	/// </summary>
	public class ClientStateXmlParser
	{
		public static void ProcessXmlData(System.Web.UI.WebControls.WebControl control, XmlNode node, object currentObj)
		{
			ProcessXmlData(control,  node, currentObj, false);
		}
		/// <summary>
		/// A null node or target ends processing; ignoreCase applies to every property-name lookup,
		/// including those made during recursion.
		/// </summary>
		public static void ProcessXmlData(System.Web.UI.WebControls.WebControl control, XmlNode node, object currentObj, bool ignoreCase)
		{
			if (node == null || currentObj == null)                
				return;                            
                                                
			object o = null;                            
			if (currentObj is Array) {                
				Array a = (Array)currentObj;                
				foreach (XmlNode child in node.ChildNodes) {                    
					if (child == null || child.Attributes == null || child.Attributes["Index"] == null || child.Attributes["Value"] == null)
						continue;
					int index;
					if (!int.TryParse(child.Attributes["Index"].Value, out index))
						continue;
					// Only one-dimensional arrays are filled. For example, Index="5" on a
					// three-element array is skipped, as is any Index that is not an integer.
					if (a.Rank != 1 || index < a.GetLowerBound(0) || index > a.GetUpperBound(0))
						continue;
                    o = HttpUtility.UrlDecode( child.Attributes["Value"].Value);
                    // The element type's converter turns the decoded text into an element value;
                    // if it cannot read strings, the decoded string itself is stored.
                    TypeConverter tConvert = TypeDescriptor.GetConverter(a.GetType().GetElementType());
                    if (tConvert != null && tConvert.CanConvertFrom(typeof(string)))
                    {
                        o = tConvert.ConvertFromString((string)o);
                    }
                                                                                                                                                             
					a.SetValue(o, index);                    
				}                                                
			}
			else {                
				foreach(XmlAttribute attribute in node.Attributes) {                    
					PropertyDescriptor descriptor = TypeDescriptor.GetProperties(currentObj).Find(attribute.Name, ignoreCase);
					if (descriptor != null) {
                        o = HttpUtility.UrlDecode( attribute.Value );
						TypeConverter converter  = descriptor.Converter;
						// Object-typed properties take the decoded string without conversion,
						// while other properties whose converter cannot read strings are skipped.
						if (converter.CanConvertFrom(typeof(string)) || descriptor.PropertyType == typeof(object)){                            
							if (descriptor.PropertyType != typeof(object))
							{
								o = converter.ConvertFromString((string)o);                            
							}
							LinkedEventAttribute attr = (LinkedEventAttribute) descriptor.Attributes[typeof(LinkedEventAttribute)];
							bool raised = false;
							if (attr != null) {
								// The method is found by name on the control's runtime type and
								// must return bool; true means it handled the value, so the
								// property is left unset.
								System.Reflection.MethodInfo method = control.GetType().GetMethod(attr.EventName);
								raised = (bool) method.Invoke(control, new Object[] {o});
							}
							if (!raised) {
								descriptor.SetValue(currentObj, o);
							}
						}
					}
				}                
				// Child elements recurse into the property's current value, so nested objects must
				// already exist; a null value stops that branch at the null check.
				foreach( XmlNode node2 in node.ChildNodes ) {                    
					PropertyDescriptor descriptor = TypeDescriptor.GetProperties(currentObj).Find(node2.Name, ignoreCase);
					if (descriptor != null) {
						object val = descriptor.GetValue(currentObj);
						ProcessXmlData(control, node2, val, ignoreCase);
					}
				}
			}
		}
	}
}
