/*
 * Plain data classes that describe an outgoing mail independently of how it is sent: typed
 * recipients, attachments given as file paths with display names, a subject and a body. SendMail
 * reads them to build either MAPI structs or a System.Net.Mail message.
 */
using System;
using System.Collections.Generic;
using System.Net.Mail;

namespace NETCommon.Mail
{
    public class MailRecipient
    {
        /// <summary>
        /// Recipients default to To when no constructor sets the type.
        /// </summary>
        private RecipientType type = RecipientType.To;
        private String displayName;
        private String emailAddress;

        /// <summary>
        /// Leaves both the display name and the address null.
        /// </summary>
        public MailRecipient()
        {
        }

        /// <summary>
        /// Uses the address as the display name as well.
        /// </summary>
        public MailRecipient(String emailAddress)
        {
            this.emailAddress = emailAddress;
            displayName = this.emailAddress;
        }

        public MailRecipient(String displayName, String emailAddress)
        {
            this.emailAddress = emailAddress;
            this.displayName = displayName;
        }

        public MailRecipient(String displayName, String emailAddress, RecipientType type)
        {
            this.displayName = displayName;
            this.type = type;
            this.emailAddress = emailAddress;
        }

        /// <summary>
        /// Chains to the address-only constructor, so the display name equals the address.
        /// </summary>
        public MailRecipient(String emailAddress, RecipientType type) :
            this(emailAddress)
        {
            this.type = type;
        }

        public RecipientType Type
        {
            get { return type; }
            set { type = value; }
        }

        public String DisplayName
        {
            get { return displayName; }
            set { displayName = value; }
        }

        public String EmailAddress
        {
            get { return emailAddress; }
            set { emailAddress = value; }
        }
    }

    public class MailAttachment
    {
        /// <summary>
        /// Both fields default to empty strings rather than null.
        /// </summary>
        private String displayName = "";
        private String filePath = "";

        public MailAttachment()
        {
        }

        public MailAttachment(String displayName, String filePath)
        {
            this.displayName = displayName;
            this.filePath = filePath;
        }

        /// <summary>
        /// The display name is the file-name part of the path, so "C:\docs\a.pdf" is shown as
        /// "a.pdf".
        /// </summary>
        public MailAttachment(String filePath)
            : this(System.IO.Path.GetFileName(filePath), filePath)
        {
        }

        public String DisplayName
        {
            get { return displayName; }
            set { displayName = value; }
        }

        public String FilePath
        {
            get { return filePath; }
            set { filePath = value; }
        }
    }

    /// <summary>
    /// Subject and body start empty. Both lists are created once and exposed directly, so callers
    /// fill them through Recipients and Attachments.
    /// </summary>
    public class MailMessage
    {
        private List<MailRecipient> recipients = new List<MailRecipient>();
        private List<MailAttachment> attachments = new List<MailAttachment>();
        private String subject = "";
        private String body = "";

        public MailMessage()
        {
        }

        /// <summary>
        /// Returns the live list, not a copy, so whatever callers add is what SendMail sends.
        /// </summary>
        public IList<MailRecipient> Recipients
        {
            get { return recipients; }
        }

        public IList<MailAttachment> Attachments
        {
            get { return attachments; }
        }

        public String Subject
        {
            get { return subject; }
            set { subject = value; }
        }

        public String Body
        {
            get { return body; }
            set { body = value; }
        }
    }
}
