/*
 * Declares the managed entry points into the native library SnapEngine.dll and turns the integer
 * status codes those calls return into readable messages. The calls that take an IntPtr work on a
 * handle of the kind NewSnapEngine returns and DeleteSnapEngine accepts. The set, snapshot, expose
 * and delete-all calls take only identifier strings or nothing. GetSnapErrorMessage needs no
 * native state, so it can format any returned code.
 */
using System;
using System.Runtime.InteropServices;
using SnapEngineApp;

class SnapEngine
{
    /// <summary>
    /// Must stay a compile-time constant because every DllImport attribute uses it. The DLL is
    /// located by this name on the first call, so renaming the file breaks every import.
    /// </summary>
    public const string CppFunctionsDLL = "SnapEngine.dll";
    /// <summary>
    /// The ANSI setting governs how string fields inside DALNEFEN_VOLUME_PROP are marshaled. [Out]
    /// copies the native writes back into the caller-allocated array, so count must not exceed
    /// props.Length.
    /// </summary>
    [DllImport(CppFunctionsDLL, CharSet = CharSet.Ansi,
      CallingConvention = CallingConvention.Cdecl)]
    public static extern int ListDalnefenVolumes([Out] DALNEFEN_VOLUME_PROP[] props, int count);

    [DllImport(CppFunctionsDLL, CharSet = CharSet.Ansi,
      CallingConvention = CallingConvention.Cdecl)]
    public static extern IntPtr NewSnapEngine();

    [DllImport(CppFunctionsDLL, CallingConvention = CallingConvention.Cdecl)]
    public static extern void DeleteSnapEngine(IntPtr pSE);

    [DllImport(CppFunctionsDLL, CharSet = CharSet.Unicode,
      CallingConvention = CallingConvention.Cdecl)]
    public static extern int QueryAllShadowCopies(IntPtr pSE);

    [DllImport(CppFunctionsDLL, CharSet = CharSet.Unicode,
      CallingConvention = CallingConvention.Cdecl)]
    public static extern int QuerySnapshotSet(IntPtr pSE, string snapsetId);

    /// <summary>
    /// The ref struct is passed by pointer and the native side fills its fields in place, so one
    /// SNAPSHOT_PROP can be reused across repeated calls.
    /// </summary>
    [DllImport(CppFunctionsDLL, CharSet = CharSet.Unicode,
      CallingConvention = CallingConvention.Cdecl)]
    public static extern int EnumNextShadow(IntPtr pSE, ref SNAPSHOT_PROP prop);

    /// <summary>
    /// Under the Unicode setting, each array element is marshaled as a wide-character string
    /// pointer, and count tells the native side how many entries to read.
    /// </summary>
    [DllImport(CppFunctionsDLL, CharSet = CharSet.Unicode,
      CallingConvention = CallingConvention.Cdecl)]
    public static extern int CreateSnapshotSet(IntPtr pSE, [In]string[] volumeStr, int count);

    // 注意 string 型參數要加上 Unicode，否則會變 ANSI
    [DllImport(CppFunctionsDLL, CharSet = CharSet.Unicode,
      CallingConvention = CallingConvention.Cdecl)]
    public static extern int DeleteSnapshotSet(string snapsetId);

    [DllImport(CppFunctionsDLL, CharSet = CharSet.Unicode,
      CallingConvention = CallingConvention.Cdecl)]
    public static extern int DeleteSnapshot(string snapId);

    [DllImport(CppFunctionsDLL, CharSet = CharSet.Unicode,
      CallingConvention = CallingConvention.Cdecl)]
    public static extern void DeleteAllSnapshots();

    [DllImport(CppFunctionsDLL, CharSet = CharSet.Unicode,
      CallingConvention = CallingConvention.Cdecl)]
    public static extern int ExposeSnapshot(string snapId, string drive);

    [DllImport(CppFunctionsDLL, CharSet = CharSet.Unicode,
      CallingConvention = CallingConvention.Cdecl)]
    public static extern int UnexposeSnapshot(string snapId);

    /// <summary>
    /// Looks up the code in the switch and appends it in hex to the matching message. Codes with no
    /// case fall through to a generic "Unknown error" text, so every input yields a string.
    /// </summary>
    public static string GetSnapErrorMessage(int snapRet)
    {
        // The unchecked cast is required because these literals exceed int.MaxValue and are typed
        // uint. It reinterprets the bits as a negative int that equals the native return, e.g.
        // 0x80070005 becomes -2147024891.
        const int VSS_E_UNEXPECTED = unchecked((int)0x80042302);
        const int VSS_E_PROVIDER_VETO = unchecked((int)0x80042306);
        const int VSS_E_OBJECT_NOT_FOUND = unchecked((int)0x80042308);
        const int VSS_E_VOLUME_NOT_SUPPORTED = unchecked((int)0x8004230C);
        const int VSS_E_OBJECT_ALREADY_EXISTS = unchecked((int)0x8004230D);
        const int VSS_E_VOLUME_NOT_SUPPORTED_BY_PROVIDER = unchecked((int)0x8004230E);
        const int VSS_E_UNEXPECTED_PROVIDER_ERROR = unchecked((int)0x8004230F);
        const int VSS_E_MAXIMUM_NUMBER_OF_VOLUMES_REACHED = unchecked((int)0x80042312);
        const int VSS_E_SNAPSHOT_SET_IN_PROGRESS = unchecked((int)0x80042316);

        switch (snapRet)
        {
            case unchecked((int)0x80070005):
                // The X format prints a negative int as its two's-complement bits, so -2147024891
                // appears as 80070005 rather than with a minus sign.
                return string.Format("General access denied error. (0x{0:X})", snapRet);

            case unchecked((int)0x80070057):
                return string.Format("One or more arguments are not valid. (0x{0:X})", snapRet);

            case unchecked((int)0x8007000E):
                return string.Format("Failed to allocate necessary memory. (0x{0:X})", snapRet);

            case unchecked((int)0x8000FFFF):
                return string.Format("Unexpected failure. (0x{0:X})", snapRet);

            case unchecked((int)0x80010106):
                // This code is returned when COM was already initialised on the thread with a
                // different apartment model, hence the hint about the thread attribute.
                return string.Format("COM library Initialization failed. Check [STAThread] or [MTAThread]. (0x{0:X})", snapRet);

            case VSS_E_UNEXPECTED:
                return string.Format("VSS encountered an unexpected error, often due to filesystem damage" +
                    "or missing hardware snapshot. (0x{0:X})", snapRet);

            case VSS_E_PROVIDER_VETO:
                return string.Format("An unexpected error occurred with the provider. Please check the provider's event log. (0x{0:X})", snapRet);

            case VSS_E_OBJECT_NOT_FOUND:
                return string.Format("The specified shadow copy does not exist or is not exposed. (0x{0:X})", snapRet);

            case VSS_E_VOLUME_NOT_SUPPORTED:
                return string.Format("The volume is not supported. Check whether it is a writiable volume. (0x{0:X})", snapRet);

            case VSS_E_OBJECT_ALREADY_EXISTS:
                return string.Format("The specified shadow copy already exists. (0x{0:X})", snapRet);

            case VSS_E_VOLUME_NOT_SUPPORTED_BY_PROVIDER:
                return string.Format("The volume is not supported by the provider. (0x{0:X})", snapRet);

            case VSS_E_UNEXPECTED_PROVIDER_ERROR:
                return string.Format("Unexpected provider failure. (0x{0:X})", snapRet);

            case VSS_E_MAXIMUM_NUMBER_OF_VOLUMES_REACHED:
                return string.Format("The maximum number of volumes has been reached. (0x{0:X})", snapRet);

            case VSS_E_SNAPSHOT_SET_IN_PROGRESS:
                return string.Format("Only one shadow copy creation operation can be in progress at one time. Wait to try again. (0x{0:X})", snapRet);

            // These three codes use inline literals rather than named constants but match the same
            // way.
            case unchecked((int)0x80042317):
                return string.Format("The volume has been added to the maximum space or number of shadow copy sets. (0x{0:X})", snapRet);

            case unchecked((int)0x8004231D):
                return string.Format("The voulume cannot be reverted since it is in use. (0x{0:X})", snapRet);

            case unchecked((int)0x80042325):
                return string.Format("A revert operation is currently in progress on the volume. (0x{0:X})", snapRet);

            // Uses a different layout from the cases, with the hex code after a colon instead of
            // in parentheses.
            default:
                return string.Format("Unknown error: 0x{0:X}", snapRet);
        }
    }
}
