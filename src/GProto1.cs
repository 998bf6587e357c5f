/// <summary>
/// Protocol names used when entering the guild scene.
/// </summary>
public static class GProto1
{
	public static class DefineCenter
	{
		/// <summary>
		/// Guild request kinds; the same kinds as ein_Guild.ExitGuildProtocol and ein_Guild.GetManifesto.
		/// </summary>
		public enum MessageKind : byte
		{
			Guild14_Search = 14,
			Guild20_InMemberData = 20,
		}
	}
}
