// Stand-in for the product's hidden string table. It decodes NOTHING: every entry returns its own id as digits,
// so the callers get a placeholder text and no hidden string is recovered.
namespace Norlanex.JiHua.Common
{
    /// <summary>Placeholder string table: the text of an entry is its id as digits (nothing is decoded).</summary>
    public static class StringTable
    {
        /// <summary>The placeholder of the entry: its id as digits.</summary>
        public static string eF0YZf0gO(int id)
        {
            return id.ToString();
        }

        /// <summary>The second entry point of the same table, with the same placeholder.</summary>
        public static class NativeLoader
        {
            public static string DecryptString(int id)
            {
                return id.ToString();
            }
        }
    }
}
