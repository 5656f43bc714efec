/*
 * Appends timestamped, tagged lines to LOG.log in the current working directory, opening and
 * closing the file for each line. WriteClassLog builds a single line from an object's public
 * properties through reflection and passes it to WriteLog. A failure to write the log never
 * propagates: WriteLog prints the error to the console and returns.
 */
using System;
using System.IO;
using System.Reflection;

namespace XML_InterFace
{
    class Log
    {
        public static void WriteLog(string TAG, string rawmessage)
        {
            string path = Environment.CurrentDirectory + "\\LOG.log";
            string value = string.Format("[{0}] {1}", TAG, rawmessage);
            try
            {
                using (StreamWriter streamWriter = new StreamWriter(path, true))
                {
                    // Each line holds a millisecond timestamp, a colon, then "[TAG] message".
                    streamWriter.WriteLine(DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss.fff") + ":" + value);
                }
            }
            catch (Exception ex)
            {
                Console.WriteLine(ex.Message);
            }
        }
        public static void WriteClassLog(string TAG, object instance)
        {
            string propertyName = "";
            object propertyValue = "";
            string propertyText = "";
            try
            {
                Type type = instance.GetType();
                PropertyInfo[] properties = type.GetProperties();
                for (int i = 0; i < properties.Length; i++)
                {
                    PropertyInfo propertyInfo = properties[i];
                    propertyValue = propertyInfo.GetValue(instance, null);
                    propertyName = propertyInfo.Name;
                    // Null and empty-string values are skipped. For example, a Quantity of "2"
                    // adds "[Quantity]:[2] ", while a null ProductID adds nothing.
                    if (propertyValue != null && propertyValue.ToString().Length > 0)
                    {
                        propertyText += string.Format("[{0}]:[{1}] ", propertyName, propertyValue);
                    }
                }
                Log.WriteLog(TAG, type.Name + ": " + propertyText);
            }
            catch (Exception ex)
            {
                // Reflection errors, such as a null instance, are logged under a fixed tag rather
                // than the caller's tag.
                Log.WriteLog("WriteClassLog", ex.ToString());
            }
        }
    }
}
