// Stand-in game server's draws (6/2 CapsuleToy): what each draw kind costs and which soldiers it can give,
// read from the draw content table the client lists (SangoGemKachaContent).
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Xml.Serialization;

namespace GameServer
{
	public partial class State
	{
		// Draw results: 1 drawn, 2 not enough to pay, 3 soldier storage full, 4 no such draw.
		public const byte DrawOk = 1, DrawShort = 2, DrawFull = 3, DrawUnknown = 4;

		// The draw menu's rows (MKachaUI): 1 edict ticket, 2 friendship points, 3 silver, 4 / 5 the two banners,
		// 10 the top draw; a card pack n is kind 100 + n (MCardPackageUI).
		// The menu counts the draws a player has as edicts, friendship points / 100 and silver / 1000.
		public const int FShipPrice = 100, SMoneyPrice = 1000;
		// The diamond draws (banners, card packs; the top draw costs twice as much).
		public const int DiamondPrice = 5;

		TKachaContentData[] mKachaContent;
		readonly Random mKachaRandom = new Random();

		TKachaContentData[] KachaContent
		{
			get
			{
				if (mKachaContent == null)
				{
					string aFile = Path.Combine(Program.FindAssets(), "StreamingAssets", "Android", "Pad_SangoGemKachaContent.unity3d", "SangoGemKachaContent.xml");
					using (StreamReader aReader = new StreamReader(aFile))
						mKachaContent = (TKachaContentData[])new XmlSerializer(typeof(TKachaContentData[])).Deserialize(aReader);
				}
				return mKachaContent;
			}
		}

		// The soldiers a draw kind can give: the columns the content list shows for it (its own column, then
		// the shared top columns), without empty cells.
		public List<ushort> KachaPool(byte iKind)
		{
			Func<TKachaContentData, int>[] aColumns;
			Func<TKachaContentData, int>[] aTop = { d => d.IDForTop7, d => d.IDFor8, d => d.IDFor9, d => d.IDFor10 };
			switch (iKind)
			{
			case 1: aColumns = aTop; break;
			case 2:
			case 3: aColumns = new Func<TKachaContentData, int>[] { d => d.IDForTop7 }; break;
			case 4: aColumns = aTop.Prepend(d => d.IDForBanner_1).ToArray(); break;
			case 5: aColumns = aTop.Prepend(d => d.IDForBanner_2).ToArray(); break;
			case 10: aColumns = new Func<TKachaContentData, int>[] { d => d.IDFor10 }; break;
			default:
				int aPack = iKind - 100;
				if (aPack < 1 || aPack > 20) return new List<ushort>();
				Func<TKachaContentData, int> aOwn = d => (int)typeof(TKachaContentData).GetField("IDForPack_" + aPack).GetValue(d);
				if (aPack == 15) aColumns = new[] { aOwn };
				else if (aPack >= 16) aColumns = new[] { aOwn, d => (int)typeof(TKachaContentData).GetField("IDForPack_" + aPack + "_Top10").GetValue(d) };
				else aColumns = aTop.Prepend(aOwn).ToArray();
				break;
			}
			return aColumns.SelectMany(c => KachaContent.Select(c)).Where(id => id != 0).Select(id => (ushort)id).ToList();
		}

		// Draws kind iKind for the player: checks the storage (as the client does before opening the menu),
		// takes the price and puts a soldier picked at random from the kind's pool in the first free slot.
		public byte Draw(Player iPlayer, byte iKind, out TSaveItem oItem)
		{
			oItem = new TSaveItem(true);
			List<ushort> aPool = KachaPool(iKind);
			if (aPool.Count == 0) return DrawUnknown;
			TBaseType aBase = iPlayer.mBase;
			if (aBase.ItemAy.Count(x => x.ID != 0) > aBase.MaxBoxNum + aBase.KeepData.BuyBoxNum) return DrawFull;
			switch (iKind)
			{
			case 1:
				if (aBase.Edicts < 1) return DrawShort;
				iPlayer.mBase.Edicts--;
				break;
			case 2:
				if (aBase.FShip < FShipPrice) return DrawShort;
				iPlayer.mBase.FShip -= FShipPrice;
				break;
			case 3:
				if (aBase.SMoney < SMoneyPrice) return DrawShort;
				iPlayer.mBase.SMoney -= SMoneyPrice;
				break;
			default:
				uint aPrice = (uint)(iKind == 10 ? 2 * DiamondPrice : DiamondPrice);
				if (aBase.KeepData.Diamond < aPrice) return DrawShort;
				iPlayer.mBase.KeepData.Diamond -= aPrice;
				break;
			}
			oItem.ID = aPool[mKachaRandom.Next(aPool.Count)];
			oItem.Lv = 1;
			oItem.EMK = WeaponKinds(oItem.ID);
			oItem.NumStack = iPlayer.mBase.ItemAy.Max(x => x.NumStack) + 1;
			int aSlot = Array.FindIndex(iPlayer.mBase.ItemAy, x => x.ID == 0);
			if (aSlot < 0)
			{
				Array.Resize(ref iPlayer.mBase.ItemAy, iPlayer.mBase.ItemAy.Length + 1);
				aSlot = iPlayer.mBase.ItemAy.Length - 1;
			}
			iPlayer.mBase.ItemAy[aSlot] = oItem;
			return DrawOk;
		}
	}
}
