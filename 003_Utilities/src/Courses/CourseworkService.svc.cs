/*
 * Serves coursework specifications, media files, answer sheets and admin marking over a WCF web
 * service. It works out who the caller is from request headers, falling back to environment
 * variables. Most operations build a Coursework object from the cid in one of two ways:
 * CreateCourseworkInstance loads a DLL beside the coursework file, or NontextCoursework and
 * MultichoiceCoursework are constructed directly from the file path without its extension. The
 * AsAdmin variants first call IsAdmin with the caller's own id. Only when it passes do they switch
 * to the id from the query and, for specifications and answer sheets, include answers. Otherwise
 * they silently serve the caller's own view. Responses set content type and download headers on
 * WebOperationContext.Current, so these methods need a live web request.
 */
using System;
using System.Collections;
using System.IO;
using System.Net;
using System.Reflection;
using System.ServiceModel;
using System.ServiceModel.Activation;
using System.ServiceModel.Web;
using System.Text;
using Utilities.Courses;
using Utilities.Build;
using Utilities.WebServices.IO;

namespace Utilities.Courses
{
    [AspNetCompatibilityRequirements(RequirementsMode = AspNetCompatibilityRequirementsMode.Allowed)]
    public class CourseworkService : ICourseworkService
    {
        /// <summary>
        /// A new Guid is made for each service object and returned by ServiceID. Comparing values
        /// across calls shows whether one instance served them.
        /// </summary>
        private readonly Guid serviceID;

        public CourseworkService()
        {
            serviceID = Guid.NewGuid();
        }

        public string ServiceID()
        {
            return (serviceID.ToString());
        }
        public string Version()
        {
            return (BuildDate.DateVersion);
        }
        /// <summary>
        /// Returns the login name before any '@' in the remoteuser header. It is null when neither
        /// the header nor the environment variable is set.
        /// </summary>
        public string UserId()
        {
            return (GetUPI()); 
        }
        /// <summary>
        /// Returns the caller's own sheet without solutions. A cid that yields no coursework gives
        /// null rather than a file.
        /// </summary>
        public Stream FetchAnswerSheet(string cid)
        {
            uint uid = GetUID();
            return GetAnswers(false, cid, uid);
        }
       public Stream FetchAnswerSheetAsAdmin(string cid, uint id)
        {
            uint uid = GetUID();
            Coursework cw = CreateCourseworkInstance(cid);
            if (cw == null)
            {
                return (null);
            }

            bool withSolution = false;
            uint recordUID = uid;
            // For a non-admin the id argument is ignored, so the caller gets their own record
            // without solutions.
            if (cw != null && cw.IsAdmin(uid))
            {
                withSolution = true;
                recordUID = id;
            }

            return GetAnswers(withSolution, cid, recordUID);
        }
        /// <summary>
        /// ChangeExtension with null strips the extension from the coursework path, and the object
        /// is built from that base path instead of being loaded through CreateCourseworkInstance.
        /// </summary>
        public Stream FetchNontextCourseworkAnswerSheet(string cid)
        {
            uint uid = GetUID();
            Coursework cw = (new NontextCoursework(Path.ChangeExtension(
              FileInputHelper.GetFileWithFullPath(cid, cid), null)));
            return GetAnswers(false, cid, uid, cw);
        }

        public Stream FetchMultichoiceAnswerSheet(string cid)
        {
            uint uid = GetUID();
            Coursework cw = (new MultichoiceCoursework(Path.ChangeExtension(
                FileInputHelper.GetFileWithFullPath(cid, cid), null)));
            return GetAnswers(false, cid, uid, cw);
        }
       /// <summary>
       /// Follows the same admin rule as FetchAnswerSheetAsAdmin, but for the non-text coursework
       /// type built from the base path.
       /// </summary>
       public Stream FetchNontextCourseworkAnswerSheetAsAdmin(string cid, uint id)
        {
            uint uid = GetUID();
            Coursework cw = (new NontextCoursework(Path.ChangeExtension(
                FileInputHelper.GetFileWithFullPath(cid, cid), null)));
            bool withSolution = false;
            uint recordUID = uid;
            if (cw != null && cw.IsAdmin(uid))
            {
                withSolution = true;
                recordUID = id;
            }

            return GetAnswers(withSolution, cid, recordUID, cw);
        }
        public Stream FetchMultichoiceAnswerSheetAsAdmin(string cid, uint id)
        {
            uint uid = GetUID();
            Coursework cw = (new MultichoiceCoursework(Path.ChangeExtension(
                FileInputHelper.GetFileWithFullPath(cid, cid), null)));
            bool withSolution = false;
            uint recordUID = uid;
            if (cw != null && cw.IsAdmin(uid))
            {
                withSolution = true;
                recordUID = id;
            }

            return GetAnswers(withSolution, cid, recordUID, cw);
        }
        /// <summary>
        /// Marks a submitted solution for the student record id. The solution is the raw POST body,
        /// and only admins get a mark.
        /// </summary>
        public string GetMarks(string cid, uint id, string solution)
        {
            // This message is returned unless marking completes, including when any step below
            // throws.
            string result = "(Something went wrong. Please check your inputs.)";
            try
            {
                uint uid = GetUID();
                Coursework cw = CreateCourseworkInstance(cid);
                uint recordUID = uid;
                if (cw != null && cw.IsAdmin(uid))
                {
                    bool IsAdmin = true;
                    recordUID = id;
                    double mark;
                    // The numeric mark is discarded; the caller receives only the text that
                    // MarkingResult produces.
                    result = cw.MarkingResult(IsAdmin, recordUID, solution, out mark);
                }
                else
                {
                    result = "Sorry. You need to be an admin to do this.";
                }
            }
            catch (Exception)
            {

            }
            // Any exception, such as a non-numeric UOAid header in GetUID, leaves the generic
            // message in result.
            return (result);
        }
        /// <summary>
        /// Returns null when the cid is empty or its coursework cannot be created, so no download
        /// headers are set.
        /// </summary>
        private Stream GetAnswers(bool withAnswers, string cid, uint uid)
        {
            Coursework cw = CreateCourseworkInstance(cid);
            if (cw == null)
            {
                return (null);
            }

            return GetAnswers(withAnswers, cid, uid, cw);
        }
        /// <summary>
        /// Sends the answers as a plain-text download. If cw is null, an empty HTML page is sent
        /// instead of answers.
        /// </summary>
        private Stream GetAnswers(bool withAnswers, string cid, uint uid, Coursework cw)
        {
            string contentType = "text/plain";
            GetUPI();
            string answers = "<html><head><title></title></head><body/></html>";
            string filename = cid;
            if (cw != null)
            {
                answers = cw.Answers(withAnswers, uid);
            }
            byte[] bytes = Encoding.UTF8.GetBytes(answers);

            WebOperationContext.Current.OutgoingResponse.ContentType = contentType;
            // With cid "cw1" and uid 42 the header reads "attachment; filename=cw1-42.txt". A uid
            // of 0 appears as "-0".
            string disposition = String.Format("attachment; filename={0}-{1}.txt", filename, uid.ToString());
            WebOperationContext.Current.OutgoingResponse.Headers.Add("Content-Disposition", disposition);
            // The whole sheet is encoded up front, and the MemoryStream over those bytes becomes
            // the response body.
            return new MemoryStream(bytes);
        }

        /// <summary>
        /// Unlike the admin variant, an unknown cid yields an empty HTML page here rather than
        /// null.
        /// </summary>
        public Stream FetchCoursework(string cid)
        {
            bool withAnswers = false;
            uint uid = GetUID();
            return GetSpecification(withAnswers, cid, uid);
        }
        public Stream FetchCourseworkAsAdmin(string cid, uint id)
        {
            uint uid = GetUID();
            bool withAnswers = false;
            uint uidActual = uid;
            Coursework cw = CreateCourseworkInstance(cid);
            if (cw == null)
            {
                return (null);
            }

            // A non-admin gets the plain specification for their own id; the id argument is not
            // used.
            if (cw.IsAdmin(uid))
            {
                withAnswers = true;
                uidActual = id;
            }


            return GetSpecification(withAnswers, cid, uidActual);
        }
        public Stream FetchTemplatedCoursework(string cid)
        {
            string contentType = "text/html";
            // The as-cast also gives null when the cid loads a coursework that is not templated,
            // so those requests return null too.
            TemplatedCoursework cw = CreateCourseworkInstance(cid) as TemplatedCoursework;
            if (cw == null)
            {
                return (null);
            }

            bool withAnswers = false;
            uint uid = GetUID();
            // The content type is set before ProcessTemplateHTML builds the stream, which is
            // returned as the body unchanged.
            WebOperationContext.Current.OutgoingResponse.ContentType = contentType;

            return cw.ProcessTemplateHTML(withAnswers, uid);
        }
        public Stream FetchTemplatedCourseworkAsAdmin(string cid, uint id)
        {
            string contentType = "text/html";
            uint uid = GetUID();
            bool withAnswers = false;
            uint uidActual = uid;
            TemplatedCoursework cw = CreateCourseworkInstance(cid) as TemplatedCoursework;
            if (cw == null)
            {
                return (null);
            }

            if (cw.IsAdmin(uid))
            {
                withAnswers = true;
                uidActual = id;
            }
            WebOperationContext.Current.OutgoingResponse.ContentType = contentType;
            return cw.ProcessTemplateHTML(withAnswers, uidActual);
        }
        public Stream FetchNontextCoursework(string cid, string type)
        {
            // Built with new, so cw is never null here and the null branch is not reached.
            Coursework cw = (new NontextCoursework(
                Path.ChangeExtension(FileInputHelper.GetFileWithFullPath(cid, cid), null)));
            if (cw != null)
            {
                string action = type;
                string upi = GetUPI();
                uint uid = GetUID();
                string contentType;
                // Media sets the content type and may rewrite action through ref. The final action
                // becomes the file extension of the download.
                Stream stream = cw.Media(uid, out contentType, ref action);
                WebOperationContext.Current.OutgoingResponse.ContentType = contentType;
                // With cid "cw1", uid 42 and action "pdf", the filename is "cw1-42.pdf".
                string disposition = String.Format("attachment; filename={0}-{1}.{2}", cid, uid.ToString(), action);
                WebOperationContext.Current.OutgoingResponse.Headers.Add("Content-Disposition", disposition);
                return stream;
            }
            return null;
        }

        public Stream FetchNontextCourseworkAsAdmin(string cid, string type, uint id)
        {
            Coursework cw = (new NontextCoursework(
                Path.ChangeExtension(FileInputHelper.GetFileWithFullPath(cid, cid), null)));
            if (cw != null)
            {
                string upi = GetUPI();
                uint uid = GetUID();
                uint recordUID = uid;
                // Admin rights only change whose media is fetched; there is no answers flag for
                // media.
                if (cw.IsAdmin(uid))
                {
                    recordUID = id;
                }
                string action = type;
                string contentType;
                Stream stream = cw.Media(recordUID, out contentType, ref action);
                WebOperationContext.Current.OutgoingResponse.ContentType = contentType;
                string disposition = String.Format("attachment; filename={0}-{1}.{2}",
                  cid, recordUID, action);
                WebOperationContext.Current.OutgoingResponse.Headers.Add("Content-Disposition", disposition);
                return stream;
            }
            return null;
        }
        public Stream FetchMultiChoiceCoursework(string cid)
        {
            bool withAnswers = false;
            uint uid = GetUID();
            return GetMCQSpecification(withAnswers, cid, uid);
        }
        public Stream FetchMultiChoiceCourseworkAsAdmin(string cid, uint id)
        {
            uint uid = GetUID();
            bool withAnswers = false;
            uint uidActual = uid;
            // Mirrors GetMCQSpecification but decides the answers flag and target id first, then
            // passes the object to the shared overload.
            MultichoiceCoursework cw = new MultichoiceCoursework(Path.ChangeExtension(
                FileInputHelper.GetFileWithFullPath(cid, cid), null));
            if (cw == null)
            {
                return (null);
            }
            if (cw.IsAdmin(uid))
            {
                withAnswers = true;
                uidActual = id;
            }
            return GetSpecification(withAnswers, uidActual, cw);
        }

        /// <summary>
        /// Same download flow as FetchNontextCoursework, but the coursework comes from the DLL
        /// lookup, so an unknown cid returns null.
        /// </summary>
        public Stream FetchMediaCoursework(string cid, string type)
        {
            Coursework cw = CreateCourseworkInstance(cid);

            if (cw != null)
            {
                string action = type;
                string upi = GetUPI();
                uint uid = GetUID();
                string contentType;
                Stream stream = cw.Media(uid, out contentType, ref action);
                WebOperationContext.Current.OutgoingResponse.ContentType = contentType;
                string disposition = String.Format("attachment; filename={0}-{1}.{2}", cid, uid.ToString(), action);
                WebOperationContext.Current.OutgoingResponse.Headers.Add("Content-Disposition", disposition);
                return stream;
            }
            return null;
        }

        public Stream FetchMediaCourseworkAsAdmin(string cid, string type, uint id)
        {
            Coursework cw = CreateCourseworkInstance(cid);
            if (cw != null)
            {
                string upi = GetUPI();
                uint uid = GetUID();
                uint recordUID = uid;
                if (cw.IsAdmin(uid))
                {
                    recordUID = id;
                }
                string action = type;
                string contentType;
                Stream stream = cw.Media(recordUID, out contentType, ref action);
                WebOperationContext.Current.OutgoingResponse.ContentType = contentType;
                string disposition = String.Format("attachment; filename={0}-{1}.{2}",
                  cid, recordUID, action);
                WebOperationContext.Current.OutgoingResponse.Headers.Add("Content-Disposition", disposition);
                return stream;
            }
            return null;
        }
        private static Stream GetSpecification(bool withAnswers, string cid, uint uid)
        {
            Coursework cw = CreateCourseworkInstance(cid);
            return (GetSpecification(withAnswers, uid, cw));
        }
        /// <summary>
        /// Multiple-choice specifications skip the DLL lookup and use the base path like the other
        /// multichoice operations.
        /// </summary>
        private static Stream GetMCQSpecification(bool withAnswers, string cid, uint uid)
        {
            Coursework cw = (new MultichoiceCoursework(Path.ChangeExtension(
                FileInputHelper.GetFileWithFullPath(cid, cid), null)));
            return (GetSpecification(withAnswers, uid, cw));
        }
        private static Stream GetSpecification(bool withAnswers, uint uid, Coursework cw)
        {
            string contentType = "text/html";
            // A null coursework produces an empty HTML page rather than an error or a null stream.
            string spec = (cw == null) ? "<html><head><title></title></head><body/></html>" : cw.Specification(withAnswers, uid);
            byte[] bytes = Encoding.UTF8.GetBytes(spec);

            WebOperationContext.Current.OutgoingResponse.ContentType = contentType;
            return new MemoryStream(bytes);
        }
        /// <summary>
        /// Diagnostic page listing the environment variables, the request headers and the directory
        /// the service assembly runs from.
        /// </summary>
        public Stream Test()
        {
            string contentType = "text/html";
            string env = GetEnvironment();
            byte[] bytes = Encoding.UTF8.GetBytes(env);

            WebOperationContext.Current.OutgoingResponse.ContentType = contentType;
            return new MemoryStream(bytes);
        }
        private string GetEnvironment()
        {
            var html = new StringBuilder();
            html.AppendLine("<html><h1>Environment Test</h1><pre>");
            var variables = Environment.GetEnvironmentVariables();
            html.AppendLine(String.Format("environmentVariables.Count = {0}", variables.Count));
            foreach (DictionaryEntry ev in variables)
            {
                string key = ev.Key.ToString();
                // The cast assumes every environment value is a string. Keys and values are
                // HTML-encoded so they cannot break the pre block.
                html.AppendFormat("{0}={1}", WebUtility.HtmlEncode(key), WebUtility.HtmlEncode((string)ev.Value));
                html.AppendLine();
            }
            html.AppendLine("</pre>");

            html.AppendLine("<pre>");
            IncomingWebRequestContext headers = WebOperationContext.Current.IncomingRequest;
            foreach (string h in headers.Headers.AllKeys)
            {
                html.AppendFormat("Header {0}, value {1}", WebUtility.HtmlEncode(h), WebUtility.HtmlEncode(headers.Headers.Get(h)));
                html.AppendLine();
            }
            html.AppendLine("</pre>");

            html.AppendLine("<pre>");
            // Uses GetExecutingAssembly, which is this service's DLL, and shows its folder.
            string appPath = Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location);
            html.AppendFormat("{0} = {1}", "appPath", appPath);
            html.AppendLine();
            html.AppendLine("</pre>");

            html.AppendLine("<pre>");
            html.AppendLine();
            html.AppendLine("</pre>");
            html.AppendLine("</html>");
            return (html.ToString());
        }

        /// <summary>
        /// Creates the coursework class from the Build specific class by CID.
        /// </summary>
        private static Coursework CreateCourseworkInstance(string cid)
        {
            // An empty or null cid skips the file system and yields null, which callers turn into
            // a null response or an empty page.
            Coursework cw = null;
            if (!String.IsNullOrEmpty(cid))
            {
                string filepath = FileInputHelper.GetFileWithFullPath(cid, cid);
                // Only the extension is swapped. For example, a path ending "cw1.xyz" becomes
                // "cw1.DLL", and a path with no extension gets ".DLL" appended.
                cw = Coursework.CreateCourseworkInstance(Path.ChangeExtension(filepath, "DLL"));
            }
            return (cw);
        }

        /// <summary>
        /// The UOAid request header takes priority over the UOAid environment variable. When both
        /// are absent the result is 0.
        /// </summary>
        private uint GetUID()
        {
            uint uid = 0;
            string id = WebOperationContext.Current.IncomingRequest
                .Headers["UOAid"];
            if (string.IsNullOrEmpty(id))
            {
                id = Environment.GetEnvironmentVariable("UOAid");
            }
            if (!string.IsNullOrEmpty(id))
            {
                // uint.Parse throws on non-numeric text or values such as "-1"; only GetMarks
                // catches that.
                uid = uint.Parse(id);
            }
            return (uid);
        }
        /// <summary>
        /// Reads the remoteuser header, falling back to the environment variable. It may return
        /// null or whitespace.
        /// </summary>
        private string GetEduRoamId()
        {
            string eduroam = null;
            eduroam = WebOperationContext.Current.IncomingRequest.
                Headers["remoteuser"];
            if (string.IsNullOrEmpty(eduroam))
            {
                eduroam = Environment.GetEnvironmentVariable("remoteuser");
            }
            return (eduroam);
        }
        private string GetUPI()
        {
            string upi = null;
            string eduroam = GetEduRoamId();
            if (!string.IsNullOrWhiteSpace(eduroam))
            {
                // Keeps the text before the first '@', so "u123@realm" gives "u123" and a name
                // without '@' is returned whole.
                string[] au = eduroam.Split('@');
                if (au.Length > 0)
                {
                    upi = au[0];
                }
            }
            return (upi);
        }

    }
}
