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
                    streamWriter.WriteLine(DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss.fff") + ":" + value);
                }
            }
            catch (Exception ex)
            {
                Console.WriteLine(ex.Message);
            }
        }
        public static void WriteClassLog(string TAG, object T)
        {
            string text = "";
            object obj = "";
            string text2 = "";
            try
            {
                Type type = T.GetType();
                PropertyInfo[] properties = type.GetProperties();
                for (int i = 0; i < properties.Length; i++)
                {
                    PropertyInfo propertyInfo = properties[i];
                    obj = propertyInfo.GetValue(T, null);
                    text = propertyInfo.Name;
                    if (obj != null && obj.ToString().Length > 0)
                    {
                        text2 += string.Format("[{0}]:[{1}] ", text, obj);
                    }
                }
                Log.WriteLog(TAG, type.Name + ": " + text2);
            }
            catch (Exception ex)
            {
                Log.WriteLog("WriteClassLog", ex.ToString());
            }
        }
    }
}
