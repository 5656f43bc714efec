using System;
using System.IO;
using System.Collections;
using XML_InterFace.Exceptions;

namespace XML_InterFace
{
    /// <summary>
    /// This Class Parses and Saves INI Files
    /// </summary>
    public class Ini
    {
        /// <summary>
        /// Constructor
        /// </summary>
        public Ini()
        {
            this.Keys = new Hashtable();
            this.Values = new Hashtable();
            this.Changed = false;
        }

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="filename"></param>
        public Ini(string filename)
        {
            this.Keys = new Hashtable();
            this.Values = new Hashtable();
            // A missing file gives an empty ini rather than an exception.
            if(File.Exists(filename))
            {
                StreamReader sr = new StreamReader(filename);
                this.Parse(sr);
                sr.Close();
            }
            // Parse adds keys through AddKey, which sets Changed, so the flag is cleared
            // afterwards to mean "no edits since load".
            this.Changed = false;
        }

        /// <summary>
        /// Returns a value based on Key and ValueName
        /// </summary>
        /// <param name="Key">Key Name as String</param>
        /// <param name="ValueName">Value Name as String</param>
        /// <returns>string</returns>
        public string GetValue(string Key, string ValueName)
        {
            Hashtable values = (Hashtable)Keys[Key];
            if(values != null)
            {
                if(values.ContainsKey(ValueName))
                {
                    return (string)values[ValueName];
                }
                else
                    throw new ValueDoesntExistException();
            }
            else
                throw new KeyDoesntExistException();
        }

        /// <summary>
        /// Returns a string based on Key, ValueName and a default value. The default value will
        /// be saved in the key if the valuename does not exist in said key.
        /// </summary>
        /// <param name="Key">Key Name as String</param>
        /// <param name="ValueName">Value Name as String</param>
        /// <param name="DefaultValue">Default Value to be used if Value doesnt exist.</param>
        /// <returns>string</returns>
        public string GetValue(string Key, string ValueName, string DefaultValue)
        {
            Hashtable values = (Hashtable)Keys[Key];
            if(values != null)
            {
                if(values.ContainsKey(ValueName))
                {
                    return (string)values[ValueName];
                }
                else
                {
                    // DefaultValue must not be null, since ToString is called on it before the
                    // write.
                    this.SetValue(Key, ValueName, DefaultValue.ToString());
                    return DefaultValue;
                }
            }
            else
            {
                // A read creates a missing key and stores the default, so it also sets Changed.
                this.AddKey(Key);
                this.SetValue(Key, ValueName, DefaultValue.ToString());
                return DefaultValue;
            }
        }

        /// <summary>
        /// Returns a bool based on Key, ValueName and a default value. The default value will
        /// be saved in the key if the valuename does not exist in said key.
        /// </summary>
        /// <param name="Key">Key Name as String</param>
        /// <param name="ValueName">Value Name as String</param>
        /// <param name="DefaultValue">Default Value to be used if Value doesnt exist.</param>
        /// <returns>bool</returns>
        public bool GetValue(string Key, string ValueName, bool DefaultValue)
        {
            Hashtable values = (Hashtable)Keys[Key];
            if(values != null)
            {
                if(values.ContainsKey(ValueName))
                {
                    string val = (string)values[ValueName];
                    if(val.Length > 0)
                    {
                        // Only the first character counts, case-insensitively: "1", "yes", "True"
                        // and "t" read as true. This lets the "True"/"False" text written for the
                        // default read back correctly.
                        char c = char.ToUpper(val[0]);
                        return (c == '1' || c == 'Y' || c == 'T');
                    }
                    else
                    {
                        // An empty value reads as false, not as the default.
                        return false;
                    }
                }
                else
                {
                    this.SetValue(Key, ValueName, DefaultValue.ToString());
                    return DefaultValue;
                }
            }
            else
            {
                this.AddKey(Key);
                this.SetValue(Key, ValueName, DefaultValue.ToString());
                return DefaultValue;
            }
        }

        /// <summary>
        /// Returns a integer based on Key, ValueName and a default value. The default value will
        /// be saved in the key if the valuename does not exist in said key.
        /// </summary>
        /// <param name="Key">Key Name as String</param>
        /// <param name="ValueName">Value Name as String</param>
        /// <param name="DefaultValue">Default Value to be used if Value doesnt exist.</param>
        /// <returns>int</returns>
        public int GetValue(string Key, string ValueName, int DefaultValue)
        {
            Hashtable values = (Hashtable)Keys[Key];
            if(values != null)
            {
                if(values.ContainsKey(ValueName))
                {
                    // A stored value that is not a whole number makes Convert.ToInt32 throw a
                    // FormatException.
                    return Convert.ToInt32((string)values[ValueName]);
                }
                else
                {
                    this.SetValue(Key, ValueName, DefaultValue.ToString());
                    return DefaultValue;
                }
            }
            else
            {
                this.AddKey(Key);
                this.SetValue(Key, ValueName, DefaultValue.ToString());
                return DefaultValue;
            }
        }

        /// <summary>
        /// Returns a value in the key less section of the ini.
        /// </summary>
        /// <param name="ValueName">Value Name as String</param>
        /// <returns>string</returns>
        public string GetBaseValue(string ValueName)
        {
            if(Values.ContainsKey(ValueName))
                return (string)Values[ValueName];
            else
                throw new ValueDoesntExistException();
        }

        /// <summary>
        /// Returns a value in the key less section about value names and a default value if the valuename doesnt exist.
        /// No Data is Saved.
        /// </summary>
        /// <param name="ValueName">value name as string</param>
        /// <param name="DefaultValue">Default Value</param>
        /// <returns>string</returns>
        public string GetBaseValue(string ValueName, string DefaultValue)
        {
            // Unlike the keyed overloads, a missing keyless value is not stored here.
            if(Values.ContainsKey(ValueName))
                return (string)Values[ValueName];
            else
                return DefaultValue;
        }

        /// <summary>
        /// Check if the key exists
        /// </summary>
        /// <param name="KeyName">Key Name as String</param>
        /// <returns>Exists as Bool</returns>
        public bool KeyExists(string KeyName)
        {
            return this.Keys.Contains(KeyName);
        }

        /// <summary>
        /// Check if the value exists in the key specified
        /// </summary>
        /// <param name="KeyName">Name of Key as string</param>
        /// <param name="ValueName">Name of Value as string</param>
        /// <returns>Exists as bool</returns>
        public bool ValueExists(string KeyName, string ValueName)
        {
            Hashtable values = (Hashtable)Keys[KeyName];
            if(values != null)
                return values.Contains(ValueName);
            else
                return false;
        }

        /// <summary>
        /// Check if the value exists in the key less section of the file
        /// </summary>
        /// <param name="ValueName">Name of The Value as String</param>
        /// <returns>Exists as Bool</returns>
        public bool ValueExists(string ValueName)
        {
            return this.Values.Contains(ValueName);
        }

        /// <summary>
        /// Set the value of said key...  Also Sets Changed to true
        /// </summary>
        /// <param name="Key">Key Name as string</param>
        /// <param name="ValueName">Value Name as string</param>
        /// <param name="Value">Value Object to Save.</param>
        public void SetValue(string Key, string ValueName, string Value)
        {
            // The key must already exist. Call AddKey first, because this never creates it.
            Hashtable values = (Hashtable)Keys[Key];
            if(values != null)
            {
                values[ValueName] = Value;
            }
            else
                throw new KeyDoesntExistException();
            // Changed is set only after a successful write. A missing key throws before the flag
            // is touched.
            this.Changed = true;
        }

        /// <summary>
        /// Sets the value in the key less section of the ini... Also sets Changed to True.
        /// </summary>
        /// <param name="ValueName">Value Name as string</param>
        /// <param name="Value">Value Object to Save.</param>
        public void SetValue(string ValueName, string Value)
        {
            this.Values[ValueName] = Value;
            this.Changed = true;
        }

        /// <summary>
        /// Applies the key to the ini...  Also sets Changed to true
        /// </summary>
        /// <param name="NewKey">Key Name as string</param>
        public void AddKey(string NewKey)
        {
            Hashtable values = new Hashtable();
            // This overwrites an existing key with an empty table and drops all of its values.
            Keys[NewKey] = values;
            this.Changed = true;
        }

        /// <summary>
        /// Saves the data that has been processed by the ini file to the specified file.
        /// </summary>
        /// <param name="filename">The file to save to (this should be fully qualified)</param>
        public void Save(string filename)
        {
            StreamWriter sw = new StreamWriter(filename);
            // Keyless values are written before any section header because on reload only lines
            // above the first header land in Values. Hashtable order is unspecified, so entry
            // order is not kept between load and save.
            IDictionaryEnumerator hInner = this.Values.GetEnumerator();
            while(hInner.MoveNext())
            {
                sw.WriteLine("{0}={1}", hInner.Key, hInner.Value);
            }
            IDictionaryEnumerator hOuter = this.Keys.GetEnumerator();
            while(hOuter.MoveNext())
            {
                IDictionaryEnumerator hTarget = ((Hashtable)hOuter.Value).GetEnumerator();
                sw.WriteLine("[{0}]", hOuter.Key);
                while(hTarget.MoveNext())
                {
                    sw.WriteLine("{0}={1}", hTarget.Key, hTarget.Value);
                }
            }
            sw.Close();
            // Changed is cleared only after the writer is closed, so a failed write leaves it set.
            this.Changed = false;
        }

        /// <summary>
        /// Helper Method
        /// used to parse information from the INI.
        /// </summary>
        /// <param name="sr"></param>
        private void Parse(TextReader sr)
        {
            Hashtable target = null;
            String s;
            while((s = sr.ReadLine()) != null)
            {
                int start = 0;
                String buffer;
                String Value;
                int p;
                while(s.Length > start && char.IsWhiteSpace(s, start)) start++;
                if(s.Length > start && s[start] != ';')
                {
                    if(s[start] == '[')
                    {
                        p = s.IndexOf(']', start);
                        if(p == -1) throw new InvalidInputException();
                        // The section name is trimmed, so "[ a ]" gives key "a". An empty "[]"
                        // gives an empty key name.
                        String bufferKey = s.Substring(start + 1, p - start - 1).Trim();
                        // AddKey replaces a key's table with an empty one, so a repeated section
                        // header must reuse the existing table. The two blocks then merge, and
                        // later duplicate names overwrite earlier ones.
                        if(!this.Keys.ContainsKey(bufferKey))
                            this.AddKey(bufferKey);
                        target = (Hashtable)Keys[bufferKey];
                        while(s.Length > ++p && char.IsWhiteSpace(s, p)) ;
                        if(s.Length > p && s[p] != ';')
                        {
                            throw new InvalidInputException();
                        }
                    }
                    else
                    {
                        // Only the first '=' splits the line, so a name cannot contain '=' but a
                        // value can. For example, "x=1=2" gives name "x" and value "1=2". A
                        // non-blank, non-comment line with no '=' throws.
                        p = s.IndexOf('=', start);
                        if(p == -1) throw new InvalidInputException();
                        buffer = s.Substring(start, p - start).Trim();
                        start = p + 1;
                        // A ';' after the '=' starts a comment, so a stored value cannot keep a
                        // ';' through a save and reload. For example, "a = b ; c" reads as name
                        // "a" with value "b".
                        if((p = s.IndexOf(';', start)) != -1)
                        {
                            Value = s.Substring(start, p - start).Trim();
                        }
                        else
                        {
                            Value = s.Substring(start).Trim();
                        }
                        // Lines before the first section header have no target and go to the
                        // keyless Values table.
                        if(target != null)
                        {
                            target[buffer] = Value;
                        }
                        else
                            Values[buffer] = Value;
                    }
                }
            }
        }

        #region fields
        /// <summary>
        /// Found Keys and Sub Values
        /// </summary>
        private Hashtable Keys;

        /// <summary>
        /// Found Key less values
        /// </summary>
        private Hashtable Values;

        /// <summary>
        /// Tells if changes have been made since last save/load
        /// </summary>
        public bool Changed;

        #endregion
    }
}
