/*
 * Maps message kinds to fixed integer codes for protobuf-net serialization. ENetworkMessage uses
 * codes 0 to 9, mostly in request and response pairs. EnmCmdID uses a separate range from 10001 to
 * 10005.
 */
using ProtoBuf;

namespace protocol
{
	/// <summary>
	/// The ProtoContract and ProtoEnum names set the schema names, while the numeric values are
	/// what go on the wire, so changing a number breaks compatibility.
	/// </summary>
	[global::ProtoBuf.ProtoContract(Name=@"ENetworkMessage")]
	public enum ENetworkMessage
	{
			
		/// <summary>
		/// default(ENetworkMessage) is 0, so a field that was never set holds KEEP_ALIVE_SYNC.
		/// </summary>
		[global::ProtoBuf.ProtoEnum(Name=@"KEEP_ALIVE_SYNC")]
		KEEP_ALIVE_SYNC = 0,
			
		[global::ProtoBuf.ProtoEnum(Name=@"LOGIN_REQ")]
		LOGIN_REQ = 1,
			
		[global::ProtoBuf.ProtoEnum(Name=@"LOGIN_RSP")]
		LOGIN_RSP = 2,
			
		[global::ProtoBuf.ProtoEnum(Name=@"GET_USERINFO_REQ")]
		GET_USERINFO_REQ = 3,
			
		[global::ProtoBuf.ProtoEnum(Name=@"GET_USERINFO_RSP")]
		GET_USERINFO_RSP = 4,
			
		[global::ProtoBuf.ProtoEnum(Name=@"LOGOUT_REQ")]
		LOGOUT_REQ = 5,
			
		[global::ProtoBuf.ProtoEnum(Name=@"LOGOUT_RSP")]
		LOGOUT_RSP = 6,
			
		[global::ProtoBuf.ProtoEnum(Name=@"OFFLINE_SYNC")]
		OFFLINE_SYNC = 7,
			
		[global::ProtoBuf.ProtoEnum(Name=@"GET_QUESTION_INFO_REQ")]
		GET_QUESTION_INFO_REQ = 8,
			
		[global::ProtoBuf.ProtoEnum(Name=@"GET_QUESTION_INFO_RSP")]
		GET_QUESTION_INFO_RSP = 9
	}
	
	/// <summary>
	/// No member is 0 here, so default(EnmCmdID) has no named value.
	/// </summary>
	[global::ProtoBuf.ProtoContract(Name=@"EnmCmdID")]
	public enum EnmCmdID
	{
			
		[global::ProtoBuf.ProtoEnum(Name=@"CS_ASK_ROOM")]
		CS_ASK_ROOM = 10001,
			
		[global::ProtoBuf.ProtoEnum(Name=@"CS_SET_ROOM")]
		CS_SET_ROOM = 10002,
			
		[global::ProtoBuf.ProtoEnum(Name=@"CS_DELETE_ROOM")]
		CS_DELETE_ROOM = 10003,
			
		[global::ProtoBuf.ProtoEnum(Name=@"CS_JOIN_ROOM")]
		CS_JOIN_ROOM = 10004,
			
		[global::ProtoBuf.ProtoEnum(Name=@"CS_JOIN_ROOM_SECCESS")]
		CS_JOIN_ROOM_SECCESS = 10005
	}
	
}
