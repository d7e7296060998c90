/*
 * Protocol-buffer request with two optional flags, userInfo as field 1 and groupInfo as field 2,
 * serialised through protobuf-net attributes.
 */
using System;
using ProtoBuf;

namespace protocol
{
    [global::System.Serializable, global::ProtoBuf.ProtoContract(Name = @"GetPersonalInfoReq")]
    public class GetPersonalInfoReq : global::ProtoBuf.IExtensible
    {

        /// <summary>
        /// The field is not required and its DefaultValue is false, so a false flag is left off the
        /// wire and reads back as false.
        /// </summary>
        private bool _userInfo = default(bool);
        [global::ProtoBuf.ProtoMember(1, IsRequired = false, Name = @"userInfo", DataFormat = global::ProtoBuf.DataFormat.Default)]
        [global::System.ComponentModel.DefaultValue(default(bool))]
        public bool userInfo
        {
            get { return _userInfo; }
            set { _userInfo = value; }
        }

        private bool _groupInfo = default(bool);
        [global::ProtoBuf.ProtoMember(2, IsRequired = false, Name = @"groupInfo", DataFormat = global::ProtoBuf.DataFormat.Default)]
        [global::System.ComponentModel.DefaultValue(default(bool))]
        public bool groupInfo
        {
            get { return _groupInfo; }
            set { _groupInfo = value; }
        }
        /// <summary>
        /// Holds unknown fields met while reading. It is created only when GetExtensionObject is
        /// called with createIfMissing true, so those fields can be written back out.
        /// </summary>
        private global::ProtoBuf.IExtension extensionObject;
        IExtension IExtensible.GetExtensionObject(bool createIfMissing)
        { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
    }

}
