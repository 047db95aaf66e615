/*
 * Holds a shared table of date and time format patterns. They mix year-first, day-first and
 * month-first orders, with '/', '-', '.' or no separator.
 */
using System;
using System.Data.SqlClient;

using Selriro.Common.ClassesDefinition;

namespace Selriro.Common.ClassesDefinition
{
    public class ClassDefinition
    {
        public ClassDefinition() { }

        /// <summary>
        /// The array is public, static and writable, so a change made by any caller is seen by all.
        /// A text such as 01/02/2020 fits both dd/MM/yyyy and MM/dd/yyyy.
        /// </summary>
        public static String[] ILDateTimeFormats = new string[] {
        "yyyy/MM/dd",
        "yyyy/MM/dd HH:mm:ss",
        "yyyy/MM/dd HH:mm:ss.fff",
        "yy/MM/dd",
        "yy/MM/dd HH:mm:ss",
        "yy/MM/dd HH:mm",
        "dd/MM/yy",
        "dd/MM/yyyy",
        "dd/MM/yy",
        "dd/MM/yyyy HH:mm:ss",
        "dd/MM/yyyy HH:mm:ss.fff",
        "dd/MM/yy HH:mm:ss.fff",
        "dd/MM/yyyy HH:mm:ss.ffff",
        "dd/MM/yy HH:mm:ss.ffff",
        "yyyy-MM-dd HH:mm:ss.fff",
        "yyyy-MM-dd HH:mm:ss",
        "yyyy-MM-dd HH:mm",
        "yyyy-MM-dd",
        "dd.MM.yyyy",
        "yyyyMMdd HH:mm:ss.fff",
        "yyyyMMdd HH:mm:ss",
        "yyyyMMdd HH:mm",
        "yyyyMMdd" ,
        "MM/dd/yyyy",
        "MM/dd/yyyy HH:mm:ss",
        "MM/dd/yyyy HH:mm:ss.fff"};
    }
}
