/*
 * Merges a caller's list of checked members into a bound member list, giving precedence to data
 * from the cached plan channel halls. The first user ref in those halls that matches a checked
 * user ID becomes a new checked Member carrying that ref's and hall's IDs and names. Checked users
 * matched to no hall keep their own objects. The caller's initCheckedUsers list is emptied of
 * every entry it merges, and nothing changes at all when JiHuaApp.Cache.MyHalls is null.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Norlanex.Lottery.Entity;
using System.ComponentModel;
using Norlanex.JiHua.Common;

namespace NorlaNex.Suit.IM.CpCommon
{
    public static class IMCpCommonHelper
    {
        #region MyRegion
        public static void UpdateMemberCheckedInfo(BindingList<Member> source, List<Member> initCheckedUsers)
        {
            // A null or empty checked list leaves source untouched.
            if (initCheckedUsers == null || initCheckedUsers.Count == 0)
            {
                return;
            }

            // initUserIds stays index-aligned with initCheckedUsers, because every later removal
            // drops the same position from both lists.
            List<int> initUserIds = new List<int>();

            foreach (Member member in initCheckedUsers)
            {
                initUserIds.Add(member.UserID);
            }

            if (JiHuaApp.Cache.MyHalls != null)
            {
                foreach (PlanChannelHall currentPlanChannelHall in JiHuaApp.Cache.MyHalls)
                {
                    foreach (PlanChannelHallUserRef currentUserRef in currentPlanChannelHall.UserRefs)
                    {
                        // Removing the ID after its first match means a user listed in several
                        // halls takes only the first hall's data. For example, checked IDs [5, 9]
                        // with a hall ref for 9 leave [5] and member 5 for the next loop.
                        if (initUserIds.Contains(currentUserRef.User.UserID))
                        {
                            int index = initUserIds.IndexOf(currentUserRef.User.UserID);

                            initUserIds.Remove(currentUserRef.User.UserID);

                            initCheckedUsers.RemoveAt(index);

                            Member member = new Member();

                            member.IsCheck = true;
                            member.UserID = currentUserRef.User.UserID;
                            member.UserName = currentUserRef.User.UserName;
                            member.UserRefIds = currentUserRef.RefID.ToString();
                            member.DisplayName = currentUserRef.DisplayName;

                            member.PlanHallIds = currentPlanChannelHall.PlanChannelHallID.ToString();
                            member.PlanHallNames = currentPlanChannelHall.PlanChannelHallName;

                            // Every source entry with this UserID is replaced, not just the first.
                            for (int i = 0; i < source.Count; i++)
                            {
                                if (source[i].UserID == currentUserRef.User.UserID)
                                {
                                    source[i] = member;
                                }
                            }
                            // A checked member that source does not list yet is appended.
                            if (!source.Any(s => s.UserID == member.UserID))
                            {
                                source.Add(member);
                            }
                        }
                    }
                }


                // Decrementing i after RemoveAt keeps the next unvisited entry from being skipped.
                for (int i = 0; i < initCheckedUsers.Count; i++)
                {
                    for (int j = 0; j < source.Count; j++)
                    {
                        if (source[j].UserID == initCheckedUsers[i].UserID)
                        {
                            source[j] = initCheckedUsers[i];
                            initCheckedUsers.RemoveAt(i);
                            i--;
                            break;
                        }
                    }
                }

                // Whatever remains matched neither a hall ref nor a source entry, so it is
                // appended as-is.
                foreach (Member member in initCheckedUsers)
                {
                    source.Add(member);
                }
            }
        }

        #endregion
    }
}
