/*
 * Group record with required id, name and creator id strings as fields 1 to 3, and a repeated
 * member id list as field 4.
 */
using System;
using System.Collections.Generic;
using ProtoBuf;

namespace protocol
{
    [global::System.Serializable, global::ProtoBuf.ProtoContractAttribute(Name = @"GroupItem")]
    public class GroupItem : IExtensible
    {

        /// <summary>
        /// All three required strings start as null until they are set or read.
        /// </summary>
        private string _groupId;
        [global::ProtoBuf.ProtoMemberAttribute(1, IsRequired = true, Name = @"groupId", DataFormat = global::ProtoBuf.DataFormat.Default)]
        public string groupId
        {
            get { return _groupId; }
            set { _groupId = value; }
        }

        private string _groupName;
        [global::ProtoBuf.ProtoMemberAttribute(2, IsRequired = true, Name = @"groupName", DataFormat = global::ProtoBuf.DataFormat.Default)]
        public string groupName
        {
            get { return _groupName; }
            set { _groupName = value; }
        }

        private string _createrUserId;
        [global::ProtoBuf.ProtoMemberAttribute(3, IsRequired = true, Name = @"createrUserId", DataFormat = global::ProtoBuf.DataFormat.Default)]
        public string createrUserId
        {
            get { return _createrUserId; }
            set { _createrUserId = value; }
        }

        /// <summary>
        /// Member ids are added to this existing list, and they go on the wire in list order.
        /// </summary>
        private readonly List<string> _memberUserId = new List<string>();
        [global::ProtoBuf.ProtoMemberAttribute(4, Name = @"memberUserId", DataFormat = global::ProtoBuf.DataFormat.Default)]
        public List<string> memberUserId
        {
            get { return _memberUserId; }
        }
        private IExtension extensionObject;
        IExtension IExtensible.GetExtensionObject(bool createIfMissing)
        { return Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
    }

}
