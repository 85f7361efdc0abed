/*
 * Wraps an XmlDocument with URL resolution turned off, in order to parse XML from a string or a
 * site-relative file and to build a tree by appending elements. Nodes created without a parent are
 * appended to the document itself, so that form creates the root, while the other forms add
 * children under a given node. GetXmlNodeList reads the root's children, as
 * UserManager.GetPaperItems does.
 */
using System;
using System.Xml;
using System.IO;
using System.Web;

namespace Ixrivan.Exam.Application
{
	/// <summary>
	/// 得到一棵树型的的Xml。
	/// </summary>
	public class XmlDoc
	{
		//定义根节点
		private XmlDocument _xmlDoc;
		//定于子节点
		private XmlNode _curXmlNode;

		public XmlDoc()
		{
			_xmlDoc=new XmlDocument();
			// A null XmlResolver keeps external DTDs and entities from being fetched.
			_xmlDoc.XmlResolver=null;
		}

		public XmlDoc(string XmlString)
		{
			_xmlDoc=new XmlDocument();
			_xmlDoc.XmlResolver=null;
			_xmlDoc.LoadXml(XmlString);
		}

		public void LoadXml(string path)
		{
			// path is a virtual path mapped through the current request's Server.MapPath; the
			// reader is closed in finally even when parsing fails.
			XmlTextReader xmlReader=new XmlTextReader(HttpContext.Current.Server.MapPath(path));
			try
			{
				xmlReader.XmlResolver=null;
				xmlReader.MoveToContent(); 
				_xmlDoc.Load(xmlReader);
			}
			finally
			{
				xmlReader.Close();
			}
		}

		public XmlDocument GetXmlDocument()
		{
			return _xmlDoc;
		}

		public XmlNode CurrentXmlNode
		{
			get{return _curXmlNode;}
			set{_curXmlNode=value;}
		}

		/// <summary>
		/// Empty attribute names are skipped, and AttributeValue must be at least as long as
		/// Attribute. An XmlDocument accepts only one root element, so a second call throws.
		/// </summary>
		public XmlNode CreateXmlNode(string NodeName,string[] Attribute,string[] AttributeValue,string Content)
		{
			XmlElement objXmlElement;
			objXmlElement=_xmlDoc.CreateElement(NodeName);
			for(int i=0;i<Attribute.Length;i++)
			{
				if(Attribute[i]!="")
					objXmlElement.SetAttribute(Attribute[i],AttributeValue[i]);
			}
			objXmlElement.InnerText=Content;
			_xmlDoc.AppendChild(objXmlElement);
			return objXmlElement;
		}

		public XmlNode CreateXmlNode(XmlNode MainNode,string NodeName,string[] Attribute,string[] AttributeValue,string Content)
		{
			XmlElement objXmlElement;
			objXmlElement=_xmlDoc.CreateElement(NodeName);
			for(int i=0;i<Attribute.Length;i++)
			{
				if(Attribute[i]!="")
					objXmlElement.SetAttribute(Attribute[i],AttributeValue[i]);
			}
			objXmlElement.InnerText=Content;
			MainNode.AppendChild(objXmlElement);
			return objXmlElement;
		}

		public XmlNode CreateXmlNode(string NodeName,string Attribute,string AttributeValue,string Content)
		{
			XmlElement objXmlElement;
			objXmlElement=_xmlDoc.CreateElement(NodeName);
			if(Attribute!="")
				objXmlElement.SetAttribute(Attribute,AttributeValue);
			objXmlElement.InnerText=Content;
			_xmlDoc.AppendChild(objXmlElement);
			return objXmlElement;
		}

		public XmlNode CreateXmlNode(XmlNode MainNode,string NodeName,string Attribute,string AttributeValue,string Content)
		{
			XmlElement objXmlElement;
			objXmlElement=_xmlDoc.CreateElement(NodeName);
			if(Attribute!="")
				objXmlElement.SetAttribute(Attribute,AttributeValue);
			objXmlElement.InnerText=Content;
			MainNode.AppendChild(objXmlElement);
			return objXmlElement;
		}

		/// <summary>
		/// Needs a loaded or built document, since without a root DocumentElement is null.
		/// </summary>
		public  XmlNodeList GetXmlNodeList()
		{
			return _xmlDoc.DocumentElement.ChildNodes;
		}

		public  XmlNodeList GetXmlNodeList(XmlNode MainNode)
		{
			return MainNode.ChildNodes;
		}

		public string GetXmlOutString()
		{
			return _xmlDoc.OuterXml;
		}


		public void Save(string Path)
		{
			_xmlDoc.Save(HttpContext.Current.Server.MapPath(Path));
		}
	}
}
