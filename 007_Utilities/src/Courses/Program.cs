/*
 * Emails per-student results files named in a tab-separated map file. Main registers the options
 * and handles the help, version and values flags, each of which exits early. It then requires
 * exactly one map-file argument. For each map line whose numeric id has a matching text file in
 * the results folder, MailResult attaches that file and sends it to the UPI at the configured mail
 * domain. The mail host and domain are read from application settings on every call.
 */
namespace Utilities.Courses {

using System;
using System.Configuration;
using System.IO;
using System.Net.Mail;
using System.Net.Mime;

using Build;
using CommandLine;

#region Program
class Program {
    #region static_data
    public static OptionManager options = new OptionManager();

    #region option keys
    const string OPT_PROVISIONAL = "provisional";
    const string OPT_ASSESSMENT_ID = "id";
    const string OPT_RESULTS_FOLDER = "results";
    const string OPT_DEBUG = "debug";
    const string OPT_HELP = "help";
    const string OPT_VERSION = "version";
    const string OPT_VALUES = "values";

    const string KEY_MAILHOST = "MailHost";
    const string KEY_MAILDOMAIN = "MailDomain";
    #endregion

    #endregion
    #region Main
    static void Main(string[] args) {
      AddOptions();

      // A parse failure or any informational flag prints output and returns before the map file is
      // read. Help is checked first, so it wins over version and values.
      if (!options.Parse(args)) {
        options.Usage();
        return;
      }

      if (options.IsFlagOptionSet(OPT_HELP)) {
        options.Usage();
        return;
      }

      if (options.IsFlagOptionSet(OPT_VERSION)) {
        Console.WriteLine("{0} version {1}", options.ProgName, BuildDate.DateVersion);
        return;
      }

      if (options.IsFlagOptionSet(OPT_VALUES)) {
        options.Values();
        return;
      }

      if (options.NumberOfArguments != 1) {
        Console.WriteLine("A single file mapping AUID to UPI required.");
        options.Usage();
        return;
      }

      string mapFilePath = options.GetArgument( 0 );

      if (! File.Exists( mapFilePath )) {
        Console.WriteLine("Could not find " + mapFilePath);
        return;
      }

      string assessmentId = options[OPT_ASSESSMENT_ID];

      // Blank lines and lines without a tab are skipped, and columns after the second are ignored.
      // UInt32.Parse throws on a non-numeric first column, which ends the whole run.
      foreach (string line in File.ReadAllLines( mapFilePath )) {
        if (String.IsNullOrWhiteSpace( line ))
          continue;
        string[] parts = line.Split( '\t' );
        if (parts.Length < 2)
          continue;
        uint auid = UInt32.Parse( parts[0].Trim() );
        string upi = parts[1].Trim();
        // With results folder "res" and id 42, this gives res/42.txt. An id with no such file gets
        // no mail.
        string resultsPath = Path.ChangeExtension( Path.Combine( options[OPT_RESULTS_FOLDER], auid.ToString() ), "txt" );
        if (File.Exists( resultsPath )) {
          MailResult( assessmentId, upi, resultsPath, options.IsFlagOptionSet( OPT_PROVISIONAL ) );
        }
      }
    }
    #endregion
    #region MailResults
    static void MailResult( string assessmentId, string upi, string resultsFilePath, bool isProvisional ) {
      AppSettingsReader mailSettings = new AppSettingsReader();
      string mailHost = (string)mailSettings.GetValue(KEY_MAILHOST, typeof(String));
      string domain = (string)mailSettings.GetValue( KEY_MAILDOMAIN, typeof( String ) );
      // A domain setting with or without a leading @ yields the same upi@domain address.
      if (!domain.StartsWith( "@" )) {
        domain = "@" + domain;
      }
      string to = upi + domain;
      string from = "postie.dividni" + domain;

      /* prepare the email message */
      string subject =  "Assessment Feedback: " + assessmentId + ( isProvisional ? " (Provisional)" : " (Final)" );
      string body = "Please find attached feedback on your assessment.";
      string attachmentFileName = Path.GetFileName( resultsFilePath );
      // Name sets the file name the recipient sees for the attachment.
      ContentType contType = new ContentType( "text/plain" ) { Name = attachmentFileName };
      Attachment attach = new Attachment( resultsFilePath, contType );
      attach.ContentDisposition.DispositionType = "attachment";
      // Both usings dispose the attachment and message once the send attempt ends, releasing the
      // results file.
      using (attach)
      using (MailMessage msg = new MailMessage( from, to, subject, body )) {
        msg.Attachments.Add( attach );

        /* send it */
        try {
          using (SmtpClient client = new SmtpClient( mailHost )) {
            client.Send( msg );
            Console.WriteLine( "Emailed results to " + upi );
          }
        }
        catch (Exception ex) {
          Console.WriteLine( "Email to " + upi + " failed with exception " + ex.Message );
        }
      }
    }
    #endregion
    #region AddOptions
    public static void AddOptions() {
      options.UsageString = "[options] upiMapFile";
      options.AddValue(OPT_RESULTS_FOLDER, "path to results folder", ".", "folder");
      // "Assessment" is the default id that appears in the subject line when no id option is
      // given.
      options.AddValue(OPT_ASSESSMENT_ID, "specify assessment id", "Assessment", OPT_ASSESSMENT_ID ); 
      options.AddFlag(OPT_PROVISIONAL, "indicate if this is provisional");
      options.AddFlag(OPT_HELP, "print this option summary");
      options.AddFlag(OPT_VERSION, "print the version");
      options.AddFlag(OPT_VALUES, "print the current values of options");
      options.AddProtectedFlag(OPT_DEBUG, "print out debugging information");
    }
    #endregion
  }
  #endregion
}
