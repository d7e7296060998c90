/*
 * Protobuf-net message for one room entry; each ProtoMember number is its field's wire tag, which
 * both ends must share, not the property name.
 */
using ProtoBuf;

namespace protocol
{
    // A LAN room as announced over UDP (10001 ask, 10002 room, 10003 delete).
    [ProtoContract(Name = @"RoomItem")]
    public class RoomItem : IExtensible
    {
        [ProtoMember(1, Name = @"IpStr")] public string IpStr { get; set; }
        [ProtoMember(2, Name = @"RoomName")] public string RoomName { get; set; }
        [ProtoMember(3, Name = @"MapNum")] public int MapNum { get; set; }
        [ProtoMember(4, Name = @"PeopleNum")] public int PeopleNum { get; set; }
        [ProtoMember(5, Name = @"AllPeople")] public int AllPeople { get; set; }

        /// <summary>
        /// Keeps any fields that this contract does not name, so they survive being read and
        /// written back.
        /// </summary>
        private IExtension extensionObject;
        IExtension IExtensible.GetExtensionObject(bool createIfMissing)
        { return Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
    }
}
