/*
 * Sends a crash report over SMTP. It builds an HTML mail from a fixed sender to every given
 * address, connects on port 587 with SSL, and sends synchronously, so the caller blocks until the
 * server answers or an exception is thrown.
 */
using UnityEngine;
using System.Net.Mail;
using System.Security.Cryptography.X509Certificates;
using System.Net;
using System.Net.Security;

public class EmailManager {
  public static void SendEmail(string body, params string[] emails) {
    MailMessage mail = new MailMessage();

    mail.From = new MailAddress("crashlog@crashreports.example");
    for (int i = 0; i < emails.Length; i++) {
      mail.To.Add(emails[i]);
    }
    mail.Subject = "Crash Report";
    mail.Body = body;
    mail.IsBodyHtml = true;
    
    SmtpClient smtpServer = new SmtpClient();
    smtpServer.Host = "smtp.sendgrid.net";
    smtpServer.Port = 587;
    smtpServer.EnableSsl = true;
    smtpServer.Credentials = new NetworkCredential("crashlog@crashreports.example", "SMTP_PASSWORD_PLACEHOLDER");
	// This callback is set on ServicePointManager, so it applies process-wide to later
	// connections. It logs the policy errors and accepts only a certificate that has none.
	ServicePointManager.ServerCertificateValidationCallback = (s, certificate, chain, sslPolicyErrors) => { Debug.Log(sslPolicyErrors.ToString()); return sslPolicyErrors == SslPolicyErrors.None; };
    smtpServer.Send(mail);
  }
}
