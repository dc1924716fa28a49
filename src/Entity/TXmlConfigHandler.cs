/*
 * Reads text values from an XML file. The file is loaded on the first ReadValue and the parsed
 * document is reused afterwards, so later changes to the file are not seen.
 */
using System.IO;
using System.Xml;

namespace Zenrolor.Compressor.Entity
{
    /// <summary>
    /// XML配置文件读取
    /// </summary>
    public class TXmlConfigHandler
    {
        private string fileName;
        private XmlDocument doc;

        public TXmlConfigHandler(string fileName)
        {
            this.fileName = fileName;
        }

        /// <summary>
        /// 读取 section/key 节点的文本，首次读取时加载文件
        /// </summary>
        public string ReadValue(string section, string key)
        {
            if (doc == null)
            {
                doc = new XmlDocument();
                using (Stream stream = File.OpenRead(fileName))
                {
                    doc.Load(stream);
                }
            }
            // A missing section/key node makes SelectSingleNode return null, and reading InnerText
            // then throws.
            return doc.SelectSingleNode(section + "/" + key).InnerText;
        }
    }
}
