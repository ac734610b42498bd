/*
 * P/Invoke declarations for the Simple MAPI MAPISendMail call and the structs it reads. Each
 * struct keeps sequential layout, so its field order must match the native structure that MAPI
 * expects in unmanaged memory.
 */
using System;
using System.Runtime.InteropServices;

namespace NETCommon.Mail
{
    /// <summary>
    /// Values 0 to 3 line up with the MAPI recipient classes for originator, To, Cc and Bcc, and
    /// are passed through unchanged as ulRecipClass.
    /// </summary>
    public enum RecipientType : uint
    {
        Orig, To, Cc, Bcc,
    }

    static class MAPI
    {
        internal const UInt32 MAPI_LOGON_UI = 0x00000001;
        internal const UInt32 MAPI_DIALOG = 0x00000008;
        internal const UInt32 MAPI_NEW_SESSION = 0x00000002;

        /// <summary>
        /// CharSet.Ansi marshals the message strings as single-byte text; a nonzero return is a
        /// MAPI error code.
        /// </summary>
        [DllImport("MAPI32.dll", CharSet = CharSet.Ansi, CallingConvention = CallingConvention.StdCall)]
        internal static extern UInt32 MAPISendMail(IntPtr lhSession,
            UInt32 ulUIParams, ref MapiMessage lpMapiMessage,
            UInt32 flags,
            UInt32 ulReserved);
    }

    /// <summary>
    /// Describes one attachment; SendMail sets only the path, the display file name and the
    /// position, and leaves the other fields zero.
    /// </summary>
    struct MapiFileDesc
    {
        internal UInt32 ulReserved;
        internal UInt32 flFlags;
        internal UInt32 nPosition;
        internal String lpszPathName;
        internal String lpszFileName;
        internal IntPtr lpFileType;
    }

    struct MapiMessage
    {
        internal UInt32 ulReserved;
        internal String lpszSubject;
        internal String lpszNoteText;
        internal String lpszMessageType;
        internal String lpszDateReceived;
        internal String lpszConversationID;
        internal UInt32 flFlags;
        internal IntPtr lpOriginator;
        internal UInt32 nRecipCount;
        internal IntPtr lpRecips;
        internal UInt32 nFileCount;
        internal IntPtr lpFileDesc;
    }

    /// <summary>
    /// Describes one recipient; SendMail fills only the class, name and address.
    /// </summary>
    struct MapiRecipient
    {
        internal UInt32 ulReserved;
        internal UInt32 ulRecipClass;
        internal String lpszName;
        internal String lpszAddress;
        internal UInt32 ulEIDSize;
        internal String lpEntryID;
    }
}
