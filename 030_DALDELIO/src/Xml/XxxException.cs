/*
 * Exception whose message is given directly or built with string.Format; e.g. ("bad {0}", 3) gives
 * "bad 3".
 */
using System;
using System.Xml;
using System.Xml.XPath;
using System.Xml.Serialization;
using System.Xml.Schema;
using System.Runtime.Serialization.Formatters;
using System.Runtime.Serialization.Formatters.Binary;

namespace DALDELIO.Xml
{
	public class XxxException : Exception
	{
		public XxxException() {}
		public XxxException(string msg) : base(msg) { }
		public XxxException(string format, params object[] args) : base(string.Format(format, args)) { }
	}
}
