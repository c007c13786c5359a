/*
 * Small shared helpers. Disk makes unique temporary folders and file names from Guids, and Format
 * reads the current culture's short time pattern. HtmlUtils reduces HTML to plain text through a
 * fixed sequence of regular-expression passes. TimedLock wraps Monitor with a ten-second wait and
 * throws LockTimeoutException when the wait runs out; the lock is held until the returned value is
 * disposed. ObjectCloneExtensions deep-copies an object graph by reflection, keeping a map of
 * copies keyed by reference, so shared and cyclic references stay shared in the copy.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Net;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Runtime.Serialization;
using System.Text.RegularExpressions;
using System.Threading;

namespace PELDEBEX.Utils.Common
{
    public static class Disk
    {
        /// <summary>Creates a new, empty folder below <paramref name="basePath"/> and returns its path.</summary>
        public static string GetTempFolder(string basePath)
        {
            // A null or empty basePath falls back to the system temp path. The Guid in N format is
            // 32 hex digits without hyphens, so the folder name does not collide with an earlier
            // one.
            string folder = Path.Combine(string.IsNullOrEmpty(basePath) ? Path.GetTempPath() : basePath, Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(folder);
            return folder;
        }

        /// <summary>A new unique file name (not created) in <paramref name="folder"/> with the extension.</summary>
        public static string GetTempFileNameWithFullPath(string folder, string extension)
        {
            // Ensures the folder exists (no error if it already does), so the caller can write to
            // the returned path straight away.
            Directory.CreateDirectory(folder);
            // The extension is normalised to start with one dot: txt and .txt both give a name
            // ending in .txt, and null or empty gives no extension.
            extension = string.IsNullOrEmpty(extension) ? string.Empty : (extension.StartsWith(".") ? extension : "." + extension);
            return Path.Combine(folder, Guid.NewGuid().ToString("N") + extension);
        }
    }

    public static class Format
    {
        /// <summary>The culture's short time pattern (used as an edit mask).</summary>
        public static string GetShortTimeFormat()
        {
            return CultureInfo.CurrentCulture.DateTimeFormat.ShortTimePattern;
        }
    }

    public static class HtmlUtils
    {
        /// <summary>
        /// Drops script, style, head and title elements together with their content. The
        /// backreference \1 requires a matching closing tag, and Singleline lets .*? span lines.
        /// </summary>
        private static readonly Regex DropBlocks = new Regex(@"<(script|style|head|title)\b[^>]*>.*?</\1\s*>", RegexOptions.IgnoreCase | RegexOptions.Singleline);
        /// <summary>
        /// Opening br tags and closing p, div, li, tr and heading tags mark where a line break
        /// belongs in the text.
        /// </summary>
        private static readonly Regex LineBreaks = new Regex(@"<(br|/p|/div|/li|/tr|/h[1-6])\b[^>]*>", RegexOptions.IgnoreCase);
        private static readonly Regex Tags = new Regex(@"<!--.*?-->|<[^>]*>", RegexOptions.Singleline);
        private static readonly Regex Spaces = new Regex(@"[ \t\f\v\u00a0]+");
        private static readonly Regex BlankLines = new Regex(@"\s*\n\s*");

        /// <summary>The text of an HTML fragment: tags removed, entities decoded, white space collapsed.</summary>
        public static string GetInnerText(string html)
        {
            if (string.IsNullOrEmpty(html))
            {
                return string.Empty;
            }

            string text = DropBlocks.Replace(html, string.Empty);
            // Source line breaks become spaces before the markup breaks go in, so only tags decide
            // where lines break. For example, a<br>b followed by a newline and c becomes a, then b
            // c on the next line.
            text = text.Replace("\r", string.Empty).Replace("\n", " ");
            text = LineBreaks.Replace(text, "\n");
            text = Tags.Replace(text, string.Empty);
            // Entities are decoded after the tags are gone, so an encoded &lt;b&gt; stays as the
            // literal text <b> instead of being stripped.
            text = WebUtility.HtmlDecode(text);
            // Runs of spaces, tabs and non-breaking spaces become one space. The next pass removes
            // the white space around each newline, and because \s also matches \n, several blank
            // lines merge into one break.
            text = Spaces.Replace(text, " ");
            text = BlankLines.Replace(text, "\n");
            return text.Trim();
        }
    }

    /// <summary>A file kept on the server, available locally at <see cref="FileFullPath"/>.</summary>
    public class ServerFile
    {
        public string FileFullPath { get; set; }
    }

    /// <summary>Monitor lock with a timeout, released by Dispose.</summary>
    public struct TimedLock : IDisposable
    {
        public static TimeSpan DefaultTimeout { get; } = TimeSpan.FromSeconds(10);

        private object _target;

        private TimedLock(object target)
        {
            _target = target;
        }

        /// <summary>
        /// Waits up to DefaultTimeout for the monitor on o. On timeout nothing is held and
        /// LockTimeoutException is thrown. Use it as using (TimedLock.Lock(x)) { ... } so that
        /// Dispose releases the monitor.
        /// </summary>
        public static TimedLock Lock(object o)
        {
            if (!Monitor.TryEnter(o, DefaultTimeout))
            {
                throw new LockTimeoutException();
            }
            return new TimedLock(o);
        }

        public void Dispose()
        {
            // A default TimedLock has no target, so its Dispose does nothing. Clearing _target
            // makes a repeated Dispose on the same value do nothing too.
            if (_target != null)
            {
                Monitor.Exit(_target);
                _target = null;
            }
        }
    }

    public class LockTimeoutException : Exception
    {
        public LockTimeoutException()
            : base("Timeout waiting for lock")
        {
        }
    }

    public static class ObjectExtensions
    {
        /// <summary>Hash code of a value that may be null (0 for null).</summary>
        public static int GetObjectHashCode(this object value)
        {
            return value == null ? 0 : value.GetHashCode();
        }
    }

    public static class ObjectCloneExtensions
    {
        /// <summary>Deep copy of an object graph (fields copied recursively; shared references stay shared).</summary>
        public static T Clone<T>(T source)
        {
            // The dictionary compares keys by reference, so two distinct objects that are Equals
            // still get separate copies, while one object reached twice maps to a single copy.
            return (T)Copy(source, new Dictionary<object, object>(ReferenceComparer.Instance));
        }

        private static object Copy(object source, Dictionary<object, object> copies)
        {
            if (source == null)
            {
                return null;
            }

            Type type = source.GetType();
            // Primitives, enums, strings, decimal, DateTime, Guid, TimeSpan, DateTimeOffset,
            // delegates and Type objects are returned as the same instance, not copied.
            if (type.IsPrimitive || type.IsEnum || source is string || source is decimal || source is DateTime || source is Guid
                || source is TimeSpan || source is DateTimeOffset || source is Delegate || source is Type)
            {
                return source;
            }

            // A reference object seen before returns its existing copy, which is what ends the
            // recursion on cycles. Boxed value types are not tracked.
            if (!type.IsValueType && copies.TryGetValue(source, out object done))
            {
                return done;
            }

            if (source is Array array)
            {
                // Array.Clone gives a shallow copy with the same shape and bounds. Its elements
                // are then replaced by deep copies, unless the element type is primitive and the
                // shallow copy already holds the values.
                Array arrayCopy = (Array)array.Clone();
                // The copy is registered before its elements are visited, so an element that
                // refers back to the array receives this copy.
                copies[source] = arrayCopy;
                if (!type.GetElementType().IsPrimitive)
                {
                    int[] index = new int[array.Rank];
                    CopyArray(array, arrayCopy, 0, index, copies);
                }
                return arrayCopy;
            }

            // Reference types are created without running any constructor and are then filled
            // field by field.
            object copy = type.IsValueType ? source : FormatterServices.GetUninitializedObject(type);
            if (!type.IsValueType)
            {
                // Registering before copying the fields lets a field that points back to source
                // receive copy, so a cycle A→B→A comes out as A'→B'→A'.
                copies[source] = copy;
            }

            // DeclaredOnly returns only the fields declared on t itself, so the loop walks up the
            // base types to reach private fields of base classes as well.
            for (Type t = type; t != null && t != typeof(object); t = t.BaseType)
            {
                foreach (FieldInfo field in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    object value = field.GetValue(source);
                    // Delegate-typed fields are set to null in the copy, so event subscriptions
                    // are not carried over. Every other field is copied by the same rules.
                    field.SetValue(copy, typeof(Delegate).IsAssignableFrom(field.FieldType) ? null : Copy(value, copies));
                }
            }
            return copy;
        }

        private static void CopyArray(Array source, Array target, int dimension, int[] index, Dictionary<object, object> copies)
        {
            // Recurses one dimension at a time, filling index as it goes, and copies elements only
            // at the last dimension. Lower bounds are honoured. For a 2×3 array the order is
            // (0,0), (0,1), (0,2), (1,0) and so on.
            for (int i = source.GetLowerBound(dimension); i <= source.GetUpperBound(dimension); i++)
            {
                index[dimension] = i;
                if (dimension == source.Rank - 1)
                {
                    target.SetValue(Copy(source.GetValue(index), copies), index);
                }
                else
                {
                    CopyArray(source, target, dimension + 1, index, copies);
                }
            }
        }

        private sealed class ReferenceComparer : IEqualityComparer<object>
        {
            public static readonly ReferenceComparer Instance = new ReferenceComparer();

            /// <summary>
            /// The comparison ignores any Equals or GetHashCode override on the key.
            /// RuntimeHelpers.GetHashCode gives the identity hash, which matches ReferenceEquals.
            /// </summary>
            public new bool Equals(object x, object y) => ReferenceEquals(x, y);

            public int GetHashCode(object obj) => RuntimeHelpers.GetHashCode(obj);
        }
    }
}
