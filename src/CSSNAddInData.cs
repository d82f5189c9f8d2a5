/*
 * Parses a semicolon-separated list of key=value pairs into a dictionary when the object is built.
 * Callers can then read, set and remove entries by key, and write them back out in the same
 * format.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace cyviRix.Prm.AddIns
{
    public class CSSNAddInData : IDisposable
    {
        private Dictionary<string, string> dataList;
        private string data;

        /// <summary>
        /// Parsing runs at once, so a string holding the same key twice makes Dictionary.Add throw
        /// and the constructor fails.
        /// </summary>
        public CSSNAddInData(string data)
        {
            dataList = new Dictionary<string, string>();
            this.data = data;
            ParseData();
        }

        public void Dispose()
        {
            dataList = null;
        }

        /// <summary>
        /// A missing key and a stored null both come back as "", so callers can compare the result
        /// without a null check.
        /// </summary>
        public string GetProperty(string key)
        {
            string returnValue = "";
            if (dataList.ContainsKey(key)) returnValue = dataList[key];
            if (returnValue == null) returnValue = "";
            return returnValue;
        }

        public Boolean SetProperty(string key, string value)
        {
            Boolean returnValue = false;
            if (!string.IsNullOrEmpty(key))
            {
                if(dataList.ContainsKey(key))
                    dataList[key] = value;
                else
                    dataList.Add(key, value);
                returnValue = true;
            }
            return returnValue;
        }

        public void Clear()
        {
            dataList.Clear();
        }

        /// <summary>
        /// Returns true whether or not the key was present.
        /// </summary>
        public Boolean RemoveProperty(string key)
        {
            if (dataList.ContainsKey(key)) dataList.Remove(key);
            return true;
        }

        public string GetPropertiesString()
        {

            // Joins entries in the dictionary's enumeration order; for example, a→1 and b→2 give
            // "a=1;b=2".
            return String.Join(";", dataList.Select(x => x.Key + "=" + x.Value).ToArray());
        }

        private void ParseData()
        {
            if (!string.IsNullOrEmpty(data))
            {
                string key, value;
                foreach (string item in data.Split(';'))
                {
                    // Splitting into at most two parts keeps any later '=' in the value, so
                    // "k=a=b" gives key k and value "a=b". A lone "b" gets value "", and an item
                    // with an empty key is skipped.
                    string[] pair = item.Trim().Split(new char[] { '=' }, 2);
                    key = pair[0].Trim();
                    if (!string.IsNullOrEmpty(key))
                    {
                        value = (pair.Length > 1 ? pair[1].Trim() : "");
                        dataList.Add(key, value);
                    }
                }
            }
        }
    }
}
