using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Text;
using System.Threading;
using System.Windows.Forms;
using Newtonsoft.Json;
using Norlanex.JiHua.Common.ClientService;
using Norlanex.Lottery.Entity;
using Norlanex.Suit.Utilities;

namespace Norlanex.JiHua.Common
{
    /// <summary>
    /// UI and helper functions shared by the screens: running work on the UI thread, reminders, notices and
    /// progress windows, reading back-end replies, input checks, permission gates and the client log files.
    /// </summary>
    public static class CommonHelper
    {
        private static readonly object logLock = new object();
        private static readonly Color remindColor = Color.OrangeRed;
        /// <summary>Delay timers not yet fired (held here so they are not collected before they fire).</summary>
        private static readonly HashSet<System.Threading.Timer> pendingTimers = new HashSet<System.Threading.Timer>();

        #region UI thread

        /// <summary>The control work for the UI is run on: the given one, else the main window, else any open window.</summary>
        private static Control UiTarget(Control owner)
        {
            if (owner != null && !owner.IsDisposed && owner.IsHandleCreated)
            {
                return owner;
            }
            var main = MainWindow();
            if (main != null && !main.IsDisposed && main.IsHandleCreated)
            {
                return main;
            }
            return null;
        }

        /// <summary>The window owning reminders and notices.</summary>
        private static Form MainWindow()
        {
            Form main = JiHuaApp.Cache.MainForm;
            if (main != null && !main.IsDisposed)
            {
                return main;
            }
            try
            {
                return Application.OpenForms.Cast<Form>().FirstOrDefault(f => !f.IsDisposed && f.IsHandleCreated && !(f.Tag is HelperWindowTag));
            }
            catch (InvalidOperationException)
            {
                return null;
            }
        }

        /// <summary>
        /// Whether the caller is on target's UI thread. Mono answers InvokeRequired false while a shown window is still
        /// being made (its Load runs then), so the caller must also hold the synchronisation context a control's thread has.
        /// </summary>
        private static bool OnUiThread(Control target)
        {
            return !target.InvokeRequired && SynchronizationContext.Current is WindowsFormsSynchronizationContext;
        }

        /// <summary>
        /// Runs the work on the UI thread of owner (or the main window) without waiting. When runNowOnUiThread is set
        /// and the caller already is on that thread, it runs at once. Errors are written to the client log.
        /// </summary>
        private static void Post(Control owner, Action work, bool runNowOnUiThread)
        {
            Action guarded = () =>
            {
                try
                {
                    work();
                }
                catch (Exception ex)
                {
                    WriteClientTxtErrLog("CommonHelper.BeginInvoke", ex);
                }
            };
            var target = UiTarget(owner);
            if (target == null || (runNowOnUiThread && OnUiThread(target)))
            {
                guarded();
                return;
            }
            try
            {
                target.BeginInvoke(guarded);
            }
            catch (InvalidOperationException)
            {
                // the window closed meanwhile
            }
        }

        /// <summary>Runs the work on the UI thread of owner (or the main window) and waits for it.</summary>
        private static void Send(Control owner, Action work)
        {
            var target = UiTarget(owner);
            if (target == null || !target.InvokeRequired)
            {
                work();
                return;
            }
            target.Invoke(work);
        }

        /// <summary>Runs the work on owner's UI thread after the delay.</summary>
        private static void PostDelayed(Control owner, Action work, TimeSpan delay)
        {
            System.Threading.Timer timer = null;
            timer = new System.Threading.Timer(_ =>
            {
                lock (pendingTimers)
                {
                    pendingTimers.Remove(timer);
                }
                timer.Dispose();
                Post(owner, work, false);
            }, null, Timeout.Infinite, Timeout.Infinite);
            lock (pendingTimers)
            {
                pendingTimers.Add(timer);
            }
            timer.Change(delay, Timeout.InfiniteTimeSpan);
        }

        /// <summary>
        /// Runs the action on the UI thread (the main window's) without waiting; on the UI thread itself it runs at
        /// once when runNowOnUiThread is set, else it is queued behind the current work.
        /// </summary>
        public static void BeginInvoke(GJAction action, bool runNowOnUiThread = true)
        {
            Post(null, () => action(), runNowOnUiThread);
        }

        /// <summary>Runs the action on owner's UI thread without waiting (see the other overload).</summary>
        public static void BeginInvoke(Control owner, GJAction action, bool runNowOnUiThread)
        {
            Post(owner, () => action(), runNowOnUiThread);
        }

        /// <summary>Runs the action on owner's UI thread (the main window's when owner is null) and waits for it.</summary>
        public static void Invoke(GJAction action, Control owner)
        {
            Send(owner, () => action());
        }

        /// <summary>Runs the action on owner's UI thread after the given seconds.</summary>
        public static void DelayAction(Control owner, GJAction action, int seconds)
        {
            PostDelayed(owner, () => action(), TimeSpan.FromSeconds(seconds));
        }

        /// <summary>Shows the control after the delay (it stays hidden meanwhile, so a half-built view does not flicker).</summary>
        public static void DelayVisible(Control control, double seconds)
        {
            PostDelayed(control, () =>
            {
                if (!control.IsDisposed)
                {
                    control.Visible = true;
                }
            }, TimeSpan.FromSeconds(seconds));
        }

        #endregion

        #region reminders, notices and progress

        /// <summary>Marks the small windows of this class, so they are never taken for the main window.</summary>
        private class HelperWindowTag
        {
        }

        /// <summary>
        /// Whether a window can be shown: there is a UI thread to show it on (a window, or a message loop on this
        /// thread). Without one the text goes to the debug log instead.
        /// </summary>
        private static bool CanShowWindow(string text)
        {
            if (UiTarget(null) != null || Application.MessageLoop)
            {
                return true;
            }
            LogDebug("NoWindow", text);
            return false;
        }

        private static Form NewHelperWindow(string title, Size size)
        {
            var form = new Form
            {
                Text = title,
                Size = size,
                ShowInTaskbar = false,
                TopMost = true,
                StartPosition = FormStartPosition.Manual,
                MinimizeBox = false,
                MaximizeBox = false,
                Tag = new HelperWindowTag(),
            };
            var main = MainWindow();
            Rectangle area = main != null && main.Visible ? main.Bounds : Screen.PrimaryScreen.WorkingArea;
            form.Location = new Point(area.Left + (area.Width - size.Width) / 2, area.Top + (area.Height - size.Height) / 2);
            return form;
        }

        private static Label NewTextLabel(string text, Color color)
        {
            return new Label
            {
                Text = text,
                ForeColor = color,
                Dock = DockStyle.Fill,
                TextAlign = ContentAlignment.MiddleCenter,
                Padding = new Padding(8),
            };
        }

        /// <summary>
        /// A helper window shown on the UI thread and closed from any thread, once. Closing before the window was
        /// built means it is never shown.
        /// </summary>
        private class HelperWindow
        {
            private readonly object sync = new object();
            private Form form;
            private bool closed;

            /// <summary>Shows the window unless it was closed already.</summary>
            public void Show(Form window)
            {
                lock (sync)
                {
                    if (closed)
                    {
                        window.Dispose();
                        return;
                    }
                    form = window;
                }
                window.Show();
            }

            public void Close()
            {
                Form window;
                lock (sync)
                {
                    if (closed)
                    {
                        return;
                    }
                    closed = true;
                    window = form;
                }
                if (window == null || window.IsDisposed)
                {
                    return;
                }
                Action close = () =>
                {
                    if (!window.IsDisposed)
                    {
                        window.Close();
                    }
                };
                if (window.IsHandleCreated && window.InvokeRequired)
                {
                    window.BeginInvoke(close);
                }
                else
                {
                    close();
                }
            }
        }

        /// <summary>Shows a reminder for ms milliseconds; the returned action closes it earlier (from any thread).</summary>
        public static GJAction ShowRemindMessage(string message, int ms = 3000)
        {
            var window = new HelperWindow();
            GJAction close = window.Close;
            if (!CanShowWindow(message))
            {
                return close;
            }
            Post(null, () =>
            {
                var toast = NewHelperWindow("", new Size(320, 64));
                toast.FormBorderStyle = FormBorderStyle.FixedToolWindow;
                toast.BackColor = Color.LightYellow;
                toast.Controls.Add(NewTextLabel(message, Color.Black));
                var timer = new System.Windows.Forms.Timer { Interval = Math.Max(1, ms) };
                timer.Tick += (s, e) =>
                {
                    timer.Dispose();
                    close();
                };
                toast.FormClosed += (s, e) => timer.Dispose();
                window.Show(toast);
                timer.Start();
            }, true);
            return close;
        }

        /// <summary>A notice window (温馨提示) with the message and a close button; warnings in red.</summary>
        public static void ShowNotP(string message, bool isWarning = false)
        {
            if (!CanShowWindow(message))
            {
                return;
            }
            Post(null, () =>
            {
                var form = NewHelperWindow("温馨提示", new Size(360, 160));
                form.FormBorderStyle = FormBorderStyle.FixedDialog;
                var ok = new Button { Text = "确定", Dock = DockStyle.Bottom, Height = 28 };
                ok.Click += (s, e) => form.Close();
                form.Controls.Add(NewTextLabel(message, isWarning ? remindColor : Color.Black));
                form.Controls.Add(ok);
                form.AcceptButton = ok;
                form.Show();
            }, true);
        }

        /// <summary>Shows a progress window with the message; the returned action closes it (from any thread). With lockMainWindow the main window is disabled meanwhile.</summary>
        public static GJAction ShowProcessDialog(string message, bool lockMainWindow = false)
        {
            var window = new HelperWindow();
            GJAction closeWindow = window.Close;
            if (!CanShowWindow(message))
            {
                return closeWindow;
            }
            Post(null, () =>
            {
                var dialog = NewHelperWindow("请稍候", new Size(300, 110));
                dialog.FormBorderStyle = FormBorderStyle.FixedToolWindow;
                dialog.ControlBox = false;
                dialog.Controls.Add(NewTextLabel(message, Color.Black));
                dialog.Controls.Add(new ProgressBar { Style = ProgressBarStyle.Marquee, Dock = DockStyle.Bottom, Height = 16 });
                if (lockMainWindow)
                {
                    var locked = MainWindow();
                    if (locked != null)
                    {
                        locked.Enabled = false;
                        dialog.Disposed += (s, e) => locked.Enabled = true;
                    }
                }
                window.Show(dialog);
            }, true);
            return closeWindow;
        }

        #endregion

        #region back-end replies

        /// <summary>True when the call succeeded; otherwise, with checkInfo, the reason is shown to the user.</summary>
        public static bool CheckHttpResult(JiHuaHttpRequestResultEventArgs e, Control owner = null, bool checkInfo = true)
        {
            if (e != null && e.Result.Success)
            {
                return true;
            }
            if (checkInfo)
            {
                ShowRemindMessage(FailureText(e), 3000);
            }
            return false;
        }

        /// <summary>True when the call succeeded. A failure always shows its reason; with showSuccess the back end's message on success too.</summary>
        public static bool ShowHttpResultMessage(JiHuaHttpRequestResultEventArgs e, bool showSuccess)
        {
            if (e != null && e.Result.Success)
            {
                if (showSuccess && !string.IsNullOrEmpty(e.Result.Message))
                {
                    ShowRemindMessage(e.Result.Message, 2000);
                }
                return true;
            }
            ShowRemindMessage(FailureText(e), 3000);
            return false;
        }

        /// <summary>True when the back end answered that it has nothing new (the caller keeps what it shows).</summary>
        public static bool CheckIgnoreResult(JiHuaHttpRequestResultEventArgs e)
        {
            return e != null && e.Result.Success && e.Result.Code == ServiceWire.IgnoreCode;
        }

        private static string FailureText(JiHuaHttpRequestResultEventArgs e)
        {
            if (e == null)
            {
                return "服务器没有返回结果！";
            }
            return string.IsNullOrEmpty(e.Result.Message) ? "操作失败，请稍后再试！" : e.Result.Message;
        }

        /// <summary>The address of a back-end web page: {base}web/{action}?id=..&amp;name=value...</summary>
        public static string GetCommonUrl(string action, Dictionary<string, string> args, string id)
        {
            var url = new StringBuilder((Proxy.BaseAddress ?? "").TrimEnd('/'));
            url.Append("/web/").Append(Uri.EscapeDataString(action)).Append("?id=").Append(Uri.EscapeDataString(id ?? ""));
            if (args != null)
            {
                foreach (var pair in args)
                {
                    url.Append('&').Append(Uri.EscapeDataString(pair.Key)).Append('=').Append(Uri.EscapeDataString(pair.Value ?? ""));
                }
            }
            return url.ToString();
        }

        #endregion

        #region input

        /// <summary>Checks a required text and its length; the reason goes into remindLabel. True when it passes.</summary>
        public static bool CheckLength(string fieldName, string text, int maxLength, Control remindLabel, bool isRequired)
        {
            string value = (text ?? "").Trim();
            if (isRequired && value.Length == 0)
            {
                SetUnCheckMessage(remindLabel, "请输入" + fieldName);
                return false;
            }
            if (value.Length > maxLength)
            {
                SetUnCheckMessage(remindLabel, string.Format("{0}不能超过{1}个字", fieldName, maxLength));
                return false;
            }
            if (remindLabel != null)
            {
                remindLabel.Text = "";
            }
            return true;
        }

        /// <summary>Shows a failed check's reason in the label.</summary>
        public static void SetUnCheckMessage(Control label, string message)
        {
            if (label == null)
            {
                return;
            }
            label.ForeColor = remindColor;
            label.Text = message;
            label.Visible = true;
        }

        /// <summary>
        /// Puts the locked-view notice (html: lines split by "&lt;br/&gt;") into the label and shows it in the middle of
        /// owner, above the other controls.
        /// </summary>
        public static void SetNotPRemind(Control owner, Norlanex.Suit.Controls.LabelEx label, string html)
        {
            label.AutoSize = true;
            label.IsPaintingByControl = true;
            label.ForeColor = remindColor;
            label.BackColor = Color.Transparent;
            label.Text = html;
            if (label.Parent != owner)
            {
                owner.Controls.Add(label);
                owner.Resize += (s, e) => CenterIn(owner, label);
            }
            CenterIn(owner, label);
            label.Visible = true;
            label.BringToFront();
        }

        private static void CenterIn(Control owner, Control control)
        {
            control.Location = new Point(Math.Max(0, (owner.ClientSize.Width - control.Width) / 2), Math.Max(0, (owner.ClientSize.Height - control.Height) / 2));
        }

        /// <summary>True when the box is empty; then the message is shown and the box gets the focus.</summary>
        public static bool ShowEmptyMessage(Control box, string message)
        {
            if ((box.Text ?? "").Trim().Length > 0)
            {
                return false;
            }
            ShowRemindMessage(message, 2000);
            box.Focus();
            return true;
        }

        /// <summary>The integer rules set on a text box (default value, range).</summary>
        private class IntBoxRule
        {
            public string DefaultValue;
            public int? Min;
            public int? Max;
        }

        private static readonly ConditionalWeakTable<Control, IntBoxRule> intBoxes = new ConditionalWeakTable<Control, IntBoxRule>();

        private static IntBoxRule MakeIntBox(Control box)
        {
            IntBoxRule rule;
            if (intBoxes.TryGetValue(box, out rule))
            {
                return rule;
            }
            rule = intBoxes.GetOrCreateValue(box);
            box.KeyPress += (s, e) =>
            {
                if (!char.IsControl(e.KeyChar) && !char.IsDigit(e.KeyChar))
                {
                    e.Handled = true;
                }
            };
            box.TextChanged += (s, e) =>
            {
                string digits = new string(box.Text.Where(char.IsDigit).ToArray());
                if (digits != box.Text)
                {
                    box.Text = digits;
                }
            };
            box.Leave += (s, e) =>
            {
                string value = GetTextIntValue(box).ToString();
                if (box.Text != value)
                {
                    box.Text = value;
                }
            };
            return rule;
        }

        /// <summary>Makes the box take digits only; an empty box shows (and reads as) defaultValue. Text already set stays.</summary>
        public static void SetTextIntValue(Control box, string defaultValue)
        {
            var rule = MakeIntBox(box);
            rule.DefaultValue = defaultValue;
            if (string.IsNullOrEmpty(box.Text))
            {
                box.Text = defaultValue;
            }
        }

        /// <summary>Makes the box take digits only within min..max; values outside are brought to the nearer bound.</summary>
        public static void SetTextMinAndMaxValue(Control box, int min, int max)
        {
            var rule = MakeIntBox(box);
            rule.Min = min;
            rule.Max = max;
        }

        /// <summary>
        /// The box's number: an empty or unreadable text gives the default value (else the minimum, else 0); a box
        /// with a range gives a value within it.
        /// </summary>
        public static int GetTextIntValue(Control box)
        {
            IntBoxRule rule;
            intBoxes.TryGetValue(box, out rule);
            int value;
            if (!int.TryParse((box.Text ?? "").Trim(), out value))
            {
                int fallback;
                value = rule != null && int.TryParse(rule.DefaultValue, out fallback) ? fallback : rule != null && rule.Min.HasValue ? rule.Min.Value : 0;
            }
            if (rule != null && rule.Min.HasValue && value < rule.Min.Value)
            {
                value = rule.Min.Value;
            }
            if (rule != null && rule.Max.HasValue && value > rule.Max.Value)
            {
                value = rule.Max.Value;
            }
            return value;
        }

        #endregion

        #region permissions

        /// <summary>Account types that only try the program (试玩/游客) or whose term lapsed.</summary>
        private static bool IsTrialType(string userType)
        {
            switch (userType ?? EnumUserType.None)
            {
                case EnumUserType.None:
                case EnumUserType.Guest:
                case "Expire":
                case "Guest":
                case "Visitor":
                    return true;
                default:
                    return false;
            }
        }

        /// <summary>
        /// Why a chat-room action is not allowed now, "" when it is: with checkLogin the IM must be signed in and
        /// connected, with checkGuest a trial (游客) account is refused, with checkExpire an expired account is.
        /// </summary>
        public static string GetCheckIMPermissionMessage(bool checkLogin, bool checkGuest, bool checkExpire)
        {
            var cache = JiHuaApp.Cache;
            if (checkLogin && (cache.UserID <= 0 || NorlaNex.Suit.IM.App.Session == null || !NorlaNex.Suit.IM.App.Session.Connected))
            {
                return "您还没有登录聊天服务器，请稍后再试！";
            }
            if (checkGuest && IsTrialType(cache.UserType))
            {
                return "您现在是游客身份，此功能仅对正式会员开放！";
            }
            if (checkExpire && (cache.UserInfo == null || cache.UserInfo.IsExpire))
            {
                return "您的账户已过期，请续费后再使用此功能！";
            }
            return "";
        }

        /// <summary>
        /// The checks before a chat-room action (GetCheckIMPermissionMessage's, and with checkRoom the user must be in a
        /// room); a refusal is shown as a notice. True when allowed.
        /// </summary>
        public static bool CheckIMPermission(bool checkLogin = true, bool checkGuest = false, bool checkExpire = true, bool checkRoom = true)
        {
            string message = GetCheckIMPermissionMessage(checkLogin, checkGuest, checkExpire);
            if (message.Length == 0 && checkRoom && NorlaNex.Suit.IM.App.Room == null)
            {
                message = "您还没有进入聊天室，请稍后再试！";
            }
            if (message.Length > 0)
            {
                ShowNotP(message, true);
                return false;
            }
            return true;
        }

        /// <summary>
        /// The trial gate: plans are shown in full only to a signed-in account the back end reports as not expired and
        /// that is no trial (试玩) or lapsed type.
        /// </summary>
        public static bool CanShowRoomPlan()
        {
            var cache = JiHuaApp.Cache;
            return cache.UserID > 0 && cache.UserInfo != null && !cache.UserInfo.IsExpire && !IsTrialType(cache.UserType);
        }

        #endregion

        #region values and logs

        /// <summary>A hash of the entity's property values (nested lists included), equal for equal values.</summary>
        public static int GetEntityHashCode(object entity)
        {
            string json = JsonConvert.SerializeObject(entity, new JsonSerializerSettings { ReferenceLoopHandling = ReferenceLoopHandling.Ignore });
            unchecked
            {
                uint hash = 2166136261;
                foreach (byte b in Encoding.UTF8.GetBytes(json))
                {
                    hash = (hash ^ b) * 16777619;
                }
                return (int)hash;
            }
        }

        /// <summary>True when a is later than b.</summary>
        public static bool IsBigTime(DateTime a, DateTime b)
        {
            return a > b;
        }

        /// <summary>The folder of the client's log files (Log beside the program).</summary>
        private static string LogFolder
        {
            get { return Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Log"); }
        }

        private static void AppendLog(string filePrefix, string text)
        {
            try
            {
                lock (logLock)
                {
                    Directory.CreateDirectory(LogFolder);
                    File.AppendAllText(Path.Combine(LogFolder, filePrefix + DateTime.Now.ToString("yyyyMMdd") + ".txt"),
                        DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss.fff") + " " + text + Environment.NewLine, Encoding.UTF8);
                }
            }
            catch (IOException)
            {
                // a log that can't be written must not stop the client
            }
            catch (UnauthorizedAccessException)
            {
            }
        }

        /// <summary>Appends a debug line (tag, text) to the client's debug log.</summary>
        public static void LogDebug(string tag, string message)
        {
            AppendLog("ClientDebug_", "[" + tag + "] " + message);
        }

        /// <summary>Appends an error with its exception to the client's error log.</summary>
        public static void WriteClientTxtErrLog(string message, Exception ex)
        {
            AppendLog("ClientErr_", message + Environment.NewLine + (ex == null ? "" : ex.ToString()));
        }

        #endregion
    }
}
