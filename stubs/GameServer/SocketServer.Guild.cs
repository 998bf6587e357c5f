// Stand-in game server: guilds (main 14: 1 guild, 2 guild buildings, 3 guild store).
using System;
using System.Collections.Generic;
using System.Linq;

namespace GameServer
{
	public partial class SocketServer
	{
		partial void RegisterGuild()
		{
			On(14, 1, Guild);
			On(14, 2, GuildBuild);
			On(14, 3, GuildStore);
			On(13, 8, GuildBoss);
			On(13, 11, BossSettlement);
		}

		// 14/1: byte kind, then the kind's fields (ein_Guild). Results go back as 14/1 kind 1 (byte request kind, byte code).
		void Guild(Session iSession, Packet iPacket)
		{
			State.Player aMe = iSession.mPlayer;
			if (aMe == null) return;
			byte aKind = iPacket.Byte();
			switch (aKind)
			{
			case 1: CreateGuild(iSession, iPacket.Str(), iPacket.Str()); break;
			case 2: ApplyGuild(iSession, iPacket.Word()); break;
			case 3: DismissGuild(iSession, iPacket.Byte()); break;
			case 4: Appoint(iSession, iPacket.Byte(), iPacket.Byte()); break;
			case 5: case 6: Recruit(iSession, aKind, iPacket.Byte()); break;
			case 7: Expel(iSession, iPacket.Byte()); break;
			case 8: LeaveGuild(iSession); break;
			case 10: DonateDiamond(iSession, aKind, iPacket.Word()); break;
			case 11: SendGuildList(iSession, mState.mGuildAy); break;
			case 12: GuildInfo(iSession, iPacket.Word()); break;
			case 13:
				string aText = iPacket.Str();
				SendGuildList(iSession, mState.mGuildAy.Where(g => aText != "" && g.mName.IndexOf(aText, StringComparison.OrdinalIgnoreCase) >= 0));
				break;
			case 14: SendMembers(iSession); break;
			case 15: SendApplicants(iSession); break;
			case 16: case 17: GuildText(iSession, aKind, iPacket.Str()); break;
			case 18: GuildRank(iSession); break;
			case 20:
				State.Guild aGuild = mState.GuildOf(aMe);
				if (aGuild == null) break;
				mGuildLoaded.Add(iSession);
				iSession.Send(GuildMsg(13).PutJson(mState.GangData(aGuild, iSession.mClock)));
				iSession.Send(Activity(aGuild));
				break;
			case 21: Donate(iSession, iPacket.Byte(), iPacket.Int()); break;
			default: iSession.Send(Result(aKind, 6)); break;
			}
		}

		static Packet GuildMsg(byte iKind) { return new Packet(14, 1).Put(iKind); }
		static Packet Result(byte iRequest, byte iCode) { return GuildMsg(1).Put(iRequest).Put(iCode); }

		// The sessions that have the guild's data (asked for it with kind 20): only they take its updates.
		readonly HashSet<Session> mGuildLoaded = new HashSet<Session>();

		// The guild's online members that have its data.
		void ToMembers(State.Guild iGuild, Packet iPacket)
		{
			ToMembers(iGuild, s => iPacket);
		}

		// The same, made for each of them (a member's record reads its times by that member's clock).
		void ToMembers(State.Guild iGuild, Func<Session, Packet> iPacket)
		{
			foreach (State.GuildMember m in iGuild.Members)
				if (m.mPlayer.mSession != null && mGuildLoaded.Contains(m.mPlayer.mSession)) m.mPlayer.mSession.Send(iPacket(m.mPlayer.mSession));
		}

		// 14/1 kind 2 sub 4: a member slot (1-based), its name and record (an empty record clears it).
		Func<Session, Packet> MemberSlot(State.Guild iGuild, int iIndex)
		{
			State.GuildMember aMember = iGuild.mMembers[iIndex];
			return s => GuildMsg(2).Put((byte)4).Put((byte)(iIndex + 1)).Put(aMember == null ? "" : aMember.mPlayer.mName).PutJson(mState.MemberType(aMember, s.mClock));
		}

		static Packet ApplySlot(State.Guild iGuild, int iIndex)
		{
			State.Player aPlayer = iGuild.mApplicants[iIndex];
			return GuildMsg(2).Put((byte)5).Put((byte)(iIndex + 1)).Put(aPlayer == null ? 0 : (int)aPlayer.mBase.ManID).Put(aPlayer == null ? "" : aPlayer.mName);
		}

		// 14/1 kind 3 sub 1: the player's guild id, then the reason shown when it became 0 (1 expelled, 3 left).
		static void SendGangID(State.Player iPlayer, byte iReason)
		{
			if (iPlayer.mSession != null) iPlayer.mSession.Send(GuildMsg(3).Put((byte)1).Put(iPlayer.mBase.Gang.GangID).Put((byte)0).Put(iReason));
		}

		static void SendApplyID(State.Player iPlayer)
		{
			if (iPlayer.mSession != null) iPlayer.mSession.Send(GuildMsg(3).Put((byte)2).Put(iPlayer.mBase.Gang.ApplyID));
		}

		// Drops the player's application, if any, from the guild applied to.
		void WithdrawApplication(State.Player iPlayer)
		{
			State.Guild aGuild = mState.GetGuild(iPlayer.mBase.Gang.ApplyID);
			iPlayer.mBase.Gang.ApplyID = 0;
			if (aGuild == null) return;
			int i = Array.IndexOf(aGuild.mApplicants, iPlayer);
			if (i < 0) return;
			aGuild.mApplicants[i] = null;
			ToMembers(aGuild, ApplySlot(aGuild, i));
		}

		// Kind 1: name, manifesto. Codes (ecGuildCreateSuccess): 1 founded (int diamonds, int money spent), 2 name taken,
		// 3 name not allowed, 4 manifesto not allowed, 5 money short, 6 diamonds short, 7 already in a guild, 8 refused.
		void CreateGuild(Session iSession, string iName, string iManifesto)
		{
			State.Player aMe = iSession.mPlayer;
			byte aCode = 1;
			if (aMe.mBase.Gang.GangID != 0) aCode = 7;
			else if (aMe.mBase.LV < State.GuildCreateLevel || aMe.mBase.Gang.Delay != 0) aCode = 8;
			else if (iName == "" || iName.Length > State.GuildNameLength) aCode = 3;
			else if (mState.mGuildAy.Any(g => g.mName == iName)) aCode = 2;
			else if (iManifesto == "" || iManifesto.Length > State.GuildManifestoLength) aCode = 4;
			else if (aMe.mBase.Money < State.GuildCreateMoney) aCode = 5;
			else if (aMe.mBase.KeepData.Diamond < State.GuildCreateDiamond) aCode = 6;
			if (aCode != 1)
			{
				iSession.Send(Result(1, aCode));
				return;
			}
			aMe.mBase.Money -= State.GuildCreateMoney;
			aMe.mBase.KeepData.Diamond -= State.GuildCreateDiamond;
			WithdrawApplication(aMe);
			State.Guild aGuild = mState.CreateGuild(aMe, iName, iManifesto);
			aMe.mBase.Gang.GangID = aGuild.mID;
			SendApplyID(aMe);
			SendGangID(aMe, 0);
			iSession.Send(Result(1, 1).Put(State.GuildCreateDiamond).Put(State.GuildCreateMoney));
		}

		// Kind 2: guild id. Codes (request kind 2): 1 applied, 2 already in a guild, 3 guild full, 4 no such guild,
		// 5 level too low, 6 must wait, 7 already applied or no room for applicants.
		void ApplyGuild(Session iSession, ushort iID)
		{
			State.Player aMe = iSession.mPlayer;
			State.Guild aGuild = mState.GetGuild(iID);
			int aFree = aGuild == null ? -1 : Array.IndexOf(aGuild.mApplicants, null);
			byte aCode = 1;
			if (aMe.mBase.Gang.GangID != 0) aCode = 2;
			else if (aGuild == null) aCode = 4;
			else if (aGuild.Members.Count() >= State.MaxMembers(aGuild.mLV)) aCode = 3;
			else if (aMe.mBase.LV < State.GuildApplyLevel) aCode = 5;
			else if (aMe.mBase.Gang.Delay != 0) aCode = 6;
			else if (aMe.mBase.Gang.ApplyID == iID || aFree < 0) aCode = 7;
			if (aCode == 1)
			{
				WithdrawApplication(aMe);
				aGuild.mApplicants[aFree] = aMe;
				aMe.mBase.Gang.ApplyID = iID;
				SendApplyID(aMe);
				ToMembers(aGuild, ApplySlot(aGuild, aFree));
			}
			iSession.Send(Result(2, aCode));
		}

		// Kind 3: 1 start, 2 call off the dismissal (the leader only). Codes: 1 done, 2 not allowed, 6 nothing to call off.
		// The days left (14/1 kind 2 sub 6) come before the result: the client's text for it reads them.
		void DismissGuild(Session iSession, byte iStart)
		{
			State.Guild aGuild = mState.GuildOf(iSession.mPlayer);
			State.GuildMember aMe = aGuild == null ? null : aGuild.Member(iSession.mPlayer);
			byte aCode = 1;
			if (aMe == null || aMe.mPost != 1) aCode = 2;
			else if (iStart != 1 && aGuild.mDismissDay == 0) aCode = 6;
			if (aCode == 1)
			{
				aGuild.mDismissDay = (byte)(iStart == 1 ? State.GuildDismissDays : 0);
				ToMembers(aGuild, GuildMsg(2).Put((byte)6).Put(aGuild.mDismissDay));
			}
			iSession.Send(Result(3, aCode));
		}

		// Kind 4: member place, post (1 hand over the lead, 2 assistant, 0 member). Codes: 1 done, 2 not the leader,
		// 3 no assistant post free, 4 no such member, 6 member's level too low.
		void Appoint(Session iSession, byte iPlace, byte iPost)
		{
			State.Guild aGuild = mState.GuildOf(iSession.mPlayer);
			State.GuildMember aMe = aGuild == null ? null : aGuild.Member(iSession.mPlayer);
			State.GuildMember aTarget = aGuild == null || iPlace < 1 || iPlace > State.GuildMemberSlots ? null : aGuild.mMembers[iPlace - 1];
			byte aCode = 1;
			if (aMe == null || aMe.mPost != 1) aCode = 2;
			else if (aTarget == null || aTarget == aMe || iPost > 2) aCode = 4;
			else if (aTarget.mPlayer.mBase.LV < State.GuildCreateLevel) aCode = 6;
			else if (iPost == 2 && aTarget.mPost != 2 && aGuild.Members.Count(m => m.mPost == 2) >= State.MaxAssistants) aCode = 3;
			if (aCode == 1)
			{
				aTarget.mPost = iPost;
				if (iPost == 1)
				{
					aMe.mPost = 0;
					ToMembers(aGuild, MemberSlot(aGuild, aGuild.Place(aMe.mPlayer)));
					ToMembers(aGuild, GuildMsg(2).Put((byte)10).Put((int)aTarget.mPlayer.mBase.ManID));
				}
				ToMembers(aGuild, MemberSlot(aGuild, iPlace - 1));
			}
			iSession.Send(Result(4, aCode));
		}

		// Kinds 5 accept / 6 reject: applicant place. Codes: 1 done, 2 not allowed (or the applicant joined another guild),
		// 3 guild full, 4 no such applicant.
		void Recruit(Session iSession, byte iKind, byte iPlace)
		{
			State.Guild aGuild = mState.GuildOf(iSession.mPlayer);
			State.GuildMember aMe = aGuild == null ? null : aGuild.Member(iSession.mPlayer);
			State.Player aApplicant = aGuild == null || iPlace < 1 || iPlace > State.GuildApplySlots ? null : aGuild.mApplicants[iPlace - 1];
			byte aCode = 1;
			if (aMe == null || aMe.mPost == 0) aCode = 2;
			else if (aApplicant == null) aCode = 4;
			else if (iKind == 5 && aApplicant.mBase.Gang.GangID != 0) aCode = 2;
			else if (iKind == 5 && aGuild.Members.Count() >= State.MaxMembers(aGuild.mLV)) aCode = 3;
			if (aCode == 1 || (aCode == 2 && aApplicant != null && aMe != null && aMe.mPost != 0))
			{
				aGuild.mApplicants[iPlace - 1] = null;
				if (aApplicant.mBase.Gang.ApplyID == aGuild.mID) aApplicant.mBase.Gang.ApplyID = 0;
				ToMembers(aGuild, ApplySlot(aGuild, iPlace - 1));
			}
			if (aCode == 1 && iKind == 5)
			{
				int aFree = Array.IndexOf(aGuild.mMembers, null);
				aGuild.mMembers[aFree] = new State.GuildMember { mPlayer = aApplicant };
				aApplicant.mBase.Gang.GangID = aGuild.mID;
				SendApplyID(aApplicant);
				SendGangID(aApplicant, 0);
				// A recruit's guild data is an earlier guild's, if any: the new one comes with the guild scene.
				mGuildLoaded.Remove(aApplicant.mSession);
				ToMembers(aGuild, MemberSlot(aGuild, aFree));
			}
			else if (aCode == 1) SendApplyID(aApplicant);
			iSession.Send(Result(iKind, aCode));
		}

		// Kind 7: member place. Only the leader and assistants, and only plain members. Codes: 1 done, 2 not allowed, 4 no such member.
		void Expel(Session iSession, byte iPlace)
		{
			State.Guild aGuild = mState.GuildOf(iSession.mPlayer);
			State.GuildMember aMe = aGuild == null ? null : aGuild.Member(iSession.mPlayer);
			State.GuildMember aTarget = aGuild == null || iPlace < 1 || iPlace > State.GuildMemberSlots ? null : aGuild.mMembers[iPlace - 1];
			byte aCode = 1;
			if (aMe == null || aMe.mPost == 0) aCode = 2;
			else if (aTarget == null) aCode = 4;
			else if (aTarget.mPost != 0) aCode = 2;
			if (aCode == 1)
			{
				RemoveMember(aGuild, iPlace - 1);
				SendGangID(aTarget.mPlayer, 1);
			}
			iSession.Send(Result(7, aCode));
		}

		// A member leaves: the slot is cleared for the others, and the player waits a day before joining again.
		void RemoveMember(State.Guild iGuild, int iIndex)
		{
			State.Player aPlayer = iGuild.mMembers[iIndex].mPlayer;
			iGuild.mMembers[iIndex] = null;
			aPlayer.mBase.Gang.GangID = 0;
			aPlayer.mBase.Gang.Delay = 1;
			aPlayer.mBase.ATKLV = aPlayer.mBase.HPLV = aPlayer.mBase.RHPLV = aPlayer.mBase.ENGLV = 0;
			mState.mBuildingAy.Remove(aPlayer.mBase.ManID);
			ToMembers(iGuild, MemberSlot(iGuild, iIndex));
		}

		// Kind 8. Codes: 1 left (the guild id 0 follows), 2 not in a guild, 3 the leader can't leave.
		void LeaveGuild(Session iSession)
		{
			State.Guild aGuild = mState.GuildOf(iSession.mPlayer);
			State.GuildMember aMe = aGuild == null ? null : aGuild.Member(iSession.mPlayer);
			byte aCode = aMe == null ? (byte)2 : aMe.mPost == 1 ? (byte)3 : (byte)1;
			iSession.Send(Result(8, aCode));
			if (aCode != 1) return;
			RemoveMember(aGuild, aGuild.Place(iSession.mPlayer));
			SendGangID(iSession.mPlayer, 3);
		}

		// The most diamonds a member may give a day, by post.
		static int DiamondCap(State.GuildMember iMember)
		{
			return iMember.mPost == 1 ? 2000 : iMember.mPost == 2 ? 1000 : 500;
		}

		// Kind 10: word diamonds. Codes: 1 given (int diamonds), 2 not in a guild, 4 over today's allowance or short.
		void DonateDiamond(Session iSession, byte iKind, int iCount)
		{
			State.Player aPlayer = iSession.mPlayer;
			State.Guild aGuild = mState.GuildOf(aPlayer);
			State.GuildMember aMe = aGuild == null ? null : aGuild.Member(aPlayer);
			byte aCode = 1;
			if (aMe == null) aCode = 2;
			else if (iCount <= 0 || iCount > DiamondCap(aMe) - aPlayer.mBase.Gang.DayDiamond || aPlayer.mBase.KeepData.Diamond < iCount) aCode = 4;
			if (aCode != 1)
			{
				iSession.Send(Result(iKind, aCode));
				return;
			}
			GiveDiamonds(aGuild, aMe, iCount);
			iSession.Send(GuildMsg(3).Put((byte)4).Put(aPlayer.mBase.Gang.DayDiamond));
			ToMembers(aGuild, GuildMsg(2).Put((byte)3).Put(aGuild.mContribution));
			ToMembers(aGuild, MemberSlot(aGuild, aGuild.Place(aPlayer)));
			RaiseLevel(aGuild);
			iSession.Send(Result(iKind, 1).Put(iCount));
		}

		// After the guild's contribution or granary grew: the levels it reached (14/1 kind 2 sub 1 to the members).
		void RaiseLevel(State.Guild iGuild)
		{
			byte aLV = iGuild.mLV;
			while (State.CanRise(iGuild)) iGuild.mLV++;
			if (iGuild.mLV != aLV) ToMembers(iGuild, GuildMsg(2).Put((byte)1).Put(iGuild.mLV));
		}

		static void GiveDiamonds(State.Guild iGuild, State.GuildMember iMember, int iCount)
		{
			iMember.mPlayer.mBase.KeepData.Diamond -= (uint)iCount;
			iMember.mPlayer.mBase.Gang.DayDiamond += (ushort)iCount;
			iMember.mContribution += iCount;
			iMember.mDayContribution += iCount;
			iMember.mMonContribution += iCount;
			iMember.mDayStuff += iCount;
			iGuild.mContribution += iCount;
			iGuild.mGlory += iCount;
		}

		// Kind 21: byte what (1 diamonds, 2 contribution, 3 granary), int amount. Reply 14/1 kind 21: 1 given (int glory,
		// int resources, int the member's contribution, int the member's granary, int member id), 2 not a member, 3 too little.
		void Donate(Session iSession, byte iWhat, int iCount)
		{
			State.Player aPlayer = iSession.mPlayer;
			State.Guild aGuild = mState.GuildOf(aPlayer);
			State.GuildMember aMe = aGuild == null ? null : aGuild.Member(aPlayer);
			if (aMe == null)
			{
				iSession.Send(GuildMsg(21).Put((byte)2));
				return;
			}
			bool aEnough = iCount > 0 && (iWhat == 1 ? aPlayer.mBase.KeepData.Diamond >= iCount && iCount <= DiamondCap(aMe) - aPlayer.mBase.Gang.DayDiamond
				: iWhat == 2 ? aMe.mContribution >= iCount : iWhat == 3 && aMe.mAllGranary >= iCount);
			if (!aEnough)
			{
				iSession.Send(GuildMsg(21).Put((byte)3));
				return;
			}
			if (iWhat == 1)
			{
				GiveDiamonds(aGuild, aMe, iCount);
				SendBlock(iSession, 101, 0);
				iSession.Send(GuildMsg(3).Put((byte)4).Put(aPlayer.mBase.Gang.DayDiamond));
				ToMembers(aGuild, GuildMsg(2).Put((byte)3).Put(aGuild.mContribution));
				ToMembers(aGuild, MemberSlot(aGuild, aGuild.Place(aPlayer)));
			}
			else if (iWhat == 2)
			{
				aMe.mContribution -= iCount;
				aGuild.mRes += iCount;
			}
			else
			{
				aMe.mAllGranary -= iCount;
				aGuild.mGranary += iCount;
				ToMembers(aGuild, GuildMsg(2).Put((byte)2).Put(aGuild.mGranary));
			}
			RaiseLevel(aGuild);
			iSession.Send(GuildMsg(21).Put((byte)1).Put(aGuild.mGlory).Put(aGuild.mRes).Put(aMe.mContribution).Put(aMe.mAllGranary).Put((int)aPlayer.mBase.ManID));
		}

		// Kinds 11 / 13: byte n; n x (word id, byte level, wstr name, wstr leader's name, byte members).
		static void SendGuildList(Session iSession, IEnumerable<State.Guild> iGuilds)
		{
			List<State.Guild> aGuilds = iGuilds.Take(255).ToList();
			Packet aPacket = GuildMsg(11).Put((byte)aGuilds.Count);
			foreach (State.Guild g in aGuilds) PutGuild(aPacket, g);
			iSession.Send(aPacket);
		}

		static Packet PutGuild(Packet iPacket, State.Guild iGuild)
		{
			State.GuildMember aLeader = iGuild.Leader;
			return iPacket.Put(iGuild.mID).Put(iGuild.mLV).Put(iGuild.mName).Put(aLeader == null ? "" : aLeader.mPlayer.mName).Put((byte)iGuild.Members.Count());
		}

		// Kind 12: word id, byte server. Reply kind 12: wstr manifesto, int contribution; no such guild: result 13 code 2.
		void GuildInfo(Session iSession, ushort iID)
		{
			State.Guild aGuild = mState.GetGuild(iID);
			if (aGuild == null) iSession.Send(Result(13, 2));
			else iSession.Send(GuildMsg(12).Put(aGuild.mManifesto).Put(aGuild.mContribution));
		}

		// Kind 14: byte n; n x (byte place, int id, word level, json leader soldier, json last online, int granary,
		// int contribution, int month's, int today's, wstr name, byte online).
		void SendMembers(Session iSession)
		{
			State.Guild aGuild = mState.GuildOf(iSession.mPlayer);
			List<int> aPlaces = aGuild == null ? new List<int>() : Enumerable.Range(0, State.GuildMemberSlots).Where(i => aGuild.mMembers[i] != null).ToList();
			Packet aPacket = GuildMsg(14).Put((byte)aPlaces.Count);
			foreach (int i in aPlaces)
			{
				TMemberType m = mState.MemberType(aGuild.mMembers[i], iSession.mClock);
				aPacket.Put((byte)(i + 1)).Put(m.mManID).Put(m.mLevel).PutJson(m.mMData).PutJson(m.mDateTime).Put(m.mAllGranary)
					.Put(m.mContribution).Put(m.mMonContribution).Put(m.mDayContribution).Put(m.mName).Put(m.mOnline);
			}
			iSession.Send(aPacket);
		}

		// Kind 15: byte n; n x (byte place, int id, word level, json leader soldier, json last online, wstr name).
		void SendApplicants(Session iSession)
		{
			State.Guild aGuild = mState.GuildOf(iSession.mPlayer);
			List<int> aPlaces = aGuild == null ? new List<int>() : Enumerable.Range(0, State.GuildApplySlots).Where(i => aGuild.mApplicants[i] != null).ToList();
			Packet aPacket = GuildMsg(15).Put((byte)aPlaces.Count);
			foreach (int i in aPlaces)
			{
				State.Player p = aGuild.mApplicants[i];
				aPacket.Put((byte)(i + 1)).Put((int)p.mBase.ManID).Put(p.mBase.LV).PutJson(State.Leader(p)).PutJson(new TDateTime(mState.LastOnline(p, iSession.mClock))).Put(p.mName);
			}
			iSession.Send(aPacket);
		}

		// Kinds 16 manifesto / 17 billboard: wstr text (leader and assistants). Codes: 1 done, 2 not allowed, 3 too long.
		void GuildText(Session iSession, byte iKind, string iText)
		{
			State.Guild aGuild = mState.GuildOf(iSession.mPlayer);
			State.GuildMember aMe = aGuild == null ? null : aGuild.Member(iSession.mPlayer);
			byte aCode = 1;
			if (aMe == null || aMe.mPost == 0) aCode = 2;
			else if (iText.Length > (iKind == 16 ? State.GuildManifestoLength : State.GuildBillboardLength)) aCode = 3;
			if (aCode == 1)
			{
				if (iKind == 16) aGuild.mManifesto = iText;
				else aGuild.mBillboard = iText;
				ToMembers(aGuild, GuildMsg(2).Put((byte)(iKind == 16 ? 11 : 12)).Put(iText));
			}
			iSession.Send(Result(iKind, aCode));
		}

		// Kind 18: byte n; n x (byte rank, guild as in the list), by level, then contribution.
		void GuildRank(Session iSession)
		{
			List<State.Guild> aGuilds = mState.mGuildAy.OrderByDescending(g => g.mLV).ThenByDescending(g => g.mContribution).ThenBy(g => g.mID).Take(100).ToList();
			Packet aPacket = GuildMsg(18).Put((byte)aGuilds.Count);
			for (int i = 0; i < aGuilds.Count; i++) PutGuild(aPacket.Put((byte)(i + 1)), aGuilds[i]);
			iSession.Send(aPacket);
		}

		// 14/2: byte kind (1 invest in a building: money and diamonds for experience; 2 raise its level with the guild's
		// granary; 3 the buildings' experience), byte building (1-4). Failures: 14/2 kind 2, byte code (ecGetBuildingExpFail).
		void GuildBuild(Session iSession, Packet iPacket)
		{
			State.Player aPlayer = iSession.mPlayer;
			if (aPlayer == null) return;
			byte aKind = iPacket.Byte();
			byte aBuild = aKind == 3 ? (byte)0 : iPacket.Byte();
			State.Guild aGuild = mState.GuildOf(aPlayer);
			State.GuildMember aMe = aGuild == null ? null : aGuild.Member(aPlayer);
			if (aMe == null)
			{
				iSession.Send(new Packet(14, 2).Put((byte)2).Put((byte)2));
				return;
			}
			State.Building aBuilding = mState.BuildingOf(aPlayer);
			if (aKind == 3)
			{
				iSession.Send(new Packet(14, 2).Put((byte)1).Put((byte)3).Put(aBuilding.mExp[1]).Put(aBuilding.mExp[2]).Put(aBuilding.mExp[3]).Put(aBuilding.mExp[4]));
				return;
			}
			byte aCode = 0;
			if (aBuild < 1 || aBuild > 4 || (aKind != 1 && aKind != 2)) aCode = 1;
			else if (aKind == 1)
			{
				TGuildBuildTimesData[] aTimes = State.Table<TGuildBuildTimesData>("SangoGemGuildBuildTimes");
				if (aBuilding.mCount[aBuild] >= aTimes.Length) aCode = 13;
				else
				{
					TGuildBuildTimesData aCost = aTimes[aBuilding.mCount[aBuild]];
					if (aPlayer.mBase.Money < aCost.Money) aCode = 4;
					else if (aPlayer.mBase.KeepData.Diamond < aCost.Diamond) aCode = 5;
					else
					{
						// Each investment turns its price into experience (1 a hundred money, 1 a diamond), contribution and
						// the member's granary (the answer's granary, what the member may give the guild).
						int aExp = aCost.Money / 100 + aCost.Diamond;
						aPlayer.mBase.Money -= aCost.Money;
						aPlayer.mBase.KeepData.Diamond -= (uint)aCost.Diamond;
						aBuilding.mCount[aBuild]++;
						aBuilding.mExp[aBuild] += aExp;
						aMe.mContribution += aExp;
						aMe.mDayContribution += aExp;
						aMe.mMonContribution += aExp;
						aMe.mAllGranary += aExp;
						aMe.mDayGranary += aExp;
						iSession.Send(new Packet(14, 2).Put((byte)1).Put((byte)1).Put(aBuild).Put(aBuilding.mCount[aBuild]).Put(aBuilding.mExp[aBuild])
							.Put(aPlayer.mBase.Money).Put((int)aPlayer.mBase.KeepData.Diamond).Put(aMe.mAllGranary).Put(aMe.mDayContribution)
							.Put(aMe.mMonContribution).Put(aMe.mContribution));
						return;
					}
				}
			}
			else
			{
				// A level's row holds what rising from it takes (experience and the guild's granary), as for the guild;
				// the next level needs a row, and no building outgrows the guild.
				byte aLV = BuildingLV(aPlayer, aBuild);
				TGuildUpgradeData[] aTable = State.Table<TGuildUpgradeData>("SangoGemGuildUpgrade");
				int aRow = Array.FindIndex(aTable, r => r.LV == aLV);
				if (aRow < 0 || !aTable.Any(r => r.LV == aLV + 1)) aCode = 7;
				else if (aLV + 1 > aGuild.mLV) aCode = 10;
				else if (aBuilding.mExp[aBuild] < aTable[aRow].Active) aCode = 11;
				else if (aGuild.mGranary < aTable[aRow].Granary) aCode = 6;
				else
				{
					aGuild.mGranary -= aTable[aRow].Granary;
					aBuilding.mExp[aBuild] -= aTable[aRow].Active;
					SetBuildingLV(aPlayer, aBuild, (byte)(aLV + 1));
					iSession.Send(new Packet(14, 2).Put((byte)1).Put((byte)2).Put(aGuild.mGranary).Put(aBuild).Put((byte)(aLV + 1)));
					ToMembers(aGuild, GuildMsg(2).Put((byte)2).Put(aGuild.mGranary));
					return;
				}
			}
			iSession.Send(new Packet(14, 2).Put((byte)2).Put(aCode));
		}

		static byte BuildingLV(State.Player iPlayer, byte iBuild)
		{
			return iBuild == 1 ? iPlayer.mBase.ATKLV : iBuild == 2 ? iPlayer.mBase.HPLV : iBuild == 3 ? iPlayer.mBase.RHPLV : iPlayer.mBase.ENGLV;
		}

		static void SetBuildingLV(State.Player iPlayer, byte iBuild, byte iLV)
		{
			if (iBuild == 1) iPlayer.mBase.ATKLV = iLV;
			else if (iBuild == 2) iPlayer.mBase.HPLV = iLV;
			else if (iBuild == 3) iPlayer.mBase.RHPLV = iLV;
			else iPlayer.mBase.ENGLV = iLV;
		}

		// 14/3: int commodity id (the guild store table). Reply 14/3: 1 bought (int id, money, diamonds, granary,
		// contribution, badges, silver: what is left) or 2 + byte code, numbered as the client's texts read them.
		void GuildStore(Session iSession, Packet iPacket)
		{
			State.Player aPlayer = iSession.mPlayer;
			if (aPlayer == null) return;
			int aID = iPacket.Int();
			State.Guild aGuild = mState.GuildOf(aPlayer);
			State.GuildMember aMe = aGuild == null ? null : aGuild.Member(aPlayer);
			TFileOrgStoreData[] aTable = State.Table<TFileOrgStoreData>("SangoGemOrgStore");
			int aRow = Array.FindIndex(aTable, r => r.ID == aID);
			byte aCode = 0;
			if (aMe == null) aCode = 1;
			else if (aRow < 0) aCode = 2;
			else if (aGuild.mLV < aTable[aRow].GuildLvLimit) aCode = 8;
			else if (Limited(aTable[aRow]) && mState.GuildStoreBuys(aPlayer)[aTable[aRow].BuyCountLimitID - 1] >= aTable[aRow].BuyCountLimit) aCode = 13;
			else
				foreach (TFileOrgNeed aNeed in aTable[aRow].NeedAy ?? new TFileOrgNeed[0])
				{
					int aHave = aNeed.Kind == 1 ? aPlayer.mBase.Money : aNeed.Kind == 2 ? (int)aPlayer.mBase.KeepData.Diamond : aNeed.Kind == 3 ? aMe.mAllGranary
						: aNeed.Kind == 4 ? aMe.mContribution : aNeed.Kind == 5 ? aPlayer.mBase.Badge : aNeed.Kind == 6 ? aPlayer.mBase.SMoney : aNeed.Kind == 0 ? int.MaxValue : -1;
					if (aHave < aNeed.Value) { aCode = sStoreShort[Math.Clamp(aNeed.Kind, 0, 7)]; break; }
				}
			if (aCode != 0)
			{
				iSession.Send(new Packet(14, 3).Put((byte)2).Put(aCode));
				return;
			}
			foreach (TFileOrgNeed aNeed in aTable[aRow].NeedAy ?? new TFileOrgNeed[0])
				switch (aNeed.Kind)
				{
				case 1: aPlayer.mBase.Money -= aNeed.Value; break;
				case 2: aPlayer.mBase.KeepData.Diamond -= (uint)aNeed.Value; break;
				case 3: aMe.mAllGranary -= aNeed.Value; break;
				case 4: aMe.mContribution -= aNeed.Value; break;
				case 5: aPlayer.mBase.Badge -= (ushort)aNeed.Value; break;
				case 6: aPlayer.mBase.SMoney -= aNeed.Value; break;
				}
			if (Limited(aTable[aRow])) mState.GuildStoreBuys(aPlayer)[aTable[aRow].BuyCountLimitID - 1]++;
			iSession.Send(new Packet(14, 3).Put((byte)1).Put(aID).Put(aPlayer.mBase.Money).Put((int)aPlayer.mBase.KeepData.Diamond).Put(aMe.mAllGranary)
				.Put(aMe.mContribution).Put((int)aPlayer.mBase.Badge).Put(aPlayer.mBase.SMoney));
			// The buy counts as they now are (1/10 kind 35).
			if (Limited(aTable[aRow])) iSession.Send(new Packet(1, 10).Put((byte)1).Put((ushort)35).Put((byte)0).PutBytes(mState.GuildStoreBuys(aPlayer)));
		}

		// A commodity with a daily limit counts its buys in slot BuyCountLimitID (1-10).
		static bool Limited(TFileOrgStoreData iRow)
		{
			return iRow.BuyCountLimit != 0 && iRow.BuyCountLimitID >= 1 && iRow.BuyCountLimitID <= 10;
		}

		// The failure code for a cost kind the player is short of (0 none, 1 money ... 6 silver, other unknown).
		static readonly byte[] sStoreShort = { 6, 3, 4, 5, 9, 10, 11, 6 };

		// 14/1 kind 20: the guild boss activity: word keys, int glory, byte glory opens today, int resources, byte resource
		// opens today, byte n, n x (int stage id, wstr name, int boss, int glory cost, byte glory opens, int resource cost,
		// byte resource opens), byte 1 a boss fight on / 0 none.
		static Packet Activity(State.Guild iGuild)
		{
			Packet aPacket = GuildMsg(20).Put(iGuild.mKeys).Put(iGuild.mGlory).Put(iGuild.mGloSpend).Put(iGuild.mRes).Put(iGuild.mResSpend)
				.Put((byte)State.sBossStages.Length);
			foreach (State.BossStage b in State.sBossStages)
				aPacket.Put(b.mID).Put(b.mName).Put(b.mBoss).Put(b.mGloCost).Put(b.mGloTime).Put(b.mResCost).Put(b.mResTime);
			return aPacket.Put((byte)(iGuild.mBoss != null ? 1 : 0));
		}

		static Packet BossMsg(byte iKind) { return new Packet(13, 8).Put(iKind); }

		// 13/8: byte kind. 1: with no boss open, the fight list (the activity, then 13/8 kind 1 code 4); in the fight,
		// an attack; 2: enter the fight (kind 3 the boss, kind 7 time state 4 with the opening time); 3: leave it;
		// 5: byte stage, byte 1 key / 2 glory / 3 resources: open a stage (the leader). Codes (13/8 kind 1): 1 attack taken,
		// 4 no fight on, 6 a fight is on, 7 a fight begins (to the members), 8 no key, 9 not allowed, 10 glory short,
		// 11 resources short, 12 no opens left today, 13 the boss is beaten (to the fighters).
		void GuildBoss(Session iSession, Packet iPacket)
		{
			State.Player aPlayer = iSession.mPlayer;
			if (aPlayer == null) return;
			byte aKind = iPacket.Byte();
			State.Guild aGuild = mState.GuildOf(aPlayer);
			State.GuildMember aMe = aGuild == null ? null : aGuild.Member(aPlayer);
			if (aKind == 3)
			{
				if (aGuild != null) aGuild.mInBoss.Remove(aPlayer);
				return;
			}
			if (aMe == null)
			{
				iSession.Send(BossMsg(1).Put((byte)9));
				return;
			}
			if (aKind == 1 && aGuild.mBoss == null)
			{
				iSession.Send(Activity(aGuild));
				iSession.Send(BossMsg(1).Put((byte)4));
			}
			else if (aKind == 1 && !aGuild.mInBoss.Contains(aPlayer)) iSession.Send(BossMsg(1).Put((byte)6));
			else if (aKind == 1) BossAttack(iSession, aGuild);
			else if (aKind == 2 && aGuild.mBoss == null) iSession.Send(BossMsg(7).Put((byte)3).Put(""));
			else if (aKind == 2)
			{
				aGuild.mInBoss.Add(aPlayer);
				string aOpen = aGuild.mBossOpen.ToString("yyyy/MM/dd HH:mm:ss", System.Globalization.CultureInfo.InvariantCulture);
				iSession.Send(BossMsg(3).Put((ushort)aGuild.mBoss.mBoss).Put(aGuild.mBossHP).Put(aGuild.mBoss.mHP).Put((byte)(aGuild.mBoss.mID % 10))
					.Put((ushort)0).Put(aOpen));
				// The stand-in's fight starts as the stage opens.
				iSession.Send(BossMsg(7).Put((byte)4).Put(aOpen));
			}
			else if (aKind == 5) OpenBossStage(iSession, aGuild, aMe, iPacket.Byte(), iPacket.Byte());
		}

		void OpenBossStage(Session iSession, State.Guild iGuild, State.GuildMember iMe, byte iStage, byte iOpenKind)
		{
			State.BossStage aStage = State.sBossStages.FirstOrDefault(b => (byte)b.mID == iStage);
			byte aCode = 7;
			if (iMe.mPost != 1 || aStage == null || iOpenKind < 1 || iOpenKind > 3) aCode = 9;
			else if (iGuild.mBoss != null) aCode = 6;
			else if (iOpenKind == 1 && iGuild.mKeys == 0) aCode = 8;
			else if (iOpenKind == 2 && iGuild.mGloSpend >= aStage.mGloTime || iOpenKind == 3 && iGuild.mResSpend >= aStage.mResTime) aCode = 12;
			else if (iOpenKind == 2 && iGuild.mGlory < aStage.mGloCost) aCode = 10;
			else if (iOpenKind == 3 && iGuild.mRes < aStage.mResCost) aCode = 11;
			if (aCode != 7)
			{
				iSession.Send(BossMsg(1).Put(aCode));
				return;
			}
			if (iOpenKind == 1) iGuild.mKeys--;
			else if (iOpenKind == 2) { iGuild.mGlory -= aStage.mGloCost; iGuild.mGloSpend++; }
			else { iGuild.mRes -= aStage.mResCost; iGuild.mResSpend++; }
			iGuild.mBoss = aStage;
			iGuild.mBossHP = aStage.mHP;
			iGuild.mBossOpen = DateTime.Now;
			iGuild.mInjure.Clear();
			ToMembers(iGuild, Activity(iGuild));
			ToMembers(iGuild, BossMsg(1).Put((byte)7));
		}

		// An attack hits the boss for the attack of the player's leading soldier (the soldier table's base attack and
		// its rise a level); the damage is recorded, the fighters see the boss's health, the attacker the ranking.
		void BossAttack(Session iSession, State.Guild iGuild)
		{
			State.Player aPlayer = iSession.mPlayer;
			TFMonsterData aLeader = State.Leader(aPlayer);
			TFileMonsterDataC[] aTable = State.Table<TFileMonsterDataC>("SangoGemMonster");
			int aRow = Array.FindIndex(aTable, m => m.ID == aLeader.ID);
			uint aDamage = Math.Min(iGuild.mBossHP, (uint)Math.Max(1, aRow < 0 ? 1 : aTable[aRow].ATB + aTable[aRow].ATM * Math.Max(0, aLeader.LV - 1)));
			iGuild.mBossHP -= aDamage;
			uint aDone;
			iGuild.mInjure.TryGetValue(aPlayer, out aDone);
			iGuild.mInjure[aPlayer] = aDone + aDamage;
			iSession.Send(BossMsg(1).Put((byte)1));
			foreach (State.Player p in iGuild.mInBoss) if (p.mSession != null) p.mSession.Send(BossMsg(4).Put(aDamage).Put(iGuild.mBossHP));
			List<KeyValuePair<State.Player, uint>> aRank = iGuild.mInjure.OrderByDescending(i => i.Value).ToList();
			byte aPlace = (byte)(aRank.FindIndex(i => i.Key == aPlayer) + 1);
			Packet aPacket = BossMsg(2).Put(aPlace).Put(aDone + aDamage).Put(aPlace).Put(aDone + aDamage);
			for (int i = 0; i < 5; i++) aPacket.Put(i < aRank.Count ? aRank[i].Key.mName : "").Put(i < aRank.Count ? aRank[i].Value : 0u);
			iSession.Send(aPacket);
			if (iGuild.mBossHP == 0) BossBeaten(iGuild, aPlayer, aRank);
		}

		// The beaten boss: the fight ends for the fighters, each gets a reward by damage (money and reputation), and the
		// settlement (13/11) names the last hit and the first three.
		void BossBeaten(State.Guild iGuild, State.Player iLastHit, List<KeyValuePair<State.Player, uint>> iRank)
		{
			foreach (State.Player p in iGuild.mInBoss) if (p.mSession != null) p.mSession.Send(BossMsg(1).Put((byte)13));
			foreach (KeyValuePair<State.Player, uint> i in iRank)
			{
				MGuildBossUI.TCBResult aResult = new MGuildBossUI.TCBResult { Kind = iGuild.mBoss.mID % 10, Money = (int)i.Value, Reputation = (int)i.Value / 10,
					MaterialAy = new byte[3], UGEAy = new int[3] };
				i.Key.mBase.Money += aResult.Money;
				i.Key.mBase.Reputation += (uint)aResult.Reputation;
				if (i.Key.mSession != null) i.Key.mSession.Send(BossMsg(5).PutJson(aResult));
			}
			iGuild.mBoss = null;
			iGuild.mLastHit = iLastHit;
			iGuild.mBossRank = iRank.Take(3).Select(i => i.Key).ToList();
		}

		// 13/11: the last fight's last hit and first three (wstr each, "0" for none).
		void BossSettlement(Session iSession, Packet iPacket)
		{
			State.Guild aGuild = iSession.mPlayer == null ? null : mState.GuildOf(iSession.mPlayer);
			Packet aPacket = new Packet(13, 11).Put(aGuild == null || aGuild.mLastHit == null ? "0" : aGuild.mLastHit.mName);
			for (int i = 0; i < 3; i++) aPacket.Put(aGuild != null && i < aGuild.mBossRank.Count ? aGuild.mBossRank[i].mName : "0");
			iSession.Send(aPacket);
		}
	}
}
