/*
 * Declares the P/Invoke entry points of SnapEngine.dll, the two structs it fills, and a table that
 * turns its integer status codes into messages. Every import uses the cdecl calling convention and
 * UTF-16 strings. Instance functions take the IntPtr from NewSnapEngine, which must later be
 * passed to DeleteSnapEngine. A query call loads a result set that EnumNextShadow then returns one
 * SNAPSHOT_PROP at a time. The delete, expose and unexpose calls take a GUID string instead of a
 * handle. Most int results are status codes with 0 meaning success, while ListDalnefenVolumes
 * returns a count.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Runtime.InteropServices;

namespace SnapEngineApp {
    /// <summary>
    /// Sequential Unicode layout, so field order and sizes must match the native struct exactly.
    /// Each ByValTStr field is an inline buffer of 260 UTF-16 characters including the terminator,
    /// so longer text is cut off when marshalled.
    /// </summary>
    [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Unicode)]
    public struct SNAPSHOT_PROP {
        public Guid snapshotId;
        public Guid snapshotSetId;
        public int lSnapshotsCount;
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 260)]
        public string wszSnapshotDeviceObject;
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 260)]
        public string wszOriginalVolumeName;
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 260)]
        public string wszOriginatingMachine;
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 260)]
        public string wszServiceMachine;
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 260)]
        public string wszExposedName;
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 260)]
        public string wszExposedPath;
        /// <summary>
        /// lSnapshotAttributes and tsCreationTimestamp are read back as integers. The form's delete
        /// handlers compare tsCreationTimestamp with "&lt;" to find older snapshots on the same
        /// volume.
        /// </summary>
        public int lSnapshotAttributes;
        public long tsCreationTimestamp;
    }

    /// <summary>
    /// The native side fills an array of these. The first field, flags, is a single byte whose bit
    /// 0x01 the form uses to skip a volume, followed by 260-character inline strings.
    /// </summary>
    [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Unicode)]
    public struct DALNEFEN_VOLUME_PROP {
        public byte flags;
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 260)] public string szDrive;
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 260)] public string szGUID;
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 260)] public string szProductId;
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 260)] public string szSerialNumber;
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 260)] public string szRevision;
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 260)] public string szModel;
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 260)] public string szWWN;
    }

    public static class SnapEngine {
        /// <summary>
        /// Allocates an engine instance; each handle returned must be released with
        /// DeleteSnapEngine.
        /// </summary>
        [DllImport("SnapEngine.dll", CharSet = CharSet.Unicode, CallingConvention = CallingConvention.Cdecl)]
        public static extern IntPtr NewSnapEngine();

        [DllImport("SnapEngine.dll", CharSet = CharSet.Unicode, CallingConvention = CallingConvention.Cdecl)]
        public static extern void DeleteSnapEngine(IntPtr pInst);

        /// <summary>
        /// SizeParamIndex = 1 makes the marshaller size the array from count, and Out copies the
        /// filled entries back into the caller's array; pass the array's own length.
        /// </summary>
        [DllImport("SnapEngine.dll", CharSet = CharSet.Unicode, CallingConvention = CallingConvention.Cdecl)]
        public static extern int ListDalnefenVolumes([MarshalAs(UnmanagedType.LPArray, SizeParamIndex = 1), Out] DALNEFEN_VOLUME_PROP[] snapVol, int count);

        /// <summary>
        /// count must equal wszDrives.Length, since SizeParamIndex = 2 sizes the marshalled array
        /// from it.
        /// </summary>
        [DllImport("SnapEngine.dll", CharSet = CharSet.Unicode, CallingConvention = CallingConvention.Cdecl)]
        public static extern int CreateSnapshotSet(IntPtr pInst, [MarshalAs(UnmanagedType.LPArray, SizeParamIndex = 2), In] string[] wszDrives, int count);

        /// <summary>
        /// Loads all shadow copies into the instance, ready for EnumNextShadow.
        /// </summary>
        [DllImport("SnapEngine.dll", CharSet = CharSet.Unicode, CallingConvention = CallingConvention.Cdecl)]
        public static extern int QueryAllShadowCopies(IntPtr pInst);

        /// <summary>
        /// prop is passed by reference and overwritten on each call. The form reads an entry while
        /// the result is 0 and stops at the first non-zero result.
        /// </summary>
        [DllImport("SnapEngine.dll", CharSet = CharSet.Unicode, CallingConvention = CallingConvention.Cdecl)]
        public static extern int EnumNextShadow(IntPtr pInst, ref SNAPSHOT_PROP prop);

        /// <summary>
        /// Takes no handle; the form does not check its result.
        /// </summary>
        [DllImport("SnapEngine.dll", CharSet = CharSet.Unicode, CallingConvention = CallingConvention.Cdecl)]
        public static extern int DeleteAllSnapshots();

        /// <summary>
        /// The form passes the set GUID in "B" form, with braces.
        /// </summary>
        [DllImport("SnapEngine.dll", CharSet = CharSet.Unicode, CallingConvention = CallingConvention.Cdecl)]
        public static extern int DeleteSnapshotSet(string wszSnapshotSetGuid);

        [DllImport("SnapEngine.dll", CharSet = CharSet.Unicode, CallingConvention = CallingConvention.Cdecl)]
        public static extern int DeleteSnapshot(string wszSnapshotGuid);

        /// <summary>
        /// Loads one set into the instance for a later EnumNextShadow loop; the GUID is in "B"
        /// form.
        /// </summary>
        [DllImport("SnapEngine.dll", CharSet = CharSet.Unicode, CallingConvention = CallingConvention.Cdecl)]
        public static extern int QuerySnapshotSet(IntPtr pInst, string wszSnapshotSetGuid);

        [DllImport("SnapEngine.dll", CharSet = CharSet.Unicode, CallingConvention = CallingConvention.Cdecl)]
        public static extern int ExposedPathsBySnapshot(string wszSnapshotGuid, [Out] StringBuilder wszPath, int count);

        [DllImport("SnapEngine.dll", CharSet = CharSet.Unicode, CallingConvention = CallingConvention.Cdecl)]
        public static extern int ExposeSnapshotEx(string wszSnapshotGuid, string wszDriveOrPath, bool exposeReadWrite);

        /// <summary>
        /// SizeParamIndex = 4 refers to the count parameter, the fifth argument counting from zero,
        /// which sizes the replacement array.
        /// </summary>
        [DllImport("SnapEngine.dll", CharSet = CharSet.Unicode, CallingConvention = CallingConvention.Cdecl)]
        public static extern int ExposeSnapshot(string wszSnapshotGuid, string wszDriveOrPath, bool exposeReadWrite, [MarshalAs(UnmanagedType.LPArray, SizeParamIndex = 4)] string[] replacement, int count);

        /// <summary>
        /// Takes the snapshot GUID in "B" form; 0 means success.
        /// </summary>
        [DllImport("SnapEngine.dll", CharSet = CharSet.Unicode, CallingConvention = CallingConvention.Cdecl)]
        public static extern int UnexposeSnapshot(string wszSnapshotGuid);

        /// <summary>
        /// Builds the code table on each call. Codes 1 to 36 map to text, and any other code, 0
        /// included, maps to no text, so the message boxes that call this show an empty message for
        /// an unlisted code.
        /// </summary>
        public static String GetSnapErrorMessage(int status) {
            var dictErrCode = new Dictionary<int, string> {
                {1,"The current volume does not exist." },
                {2,"Current volume contains no snapshot object." },
                {3,"The snapshot set contains no volume." },
                {4,"The end of dalnefen volume." },
                {5,"Error encountered while querying all snapshots." },
                {6,"Error encountered while enumearting next snapshot." },
                {7,"End of snapshot enumeration." },
                {8,"Error returned while opening shadow copy management service." },
                {9,"Error returned while creating shadow copy management service begin." },
                {10,"Error returned while creating shadow copy management service complete." },
                {11,"Error returned while setting context for shadow copy." },
                {12,"Error returned while adding volume to snapshot set." },
                {13,"Error returned while preparing for backup." },
                {14,"Error returned while gathering writer status." },
                {15,"Error returned while starting snapshot." },
                {16,"Error returned while starting shadow copy service." },
                {17,"Error returned while querying snapshot." },
                {18,"The QUERY_ALL level is not supported." },
                {19,"Error returned while deleting all snapshots." },
                {20,"Error returned while deleting snapshots by snapshot set ID." },
                {21,"Error returned while deleting snapshots by snapshot ID." },
                {22,"Error returned while exposing snapshots." },
                {23,"Mounted path already exists." },
                {24,"Error returned while unexposing snapshots." },
                {25,"The current drive letter does not exist." },
                {26,"The current drive letter is used." },
                {27,"Wide character (utf16) to multibyte string (utf8) conversion error." },
                {28,"Multibyte string (utf8) to wide character (utf16) conversion error." },
                {29,"Expose path or path mounted drive letter failed." },
                {30,"Volume name is not volume guid path." },
                {31,"Failed to register backup progress callback." },
                {32,"Failed to change shadow copy provider id." },
                {33,"Failed to set active shadow copy." },
                {34,"Failed to format volume." },
                {35,"Failed to mount snapshot volume." },
                {36,"Failed to query Win32_ShadowVolume" },
            };
            return dictErrCode.TryGetValue(status, out string errorMessage) ? errorMessage : "";
        }
    }
}
