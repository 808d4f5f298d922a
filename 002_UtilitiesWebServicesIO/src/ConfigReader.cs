using System;
using System.Configuration;

namespace Utilities.WebServices.IO
{
    public class ConfigReader
    {
        private AppSettingsReader config;

        public ConfigReader()
        {
            config = new AppSettingsReader();
        }

        public string GetString(string key, string defVal = "")
        {
            string ret = defVal;
            try
            {
                ret = (string)config.GetValue(key, typeof(string));
            }
            catch (Exception)
            {
                // this is to intercept exceptions if the string being read does not exist
            }
            return ret;
        }
        public int GetInt32(string key, int defVal = 0)
        {
            int ret = defVal;
            try
            {
                ret = (int)config.GetValue(key, typeof(int));
            }
            catch (Exception)
            {
                // this is to intercept exceptions if the string being read does not exist
            }
            return ret;
        }
    }
}
