/*
 * Message with three optional fields: int a as field 1, bool b as field 2 and string c as field 3.
 */
using System;
using ProtoBuf;

namespace protocol
{
    [global::System.Serializable, global::ProtoBuf.ProtoContractAttribute(Name = @"KeepAliveSyncPacket")]
    public class KeepAliveSyncPacket : IExtensible
    {
        /// <summary>
        /// Declared before a and b but tagged 3; the tag, not declaration order, identifies the
        /// field on the wire. It starts as an empty string, matching its DefaultValue, so an unset
        /// c is not written.
        /// </summary>
        [global::ProtoBuf.ProtoMemberAttribute(3, IsRequired = false, Name = @"c", DataFormat = global::ProtoBuf.DataFormat.Default), global::System.ComponentModel.DefaultValue("")]
        public string c { get; set; } = string.Empty;

        [global::ProtoBuf.ProtoMemberAttribute(1, IsRequired = false, Name = @"a", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        [global::System.ComponentModel.DefaultValue(default(int))]
        public int a { get; set; } = default(int);

        [global::ProtoBuf.ProtoMemberAttribute(2, IsRequired = false, Name = @"b", DataFormat = global::ProtoBuf.DataFormat.Default)]
        [global::System.ComponentModel.DefaultValue(default(bool))]
        public bool b { get; set; } = default(bool);

        private IExtension extensionObject;
        IExtension IExtensible.GetExtensionObject(bool createIfMissing)
        { return Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
    }

}
