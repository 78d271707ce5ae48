// Back-end stand-in (not the real back end): the data folder and the operations the stand-in commands and the
// server share (create an account, add or generate draws, add an apply). The file is re-read when another process
// (a stand-in command) changed it while the server runs.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace JiHuaStubs.BackEnd
{
    public class BackEndStore
    {
        private readonly object sync = new object();
        private BackEndState state;
        private DateTime loadedWriteTime;

        public BackEndStore(string dataFolder)
        {
            DataFolder = Path.GetFullPath(dataFolder);
            Directory.CreateDirectory(DataFolder);
            Reload();
        }

        public string DataFolder { get; private set; }

        private void Reload()
        {
            state = BackEndState.Load(DataFolder);
            string file = BackEndState.StateFile(DataFolder);
            loadedWriteTime = File.Exists(file) ? File.GetLastWriteTimeUtc(file) : DateTime.MinValue;
        }

        /// <summary>Reads the state under the lock (after picking up changes written by another process).</summary>
        public T Read<T>(Func<BackEndState, T> read)
        {
            lock (sync)
            {
                RefreshFromDisk();
                return read(state);
            }
        }

        /// <summary>Changes the state under the lock and writes it to the data folder.</summary>
        public T Write<T>(Func<BackEndState, T> change)
        {
            lock (sync)
            {
                RefreshFromDisk();
                T result = change(state);
                state.Save(DataFolder);
                loadedWriteTime = File.GetLastWriteTimeUtc(BackEndState.StateFile(DataFolder));
                return result;
            }
        }

        private void RefreshFromDisk()
        {
            string file = BackEndState.StateFile(DataFolder);
            if (File.Exists(file) && File.GetLastWriteTimeUtc(file) != loadedWriteTime)
            {
                Reload();
            }
        }

        /// <summary>
        /// The account signed in with this session id, or null when the session is unknown or logged off. Another
        /// process (e.g. the IM stand-in) can open a store on the same data folder and ask this.
        /// </summary>
        public BackEndAccount FindSessionUser(string sessionId)
        {
            return Read(s =>
            {
                var session = s.Sessions.FirstOrDefault(x => x.SessionID == sessionId);
                return session == null ? null : s.FindAccount(session.UserID);
            });
        }

        /// <summary>Creates an account, unpaid (its expiry is its creation time). Fails when the name is taken.</summary>
        public BackEndAccount CreateAccount(string userName, string password, string userType, bool hasDlUser,
            string productCode = "ssc", string lotteryCode = null, string ownerName = null)
        {
            if (string.IsNullOrWhiteSpace(userName))
            {
                throw new ArgumentException("用户名不能为空");
            }
            lotteryCode = lotteryCode ?? BackEndLotteries.DefaultCode;
            if (!BackEndLotteries.IsKnown(lotteryCode))
            {
                throw new ArgumentException("未知的彩种代码: " + lotteryCode);
            }
            return Write(s =>
            {
                if (s.FindAccount(userName) != null)
                {
                    throw new ArgumentException("用户名已存在: " + userName);
                }
                int ownerId = 0;
                if (!string.IsNullOrEmpty(ownerName))
                {
                    var owner = s.FindAccount(ownerName);
                    if (owner == null)
                    {
                        throw new ArgumentException("上级账号不存在: " + ownerName);
                    }
                    ownerId = owner.UserID;
                }
                var salt = Guid.NewGuid().ToString("N");
                var now = DateTime.Now;
                var account = new BackEndAccount
                {
                    UserID = s.NewId(),
                    UserName = userName,
                    PasswordSalt = salt,
                    PasswordHash = BackEndAccount.Hash(salt, password),
                    UserType = userType,
                    HasDlUser = hasDlUser,
                    IsPaid = false,
                    ExpireTime = now,
                    ProductCode = productCode,
                    ProductName = productCode.ToUpperInvariant() + "计划",
                    LotteryCode = lotteryCode,
                    LotteryName = BackEndLotteries.NameOf(lotteryCode),
                    CreateTime = now,
                    RoomNotice = "",
                };
                account.OwnerID = ownerId > 0 ? ownerId : account.UserID;
                s.Accounts.Add(account);
                return account;
            });
        }

        /// <summary>Sets an account paid until the given time. Only tests call this (no command, no request does).</summary>
        public void SetPaid(string userName, DateTime expireTime)
        {
            Write(s =>
            {
                var account = s.FindAccount(userName) ?? throw new ArgumentException("账号不存在: " + userName);
                account.IsPaid = true;
                account.ExpireTime = expireTime;
                return account;
            });
        }

        /// <summary>Adds one draw; the values must fit the lottery's ball rule.</summary>
        public BackEndDraw AddDraw(string lotteryCode, int fullStageNumber, string values, DateTime openTime)
        {
            var balls = BackEndLotteries.ParseValues(lotteryCode, values);
            return Write(s =>
            {
                List<BackEndDraw> list;
                if (!s.Draws.TryGetValue(lotteryCode, out list))
                {
                    list = new List<BackEndDraw>();
                    s.Draws[lotteryCode] = list;
                }
                if (list.Any(d => d.FullStageNumber == fullStageNumber))
                {
                    throw new ArgumentException("期号已存在: " + fullStageNumber);
                }
                var draw = new BackEndDraw { FullStageNumber = fullStageNumber, OpenTime = openTime, StageOpenFullValue = BackEndLotteries.Format(balls) };
                list.Add(draw);
                return draw;
            });
        }

        /// <summary>Draws count new random results after the newest one held (first stage yyMMdd001 of today).</summary>
        public List<BackEndDraw> GenerateDraws(string lotteryCode, int count, Random random = null)
        {
            if (!BackEndLotteries.IsKnown(lotteryCode))
            {
                throw new ArgumentException("未知的彩种代码: " + lotteryCode);
            }
            random = random ?? new Random();
            return Write(s =>
            {
                List<BackEndDraw> list;
                if (!s.Draws.TryGetValue(lotteryCode, out list))
                {
                    list = new List<BackEndDraw>();
                    s.Draws[lotteryCode] = list;
                }
                var added = new List<BackEndDraw>();
                var last = list.OrderByDescending(d => d.FullStageNumber).FirstOrDefault();
                int stage = last != null ? last.FullStageNumber : int.Parse(DateTime.Now.ToString("yyMMdd")) * 1000;
                DateTime time = last != null ? last.OpenTime : DateTime.Now.AddMinutes(-10 * count);
                for (int i = 0; i < count; i++)
                {
                    stage++;
                    time = time.AddMinutes(10);
                    var draw = new BackEndDraw
                    {
                        FullStageNumber = stage,
                        OpenTime = time,
                        StageOpenFullValue = BackEndLotteries.Format(BackEndLotteries.Random(lotteryCode, random)),
                    };
                    list.Add(draw);
                    added.Add(draw);
                }
                return added;
            });
        }

        /// <summary>Adds a waiting apply/invitation from one account to another (the IM stand-in may call this too).</summary>
        public BackEndApply AddApply(string fromUserName, string toUserName, string remark)
        {
            return Write(s =>
            {
                var from = s.FindAccount(fromUserName) ?? throw new ArgumentException("账号不存在: " + fromUserName);
                var to = s.FindAccount(toUserName) ?? throw new ArgumentException("账号不存在: " + toUserName);
                var apply = new BackEndApply
                {
                    ApplyID = s.NewId(),
                    ApplyState = "S",
                    ApplyStateName = BackEndActions.ApplyStateName("S"),
                    CreateUserID = from.UserID,
                    TargetUserID = to.UserID,
                    Remark = remark ?? "",
                    CreateTime = DateTime.Now,
                };
                apply.UpdateTime = apply.CreateTime;
                s.Applies.Add(apply);
                return apply;
            });
        }
    }
}
