/*
 * Defines four norm kinds numbered from one, leaving default zero unnamed; XmlEnum pins each
 * member's XML name.
 */
using System.Xml.Serialization;

namespace Norlanex.Lottery.Entity
{
    public enum LotteryNormType
    {
        [XmlEnum("NumberNorm")]
        NumberNorm = 1,
        [XmlEnum("SystemNorm")]
        SystemNorm = 2,
        [XmlEnum("SystemExpandNorm")]
        SystemExpandNorm = 3,
        [XmlEnum("CustomNorm")]
        CustomNorm = 4
    }
}
