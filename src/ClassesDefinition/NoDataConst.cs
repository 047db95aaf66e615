/*
 * Marker strings for no-data and keepalive records; the length is computed at type initialization.
 */
namespace Selriro.Common.ClassesDefinition
{
    public struct NoDataConst
    {
        public static string cNoDataStateRecord = "no data state";
        public static int cNoDataStateRecordLen = cNoDataStateRecord.Length;
        public static string cNoDataAlphaStateRecord = "keepalive";
    }
}
