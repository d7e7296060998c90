/*
 * Request message listing the user ids to look up, as repeated string field 1.
 */
using System;
using System.Collections.Generic;
using ProtoBuf;

namespace protocol
{
    [global::System.Serializable, global::ProtoBuf.ProtoContractAttribute(Name = @"GetUserInfoReq")]
    public class GetUserInfoReq : IExtensible
    {

        /// <summary>
        /// Never null and has no setter: callers add ids to this list, and an empty list sends no
        /// ids.
        /// </summary>
        private readonly List<string> _targetUserId = new List<string>();
        [global::ProtoBuf.ProtoMemberAttribute(1, Name = @"targetUserId", DataFormat = global::ProtoBuf.DataFormat.Default)]
        public List<string> targetUserId
        {
            get { return _targetUserId; }
        }
        private IExtension extensionObject;
        IExtension IExtensible.GetExtensionObject(bool createIfMissing)
        { return Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
    }

}
