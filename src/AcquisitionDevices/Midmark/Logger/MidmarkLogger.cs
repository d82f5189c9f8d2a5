/*
 * Appends timestamped diagnostic lines to Midmark.log in the application base directory. Every
 * write goes through Log, which opens the file in append mode, writes one line and closes it under
 * a shared lock, and which reports its own failures to the console instead of throwing. LogObject
 * and LogProperty call each other to dump an object's public readable properties by reflection,
 * descending to maxDepth and cutting long strings and collections short. FormatValue renders
 * single dictionary entries and collection items without descending. LogMethodEntry and
 * LogException turn one call or one exception into lines.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Text;

namespace cyviRix.Prm.AddIns.AcquisitionDevices.Midmark.Logger
{
    public static class MidmarkLogger
    {
        // Path to the log file
        private static readonly string logFilePath = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Midmark.log");
        /// <summary>
        /// Serializes file access across threads. The lock is reentrant, so ClearLog can call Log
        /// while already holding it.
        /// </summary>
        private static readonly object lockObj = new object();

        /// <summary>
        /// Clears the contents of the log file
        /// </summary>
        public static void ClearLog()
        {
            try
            {
                lock (lockObj)
                {
                    // Truncating leaves an empty file; when none exists, the next Log call creates
                    // it, because append mode creates missing files.
                    if (File.Exists(logFilePath))
                    {
                        File.WriteAllText(logFilePath, string.Empty);
                        Log("Log file cleared.");
                    }
                    else
                    {
                        Log("Log file does not exist. A new log file will be created.");
                    }
                }
            }
            catch (Exception ex)
            {
                Console.WriteLine("Failed to clear log file: " + ex.Message);
            }
        }

        /// <summary>
        /// Logs a message to the log file
        /// </summary>
        /// <param name="message">Message to log</param>
        public static void Log(string message)
        {
            try
            {
                lock (lockObj)
                {
                    using (StreamWriter writer = new StreamWriter(logFilePath, true))
                    {
                        // DateTime.Now gives local time in the current culture's format.
                        writer.WriteLine($"{DateTime.Now}: {message}");
                    }
                }
            }
            catch (Exception ex)
            {
                Console.WriteLine("Failed to log message: " + ex.Message);
            }
        }

        /// <summary>
        /// Logs an object's properties and values
        /// </summary>
        /// <param name="prefix">Message to display before the object details</param>
        /// <param name="obj">The object to log</param>
        /// <param name="maxDepth">Maximum depth for nested property inspection (default: 1)</param>
        /// <param name="currentDepth">Current depth in the object hierarchy (for recursion)</param>
        public static void LogObject(string prefix, object obj, int maxDepth = 1, int currentDepth = 0)
        {
            // Usually only a top-level call gets here with null, because LogProperty catches
            // nested nulls first.
            if (obj == null)
            {
                Log($"{prefix}: NULL OBJECT");
                return;
            }

            string indent = new string(' ', currentDepth * 2);
            Type type = obj.GetType();

            // Log the object type and prefix
            if (currentDepth == 0)
            {
                // Recursive calls pass an empty prefix, so the header line appears only for the
                // outermost object.
                Log($"{prefix}: {type.Name} instance");
            }

            // Check if we've reached the maximum depth for nested object inspection
            if (currentDepth > maxDepth)
            {
                return;
            }

            try
            {
                // Handle special collection types
                if (obj is System.Collections.IDictionary dictionary)
                {
                    int itemCount = 0;
                    int maxItems = 10; // Limit number of items to display

                    foreach (System.Collections.DictionaryEntry entry in dictionary)
                    {
                        if (itemCount >= maxItems)
                        {
                            Log($"{indent}  - ... and {dictionary.Count - maxItems} more items");
                            break;
                        }

                        string keyStr = FormatValue(entry.Key);
                        string valueStr = FormatValue(entry.Value);
                        Log($"{indent}  - {keyStr}: {valueStr}");
                        itemCount++;
                    }
                    return;
                }

                // Get all public properties of the object
                PropertyInfo[] properties = type.GetProperties(BindingFlags.Public | BindingFlags.Instance);

                // Any other object, lists included, is shown through its properties. For example,
                // a top-level List<T> logs as "List`1 instance" plus Capacity and Count, not its
                // items, since its indexer is skipped.
                foreach (PropertyInfo property in properties)
                {
                    try
                    {
                        // Skip indexers
                        if (property.GetIndexParameters().Length > 0)
                        {
                            continue;
                        }

                        // Skip write-only properties
                        if (!property.CanRead)
                        {
                            continue;
                        }

                        // Get the property value
                        object value = property.GetValue(obj);
                        LogProperty(indent, property.Name, value, maxDepth, currentDepth);
                    }
                    catch (TargetInvocationException tie)
                    {
                        Log($"{indent}  - {property.Name}: Error accessing property: {tie.InnerException?.Message ?? tie.Message}");
                    }
                    catch (Exception ex)
                    {
                        Log($"{indent}  - {property.Name}: Error: {ex.Message}");
                    }
                }
            }
            catch (Exception ex)
            {
                Log($"{indent}Error processing object: {ex.Message}");
            }
        }

        /// <summary>
        /// Picks one rendering per value, in this order: null, string, byte array, simple value,
        /// collection, nested object; it returns after the first match.
        /// </summary>
        private static void LogProperty(string indent, string propName, object value, int maxDepth, int currentDepth)
        {
            if (value == null)
            {
                Log($"{indent}  - {propName}: NULL");
                return;
            }

            // Handle different value types
            if (value is string strValue)
            {
                // Truncate long strings
                if (strValue.Length > 100)
                {
                    Log($"{indent}  - {propName}: \"{strValue.Substring(0, 97)}...\" (length: {strValue.Length})");
                }
                else
                {
                    Log($"{indent}  - {propName}: \"{strValue}\"");
                }
                return;
            }

            if (value is byte[] byteArray)
            {
                // Byte arrays log only their length, never their contents.
                Log($"{indent}  - {propName}: byte[{byteArray.Length}]");
                return;
            }

            // Handle primitive and known simple types
            if (value.GetType().IsPrimitive || value is DateTime || value is TimeSpan ||
                value is decimal || value is Guid)
            {
                Log($"{indent}  - {propName}: {value}");
                return;
            }

            // Handle collections
            if (value is System.Collections.IEnumerable enumerable && !(value is string))
            {
                // A total is known only for ICollection; other sequences are listed without one.
                int? count = null;

                // Try to get the count if it's a collection
                if (value is System.Collections.ICollection collection)
                {
                    count = collection.Count;
                }

                string countInfo = count.HasValue ? $" ({count} items)" : "";
                Log($"{indent}  - {propName}: Collection{countInfo}");

                // If we've reached max depth, don't inspect items
                if (currentDepth >= maxDepth)
                {
                    return;
                }

                // Log items up to a maximum count
                int itemCount = 0;
                int maxItems = 5; // Maximum items to display

                // Items go through FormatValue, so they never recurse. At most 5 print; e.g. 8
                // items give 5 lines and "... and 3 more items". The loop pulls one item past the
                // limit before it stops.
                foreach (var item in enumerable)
                {
                    if (itemCount >= maxItems)
                    {
                        if (count.HasValue)
                        {
                            Log($"{indent}    - ... and {count.Value - maxItems} more items");
                        }
                        else
                        {
                            Log($"{indent}    - ... and more items");
                        }
                        break;
                    }

                    string itemStr = FormatValue(item);
                    Log($"{indent}    - {itemStr}");
                    itemCount++;
                }
                return;
            }

            // For complex objects, if we're at max depth just show type name
            if (currentDepth >= maxDepth)
            {
                Log($"{indent}  - {propName}: {value.GetType().Name} instance");
                return;
            }

            // For complex objects, recursively log their properties
            Log($"{indent}  - {propName}: {value.GetType().Name} {{");
            LogObject("", value, maxDepth, currentDepth + 1);
            Log($"{indent}  }}");
        }

        /// <summary>
        /// One-line rendering for dictionary keys and values and for collection items. Strings over
        /// 50 characters become their first 47 plus "...", byte arrays show their length, simple
        /// values use ToString, and anything else shows its type name only.
        /// </summary>
        private static string FormatValue(object value)
        {
            if (value == null)
                return "NULL";

            if (value is string str)
            {
                // Truncate long strings
                if (str.Length > 50)
                    return $"\"{str.Substring(0, 47)}...\" (length: {str.Length})";
                else
                    return $"\"{str}\"";
            }

            if (value is byte[] array)
                return $"byte[{array.Length}]";

            if (value.GetType().IsPrimitive || value is DateTime || value is TimeSpan ||
                value is decimal || value is Guid)
                return value.ToString();

            // For complex objects, just show type name
            return $"{value.GetType().Name} instance";
        }

        /// <summary>
        /// Logs the entry of a method with its parameters
        /// </summary>
        /// <param name="methodName">Name of the method being entered</param>
        /// <param name="parameters">Method parameters as key-value pairs</param>
        public static void LogMethodEntry(string methodName, params object[] parameters)
        {
            StringBuilder paramInfo = new StringBuilder();
            paramInfo.Append($"ENTER: {methodName}(");

            for (int i = 0; i < parameters.Length; i++)
            {
                // Each argument is rendered by ToString with no length limit, or as "null"; e.g.
                // LogMethodEntry("Run", 5, null) logs "ENTER: Run(5, null)".
                paramInfo.Append(parameters[i]?.ToString() ?? "null");
                if (i < parameters.Length - 1)
                    paramInfo.Append(", ");
            }

            paramInfo.Append(")");
            Log(paramInfo.ToString());
        }

        /// <summary>
        /// Logs an exception with its stack trace
        /// </summary>
        /// <param name="context">Context where the exception occurred</param>
        /// <param name="ex">Exception to log</param>
        public static void LogException(string context, Exception ex)
        {
            Log($"EXCEPTION in {context}: {ex.GetType().Name} - {ex.Message}");
            Log($"Stack Trace: {ex.StackTrace}");

            // Only the first inner exception is logged, with type and message but no stack trace;
            // deeper ones are not walked.
            if (ex.InnerException != null)
            {
                Log($"Inner Exception: {ex.InnerException.GetType().Name} - {ex.InnerException.Message}");
            }
        }
    }
}
