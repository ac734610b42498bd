/*
 * Sends a MailMessage either through Simple MAPI, handing it to the system mail client, or over
 * SMTP with System.Net.Mail. The MAPI path marshals recipients and attachments into unmanaged
 * arrays that MapiMessage points to, then frees them afterwards. The SMTP path maps each recipient
 * type to To, CC, Bcc or From. The other overloads only build a MailMessage from strings and
 * forward to one of these two.
 */
using System;
using System.Collections.Generic;
using System.Net.Mail;
using System.Net;
using System.Runtime.InteropServices;

namespace NETCommon.Mail
{
    public static class SendMail
    {
        /// <summary>
        /// Builds a MapiMessage whose recipient and attachment pointers refer to unmanaged arrays,
        /// then calls MAPISendMail. The finally block frees everything even when marshaling or the
        /// call itself fails.
        /// </summary>
        public static void SendMAPI(MailMessage message, bool withDialog, IntPtr parentWindow)
        {
            // Records the address of each struct actually written, so that finally destroys only
            // the entries whose strings were marshaled.
            List<IntPtr> recipPointers = new List<IntPtr>();
            List<IntPtr> filePointers = new List<IntPtr>();

            MapiMessage mlMessage = new MapiMessage();
            mlMessage.lpszNoteText = message.Body;
            mlMessage.lpszSubject = message.Subject;

            try
            {
                // recipients
                mlMessage.nRecipCount = (UInt32)message.Recipients.Count;
                // With no recipients, lpRecips stays zero, which the finally block checks before
                // freeing.
                if (mlMessage.nRecipCount != 0)
                {
                    int tempSize = Marshal.SizeOf(typeof(MapiRecipient));
                    // Allocates one contiguous block for all recipients; with 3 recipients and a
                    // struct size S, the entries sit at offsets 0, S and 2S.
                    mlMessage.lpRecips = Marshal.AllocHGlobal(tempSize * message.Recipients.Count);

                    Int64 recipPtrInt64 = (Int64)mlMessage.lpRecips;
                    for (int i = 0; i < message.Recipients.Count; i++)
                    {
                        // fDeleteOld is false because the freshly allocated memory holds no
                        // earlier structure that would need freeing.
                        Marshal.StructureToPtr(new MapiRecipient()
                        {
                            lpszAddress = message.Recipients[i].EmailAddress,
                            lpszName = message.Recipients[i].DisplayName,
                            ulRecipClass = (UInt32)message.Recipients[i].Type
                        }, new IntPtr(recipPtrInt64), false);
                        recipPointers.Add(new IntPtr(recipPtrInt64));
                        recipPtrInt64 += tempSize;
                    }
                }

                // attachments
                mlMessage.nFileCount = (UInt32)message.Attachments.Count;
                if (mlMessage.nFileCount != 0)
                {
                    int tempSize = Marshal.SizeOf(typeof(MapiFileDesc));
                    mlMessage.lpFileDesc = Marshal.AllocHGlobal(tempSize * message.Attachments.Count);

                    Int64 filePtrInt64 = (Int64)mlMessage.lpFileDesc;
                    for (int i = 0; i < message.Attachments.Count; i++)
                    {
                        // An nPosition of UInt32.MaxValue tells MAPI not to place the attachment
                        // at any position in the note text.
                        Marshal.StructureToPtr(new MapiFileDesc()
                        {
                            lpszFileName = message.Attachments[i].DisplayName,
                            lpszPathName = message.Attachments[i].FilePath,
                            nPosition = UInt32.MaxValue
                        }, new IntPtr(filePtrInt64), false);
                        filePointers.Add(new IntPtr(filePtrInt64));
                        filePtrInt64 += tempSize;
                    }
                }

                // A zero session handle lets MAPI open a temporary session. MAPI_DIALOG makes the
                // mail client show its compose window, owned by parentWindow, before sending.
                UInt32 error = MAPI.MAPISendMail(IntPtr.Zero, (UInt32)parentWindow, ref mlMessage,
                        withDialog ? MAPI.MAPI_DIALOG : 0, 0);
                // Any nonzero return, including the user cancelling the dialog, surfaces as
                // InvalidOperationException carrying the numeric code.
                if (error != 0)
                    throw new InvalidOperationException("MAPISendMail failed with error " + error);
            }
            finally
            {
                // DestroyStructure frees the unmanaged strings that StructureToPtr allocated
                // inside each entry; only after that does FreeHGlobal release the arrays
                // themselves.
                foreach (IntPtr recipPointer in recipPointers)
                    Marshal.DestroyStructure(recipPointer, typeof(MapiRecipient));
                foreach (IntPtr filePointer in filePointers)
                    Marshal.DestroyStructure(filePointer, typeof(MapiFileDesc));

                if (mlMessage.lpRecips != IntPtr.Zero)
                    Marshal.FreeHGlobal(mlMessage.lpRecips);
                if (mlMessage.lpFileDesc != IntPtr.Zero)
                    Marshal.FreeHGlobal(mlMessage.lpFileDesc);
            }
        }

        /// <summary>
        /// Sends without a dialog and without a parent window.
        /// </summary>
        public static void SendMAPI(MailMessage message)
        {
            SendMAPI(message, false, IntPtr.Zero);
        }

        /// <summary>
        /// Shows the compose dialog, owned by parentWindow.
        /// </summary>
        public static void SendMAPI(MailMessage message, IntPtr parentWindow)
        {
            SendMAPI(message, true, parentWindow);
        }

        /// <summary>
        /// Each address becomes a To recipient named by its own address, and each path becomes an
        /// attachment named by its file name; neither array may be null.
        /// </summary>
        public static void SendMAPI(String[] to, String subject, String body, String[] attachments, bool withDialog, IntPtr parentWindow)
        {
            MailMessage m = new MailMessage();

            foreach (String t in to)
                m.Recipients.Add(new MailRecipient(t));

            foreach (String f in attachments)
                m.Attachments.Add(new MailAttachment(f));

            m.Subject = subject;
            m.Body = body;

            SendMAPI(m, withDialog, parentWindow);
        }

        /// <summary>
        /// Sends to a single recipient with no attachments.
        /// </summary>
        public static void SendMAPI(String to, String subject, String body, bool withDialog, IntPtr parentWindow)
        {
            SendMAPI(new String[] { to }, subject, body, new String[0], withDialog, parentWindow);
        }

        public static void SendMAPI(String[] to, String subject, String body, String[] attachments)
        {
            SendMAPI(to, subject, body, attachments, false, IntPtr.Zero);
        }

        public static void SendMAPI(String to, String subject, String body)
        {
            SendMAPI(to, subject, body, false, IntPtr.Zero);
        }

        /// <summary>
        /// Copies the subject, body, recipients and attachments into a System.Net.Mail message and
        /// sends it through server. The message and the client are disposed even if sending throws.
        /// </summary>
        public static void SendSMTP(MailMessage message, String server, NetworkCredential credential)
        {
            SmtpClient c = new SmtpClient(server);
            c.Credentials = credential;
            System.Net.Mail.MailMessage m = new System.Net.Mail.MailMessage();

            m.Subject = message.Subject;
            m.Body = message.Body;

            // Orig becomes From, so with several Orig recipients the last one wins. MailAddress
            // throws on a malformed address before anything is sent.
            foreach (MailRecipient r in message.Recipients)
            {
                MailAddress a = new MailAddress(r.EmailAddress, r.DisplayName);
                switch (r.Type)
                {
                    case RecipientType.To:
                        m.To.Add(a);
                        break;
                    case RecipientType.Cc:
                        m.CC.Add(a);
                        break;
                    case RecipientType.Bcc:
                        m.Bcc.Add(a);
                        break;
                    case RecipientType.Orig:
                        m.From = a;
                        break;
                }
            }

            // Only the file path is passed, so the attachment name comes from the path and
            // MailAttachment.DisplayName plays no part here.
            foreach (MailAttachment att in message.Attachments)
            {
                System.Net.Mail.Attachment a = new System.Net.Mail.Attachment(att.FilePath);
                m.Attachments.Add(a);
            }

            try
            {
                c.Send(m);
            }
            finally
            {
                // Disposing the message also disposes its attachments, which releases the files
                // they opened.
                m.Dispose();
                c.Dispose();
            }
        }

        /// <summary>
        /// Passes null credentials.
        /// </summary>
        public static void SendSMTP(MailMessage message, String server)
        {
            SendSMTP(message, server, null);
        }

        /// <summary>
        /// from becomes the Orig recipient, which SendSMTP turns into the From address; each
        /// address in to becomes a To recipient.
        /// </summary>
        public static void SendSMTP(String server, String from, String[] to, String subject, String body, String[] attachments)
        {
            MailMessage m = new MailMessage();
            m.Recipients.Add(new MailRecipient(from, RecipientType.Orig));

            foreach (String t in to)
                m.Recipients.Add(new MailRecipient(t));

            foreach (String f in attachments)
                m.Attachments.Add(new MailAttachment(f));

            m.Subject = subject;
            m.Body = body;

            SendSMTP(m, server);
        }

        public static void SendSMTP(String server, String from, String[] to, String subject, String body)
        {
            SendSMTP(server, from, to, subject, body, new String[0]);
        }

        public static void SendSMTP(String server, String from, String to, String subject, String body)
        {
            SendSMTP(server, from, new String[] { to }, subject, body);
        }

        /// <summary>
        /// Like the attachment-free overload above, but also passes credential through to the SMTP
        /// client.
        /// </summary>
        public static void SendSMTP(String server, String from, String[] to, String subject, String body, NetworkCredential credential)
        {
            MailMessage m = new MailMessage();
            m.Recipients.Add(new MailRecipient(from, RecipientType.Orig));

            foreach (String t in to)
                m.Recipients.Add(new MailRecipient(t));

            m.Subject = subject;
            m.Body = body;

            SendSMTP(m, server, credential);
        }
    }
}
