/*
 * Fixed Chinese texts for the window that adds or edits a QQ group name: two window titles and
 * four validation messages. Each is a read-only static property that returns the same literal
 * every time.
 */
namespace Norlanex.Suit.Properties
{
    /// <summary>
    /// 界面文字（添加/修改 QQ 群名称窗口）
    /// </summary>
    public static class Language
    {
        /// <summary>添加模式的窗口标题</summary>
        public static string StrQunNew
        {
            get { return "添加群名称"; }
        }

        /// <summary>修改模式的窗口标题</summary>
        public static string StrQunEdit
        {
            get { return "修改群名称"; }
        }

        public static string StrQunNameNull
        {
            get { return "群名称不能为空！"; }
        }

        public static string StrQunNameChangeIsNull
        {
            get { return "群名称没有改变！"; }
        }

        public static string StrQunNameLoopEdit
        {
            get { return "已经有同名的群名称，请换一个名称！"; }
        }

        public static string StrQunNameLoop
        {
            get { return "该群名称已经存在！"; }
        }
    }
}
