/*
 * Declares the service's REST contract, mapping each short URI template to a method on
 * CourseworkService. Reads use GET, marking uses POST, and query values bind to parameters by
 * name.
 */
using System.IO;
using System.ServiceModel;
using System.ServiceModel.Web;

namespace Utilities.Courses
{
    /// <summary>
    /// Allowing sessions does not require them; whether a session exists depends on the binding
    /// configured for the endpoint.
    /// </summary>
    [ServiceContract(SessionMode = SessionMode.Allowed, Namespace = "http://www.site.org/Samples")]
    public interface ICourseworkService
    {
        [OperationContract]
        [WebGet(UriTemplate = "id")]
        string ServiceID();

        [OperationContract]
        [WebGet(UriTemplate = "version")]
        string Version();

        [OperationContract]
        [WebGet(UriTemplate = "user")]
        string UserId();

        [OperationContract]
        [WebGet(UriTemplate = "test")]
        Stream Test();

        /// <summary>
        /// "cw", "cwt", "cwb", "cwmcq" and "cwm" fetch ordinary, templated, non-text,
        /// multiple-choice and media coursework. Names ending in "a" add an id parameter for admin
        /// access.
        /// </summary>
        [OperationContract]
        [WebGet(UriTemplate = "cw?cid={cid}")]
        Stream FetchCoursework(string cid);

        [OperationContract]
        [WebGet(UriTemplate = "cwt?cid={cid}")]
        Stream FetchTemplatedCoursework(string cid);

        [OperationContract]
        [WebGet(UriTemplate = "cwb?cid={cid}&type={type}")]
        Stream FetchNontextCoursework(string cid, string type);

        [OperationContract]
        [WebGet(UriTemplate = "cwmcq?cid={cid}")]
        Stream FetchMultiChoiceCoursework(string cid);

        [OperationContract]
        [WebGet(UriTemplate = "cwm?cid={cid}&type={type}")]
        Stream FetchMediaCoursework(string cid, string type);

        /// <summary>
        /// The "as" family returns answer-sheet downloads. The "asb" and "asm" forms build the
        /// coursework from its base path instead of loading a DLL.
        /// </summary>
        [OperationContract]
        [WebGet(UriTemplate = "as?cid={cid}")]
        Stream FetchAnswerSheet(string cid);

        [OperationContract]
        [WebGet(UriTemplate = "asb?cid={cid}")]
        Stream FetchNontextCourseworkAnswerSheet(string cid);

        [OperationContract]
        [WebGet(UriTemplate = "asm?cid={cid}")]
        Stream FetchMultichoiceAnswerSheet(string cid);

        /// <summary>
        /// The id binds to a uint, so a non-numeric or negative value is rejected before the method
        /// runs.
        /// </summary>
        [OperationContract]
        [WebGet(UriTemplate = "asa?cid={cid}&id={id}")]
        Stream FetchAnswerSheetAsAdmin(string cid, uint id);

        [OperationContract]
        [WebGet(UriTemplate = "asba?cid={cid}&id={id}")]
        Stream FetchNontextCourseworkAnswerSheetAsAdmin(string cid, uint id);

        [OperationContract]
        [WebGet(UriTemplate = "asma?cid={cid}&id={id}")]
        Stream FetchMultichoiceAnswerSheetAsAdmin(string cid, uint id);

        /// <summary>
        /// With a bare body style, the whole POST body is passed as the solution string, while cid
        /// and id come from the query.
        /// </summary>
        [OperationContract]
        [WebInvoke(Method = "POST",
            BodyStyle = WebMessageBodyStyle.Bare,
            UriTemplate = "m?cid={cid}&id={id}")]
        string GetMarks(string cid, uint id, string solution);

        [OperationContract]
        [WebGet(UriTemplate = "cwa?cid={cid}&id={id}")]
        Stream FetchCourseworkAsAdmin(string cid, uint id);

        [OperationContract]
        [WebGet(UriTemplate = "cwta?cid={cid}&id={id}")]
        Stream FetchTemplatedCourseworkAsAdmin(string cid, uint id);

        /// <summary>
        /// Parameters bind by name, so their order here need not follow the order in the URI
        /// template.
        /// </summary>
        [OperationContract]
        [WebGet(UriTemplate = "cwba?cid={cid}&id={id}&type={type}")]
        Stream FetchNontextCourseworkAsAdmin(string cid, string type, uint id);
        [OperationContract]
        [WebGet(UriTemplate = "cwmcqa?cid={cid}&id={id}")]
        Stream FetchMultiChoiceCourseworkAsAdmin(string cid, uint id);

        [OperationContract]
        [WebGet(UriTemplate = "cwma?cid={cid}&id={id}&type={type}")]
        Stream FetchMediaCourseworkAsAdmin(string cid, string type, uint id);


    }
}
