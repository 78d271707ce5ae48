// Back-end stand-in (not the real back end): the state it keeps in its data folder, one JSON file (state.json)
// holding the accounts, sessions, halls, plan records, begin stages, message sessions, applies and draws.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Security.Cryptography;
using System.Text;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using Norlanex.Lottery.Entity;

namespace JiHuaStubs.BackEnd
{
    /// <summary>An account of the stand-in. Created unpaid (expired); only a test's own call sets it paid.</summary>
    public class BackEndAccount
    {
        public int UserID { get; set; }
        public string UserName { get; set; }
        public string PasswordSalt { get; set; }
        public string PasswordHash { get; set; }
        public string UserType { get; set; }
        /// <summary>The DL flag: the account's client runs with a DL (agent) user and the IM.</summary>
        public bool HasDlUser { get; set; }
        public bool IsPaid { get; set; }
        public DateTime ExpireTime { get; set; }
        /// <summary>The room/office owner this account belongs to (its own id when it has none).</summary>
        public int OwnerID { get; set; }
        public string ProductCode { get; set; }
        public string ProductName { get; set; }
        public string LotteryCode { get; set; }
        public string LotteryName { get; set; }
        public string Email { get; set; }
        public string QQ { get; set; }
        public string Sex { get; set; }
        public string RoomNotice { get; set; }
        public DateTime CreateTime { get; set; }

        public bool IsExpire(DateTime now)
        {
            return !IsPaid || ExpireTime <= now;
        }

        public static string Hash(string salt, string password)
        {
            using (var sha = SHA256.Create())
            {
                var bytes = sha.ComputeHash(Encoding.UTF8.GetBytes(salt + ":" + (password ?? "")));
                return string.Concat(bytes.Select(b => b.ToString("x2")));
            }
        }
    }

    public class BackEndSession
    {
        public string SessionID { get; set; }
        public string SessionCode { get; set; }
        public int UserID { get; set; }
        public DateTime LoginTime { get; set; }
    }

    public class BackEndDraw
    {
        public int FullStageNumber { get; set; }
        public DateTime OpenTime { get; set; }
        public string StageOpenFullValue { get; set; }
    }

    public class BackEndRecord
    {
        public int RecordID { get; set; }
        public int PlanChannelHallID { get; set; }
        public string RecordContent { get; set; }
        public string LotteryTypeID { get; set; }
        public int CreateUserID { get; set; }
        public DateTime CreateTime { get; set; }
    }

    public class BackEndApply
    {
        public int ApplyID { get; set; }
        /// <summary>"S" waiting, "A" accepted.</summary>
        public string ApplyState { get; set; }
        public string ApplyStateName { get; set; }
        /// <summary>Who sent the invitation/apply.</summary>
        public int CreateUserID { get; set; }
        /// <summary>Who answers it.</summary>
        public int TargetUserID { get; set; }
        public string Remark { get; set; }
        public DateTime CreateTime { get; set; }
        /// <summary>When it was last handled (its creation time until then).</summary>
        public DateTime UpdateTime { get; set; }
    }

    /// <summary>Settings the back end hands to a signed-in client.</summary>
    public class BackEndSettings
    {
        public bool AutoDataUpdate { get; set; } = true;
        public int DataUpdateTickTime { get; set; } = 30000;
        public int UserCheckTickTime { get; set; } = 60000;
        public int MaxOpenTabPageCount { get; set; } = 5;
    }

    public class BackEndState
    {
        public int NextId { get; set; } = 100;
        public long HallVersion { get; set; } = 1;
        public BackEndSettings Settings { get; set; } = new BackEndSettings();
        public List<BackEndAccount> Accounts { get; set; } = new List<BackEndAccount>();
        public List<BackEndSession> Sessions { get; set; } = new List<BackEndSession>();
        /// <summary>Halls as the client sent them (PlanChannelHall JSON), with the ids the stand-in gave.</summary>
        public List<JObject> Halls { get; set; } = new List<JObject>();
        public List<BackEndRecord> Records { get; set; } = new List<BackEndRecord>();
        /// <summary>"hallId|productCode|lotteryCode" → plan ref id → begin stage.</summary>
        public Dictionary<string, Dictionary<int, int>> BeginStages { get; set; } = new Dictionary<string, Dictionary<int, int>>();
        public List<MessageSession> MessageSessions { get; set; } = new List<MessageSession>();
        public List<BackEndApply> Applies { get; set; } = new List<BackEndApply>();
        /// <summary>Lottery code → draws.</summary>
        public Dictionary<string, List<BackEndDraw>> Draws { get; set; } = new Dictionary<string, List<BackEndDraw>>();

        public int NewId()
        {
            return NextId++;
        }

        public BackEndAccount FindAccount(int userId)
        {
            return Accounts.FirstOrDefault(a => a.UserID == userId);
        }

        public BackEndAccount FindAccount(string userName)
        {
            return Accounts.FirstOrDefault(a => string.Equals(a.UserName, userName, StringComparison.OrdinalIgnoreCase));
        }

        public static string StateFile(string dataFolder)
        {
            return Path.Combine(dataFolder, "state.json");
        }

        public static BackEndState Load(string dataFolder)
        {
            string file = StateFile(dataFolder);
            if (!File.Exists(file))
            {
                return new BackEndState();
            }
            return JsonConvert.DeserializeObject<BackEndState>(File.ReadAllText(file, Encoding.UTF8)) ?? new BackEndState();
        }

        public void Save(string dataFolder)
        {
            Directory.CreateDirectory(dataFolder);
            string file = StateFile(dataFolder);
            string temp = file + ".tmp";
            File.WriteAllText(temp, JsonConvert.SerializeObject(this, Formatting.Indented), Encoding.UTF8);
            if (File.Exists(file))
            {
                File.Delete(file);
            }
            File.Move(temp, file);
        }
    }
}
