/*
 * Maps project.xml for XmlSerializer: the Project root holds Group elements, each with a Name
 * attribute and Script elements carrying SQL text. The lists start empty, so a missing Group or
 * Script element leaves an empty list, not null.
 */
using System.Collections.Generic;
using System.Xml.Serialization;

namespace Norlanex.Suit.Utilities.Mappings
{
    /// <summary>
    /// 工程文件 project.xml 的根：&lt;Project&gt;&lt;Group Name="V2"&gt;&lt;Script&gt;SQL&lt;/Script&gt;&lt;/Group&gt;&lt;/Project&gt;
    /// </summary>
    [XmlRoot("Project")]
    public class ScriptRootMapping
    {
        /// <summary>
        /// 按版本分组的升级脚本，组名为 "V&lt;版本号&gt;"
        /// </summary>
        [XmlElement("Group")]
        public List<ScriptGroupMapping> Groups { get; set; } = new List<ScriptGroupMapping>();
    }

    /// <summary>
    /// 一个版本的脚本组
    /// </summary>
    public class ScriptGroupMapping
    {
        [XmlAttribute("Name")]
        public string Name { get; set; }

        /// <summary>
        /// Script children are added in the order they appear in the file.
        /// </summary>
        [XmlElement("Script")]
        public List<ScriptMapping> Scripts { get; set; } = new List<ScriptMapping>();
    }

    /// <summary>
    /// 一条 SQL 脚本
    /// </summary>
    public class ScriptMapping
    {
        /// <summary>
        /// The element's text content becomes the script, so SQL containing &lt; or &amp; has to be
        /// escaped or wrapped in CDATA in project.xml.
        /// </summary>
        [XmlText]
        public string Script { get; set; }
    }
}
