/// <summary>
/// Handles the server's reply to a soldier soul mix request. The first byte picks success or error
/// and the second byte picks the case within it. Main protocol 1 updates the mixed item, plays the
/// success or fail animation and stores the new money and diamond totals. Main protocol 2 shows an
/// error message chosen by the second byte and then closes the connection.
/// </summary>
public class GMsgSoldierSoulMix
{
	public GMsgSoldierSoulMix ()
	{
	}
	
	/// <summary>
	/// Each Get call on iMsg takes the next field, so the reads must keep this order: main byte,
	/// sub byte, then the fields of the chosen case.
	/// </summary>
	public static void RecServerMessage(ref TNetMsg iMsg)
	{
		var MainProtocol	= iMsg.GetMsgToByte();
		var SubProtocol	= iMsg.GetMsgToByte();
		
		switch(MainProtocol)
		{
			case 1:
			{
				// Both bytes and both ints are read for every sub-protocol, so the money and
				// diamond values are taken from the right place even when the sub-protocol is 2.
				var PublicYesOrNo	= iMsg.GetMsgToByte();
				var PublicResult	= iMsg.GetMsgToByte();
				
				var iMoney = iMsg.GetMsgToInt();
				var iDiamond = iMsg.GetMsgToInt();
				
				switch(SubProtocol)
				{
					case 1:
					{
						// The item at mUI.mIndex is marked at index PublicResult - 1, so a result
						// of 3 uses index 2. That same item then refreshes both the mix UI and the
						// open-soul UI.
						GMark.Is(ref GManData.mPlayer.ItemAy[SoldierSoulMixManager.Self.mUI.mIndex].Mark2, PublicResult - 1, true);
						SoldierSoulMixManager.Self.mAnimationUI.SetSuccessLevelWord(201);
						
						MGameSys.Self.StartCoroutine(SoldierSoulMixManager.Self.mUI.SetSoldierInfo(GManData.mPlayer.ItemAy[SoldierSoulMixManager.Self.mUI.mIndex], SoldierSoulMixManager.Self.mUI.mIndex));
						MGameSys.Self.StartCoroutine(SoldierSoulMixManager.Self.mUI.SoldierSoulMix_Coroutine(true));
						
						OpenSoldierSoulManager.Self.mUI.SetSoldierInfo(GManData.mPlayer.ItemAy[SoldierSoulMixManager.Self.mUI.mIndex], OpenSoldierSoulManager.Self.mUI.mIndex);
						break;
					}
					
					case 2:
					{
						SoldierSoulMixManager.Self.mAnimationUI.SetSuccessLevelWord(202);
						MGameSys.Self.StartCoroutine(SoldierSoulMixManager.Self.mUI.SoldierSoulMix_Coroutine(false));
						break;
					}
				}
				
				// Money and diamond are set after either sub-protocol. The diamond int is stored
				// as uint.
				GManData.mPlayer.Money				= iMoney;
				GManData.mPlayer.KeepData.Diamond	= (uint)iDiamond;
				
				// The main UI may not exist yet, so it is refreshed only when present.
				if(TMainUIManger.Self != null)
				{
					TMainUIManger.Self.mUI.PlayerDataInit();
				}
				
				break;
			}
			
			case 2:
			{
				// Each listed sub code shows its own text. Any other code, including 0, shows the
				// default text.
				switch(SubProtocol)
				{
					case 1:
					{
						MInfoBox.Self.ShowMessage(TUITextManager.Self.GetUIText(201111), string.Empty,null);
						break;
					}
							
					case 2:
					{
						MInfoBox.Self.ShowMessage(TUITextManager.Self.GetUIText(201112), string.Empty,null);
						break;
					}
							
					case 3:
					{
						MInfoBox.Self.ShowMessage(TUITextManager.Self.GetUIText(201113), string.Empty,null);
						break;
					}

					case 4:
					{
						MInfoBox.Self.ShowMessage(TUITextManager.Self.GetUIText(201114), string.Empty,null);
						break;
					}
							
					case 5:
					{
						MInfoBox.Self.ShowMessage(TUITextManager.Self.GetUIText(201115), string.Empty,null);
						break;
					}
							
					case 6:
					{
						MInfoBox.Self.ShowMessage(TUITextManager.Self.GetUIText(201116), string.Empty,null);
						break;
					}
							
					case 7:
					{
						MInfoBox.Self.ShowMessage(TUITextManager.Self.GetUIText(201117), string.Empty,null);
						break;
					}
							
					case 8:
					{
						MInfoBox.Self.ShowMessage(TUITextManager.Self.GetUIText(201118), string.Empty,null);
						break;
					}

					case 9:
					{
						MInfoBox.Self.ShowMessage(TUITextManager.Self.GetUIText(200650), string.Empty,null);
						break;
					}
					
					case 10:
					{
						MInfoBox.Self.ShowMessage(TUITextManager.Self.GetUIText(75), string.Empty,null);
						break;
					}
					
					case 11:
					{
						MInfoBox.Self.ShowMessage(TUITextManager.Self.GetUIText(10193), string.Empty,null);
						break;
					}
					
					case 12:
					{
						MInfoBox.Self.ShowMessage(TUITextManager.Self.GetUIText(82011196), string.Empty,null);
						break;
					}
					
					case 13:
					{
						MInfoBox.Self.ShowMessage(TUITextManager.Self.GetUIText(86), string.Empty,null);
						break;
					}
					
					case 98:
					{
						MInfoBox.Self.ShowMessage(TUITextManager.Self.GetUIText(201120), string.Empty,null);
						break;
					}
					
					case 99:
					{
						MInfoBox.Self.ShowMessage(TUITextManager.Self.GetUIText(201121), string.Empty,null);
						break;
					}
					
					default:
					{
						MInfoBox.Self.ShowMessage(TUITextManager.Self.GetUIText(83), string.Empty,null);
						break;
					}
				}
				
				// The connection is closed after every error message, the default one included.
				TConnectManager.Self.Close();
				break; 
			}
		}
	}
}
