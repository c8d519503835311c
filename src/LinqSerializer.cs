/*
 * Turns a sequence of T into one XML string and back with DataContractSerializer; ToEnumerable
 * expects the wrapped form, a root element holding one serialized item per child element.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Runtime.Serialization;
using System.Text;
using System.Xml;

namespace TELTATRO.LinqKit
{
	public class LinqSerializer<T> 
	{
		private string mRoot;

		public LinqSerializer(string root)
		{
			mRoot = root;
		}

		public LinqSerializer()
		{
			// The default root is the type name plus s, so T = Order gives Orders.
			mRoot = typeof(T).Name + "s";
		}

		public string ToXmlString(IEnumerable graph)
		{
			DataContractSerializer xs = new DataContractSerializer(typeof(T));
			StringBuilder sb = new StringBuilder();

			using(XmlWriter w = XmlWriter.Create(sb))
			{
				w.WriteStartElement(mRoot);
				foreach(object entity in graph)
				{
					xs.WriteObject(w, entity);
				}
				w.WriteFullEndElement();
				// Closing flushes the writer, so the builder holds the full text before it is
				// read.
				w.Close();

				return sb.ToString();
			}
		}

		public string ToXmlString(Object graph)
		{
			DataContractSerializer xs = new DataContractSerializer(typeof(T));
			StringBuilder sb = new StringBuilder();

			using(XmlWriter w = XmlWriter.Create(sb))
			{
				xs.WriteObject(w, graph);
				w.Close();

				return sb.ToString();
			}
		}

		public IEnumerable<T> ToEnumerable(string x)
		{
			DataContractSerializer xs = new DataContractSerializer(typeof(T));

			using(StringReader r = new StringReader(x))
			{
				List<T> list = new List<T>();

				using(XmlReader d = XmlReader.Create(r))
				{
					// Skips the wrapper element whatever its name, then reads items while the next
					// element starts a T.
					d.ReadStartElement();
					while(xs.IsStartObject(d))
					{
						list.Add((T)xs.ReadObject(d));
					}
					d.ReadEndElement();
				}

				return list;
			}
		}
	}
}
