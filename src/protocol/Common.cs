using ProtoBuf;

namespace protocol
{
	/// <summary>
	/// Only the numbers go over the wire, so each Value must equal its member and match the
	/// server's; renumbering or reusing one breaks decoding between client and server.
	/// </summary>
	[global::ProtoBuf.ProtoContract(Name=@"ENetworkMessage")]
	public enum ENetworkMessage
	{
			
		[global::ProtoBuf.ProtoEnum(Name=@"KEEP_ALIVE_SYNC", Value=0)]
		KEEP_ALIVE_SYNC = 0,
			
		[global::ProtoBuf.ProtoEnum(Name=@"LOGIN_REQ", Value=1)]
		LOGIN_REQ = 1,
			
		[global::ProtoBuf.ProtoEnum(Name=@"LOGIN_RSP", Value=2)]
		LOGIN_RSP = 2,
			
		[global::ProtoBuf.ProtoEnum(Name=@"GET_USERINFO_REQ", Value=3)]
		GET_USERINFO_REQ = 3,
			
		[global::ProtoBuf.ProtoEnum(Name=@"GET_USERINFO_RSP", Value=4)]
		GET_USERINFO_RSP = 4,
			
		[global::ProtoBuf.ProtoEnum(Name=@"LOGOUT_REQ", Value=5)]
		LOGOUT_REQ = 5,
			
		[global::ProtoBuf.ProtoEnum(Name=@"LOGOUT_RSP", Value=6)]
		LOGOUT_RSP = 6,
			
		[global::ProtoBuf.ProtoEnum(Name=@"OFFLINE_SYNC", Value=7)]
		OFFLINE_SYNC = 7,
			
		[global::ProtoBuf.ProtoEnum(Name=@"GET_QUESTION_INFO_REQ", Value=8)]
		GET_QUESTION_INFO_REQ = 8,
			
		[global::ProtoBuf.ProtoEnum(Name=@"GET_QUESTION_INFO_RSP", Value=9)]
		GET_QUESTION_INFO_RSP = 9
	}
	
	/// <summary>
	/// Room command codes use 10001 to 10005, clear of the 0 to 9 message codes above.
	/// </summary>
	[global::ProtoBuf.ProtoContract(Name=@"EnmCmdID")]
	public enum EnmCmdID
	{
			
		[global::ProtoBuf.ProtoEnum(Name=@"CS_ASK_ROOM", Value=10001)]
		CS_ASK_ROOM = 10001,
			
		[global::ProtoBuf.ProtoEnum(Name=@"CS_SET_ROOM", Value=10002)]
		CS_SET_ROOM = 10002,
			
		[global::ProtoBuf.ProtoEnum(Name=@"CS_DELETE_ROOM", Value=10003)]
		CS_DELETE_ROOM = 10003,
			
		[global::ProtoBuf.ProtoEnum(Name=@"CS_JOIN_ROOM", Value=10004)]
		CS_JOIN_ROOM = 10004,
			
		/// <summary>
		/// Keep this Name spelling as it stands.
		/// </summary>
		[global::ProtoBuf.ProtoEnum(Name=@"CS_JOIN_ROOM_SECCESS", Value=10005)]
		CS_JOIN_ROOM_SECCESS = 10005
	}
	
}
