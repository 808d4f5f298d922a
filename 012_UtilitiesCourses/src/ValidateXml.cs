/*
 * Validates an XML document against an XSD schema given as file paths, streams or strings, and
 * collects every message in a StringBuilder that ValidationErrors returns. The file and string
 * overloads open streams and pass them to Validate(Stream, Stream). That overload reads the
 * schema, then reads the whole document with schema validation on. ShowValidationErrors and the
 * catch blocks both append messages and clear isValid.
 */
using System;
using System.IO;
using System.Text;
using System.Xml;
using System.Xml.Schema;

namespace Utilities.Courses
{
    public class ValidateXml
    {
        /// <summary>
        /// Cleared by ShowValidationErrors or by any caught failure during a run.
        /// </summary>
        private bool isValid = true;
        /// <summary>
        /// Rebuilt by each Validate run, so it holds only the latest run's messages.
        /// </summary>
        private StringBuilder sb;

        public bool Validate(string xmlfile, string xsdfile)
        {
            bool isItValid = true;

            // A missing schema file is reported without opening the XML file; the XML file's
            // existence is not checked here.
            if (File.Exists(xsdfile))
            {
                using (var fs_xsd = File.OpenRead(xsdfile))
                {
                    using (var fs_xml = File.OpenRead(xmlfile))
                    {
                        isItValid = Validate(fs_xml, fs_xsd);
                    }
                }
            }
            else
            {
                sb = new StringBuilder(string.Format("Schema Error: {0} does not exist\n", xsdfile));
                isItValid = false;
            }

            return isItValid;
        }

        public bool Validate(Stream fs_xml, Stream fs_xsd)
        {
            // Resetting both here keeps a previous run's messages and result out of this one.
            sb = new StringBuilder();

            isValid = true;

            XmlSchema schema = null;
            try
            {
                // DTDs are prohibited and no resolver is set, so reading the schema does not load
                // external resources.
                var schemaSettings = new XmlReaderSettings { DtdProcessing = DtdProcessing.Prohibit, XmlResolver = null };
                schema = XmlSchema.Read(XmlReader.Create(fs_xsd, schemaSettings), new ValidationEventHandler(ShowValidationErrors));
            }
            catch (Exception e)
            {
                sb.AppendFormat("Schema Error: {0}\n", e.Message);
                isValid = false;
                return isValid;
            }

            XmlReaderSettings settings = new XmlReaderSettings();
            // With a handler attached, schema violations arrive as events rather than exceptions,
            // so reading continues and every violation is recorded.
            settings.ValidationEventHandler += new ValidationEventHandler(ShowValidationErrors);
            settings.ValidationType = ValidationType.Schema;

            try
            {
                settings.Schemas.Add(schema);
            }
            catch (Exception e)
            {
                sb.AppendFormat("Schema Error: {0}\n", e.Message);
                isValid = false;
                return isValid;
            }

            try
            {
                using (XmlReader r = XmlReader.Create(fs_xml, settings))
                {
                    try
                    {
                        // Reading to the end is what drives validation; the content itself is
                        // discarded.
                        while (r.Read())
                        { }
                    }
                    catch (XmlException xmlEx)
                    {
                        // Malformed XML stops the read with an XmlException, so only the first
                        // such error is recorded.
                        sb.AppendFormat("Validation Error: {0}\n", xmlEx.Message);
                        isValid = false;
                    }
                }
            }
            catch (Exception e)
            {
                sb.AppendFormat("Schema Error: {0}\n", e.Message);
                isValid = false;
            }

            return isValid;
        }

        public bool ValidateAsStrings(string xml, string xsd)
        {
            bool isValid = false;

            using (var fs_xsd = new MemoryStream(System.Text.Encoding.UTF8.GetBytes(xsd)))
            {
                using (var fs_xml = new MemoryStream(System.Text.Encoding.UTF8.GetBytes(xml)))
                {
                    isValid = this.Validate(fs_xml, fs_xsd);
                }
            }

            return isValid;
        }

        /// <summary>
        /// sb is created only by a Validate overload, so call this after one of them.
        /// </summary>
        public string ValidationErrors()
        {
            return sb.ToString();
        }

        // Display any warnings or errors.
        private void ShowValidationErrors(object sender, ValidationEventArgs args)
        {
            // Any event received, whatever its severity, marks the run invalid.
            sb.AppendFormat("Validation Error: {0} Line {1}, position {2}\n", args.Message, args.Exception.LineNumber, args.Exception.LinePosition);
            isValid = false;
        }
    }
}
