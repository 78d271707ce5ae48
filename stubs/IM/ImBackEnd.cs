// IM server stand-in, wired to the back-end stand-in's state: a session is valid when the back-end store holds it
// (the sign-in issued it and no log-off ended it), invites find accounts there, and each change of an IM room's
// members files the user under the room owner there (OwnerID), as the back end's member lists read it. The IM
// state is kept beside the back end's, in im-state.json of the same data folder.
using System;
using System.IO;
using JiHuaStubs.BackEnd;

namespace JiHuaStubs.IM
{
    public static class ImBackEnd
    {
        /// <summary>An IM server that asks this back-end store.</summary>
        public static ImServer CreateServer(BackEndStore store)
        {
            ImServer server = new ImServer(
                (sessionId, userId) =>
                {
                    BackEndAccount a = store.FindSessionUser(sessionId);
                    return a != null && a.UserID == userId ? ToImAccount(a) : null;
                },
                userName =>
                {
                    BackEndAccount a = store.Read(s => s.FindAccount(userName));
                    return a == null ? null : ToImAccount(a);
                },
                (userId, ownerId) => store.Write(s =>
                {
                    BackEndAccount a = s.FindAccount(userId);
                    if (a != null) a.OwnerID = ownerId;
                    return a != null;
                }));
            server.DataFile = Path.Combine(store.DataFolder, "im-state.json");
            return server;
        }

        private static ImAccount ToImAccount(BackEndAccount a)
        {
            DateTime now = DateTime.Now;
            return new ImAccount
            {
                UserID = a.UserID,
                UserName = a.UserName,
                Sex = a.Sex,
                Email = a.Email,
                QQ = a.QQ,
                IsExpire = a.IsExpire(now),
                ExpireDays = Math.Max(0, (int)Math.Ceiling((a.ExpireTime - now).TotalDays)).ToString(),
                OwnerID = a.OwnerID
            };
        }
    }
}
