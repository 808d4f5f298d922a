/*
 * Fills the plugin's .Template.html, read as XML, with per-student content. Elements whose class
 * is exactly "cws_code_q" have their text replaced by the result of evaluating it. "cws_code_a"
 * elements are filled the same way when answers are wanted and emptied otherwise. A code is either
 * a "$" keyword or the name of a public method on the runtime type that takes the uid. A footer
 * paragraph is appended to the body and the document is written with an HTML doctype.
 */
using System;
using System.IO;
using System.Reflection;
using System.Web;
using System.Xml;

namespace Utilities.Courses
{
	public class TemplatedCoursework : Coursework
	{
		private const string CS_Code_q = "cws_code_q";
		private const string CS_Code_a = "cws_code_a";

		public Stream ProcessTemplateHTML(bool withAnswers, uint uid)
		{
			string template = String.Format("{0}.Template.html", this.PluginFileBaseName);

			XmlDocument xd = new XmlDocument();
			// The template must be well-formed XML, or Load throws.
			xd.Load(template);

			// remove DOCTYPE
			var docType = xd.DocumentType;
			if(docType != null)
			{
				xd.RemoveChild(docType);
			}
			var docEl = xd.DocumentElement;

			// find nodes with class="cws_code_q"
			var qNodes = docEl.SelectNodes(String.Format("//*[@class='{0}']", CS_Code_q));
			foreach (XmlElement qNode in qNodes)
			{
				string code = System.Web.HttpUtility.HtmlDecode(qNode.InnerText.Trim());
				string xmlCode = this.GetExecResult(uid, code);
				// InnerXml needs a well-formed fragment; a result containing stray "<" or "&"
				// throws.
				qNode.InnerXml = xmlCode;
			}

			// find nodes with class="cws_code_a"
			var aNodes = docEl.SelectNodes(String.Format("//*[@class='{0}']", CS_Code_a));
			foreach (XmlElement aNode in aNodes)
			{
				if (withAnswers)
				{
					string code = System.Web.HttpUtility.HtmlDecode(aNode.InnerText.Trim());
					string xmlCode = this.GetExecResult(uid, code);
					aNode.InnerXml = xmlCode;
				}
				else
				{
					aNode.InnerText = String.Empty;
				}
			}

			// Only a body element without a namespace is matched.
			var body = docEl.SelectSingleNode("//body");
			if (body != null)
			{
				var footer = xd.CreateElement("p");
				footer.InnerXml = "Powered by <a href='http://assessments.example/'>Dividni</a>.";
				body.AppendChild(footer);
			}

			var settings = new XmlWriterSettings
			{
				OmitXmlDeclaration = true,
				Indent = true,
				IndentChars = "   "
			};
			var ms = new MemoryStream();
			using (XmlWriter xw = XmlWriter.Create(ms, settings))
			{
				xw.WriteDocType("html", null, null, null);
				xd.Save(xw);
			}

			ms.Flush();
			ms.Seek(0, SeekOrigin.Begin);

			return ms;
		}

		public override string Specification(bool withAnswers, uint uid)
		{
			string html = Coursework.EmptyDocument;
			using (StreamReader reader = new StreamReader(this.ProcessTemplateHTML(withAnswers, uid)))
			{
				html = reader.ReadToEnd();
			}

			return html;
		}

		string GetExecResult(uint uid, string code)
		{
			code = code.Trim();

			string result = "UNDEFINED";

			if (code.StartsWith("$"))
			{
				switch (code.Substring(1))
				{
					case "ID":
					{
						result = uid.ToString();
						break;
					}
					case "ID_OBFUSCATED":
					{
						var c = (uid * 2).ToString().ToCharArray();
						Array.Reverse(c);
						result = new string(c);

						break;
					}
				}
			}
			else
			{
				try
				{
					// GetMethod finds a public method by name, which must take one uint and return
					// a string. A missing method or a failed call throws, and the exception
					// message becomes the inserted text.
					result = (string)this.GetType().GetMethod(code).Invoke(this, new object[] { uid });
				}
				catch (Exception ex)
				{
					result = ex.Message;
				}
			}

			return result;
		}
	}
}
