/*
 * Shows the members of the current chat room (IM.App.Room) as a list with status icons, and gives
 * the room creator a right-click menu to invite, kick, mute, unmute, promote and demote members.
 * App_RoomInfoChanged rebuilds the whole list from the room, while user_UserShowTypeChanged
 * updates a single member's icon and the online count when that member's status changes.
 * GetUserImage answers IM.App's icon requests by user name, using the same icon rules as
 * SetImageIndex. Each menu handler builds a ChangeRoom request that carries the room's full ID
 * lists and sends it through ChangRoomInfoAysnc; none of them edits the list view itself. Dispose
 * detaches the two IM.App handlers that the constructor attaches.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using Norlanex.JiHua.Common;
using NorlaNex.Suit.IM.Core.Organization;
using NorlaNex.Suit.IM.Core.Protocol;
using NorlaNex.Suit.IM.Core.Enmu;
using Norlanex.Suit.Controls.BSEForms;
using NorlaNex.Suit.IM.Core.Controls;
using ShowType = NorlaNex.Suit.IM.Core.Enmu.ShowType;

namespace NorlaNex.Suit.IM.CpCommon
{
	/// <summary>
	/// 房间聊天用户信息列表
	/// </summary>
	public class UCConsoleRoomUsers : UserControl
	{
		/// <summary>
		/// Owns imageList1 and contextMenuStrip1, which are created with it in InitializeComponent
		/// and disposed through it.
		/// </summary>
		private System.ComponentModel.IContainer components;
		private Norlanex.Suit.Controls.BSEForms.Panel panel;
		/// <summary>
		/// Every item is built by AddUserInListView, so each Tag holds the exUser it shows.
		/// </summary>
		private System.Windows.Forms.ListView listView;
		private System.Windows.Forms.ColumnHeader columnHeader1;
		/// <summary>
		/// Empty after InitializeComponent. The constructor adds the five 16x16 status icons, and
		/// GetUserImage reads them by index.
		/// </summary>
		private System.Windows.Forms.ImageList imageList1;
		private System.Windows.Forms.ContextMenuStrip contextMenuStrip1;
		private System.Windows.Forms.ToolStripMenuItem TsmShowUserVcard;
		private System.Windows.Forms.ToolStripMenuItem TsmCreateUser;
		private System.Windows.Forms.ToolStripMenuItem tsmNoTalkUser;
		private System.Windows.Forms.ToolStripMenuItem tsmCancelNotalk;
		private System.Windows.Forms.ToolStripMenuItem TsmDelUser;
		private System.Windows.Forms.ToolStripMenuItem tsmSubManager;
		private System.Windows.Forms.ToolStripMenuItem tsmCancelSubManager;

		#region 构造函数
		/// <summary>
		/// 房间聊天用户信息列表
		/// </summary>
		public UCConsoleRoomUsers()
		{
			// Must come first: the event wiring and the immediate App_RoomInfoChanged call below
			// write to listView and panel.
			InitializeComponent();
			//解决绘制问题
			this.SetStyle(ControlStyles.UserPaint | ControlStyles.ResizeRedraw
				| ControlStyles.SupportsTransparentBackColor | ControlStyles.AllPaintingInWmPaint | ControlStyles.OptimizedDoubleBuffer, true);
			this.UpdateStyles();
			//注册事件
			IM.App.RoomInfoChanged += new EventHandler(App_RoomInfoChanged);
			// Both handlers are removed in Dispose. GetUserImage lets other code ask this list for
			// a member's status icon by user name.
			IM.App.GetRoomUserStatusImage += new IM.GetRoomUserStatusImageAction(GetUserImage);
			// RoomInfoChanged only covers later changes, so a room that is already set is filled
			// in once here.
			if (IM.App.Room.IsNotNull())
				App_RoomInfoChanged(null, null);
			// The panel's caption button runs panel_OperatorClick, the same invite path as the
			// TsmCreateUser menu item.
			panel.OperatorImage = NorlaNex.Suit.UICommon.Properties.Resources.add24_24;
			panel.OperatorText = "添加";
			panel.OperatorClick += new EventHandler<EventArgs>(panel_OperatorClick);
			// Add order sets the indices used by SetImageIndex and GetUserImage: 0 owner, 1
			// assistant manager, 2 online, 3 away (muted), 4 offline. Keep all three in step.
			imageList1.Images.Add(NorlaNex.Suit.IM.Properties.Resources.icon_owner19x19, Color.Transparent);
			imageList1.Images.Add(NorlaNex.Suit.IM.Properties.Resources.icon_admin19x19, Color.Transparent);
			// The full name refers to the Core.Controls class that supplies status images, while
			// the bare ShowType used as an argument is the enum from the using alias.
			NorlaNex.Suit.IM.Core.Controls.ShowType showType = new NorlaNex.Suit.IM.Core.Controls.ShowType();
			imageList1.Images.Add(showType.GetItemImage(ShowType.Online), Color.Transparent);
			imageList1.Images.Add(showType.GetItemImage(ShowType.Away), Color.Transparent);
			imageList1.Images.Add(NorlaNex.Suit.IM.Properties.Resources.icon_useroffline16x16, Color.Transparent);
			TsmCreateUser.Image = NorlaNex.Suit.UICommon.Properties.Resources.add24_24;
			tsmCancelNotalk.Image = showType.GetItemImage(ShowType.Online);
			// The mute item shows the Away icon, the same one that index 3 uses to mark muted
			// members in the list.
			tsmNoTalkUser.Image = showType.GetItemImage(ShowType.Away);
			tsmSubManager.Image = NorlaNex.Suit.IM.Properties.Resources.icon_admin19x19;
			TsmDelUser.Image = NorlaNex.Suit.UICommon.Properties.Resources.delete24_24;
			TsmShowUserVcard.Image = NorlaNex.Suit.UICommon.Properties.Resources.info24_24;
			tsmCancelSubManager.Image = NorlaNex.Suit.IM.Properties.Resources.icon_useronline16x16;
			// Menu visibility is worked out when the selection changes, not when the menu opens.
			listView.ItemSelectionChanged += new ListViewItemSelectionChangedEventHandler(listView_ItemSelectionChanged);
		}

		private void listView_ItemSelectionChanged(object sender, ListViewItemSelectionChangedEventArgs e)
		{
			// Deselect events and multi-selection return here, so the menu keeps whatever was last
			// set.
			if (listView.SelectedItems.Count != 1) return;
			// Every item but the member's card is hidden first. Only the room creator gets any of
			// them back, so other users see the card alone.
			TsmCreateUser.Visible = false;
			tsmCancelNotalk.Visible = false;
			tsmNoTalkUser.Visible = false;
			tsmSubManager.Visible = false;
			TsmDelUser.Visible = false;
			TsmShowUserVcard.Visible = true;
			tsmCancelSubManager.Visible = false;
			// With no room, only the card item stays visible.
			if (IM.App.Room.IsNull()) return;
			ListViewItem item = listView.SelectedItems[0];
			exUser user = item.Tag as exUser;
			// Only the creator reaches the branches below, and the first one that matches decides
			// which items show.
			if (IM.App.Room.CreateUserID == JiHuaApp.Cache.UserID)//房主
			{
				// The creator selecting their own entry gets only the invite item, so they can
				// never kick, mute or promote themselves.
				if (user.UserID == JiHuaApp.Cache.UserID)
				{
					TsmCreateUser.Visible = true;
				}
				else if (IM.App.Room.SubManagerUserIds.Contains(user.UserID))
				{
					// Assistant managers are checked before muted users, so a member on both lists
					// gets the kick and demote items.
					TsmDelUser.Visible = true;
					tsmCancelSubManager.Visible = true;
				}
				else if (IM.App.Room.TemporaryUserIds.Contains(user.UserID))
				{
					// Muted member: invite, unmute, promote and kick.
					TsmCreateUser.Visible = true;
					tsmCancelNotalk.Visible = true;
					tsmSubManager.Visible = true;
					TsmDelUser.Visible = true;
				}
				else
				{
					// Plain member: invite, mute, promote and kick.
					TsmCreateUser.Visible = true;
					tsmNoTalkUser.Visible = true;
					tsmSubManager.Visible = true;
					TsmDelUser.Visible = true;
				}
			}
		}
		#endregion

		#region 界面事件
		/// <summary>
		/// 界面上添加用户按钮
		/// </summary>
		void panel_OperatorClick(object sender, EventArgs e)
		{
			// Stops here when the permission check fails. The flags are passed as they stand.
			if (!CommonHelper.CheckIMPermission(true, false, true, true))
				return;
			if (IM.App.Room == null)
				return;
			// Only the creator adds users; others get the creator-only notice unless UserType is
			// "0", who are told below how to get the right.
			if (IM.App.Room.CreateUserID != JiHuaApp.Cache.UserID && JiHuaApp.Cache.UserType != "0")
			{
				CommonHelper.ShowNotP("房间创建者才允许添加用户！", true);
				return;
			}
			// Reached only by the creator, or by a non-creator whose UserType is "0".
			if (IM.App.Room.CreateUserID != JiHuaApp.Cache.UserID)
			{
				CommonHelper.ShowRemindMessage(string.Format("您没有邀请他人进入房间 [{0}]({1}) 权限。需经由房间创建者提交申请通过后方可邀请。", IM.App.Room.RoomName, IM.App.Room.RoomCode), 2000);
				return;
			}
			// -1 is passed in place of a member ID, the same as the invite menu item.
			IM.App.OnShowUserVcardClick(this, new ShowUserVcardClickEventArgs(-1));
		}

		/// <summary>
		/// Rebuilds the list from scratch. The constructor also calls it directly with null
		/// arguments.
		/// </summary>
		void App_RoomInfoChanged(object sender, EventArgs e)
		{
			if (IM.App.Room != null)
			{
				//修复用户丢失的Bug
				if (IM.App.Room.UserIdList.Count != IM.App.Room.Users.Values.Count)
				{
					// When the two member collections differ in size and OnUpdateLocalRoomUsers
					// returns true, the method returns and the list is left as it was.
					if (IM.App.OnUpdateLocalRoomUsers()) return;
				}
				if (JiHuaApp.Cache.UserType == "1")
				{
					JiHuaApp.Cache.SetToDlclientuserUserType();
					JiHuaApp.Cache.MainForm.Invalidate(); //刷新整个界面
				}
				// Handlers attached to users are not removed when the list is cleared.
				// AddUserInListView's remove-then-add keeps each user from getting them twice.
				listView.Items.Clear();
				exUser creator = null;
				exUser self = null;
				// Records every ID placed before the second pass so that pass skips it. Each
				// lookup is a linear search.
				List<int> addedUsers = new List<int>();
				foreach (var user in IM.App.Room.Users.Values)
				{
					// Self is checked before creator, so when self is the creator, creator stays
					// null and self alone goes on top.
					if (user.UserID == JiHuaApp.Cache.UserID)
					{
						addedUsers.Add(user.UserID);
						self = user;
						continue;
					}
					if (user.UserID == IM.App.Room.CreateUserID)
					{
						addedUsers.Add(user.UserID);
						creator = user;
						continue;
					}
					// Offline members are held back here and appended by the second pass, so they
					// come after everyone online.
					if (user.ShowType == ShowType.OffLine)
						continue;
					addedUsers.Add(user.UserID);
					AddUserInListView(user);
				}
				// Self is inserted at index 0 first and the creator after it, so the creator ends
				// up on top with self second, whatever their online state.
				if (self != null)
					AddUserInListView(self, true);
				if (creator != null)
					AddUserInListView(creator, true);
				// Second pass adds everyone not yet listed, which by now is only the offline
				// members.
				foreach (var user in IM.App.Room.Users.Values)
				{
					// Example: with creator C, self S, online A and offline B, the first pass adds
					// A, then S and C are inserted at index 0, giving C, S, A, and this pass
					// appends B.
					if (!addedUsers.Contains(user.UserID))
						AddUserInListView(user);
				}
				// The caption count is refreshed after every rebuild.
				SetGroupCount();
			}
			else
			{
				// With no room, the caption falls back to the plain title instead of a count.
				listView.Items.Clear();
				panel.Text = "房间成员";
			}
		}

		/// <summary>
		/// Builds one item with the display name, the exUser as Tag and the status icon, then adds
		/// it at the end, or at the top when isFirst is true.
		/// </summary>
		private void AddUserInListView(exUser user, bool isFirst = false)
		{
			ListViewItem item = new ListViewItem();
			item.Text = user.GetDisplayName();
			item.Tag = user;
			// Removing before adding leaves exactly one subscription, even when the same user is
			// listed again on later rebuilds.
			user.UserShowTypeChanged -= new User.ChangedEventHandler(user_UserShowTypeChanged);
			user.UserShowTypeChanged += new User.ChangedEventHandler(user_UserShowTypeChanged);
			SetImageIndex(user, item);
			if (isFirst)
				listView.Items.Insert(0, item);
			else
				listView.Items.Add(item);
		}

		/// <summary>
		/// Finds the changed member's item by UserID and resets its icon and the caption count,
		/// stopping at the first match.
		/// </summary>
		private void user_UserShowTypeChanged(object sender)
		{
			exUser user = sender as exUser;
			if (user.IsNotNull())
			{
				// The item keeps its position. A member who goes offline is only moved below the
				// online members by the next App_RoomInfoChanged.
				foreach (ListViewItem item in listView.Items)
				{
					// Every item comes from AddUserInListView, so each Tag holds an exUser.
					if ((item.Tag as exUser).UserID == user.UserID)
					{
						SetImageIndex(item.Tag as exUser, item);
						listView.Refresh();
						SetGroupCount();
						return;
					}
				}
			}
		}

		/// <summary>
		/// Counts as online every member whose ShowType is below OffLine, so this relies on OffLine
		/// and later values being the offline states. Example: 3 online out of 5 gives "在线人数：3/5人".
		/// </summary>
		private void SetGroupCount()
		{
			int count = 0;
			foreach (var item in IM.App.Room.Users.Values)
				if (item.ShowType < ShowType.OffLine)
					count++;
			panel.Text = "在线人数：" + count.ToString() + "/" + IM.App.Room.Users.Count.ToString() + "人";
		}

		/// <summary>
		/// Uses the same order of checks as GetUserImage. The list view has only StateImageList
		/// set, so StateImageIndex is what picks the shown icon.
		/// </summary>
		private void SetImageIndex(exUser user, ListViewItem item)
		{
			if (IM.App.Room == null) return;
			// Order decides the icon: the owner keeps the owner icon even when offline, and
			// offline wins over assistant manager and muted.
			if (IM.App.Room.CreateUserID == user.UserID)
			{
				item.ImageIndex = 0;
				item.StateImageIndex = 0;
			}
			else if (user.ShowType >= ShowType.OffLine)
			{
				item.ImageIndex = 4;
				item.StateImageIndex = 4;
			}
			else if (IM.App.Room.SubManagerUserIds.Contains(user.UserID))
			{
				item.ImageIndex = 1;
				item.StateImageIndex = 1;
			}
			else if (IM.App.Room.TemporaryUserIds.Contains(user.UserID))
			{
				item.ImageIndex = 3;
				item.StateImageIndex = 3;
			}
			else
			{
				item.ImageIndex = 2;
				item.StateImageIndex = 2;
			}
		}

		/// <summary>
		/// Matches by UserName rather than UserID and returns the first match. The indices must
		/// stay in step with the order of Add calls in the constructor.
		/// </summary>
		private Image GetUserImage(string username)
		{
			foreach (ListViewItem item in listView.Items)
			{
				var user = item.Tag as exUser;
				if (user.IsNotNull() && user.UserName == username)
				{
					if (IM.App.Room.CreateUserID == user.UserID)
						return imageList1.Images[0];
					if (user.ShowType >= ShowType.OffLine)
						return imageList1.Images[4];
					if (IM.App.Room.SubManagerUserIds.Contains(user.UserID))
						return imageList1.Images[1];
					if (IM.App.Room.TemporaryUserIds.Contains(user.UserID))
						return imageList1.Images[3];
					return imageList1.Images[2];
				}
			}
			// A name not in the list falls back to the plain online icon.
			return imageList1.Images[2];
		}
		#endregion

		#region 右键菜单事件
		/// <summary>
		/// Raises the card request with the selected member's ID.
		/// </summary>
		private void TsmShowUserVcard_Click(object sender, EventArgs e)
		{
			if (IM.App.Room == null) return;
			if (listView.SelectedItems.Count != 1) return;
			exUser user = (exUser)listView.SelectedItems[0].Tag;
			IM.App.OnShowUserVcardClick(sender, new ShowUserVcardClickEventArgs(user.UserID));
		}

		/// <summary>
		/// Sends the same -1 as the panel button but makes no permission or creator check. Only the
		/// selection handler's visibility rules limit who sees it.
		/// </summary>
		private void TsmCreateUser_Click(object sender, EventArgs e)
		{
			if (IM.App.Room == null) return;
			IM.App.OnShowUserVcardClick(sender, new ShowUserVcardClickEventArgs(-1));
		}

		/// <summary>
		/// Mutes the selected member by resending the room with that member's ID appended to the
		/// muted list.
		/// </summary>
		private void tsmNoTalkUser_Click(object sender, EventArgs e)
		{
			if (IM.App.Room == null) return;
			if (listView.SelectedItems.Count != 1) return;
			exUser user = (exUser)listView.SelectedItems[0].Tag;
			// An already muted member causes no request.
			if (IM.App.Room.TemporaryUserIds.Contains(user.UserID))
				return;
			// The request carries the full member, assistant-manager and muted lists, not one
			// change, so every field is copied from the current room and only the muted list is
			// rebuilt.
			ChangeRoom changeRoom = new ChangeRoom();
			changeRoom.type = type.ChangeRoom;
			changeRoom.RoomID = IM.App.Room.RoomID;
			changeRoom.RoomName = IM.App.Room.RoomName;
			changeRoom.UserIDs = IM.App.Room.UserIDs;
			changeRoom.SubManagers = IM.App.Room.SubManagers;
			List<string> list = new List<string>();
			foreach (var item in IM.App.Room.TemporaryUserIds)
			{
				list.Add(item.ToString());
			}
			// The Contains check above keeps the user from being added twice. With muted IDs 5 and
			// 8, muting 9 sends "5", "8", "9" joined by Const.IDsSplitString.
			list.Add(user.UserID.ToString());
			changeRoom.TemporaryUsers = string.Join(Const.IDsSplitString, list.ToArray());
			changeRoom.Notice = IM.App.Room.Notice;
			changeRoom.ProductCode = IM.App.ProductCode;
			changeRoom.RoomCode = IM.App.Room.RoomCode;//[集成客户端]作为字段修改以后修改、删除用
			// The request is sent asynchronously, and nothing in this handler changes the list or
			// the menu.
			IM.App.ChangRoomInfoAysnc(changeRoom, "");
		}

		/// <summary>
		/// Unmutes the selected member. A member who is not on the muted list causes no request.
		/// </summary>
		private void tsmCancelNotalk_Click(object sender, EventArgs e)
		{
			if (IM.App.Room == null) return;
			if (listView.SelectedItems.Count != 1) return;
			exUser user = (exUser)listView.SelectedItems[0].Tag;
			if (!IM.App.Room.TemporaryUserIds.Contains(user.UserID))
				return;
			ChangeRoom changeRoom = new ChangeRoom();
			changeRoom.type = type.ChangeRoom;
			changeRoom.RoomID = IM.App.Room.RoomID;
			changeRoom.RoomName = IM.App.Room.RoomName;
			changeRoom.UserIDs = IM.App.Room.UserIDs;
			changeRoom.SubManagers = IM.App.Room.SubManagers;
			// The muted list is rebuilt without this user. If they were the only one, an empty
			// string is sent.
			List<string> list = new List<string>();
			foreach (var item in IM.App.Room.TemporaryUserIds)
			{
				if (item == user.UserID)
					continue;
				list.Add(item.ToString());
			}
			changeRoom.TemporaryUsers = string.Join(Const.IDsSplitString, list.ToArray());
			changeRoom.Notice = IM.App.Room.Notice;
			changeRoom.ProductCode = IM.App.ProductCode;
			changeRoom.RoomCode = IM.App.Room.RoomCode;//[集成客户端]作为字段修改以后修改、删除用
			IM.App.ChangRoomInfoAysnc(changeRoom, "");
		}

		/// <summary>
		/// Kicks the selected member. The guard uses UserIdList, the same collection the rebuilt ID
		/// string is taken from.
		/// </summary>
		private void TsmDelUser_Click(object sender, EventArgs e)
		{
			if (IM.App.Room == null) return;
			if (listView.SelectedItems.Count != 1) return;
			exUser user = (exUser)listView.SelectedItems[0].Tag;
			if (!IM.App.Room.UserIdList.Contains(user.UserID))
				return;
			// The full member list is sent without this user.
			ChangeRoom changeRoom = new ChangeRoom();
			changeRoom.type = type.ChangeRoom;
			changeRoom.RoomID = IM.App.Room.RoomID;
			changeRoom.RoomName = IM.App.Room.RoomName;
			// These two start as the room's current strings and are replaced below only when the
			// member is on that list.
			changeRoom.TemporaryUsers = IM.App.Room.TemporaryUsers;
			changeRoom.SubManagers = IM.App.Room.SubManagers;
			List<string> list = new List<string>();
			foreach (var item in IM.App.Room.UserIdList)
			{
				if (item == user.UserID)
					continue;
				list.Add(item.ToString());
			}
			// Example: with members 3, 5 and 7, kicking 5 sends "3" and "7" joined by
			// Const.IDsSplitString.
			changeRoom.UserIDs = string.Join(Const.IDsSplitString, list.ToArray());
			// The user is also dropped from the muted and assistant-manager lists, so neither is
			// left holding an ID that is no longer a member.
			if (IM.App.Room.TemporaryUserIds.Contains(user.UserID))
			{
				// The same list is reused for each rebuilt string, so it is cleared first to drop
				// the member IDs.
				list.Clear();
				foreach (var item in IM.App.Room.TemporaryUserIds)
				{
					if (item == user.UserID)
						continue;
					list.Add(item.ToString());
				}
				changeRoom.TemporaryUsers = string.Join(Const.IDsSplitString, list.ToArray());
			}
			if (IM.App.Room.SubManagerUserIds.Contains(user.UserID))
			{
				list.Clear();
				foreach (var item in IM.App.Room.SubManagerUserIds)
				{
					if (item == user.UserID)
						continue;
					list.Add(item.ToString());
				}
				changeRoom.SubManagers = string.Join(Const.IDsSplitString, list.ToArray());
			}
			changeRoom.Notice = IM.App.Room.Notice;
			changeRoom.ProductCode = IM.App.ProductCode;
			changeRoom.RoomCode = IM.App.Room.RoomCode;//[集成客户端]作为字段修改以后修改、删除用
			// This is the only request here that passes "RoomUser" as the second argument.
			IM.App.ChangRoomInfoAysnc(changeRoom, "RoomUser");

		}

		/// <summary>
		/// Promotes the selected member to assistant manager. A member who already holds that role
		/// causes no request.
		/// </summary>
		private void tsmSubManager_Click(object sender, EventArgs e)
		{
			if (IM.App.Room == null) return;
			if (listView.SelectedItems.Count != 1) return;
			exUser user = (exUser)listView.SelectedItems[0].Tag;
			if (IM.App.Room.SubManagerUserIds.Contains(user.UserID))
				return;
			ChangeRoom changeRoom = new ChangeRoom();
			changeRoom.type = type.ChangeRoom;
			changeRoom.RoomID = IM.App.Room.RoomID;
			changeRoom.RoomName = IM.App.Room.RoomName;
			changeRoom.UserIDs = IM.App.Room.UserIDs;
			changeRoom.SubManagers = IM.App.Room.SubManagers;
			// Sent unchanged unless the member is muted, in which case the string rebuilt below
			// replaces it.
			changeRoom.TemporaryUsers = IM.App.Room.TemporaryUsers;
			List<string> list = new List<string>();
			foreach (var item in IM.App.Room.SubManagerUserIds)
			{
				list.Add(item.ToString());
			}
			list.Add(user.UserID.ToString());
			changeRoom.SubManagers = string.Join(Const.IDsSplitString, list.ToArray());
			// Promoting a muted user also takes them off the muted list, so the two roles never
			// overlap for them.
			if (IM.App.Room.TemporaryUserIds.Contains(user.UserID))
			{
				list.Clear();
				foreach (var item in IM.App.Room.TemporaryUserIds)
				{
					if (item == user.UserID)
						continue;
					list.Add(item.ToString());
				}
				changeRoom.TemporaryUsers = string.Join(Const.IDsSplitString, list.ToArray());
			}
			changeRoom.Notice = IM.App.Room.Notice;
			changeRoom.ProductCode = IM.App.ProductCode;
			changeRoom.RoomCode = IM.App.Room.RoomCode;//[集成客户端]作为字段修改以后修改、删除用
			IM.App.ChangRoomInfoAysnc(changeRoom, "");
		}

		/// <summary>
		/// Demotes the selected assistant manager. A member not on that list causes no request.
		/// </summary>
		private void tsmCancelSubManager_Click(object sender, EventArgs e)
		{
			if (IM.App.Room == null) return;
			if (listView.SelectedItems.Count != 1) return;
			exUser user = (exUser)listView.SelectedItems[0].Tag;
			if (!IM.App.Room.SubManagerUserIds.Contains(user.UserID))
				return;
			ChangeRoom changeRoom = new ChangeRoom();
			changeRoom.type = type.ChangeRoom;
			changeRoom.RoomID = IM.App.Room.RoomID;
			changeRoom.RoomName = IM.App.Room.RoomName;
			changeRoom.UserIDs = IM.App.Room.UserIDs;
			changeRoom.TemporaryUsers = IM.App.Room.TemporaryUsers;
			// Only the assistant-manager list changes. Members and muted users are sent unchanged.
			List<string> list = new List<string>();
			foreach (var item in IM.App.Room.SubManagerUserIds)
			{
				if (item == user.UserID) continue;
				list.Add(item.ToString());
			}
			changeRoom.SubManagers = string.Join(Const.IDsSplitString, list.ToArray());
			changeRoom.Notice = IM.App.Room.Notice;
			changeRoom.ProductCode = IM.App.ProductCode;
			changeRoom.RoomCode = IM.App.Room.RoomCode;//[集成客户端]作为字段修改以后修改、删除用
			IM.App.ChangRoomInfoAysnc(changeRoom, "");
		}
		#endregion

		#region 组件设计器生成的代码
		/// <summary>
		/// Detaches the IM.App handlers as well as disposing components. Without this, IM.App would
		/// keep a reference to the control and keep calling its handlers after disposal.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			if (disposing && (components != null))
			{
				components.Dispose();
			}
			if (disposing)
			{
				// A new delegate for the same method and instance matches the one the constructor
				// attached, so this removes it.
				IM.App.RoomInfoChanged -= new EventHandler(App_RoomInfoChanged);
				IM.App.GetRoomUserStatusImage -= new IM.GetRoomUserStatusImageAction(GetUserImage);
			}
			base.Dispose(disposing);
		}

		/// <summary>
		/// Designer layout: a Details-view list with one 140-wide column and no header fills the
		/// captioned panel. The menu lists its seven items in the order added here.
		/// </summary>
		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			this.imageList1 = new System.Windows.Forms.ImageList(this.components);
			this.contextMenuStrip1 = new System.Windows.Forms.ContextMenuStrip(this.components);
			this.TsmShowUserVcard = new System.Windows.Forms.ToolStripMenuItem();
			this.TsmCreateUser = new System.Windows.Forms.ToolStripMenuItem();
			this.TsmDelUser = new System.Windows.Forms.ToolStripMenuItem();
			this.tsmSubManager = new System.Windows.Forms.ToolStripMenuItem();
			this.tsmCancelSubManager = new System.Windows.Forms.ToolStripMenuItem();
			this.tsmNoTalkUser = new System.Windows.Forms.ToolStripMenuItem();
			this.tsmCancelNotalk = new System.Windows.Forms.ToolStripMenuItem();
			this.panel = new Norlanex.Suit.Controls.BSEForms.Panel();
			this.listView = new System.Windows.Forms.ListView();
			this.columnHeader1 = new System.Windows.Forms.ColumnHeader();
			this.contextMenuStrip1.SuspendLayout();
			this.panel.SuspendLayout();
			this.SuspendLayout();
			// 
			// imageList1
			// 
			this.imageList1.ColorDepth = System.Windows.Forms.ColorDepth.Depth8Bit;
			this.imageList1.ImageSize = new System.Drawing.Size(16, 16);
			this.imageList1.TransparentColor = System.Drawing.Color.Transparent;
			// 
			// contextMenuStrip1
			// 
			this.contextMenuStrip1.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
				this.TsmShowUserVcard,
				this.TsmCreateUser,
				this.TsmDelUser,
				this.tsmSubManager,
				this.tsmCancelSubManager,
				this.tsmNoTalkUser,
				this.tsmCancelNotalk});
			this.contextMenuStrip1.Size = new System.Drawing.Size(161, 180);
			// 
			// TsmShowUserVcard
			// 
			this.TsmShowUserVcard.Size = new System.Drawing.Size(160, 22);
			this.TsmShowUserVcard.Text = "查看资料";
			this.TsmShowUserVcard.Click += new System.EventHandler(this.TsmShowUserVcard_Click);
			// 
			// TsmCreateUser
			// 
			this.TsmCreateUser.Size = new System.Drawing.Size(160, 22);
			this.TsmCreateUser.Text = "邀请成员";
			this.TsmCreateUser.Click += new System.EventHandler(this.TsmCreateUser_Click);
			// 
			// TsmDelUser
			// 
			this.TsmDelUser.Size = new System.Drawing.Size(160, 22);
			this.TsmDelUser.Text = "踢出房间";
			this.TsmDelUser.Click += new System.EventHandler(this.TsmDelUser_Click);
			// 
			// tsmSubManager
			// 
			this.tsmSubManager.Size = new System.Drawing.Size(160, 22);
			this.tsmSubManager.Text = "设为管理员";
			this.tsmSubManager.Click += new System.EventHandler(this.tsmSubManager_Click);
			// 
			// tsmCancelSubManager
			// 
			this.tsmCancelSubManager.Size = new System.Drawing.Size(160, 22);
			this.tsmCancelSubManager.Text = "取消管理员";
			this.tsmCancelSubManager.Click += new System.EventHandler(this.tsmCancelSubManager_Click);
			// 
			// tsmNoTalkUser
			// 
			this.tsmNoTalkUser.Size = new System.Drawing.Size(160, 22);
			this.tsmNoTalkUser.Text = "禁言";
			this.tsmNoTalkUser.Click += new System.EventHandler(this.tsmNoTalkUser_Click);
			// 
			// tsmCancelNotalk
			// 
			this.tsmCancelNotalk.Size = new System.Drawing.Size(160, 22);
			this.tsmCancelNotalk.Text = "取消禁言";
			this.tsmCancelNotalk.Click += new System.EventHandler(this.tsmCancelNotalk_Click);
			// 
			// panel
			// 
			this.panel.AssociatedSplitter = null;
			this.panel.BackColor = System.Drawing.Color.Transparent;
			this.panel.CaptionHeight = 27;
			this.panel.Controls.Add(this.listView);
			this.panel.CustomColors.BorderColor = System.Drawing.Color.FromArgb(184, 184, 184);
			this.panel.CustomColors.CaptionCloseIcon = System.Drawing.SystemColors.ControlText;
			this.panel.CustomColors.CaptionExpandIcon = System.Drawing.SystemColors.ControlText;
			this.panel.CustomColors.CaptionGradientBegin = System.Drawing.Color.FromArgb(252, 252, 252);
			this.panel.CustomColors.CaptionGradientEnd = System.Drawing.SystemColors.ButtonFace;
			this.panel.CustomColors.CaptionGradientMiddle = System.Drawing.Color.FromArgb(248, 248, 248);
			this.panel.CustomColors.CaptionSelectedGradientBegin = System.Drawing.Color.FromArgb(194, 224, 255);
			this.panel.CustomColors.CaptionSelectedGradientEnd = System.Drawing.Color.FromArgb(194, 224, 255);
			this.panel.CustomColors.CaptionText = System.Drawing.SystemColors.ControlText;
			this.panel.CustomColors.CollapsedCaptionText = System.Drawing.SystemColors.ControlText;
			this.panel.CustomColors.ContentGradientBegin = System.Drawing.SystemColors.ButtonFace;
			this.panel.CustomColors.ContentGradientEnd = System.Drawing.Color.FromArgb(252, 252, 252);
			this.panel.CustomColors.InnerBorderColor = System.Drawing.SystemColors.Window;
			this.panel.Dock = System.Windows.Forms.DockStyle.Fill;
			this.panel.ForeColor = System.Drawing.SystemColors.ControlText;
			this.panel.Image = null;
			this.panel.LinearGradientMode = System.Drawing.Drawing2D.LinearGradientMode.Vertical;
			this.panel.Location = new System.Drawing.Point(0, 0);
			this.panel.MinimumSize = new System.Drawing.Size(27, 27);
			this.panel.OperatorImage = null;
			this.panel.OperatorText = "";
			this.panel.PanelStyle = PanelStyle.Default;
			this.panel.ShowTitleButtomLine = true;
			this.panel.Size = new System.Drawing.Size(200, 420);
			this.panel.TabIndex = 0;
			this.panel.TitleButtomLineWidth = 0;
			this.panel.TitleButtonLineColor = System.Drawing.Color.FromArgb(240, 240, 204);
			this.panel.ToolTipTextCloseIcon = null;
			this.panel.ToolTipTextExpandIconPanelCollapsed = null;
			this.panel.ToolTipTextExpandIconPanelExpanded = null;
			// 
			// listView
			// 
			this.listView.BackColor = System.Drawing.Color.FromArgb(255, 251, 255);
			this.listView.BorderStyle = System.Windows.Forms.BorderStyle.None;
			this.listView.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
				this.columnHeader1});
			this.listView.ContextMenuStrip = this.contextMenuStrip1;
			this.listView.Dock = System.Windows.Forms.DockStyle.Fill;
			this.listView.HeaderStyle = System.Windows.Forms.ColumnHeaderStyle.None;
			this.listView.Location = new System.Drawing.Point(1, 28);
			this.listView.Size = new System.Drawing.Size(198, 391);
			this.listView.StateImageList = this.imageList1;
			this.listView.TabIndex = 5;
			this.listView.UseCompatibleStateImageBehavior = false;
			this.listView.View = System.Windows.Forms.View.Details;
			// 
			// columnHeader1
			// 
			this.columnHeader1.Width = 140;
			// 
			// UCConsoleRoomUsers
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.BackColor = System.Drawing.Color.LightYellow;
			this.Controls.Add(this.panel);
			this.Size = new System.Drawing.Size(200, 420);
			this.contextMenuStrip1.ResumeLayout(false);
			this.panel.ResumeLayout(false);
			this.ResumeLayout(false);
		}
		#endregion
	}
}
