/*
 * Reads the XML configuration embedded in this assembly and compares its version with a version
 * string downloaded from the web. It then copies search URLs and regular expressions into the
 * caller's dictionary under fixed keys. It returns false only when the versions differ; if the
 * download fails, it shows a message and loading continues.
 */
using System;
using System.Collections.Generic;
using System.Xml;
using System.Reflection;
using System.IO;
using DH.FC.WEBDOWN;
using System.Windows.Forms;

namespace Aliexpress.bll
{
    public class ReadXmlConfig
    {
        public static bool LoadRegexConfig(Dictionary<string, string> regexDict)
        {
            Type mytype = MethodBase.GetCurrentMethod().DeclaringType;
            string app = mytype.Namespace;
            Assembly myAssembly = Assembly.GetExecutingAssembly();
            // The resource name is the declaring type's namespace plus ".config.xml", so the file
            // must be embedded under exactly that name.
            Stream stream = myAssembly.GetManifestResourceStream(app + ".config.xml");
            XmlDocument xmlDoc = new XmlDocument();
            // With no resolver, external resources referenced by the document are not fetched.
            xmlDoc.XmlResolver = null;
            using (stream)
                xmlDoc.Load(stream);

            XmlNode configNodes = xmlDoc.SelectSingleNode("/config");
            // If there is no config root element, nothing is read and true is returned with the
            // dictionary unchanged.
            if (configNodes != null)
            {
                string versionurl = configNodes.SelectSingleNode("version/url").InnerText;
                string current = configNodes.SelectSingleNode("version/current").InnerText;
                string downloadurl = configNodes.SelectSingleNode("version/downloadurl").InnerText;
                try
                {
                    string webcurrent = DownloadHelper.DownloadString(versionurl);
                    // The comparison ignores surrounding whitespace and letter case, so " 1.0A"
                    // equals "1.0a".
                    if (current.Trim().ToLower() != webcurrent.Trim().ToLower())
                    {
                        MessageBox.Show("您目前使用的版本不是最新版，请您去【" + downloadurl + "】更新");
                        // Returns before any key is added, so the dictionary is left unchanged.
                        return false;
                    }
                }
                catch (Exception)
                {
                    MessageBox.Show("未能获取到最新版本号，请您去【" + downloadurl + "】查看是否有更新");
                }

                // Dictionary.Add throws on an existing key, so the caller must pass a dictionary
                // without these keys. Every listed node must also exist, or reading its InnerText
                // fails.
                regexDict.Add("esearchurl", configNodes.SelectSingleNode("e-searchurl").InnerText.Trim());
                regexDict.Add("searchurl", configNodes.SelectSingleNode("searchurl").InnerText.Trim());
                regexDict.Add("root", configNodes.SelectSingleNode("regex/root").InnerText.Trim());
                regexDict.Add("line", configNodes.SelectSingleNode("regex/line").InnerText.Trim());
                regexDict.Add("count", configNodes.SelectSingleNode("regex/count").InnerText.Trim());
                regexDict.Add("keywords", configNodes.SelectSingleNode("regex/keywords").InnerText.Trim());
                XmlNodeList batchoutputdisplay = configNodes.SelectNodes("batch/col");
                // Columns get the keys batch_col_0, batch_col_1 and so on, in document order.
                for (int i = 0; i < batchoutputdisplay.Count; i++)
                {
                    string cname = "batch_col_" + i;
                    regexDict.Add(cname, batchoutputdisplay[i].InnerText.Trim());
                }
                regexDict.Add("batch_url", configNodes.SelectSingleNode("batch/url").InnerText.Trim());
                regexDict.Add("batch_regex", configNodes.SelectSingleNode("batch/regex").InnerText.Trim());
            }
            return true;
        }
    }
}
